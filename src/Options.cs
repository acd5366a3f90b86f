/*
 * Singleton holding the resolution, vSync, sound volume and music volume option values.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    public static Options Main;

    public Resolution resolution;
    public bool vSync;
    public float soundVolume;
    public float musicVolume;

    private void Awake()
    {
        Options.Main = this;
    }
}
