/*
 * Turns with the pointer arrow's angle and fills by the rocket's current-to-maximum charge ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketGUI : MonoBehaviour
{
    public Image chargeImage;

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = new Vector3(0, 0, PlayerController.Main.pointerArrow.angle);
        chargeImage.fillAmount = PlayerController.Main.rocket.valueRange.Value.min / PlayerController.Main.rocket.valueRange.Value.max;
    }
}
