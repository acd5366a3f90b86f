/*
 * Leaves stains on surfaces it keeps touching and tracks every stain it made so it can clear them
 * all. It only stains objects on layers 18 or 19 that have a Stainable, and nothing while the
 * player is disabled. Stainable decides placement and spacing.
 */
using LanteRel;
using DarkTonic.MasterAudio;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stainer : MonoBehaviour
{
    public List<SpriteRenderer> stainPrefabs = new List<SpriteRenderer>();

    public int maxStains = 1000;
    /// <summary>
    /// Stains this stainer made, across all surfaces, oldest first.
    /// </summary>
    private List<SpriteRenderer> stains = new List<SpriteRenderer>();

    void OnCollisionStay2D(Collision2D collision)
    {
        // Runs every physics step of contact and uses only the first contact point; Stainable's
        // spacing rule stops repeats.
        stain(collision.gameObject, collision.contacts[0].point);
    }

    public void stain(GameObject gO, Vector2 pos)
    {
        if (PlayerController.Main.disabled || (gO.layer != 18 && gO.layer != 19))
        {
            return;
        }

        Stainable stainable = gO.GetComponent<Stainable>();

        if (stainable)
        {
            // Past the cap, the oldest entry is only removed from this list; its sprite stays on
            // the surface.
            if (stains.Count > maxStains)
            {
                stains.RemoveAt(0);
            }

            SpriteRenderer s = stainable.stain(pos);
            if (s)
            {
                stains.Add(s);
            }
        }
    }

    public void cleanStains()
    {
        foreach (SpriteRenderer s in stains)
        {
            // A stain destroyed with its object has nothing left to return.
            if (!s)
            {
                continue;
            }
            // Stains are moved under the pool's object before return.
            s.transform.SetParent(PoolController.Main.pools.Find(p => p.poolName == "Stain").transform);
            if (PoolManager.Pools["Stain"].IsSpawned(s.transform))
            {
                PoolManager.Pools["Stain"].Despawn(s.transform);
            }
        }
        stains.Clear();
    }
}
