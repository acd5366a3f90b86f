/*
 * Toggles pause on the Pause button unless the player is disabled. It switches the time scale
 * between 0 and 1, shows or hides the pause text, opens or closes the options menu, and pauses or
 * resumes the SFX bus.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class Pause : MonoBehaviour
{
    public static Pause Main;

    public Text pauseText;

    public bool paused;

    void Awake(){
        Pause.Main = this;
    }

    void Update(){
        if(PlayerController.Main.disabled){
            return;
        }
        if(Input.GetButtonDown("Pause")){
            // This stops every TimeController coroutine first, so a running slow-motion or freeze
            // can't set the time scale back to 1 while the game is paused.
            TimeController.Main.resetTimeScale();
            this.paused = !paused;
            Time.timeScale = paused ? 0:1;
            pauseText.enabled = paused;
            if(paused){
                OptionsGUI.Main.openOptions();
                MasterAudio.PauseBus("SFX");
            }else{
                OptionsGUI.Main.closeOptions();
                MasterAudio.UnpauseBus("SFX");
            }
        }
    }
}
