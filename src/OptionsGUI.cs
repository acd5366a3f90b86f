/*
 * Options menu that ties UI controls to display and audio settings. Each setting has a set method
 * and a change method. The set method writes a value into its control and then applies it; the
 * change method applies whatever the control currently holds. Both volumes are reapplied from the
 * sliders every frame. Opening shows the container and triggers the Open animation. Closing
 * triggers Close and saves the options, and endClose hides the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class OptionsGUI : MonoBehaviour
{
    public static OptionsGUI Main;

    [Header("OptionsStuff")]
    public ResolutionDropdownList resolutionDropdown;
    public List<Resolution> availableResolutions = new List<Resolution>();
    public Toggle vSyncToggle;
    public Toggle fullScreenToggle;
    public Slider soundSlider;
    public Slider musicSlider;

    [Header("Images")]
    public GameObject container;
    public Animator anim;

    void Awake(){
        OptionsGUI.Main = this;
    }
    void Start(){
        // Only resolutions at the current refresh rate are listed, so a dropdown index maps
        // straight into availableResolutions. The list is built before the dropdown is populated
        // and the current resolution is selected.
        foreach(Resolution res in Screen.resolutions){
            if(res.refreshRate == Screen.currentResolution.refreshRate){
                availableResolutions.Add(res);
            }
        }
        resolutionDropdown.populate();
        refreshResolution(Screen.currentResolution);
    }
    void Update(){
        changeSFXVolume();
        changeMusicVolume();
    }
    //Refresh Resolution
    public void refreshResolution(Resolution resolution){
        //Set resolution dropdown value
        int value = 0;
        // Looks for an entry matching width, height and refresh rate. If none matches, value stays
        // 0 and the first listed resolution is shown.
        for(int i = 0; i < availableResolutions.Count; i++){
            if(availableResolutions[i].width == resolution.width){
                if(availableResolutions[i].height == resolution.height){
                    if(availableResolutions[i].refreshRate == resolution.refreshRate){
                        value = i;
                        break;
                    }
                }
            }
        }
        resolutionDropdown.value = value;
        resolutionDropdown.RefreshShownValue();
    }
    public void openOptions(){
        container.SetActive(true);
        // Reads the live vSync count, so any count other than 1 shows as off.
        vSyncToggle.isOn = QualitySettings.vSyncCount == 1;
        anim.SetTrigger("Open");
    }
    public void closeOptions(){
        anim.SetTrigger("Close");
        // Saving happens when closing starts; the container stays active until endClose runs.
        SaveController.SaveOptions();
    }
    public void endClose(){
        container.SetActive(false);
    }
    //VSYNC
    public void setVSync(int vsync){
        vSyncToggle.isOn = vsync == 1;
        changeVSync();
    }
    public void changeVSync(){
        // Only 0 or 1 is ever written, so a saved vSync count other than 1 loads as off and is
        // applied as 0.
        QualitySettings.vSyncCount = vSyncToggle.isOn ? 1 : 0;
    }
    //Fullscreen
    public void setFullscreen(bool on){
        fullScreenToggle.isOn = on;
        changeFullscreen();
    }
    public void changeFullscreen(){
        // The on state uses MaximizedWindow rather than an exclusive fullscreen mode.
        Screen.fullScreenMode = fullScreenToggle.isOn ? FullScreenMode.MaximizedWindow : FullScreenMode.Windowed;
    }
    //Res
    public void setResolution(Resolution resolution){
        refreshResolution(resolution);
        changeResolution();
    }
    public void changeResolution(){
        // Reads the dropdown's current index, so that index must lie within availableResolutions.
        Screen.SetResolution(availableResolutions[resolutionDropdown.value].width, availableResolutions[resolutionDropdown.value].height, fullScreenToggle.isOn);
    }
    //SFX Volume
    public void setSFXVolume(float volume){
        soundSlider.value = volume;
        changeSFXVolume();
    }
    public void changeSFXVolume(){
        // One slider drives both the SFX and UISFX buses.
        MasterAudio.SetBusVolumeByName("SFX", soundSlider.value);
        MasterAudio.SetBusVolumeByName("UISFX", soundSlider.value);
    }
    //Music Volume
    public void setMusicVolume(float volume){
        musicSlider.value = volume;
        changeMusicVolume();
    }
    public void changeMusicVolume(){
        // A fade time of 0 applies the music volume at once.
        MasterAudio.FadePlaylistToVolume(musicSlider.value, 0);
    }

    public void popSound(){
        MasterAudio.PlaySound("Pop");
    }

    public void quit(){
        Application.Quit();
    }
}
