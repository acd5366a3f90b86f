using UnityEngine;
using DarkTonic.MasterAudio;

public class PlayMusic : MonoBehaviour{
    public string playlistName;
    public bool force;

    private void Start() {
        //If we're falling and were not forcing it, do nothing
        if(LoopController.Main.falling && !force){
            return;
        }
        //Otherwise start it
        MasterAudio.StartPlaylist(playlistName); 
    }
}
