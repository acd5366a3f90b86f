/*
 * Each frame, raises the master and playlist volumes by deltaTime/fadeInTime, clamped to 1. With
 * fadeInTime 1, a volume of 0 reaches full after one second of scaled time.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SoundController : MonoBehaviour
{
    public static SoundController Main;

    public float fadeInTime = 1;
    
    void Update(){
        MasterAudio.MasterVolumeLevel = Mathf.Clamp01(MasterAudio.MasterVolumeLevel+(Time.deltaTime/fadeInTime));
        MasterAudio.PlaylistMasterVolume = Mathf.Clamp01(MasterAudio.PlaylistMasterVolume+(Time.deltaTime/fadeInTime));
    }
}
