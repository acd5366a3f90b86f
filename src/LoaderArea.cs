/*
 * Blackens the screen, loads the saved game and the next area, then fades in.
 */
using UnityEngine;

public class LoaderArea : MonoBehaviour {
    void Start()
    {
        BlackScreen.Main.blacken();
        SaveController.LoadGame();
        AreaController.Main.loadNextArea();
        BlackScreen.Main.fadeIn();
    }
}
