using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs of things the scripts spawn into the level.
/// </summary>
public class ObjectPrefabs : MonoBehaviour
{
    public static ObjectPrefabs Main;

    // A safe zone spawns one of each list at random.
    public List<AbilityWindow> abilityWindows = new List<AbilityWindow>();
    public List<GameObject> potentialSafeZoneObjects = new List<GameObject>();
    public KnowledgeObject knowledgeGlass;
    public PieceOfSilver pieceOfSilver;
    public Projectile projectile;

    void Awake()
    {
        Main = this;
    }
}
