// Stand-in for More Effective Coroutines (MEC): IEnumerator<float> coroutines run by a Timing object's Update in the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal readonly int id;
        internal CoroutineHandle(int id) { this.id = id; }
    }

    public class Timing : MonoBehaviour
    {
        class Routine { public int id; public IEnumerator<float> it; public float resumeAt; public bool done; }

        static Timing instance;
        static int lastId;
        readonly List<Routine> routines = new List<Routine>();

        // Lives on its own object that scene loads keep.
        static Timing Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("Timing Controller");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Timing>();
                }
                return instance;
            }
        }

        // Runs the coroutine at once up to its first yield; a yielded value is the game time at which it goes on
        // (0 = next frame).
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            Routine r = new Routine { id = ++lastId, it = coroutine };
            Timing t = Instance;
            if (step(r))
                t.routines.Add(r);
            return new CoroutineHandle(r.id);
        }

        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (instance == null)
                return 0;
            Routine r = instance.routines.Find(x => x.id == handle.id && !x.done);
            if (r == null)
                return 0;
            r.done = true;
            return 1;
        }

        void Update()
        {
            foreach (Routine r in routines.ToArray())
                if (!r.done && Time.time >= r.resumeAt && !step(r))
                    r.done = true;
            routines.RemoveAll(r => r.done);
        }

        static bool step(Routine r)
        {
            try
            {
                if (!r.it.MoveNext())
                    return false;
                r.resumeAt = r.it.Current;
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }
        }
    }
}

public static class MECExtensionMethods
{
    // Ends the coroutine once the object is destroyed or inactive.
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
            yield return coroutine.Current;
    }
}
