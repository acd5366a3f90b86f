/*
 * Each frame, turns this indicator to the pointer arrow's angle and fills the charge image by the
 * burst gun's range min divided by max.
 */
using UnityEngine;
using UnityEngine.UI;

public class BurstGunGUI : MonoBehaviour
{
    public Image chargeImage;
    void Update(){
        this.transform.eulerAngles = new Vector3(0, 0, PlayerController.Main.pointerArrow.angle);
        chargeImage.fillAmount = PlayerController.Main.burstGun.valueRange.Value.min/PlayerController.Main.burstGun.valueRange.Value.max;
    }
}
