using UnityEngine;

/// <summary>
/// Prefabs of hazards placed by other scripts.
/// </summary>
public class HazardPrefabs : MonoBehaviour
{
    public static HazardPrefabs Main;

    // Chunk.setThorns puts these on chunk sides.
    public Thorns thorns;

    void Awake()
    {
        Main = this;
    }
}
