using UnityEngine;

/// <summary>
/// Sprites the GUI scripts share.
/// </summary>
public class GUIPrefabs : MonoBehaviour
{
    public static GUIPrefabs Main;

    // Shown in an empty ability slot.
    public Sprite blank;

    void Awake()
    {
        Main = this;
    }
}
