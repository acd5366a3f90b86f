/*
 * Shows Version.Main.version once at start, prefixed with "v. ".
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionGUI : MonoBehaviour
{
    public Text text;

    void Start() {
        text.text = "v. " + Version.Main.version.ToString();
    }
}
