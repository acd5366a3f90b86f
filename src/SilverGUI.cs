using UnityEngine;
using UnityEngine.UI;

public class SilverGUI : MonoBehaviour
{
    public Text text;

    // Update is called once per frame
    void Update()
    {
        // Silver shows as Roman numerals.
        text.text = Ju.ToRoman(PlayerSilver.Main.amount);
    }
}
