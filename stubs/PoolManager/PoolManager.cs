// Stand-in for PoolManager (PathologicalGames): named SpawnPools that reuse despawned instances of their prefabs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>
    /// This stub has no preloading or per-prefab instance limits, unlike the library's prefab
    /// pools, so Spawn makes a new instance whenever no despawned one of that prefab is waiting.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        // Prefab name -> prefab (set up in the scene in Unity).
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();   // instance -> prefab
        readonly List<(Transform inst, Transform prefab)> despawned = new List<(Transform, Transform)>();

        void Awake() => PoolManager.Pools[poolName] = this;

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this)
                PoolManager.Pools.Remove(poolName);
        }

        // Reuses a despawned instance of the prefab if there is one, else makes one under the pool.
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            despawned.RemoveAll(d => d.inst == null);
            int i = despawned.FindIndex(d => d.prefab == prefab);
            Transform inst;
            if (i >= 0)
            {
                inst = despawned[i].inst;
                despawned.RemoveAt(i);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Instantiate(prefab, pos, rot);
                inst.SetParent(transform);
            }
            spawned[inst] = prefab;
            inst.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            ParticleSystem ps = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            ps.Play();
            StartCoroutine(despawnWhenDone(ps.transform, ps));
            return ps;
        }

        // A spawned particle system goes back to the pool once it has finished playing.
        IEnumerator despawnWhenDone(Transform instance, ParticleSystem ps)
        {
            do
                yield return null;
            while (ps != null && ps.isPlaying && IsSpawned(instance));
            if (IsSpawned(instance))
                Despawn(instance);
        }

        public bool IsSpawned(Transform instance) => instance != null && spawned.ContainsKey(instance);

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance, out Transform prefab))
            {
                Debug.LogWarning($"SpawnPool {poolName}: {(instance == null ? "null" : instance.name)} is not spawned here");
                return;
            }
            if (instance == null)
                return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            despawned.Add((instance, prefab));
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(despawnLater(instance, seconds));

        IEnumerator despawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance))
                Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform t in spawned.Keys.ToList())
                Despawn(t);
        }
    }
}
