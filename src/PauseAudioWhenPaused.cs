/*
 * Stops the audio source while the time scale is zero; otherwise plays it again whenever it isn't
 * playing, from the start.
 */
using UnityEngine;

public class PauseAudioWhenPaused : MonoBehaviour{
    public AudioSource aS;

    void Update(){
        if(Time.timeScale == 0){
            aS.Stop();
            return;
        }
        if(!aS.isPlaying){
            aS.Play();
        }
    }
}
