/*
 * Shows the player's abilities as icons. Each Image slot takes the sprite of the ability at the
 * same index; the refresh runs once at Start and again whenever refreshImages is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesGUI : MonoBehaviour
{
    public static AbilitiesGUI Main;

    public List<Image> images = new List<Image>();

    void Awake(){
        AbilitiesGUI.Main = this;
    }
    void Start(){
        refreshImages();
    }
    public void refreshImages(){
        for(int i = 0; i < this.images.Count; i++){
            this.images[i].sprite = null;
            // Slots past the ability count, or whose ability entry tests false, get the blank
            // sprite; with 2 abilities and 4 images, slots 2 and 3 are blank.
            this.images[i].sprite = i >= PlayerController.Main.abilities.Count ? GUIPrefabs.Main.blank : PlayerController.Main.abilities[i] ? PlayerController.Main.abilities[i].sprite : GUIPrefabs.Main.blank;
        }
    }
}
