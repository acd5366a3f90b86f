/*
 * Enables the camera's listener whenever the player's listener is off or inactive in the
 * hierarchy.
 */
using UnityEngine;

public class CameraAudio : MonoBehaviour
{
    public AudioListener audioListener;

    private void Update()
    {
        audioListener.enabled = !Crumb.Main.audioListener.enabled || !Crumb.Main.audioListener.isActiveAndEnabled;
    }
}
