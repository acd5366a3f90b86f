/*
 * A single scene component holds the prefabs for short-lived effects and, in Awake, stores itself
 * in the static Main so other scripts can reach them without a reference; the last instance to
 * wake replaces any earlier one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs of one-off effects.
/// </summary>
public class EffectPrefabs : MonoBehaviour
{
    public static EffectPrefabs Main;

    public GameObject airDustParticle;
    // Indexed by Chunk.dirtPoofIdx.
    public List<GameObject> dirtPoofs = new List<GameObject>();
    public GameObject healthUpGUIPS;
    public GameObject staminaUpGUIPS;
    public GameObject hitSplatter2;
    public GameObject playerDeathSplatter;
    public GameObject rocketBlast;
    public GameObject sparkle;

    void Awake()
    {
        Main = this;
    }
}
