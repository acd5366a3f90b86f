/*
 * Holds per-scene player start position and camera color, exposed through static Main on Awake.
 */
using UnityEngine;

public class AreaDefaults : MonoBehaviour {
    public static AreaDefaults Main;
    public Vector2 playerStartPos = new Vector2(-128f, 16f);
    public Color cameraBackgroundColor;

    private void Awake() {
        Main = this;
    }
}
