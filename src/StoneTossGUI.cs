/*
 * Turns with the pointer arrow's angle and fills by the stone toss's current-to-maximum charge
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoneTossGUI : MonoBehaviour
{
    public Image chargeImage;

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = new Vector3(0, 0, PlayerController.Main.pointerArrow.angle);
        chargeImage.fillAmount = PlayerController.Main.stoneToss.valueRange.Value.min / PlayerController.Main.stoneToss.valueRange.Value.max;
    }
}
