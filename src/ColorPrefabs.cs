using UnityEngine;

/// <summary>
/// Colours shared by several scripts.
/// </summary>
public class ColorPrefabs : MonoBehaviour
{
    public static ColorPrefabs Main;

    // WallSides colours a side good or bad by its angle from the wall.
    public Color goodWallSide = Color.white;
    public Color badWallSide = Color.black;

    void Awake()
    {
        Main = this;
    }
}
