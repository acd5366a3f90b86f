using LanteRel;
using DarkTonic.MasterAudio;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the stain sprites placed on one surface and removes them all when asked.
/// </summary>
public class Stainable : MonoBehaviour
{
    public int orderAdjust;
    public List<SpriteRenderer> stains = new List<SpriteRenderer>();
    /// <summary>
    /// A new stain closer than this to an existing one is refused, and null is returned.
    /// </summary>
    public float minDistBetweenStains = 16;

    public SpriteRenderer stain(SpriteRenderer stainPrefab, Vector2 worldSpacePos)
    {
        foreach (SpriteRenderer s in stains)
        {
            if (Vector2.Distance(s.transform.position, worldSpacePos) < minDistBetweenStains)
            {
                return null;
            }
        }

        // This overload instantiates rather than pooling; cleanStains destroys such stains.
        SpriteRenderer ss = Instantiate(stainPrefab, worldSpacePos, Quaternion.Euler(0, 0, Ju.Random(180)));
        // The offset lets each surface draw its stains above or below other sprites.
        ss.sortingOrder += orderAdjust;

        // Parenting makes stains move with the surface.
        ss.transform.SetParent(transform);

        stains.Add(ss);

        return ss;
    }

    public SpriteRenderer stain(Vector2 worldSpacePos)
    {
        foreach (SpriteRenderer s in stains)
        {
            if (Vector2.Distance(s.transform.position, worldSpacePos) < minDistBetweenStains)
            {
                return null;
            }
        }

        // This overload takes stains from the Stain pool with a random rotation up to 180.
        SpriteRenderer ss = PoolController.SpawnRandom("Stain", worldSpacePos).GetComponent<SpriteRenderer>();
        ss.transform.rotation = Quaternion.Euler(0, 0, Ju.Random(180));
        ss.sortingOrder += orderAdjust;

        ss.transform.SetParent(transform);

        stains.Add(ss);

        return ss;
    }

    public void cleanStains()
    {
        foreach (SpriteRenderer s in stains)
        {
            // A stain from the prefab overload is no pool's: still on this object and not spawned.
            bool instantiated = s.transform.parent == transform && !PoolManager.Pools["Stain"].IsSpawned(s.transform);
            // Each stain is moved under the Stain pool's object before return, so it no longer
            // follows this surface.
            s.transform.SetParent(PoolController.Main.pools.Find(p => p.poolName == "Stain").transform);

            if (PoolManager.Pools["Stain"].IsSpawned(s.transform))
            {
                PoolManager.Pools["Stain"].Despawn(s.transform);
            }
            else if (instantiated)
            {
                Destroy(s.gameObject);
            }
        }
        // Clearing the list lets the same object gather new stains after reuse.
        stains.Clear();
    }
}
