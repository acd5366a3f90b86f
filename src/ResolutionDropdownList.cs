/*
 * A Dropdown listing each screen resolution at the current refresh rate, labelled with the text
 * before "@". Selecting one defers to OptionsGUI.changeResolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionDropdownList : Dropdown
{
    public void populate() {
        options.Clear();
        foreach (Resolution r in Screen.resolutions) {
            if (r.refreshRate == Screen.currentResolution.refreshRate) {
                options.Add(new OptionData(r.ToString().Substring(0, r.ToString().IndexOf("@"))));
            }
        }
    }

    public void setResolution() {
        OptionsGUI.Main.changeResolution();
    }
}
