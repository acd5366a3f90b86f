/*
 * Raises the camera's max Y, resets silver, and starts a new loop when falling or resets loops
 * otherwise. It then shows the loop count in Roman numerals (empty at zero) and fades in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home : MonoBehaviour {
    public Text loopNum;

    void Start()
    {
        CameraController.Main.minMaxY.max = 1250;
        PlayerSilver.Main.reset();
        if (LoopController.Main.falling) LoopController.Main.newLoop();
        else LoopController.Main.reset();
        loopNum.text = LoopController.Main.loopCount > 0 ? "+" + Ju.ToRoman(LoopController.Main.loopCount) : "";
        BlackScreen.Main.fadeIn();
    }
}
