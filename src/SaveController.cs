/*
 * Saves and loads options and game progress with Easy Save (ES3). Options go to the TKC_Options
 * file, and the loop count and high score go to TKC_Game. Options load at Start, and both sets are
 * saved on quit. Each operation first activates the save/load symbol. Loaded options pass through
 * OptionsGUI's setters, so they are applied as well as shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveController : MonoBehaviour
{
    void Start(){
        LoadOptions();
    }
    //Save options
    public static void SaveOptions(){
        //Turn on the symbol gui
        SaveLoadSymbol.Main.activate();
        //Save settings to figuratively disk
        print("Saving options...");
        // Stores the live Screen.fullScreen state rather than the toggle's value.
        ES3.Save("Fullscreen", Screen.fullScreen, "TKC_Options");
        ES3.Save("Vsync", QualitySettings.vSyncCount, "TKC_Options");
        ES3.Save("SFXVolume", OptionsGUI.Main.soundSlider.value, "TKC_Options");
        ES3.Save("MusicVolume", OptionsGUI.Main.musicSlider.value, "TKC_Options");
    }
    //Load options
    public static void LoadOptions(){
        //Turn on the symbol gui
        SaveLoadSymbol.Main.activate();
        print("Loading options...");
        // Each load falls back to the current live or slider value. A missing key therefore keeps
        // that setting but still reapplies it.
        OptionsGUI.Main.setFullscreen(
            ES3.Load<bool>("Fullscreen", "TKC_Options", Screen.fullScreen)
        );
        OptionsGUI.Main.setVSync(
            ES3.Load<int>("Vsync", "TKC_Options", QualitySettings.vSyncCount)
        );
        OptionsGUI.Main.setSFXVolume(
            ES3.Load<float>("SFXVolume", "TKC_Options", OptionsGUI.Main.soundSlider.value)
        );
        OptionsGUI.Main.setMusicVolume(
            ES3.Load<float>("MusicVolume", "TKC_Options", OptionsGUI.Main.musicSlider.value)
        );
    }
    ////GAME SAVE STUFF////
    public static void SaveGame(){
        //Turn on the symbol gui
        SaveLoadSymbol.Main.activate();
        //Save settings to figuratively disk
        print("Saving Game...");
        ES3.Save("CurrentLoop", LoopController.Main.loopCount, "TKC_Game");
        ES3.Save("HighScore", HighScore.score, "TKC_Game");
    }
    //Load game
    public static void LoadGame(){
        //Turn on the symbol gui
        SaveLoadSymbol.Main.activate();
        print("Loading Game...");
        int l = ES3.Load<int>("CurrentLoop", "TKC_Game", 0);
        // Replays the saved loops by calling newLoop l times. loopCount is not reset first, so it
        // ends at its earlier value plus l, and falling is cleared.
        for(int i = 0; i < l; i++){
            LoopController.Main.newLoop();
        }
        HighScore.score = ES3.Load<int>("HighScore", "TKC_Game", 0);
    }
    /// <summary>
    /// Both saves run on quit, so options changed without closing the menu are still written.
    /// </summary>
    void OnApplicationQuit(){
        SaveOptions();
        SaveGame();
    }
}
