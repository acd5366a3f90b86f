// Stand-in for Unity (UnityEngine): the frame loop (lifecycle messages, coroutines, Invoke, destroys, Time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// Stand-in only: drives the frames that Unity's player would run.
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        public static int frameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int building;
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        sealed class Inv { public MonoBehaviour mb; public string name; public double due; }
        static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static double fixedAcc;
        static int fixedCount;

        /// Runs a builder; the objects it creates wake (Awake, OnEnable) only after it returns.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakePending();
        }

        /// Stand-in only: a fresh start (the start calls it first, so each test begins anew): every
        /// object goes, kept ones too, with the work still pending.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.prefabRoot) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.Clear(); invokes.Clear(); destroys.Clear();
            // Physics steps start in phase with the frames, as at a fresh start.
            fixedAcc = 0;
            Time.timeScale = 1;
            Input.Reset();
            Application.isQuitting = false;
        }

        /// One frame of 1/60 s unscaled time.
        public static void Step()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTimeD += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.timeD += Time.frameDelta;
            Input.NextFrame();
            StartPass();
            fixedAcc += Time.frameDelta;
            // Every owed physics step runs in the same frame; Unity also caps a frame's catch-up
            // time with Time.maximumDeltaTime, which has no counterpart here.
            while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Time.fixedTimeD += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                fixedCount++;
                Resume(3);
                Time.inFixed = false;
            }
            ParticleSystem.RunFrame();
            Broadcast("Update");
            Resume(0);
            Broadcast("LateUpdate");
            RunInvokes();
            Animator.RunEvents();
            var ready = destroys.FindAll(d => d.due <= Time.timeD + 1e-9);
            destroys.RemoveAll(d => d.due <= Time.timeD + 1e-9);
            foreach (var d in ready) DestroyNow(d.obj);
            SceneManager.LoadPending();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void StartPass()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (mb.isOn && !mb.started && !mb.destroyed) { mb.started = true; any = true; Call(mb, "Start"); }
                if (!any) break;
            }
        }

        static void Broadcast(string msg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isOn && mb.started && !mb.destroyed) Call(mb, msg);
        }

        // ---- lifecycle ----
        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            // Unity calls Awake and OnEnable inside Instantiate or AddComponent itself; here,
            // while a Build is running, they wait until the outermost Build returns and
            // WakePending syncs them.
            if (building > 0) { mb.deferred = true; pending.Add(mb); }
            else Sync(mb);
        }

        internal static void WakePending()
        {
            var list = pending.ToArray();
            pending.Clear();
            foreach (MonoBehaviour mb in list) mb.deferred = false;
            foreach (MonoBehaviour mb in list) Sync(mb);
        }

        static bool Active(GameObject go) => !go.destroyed && go.IsLive && go.activeInHierarchy;

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's state.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.deferred) return;
            bool active = Active(mb.gameObject);
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                active = !mb.destroyed && Active(mb.gameObject);
            }
            bool want = active && mb.enabled && mb.awoken;
            if (want && !mb.isOn) { mb.isOn = true; Call(mb, "OnEnable"); }
            else if (!want && mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
        }

        // After SetActive or SetParent: every behaviour in the tree is synced; inactive ones lose their coroutines.
        internal static void Refresh(GameObject go)
        {
            bool active = Active(go);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (!active) StopCoroutine(mb, null, null);
                    Sync(mb);
                }
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        // ---- messages: found by name, private too, on the most derived class first ----
        static readonly Dictionary<(Type, string), (MethodInfo m, Type p)[]> methodCache = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
        static (MethodInfo m, Type p)[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var ms)) return ms;
            ms = Array.Empty<(MethodInfo, Type)>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var found = new List<(MethodInfo, Type)>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition) found.Add((m, ps.Length == 0 ? null : ps[0].ParameterType));
                }
                if (found.Count > 0) { ms = found.ToArray(); break; }
            }
            return methodCache[(type, name)] = ms;
        }

        // A message with an argument goes to a one-parameter method that takes it, else to one without parameters.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null; bool one = false;
            foreach (var (m, p) in ms)
            {
                if (p == null) { if (pick == null || arg == null) { pick = m; one = false; } }
                else if (withArg && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)) && (pick == null || arg != null)) { pick = m; one = true; }
            }
            if (pick == null) return false;
            try
            {
                object r = pick.Invoke(mb, one ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Active(mb.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.frame = frameCount;
                c.waitFor = null;
                switch (y)
                {
                    case IEnumerator e: c.stack.Push(e); continue;
                    case WaitForSeconds w: c.kind = 1; c.until = Time.timeD + w.seconds; return;
                    case WaitForSecondsRealtime r: c.kind = 2; c.until = Time.unscaledTimeD + r.waitTime; return;
                    case WaitForFixedUpdate _: c.kind = 3; c.fixedMark = fixedCount; return;
                    case Coroutine co: c.kind = 4; c.waitFor = co; return;
                    default: c.kind = 0; return;
                }
            }
        }

        // phase 0: after Update (frames, seconds, other coroutines); 3: after a physics step.
        static void Resume(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !Active(c.owner.gameObject)) { c.done = true; continue; }
                bool ready = phase switch
                {
                    3 => c.kind == 3 && c.fixedMark < fixedCount,
                    _ => c.kind switch
                    {
                        0 => c.frame < frameCount,
                        1 => Time.timeD >= c.until - 1e-9 && c.frame < frameCount,
                        2 => Time.unscaledTimeD >= c.until - 1e-9 && c.frame < frameCount,
                        4 => c.waitFor == null || c.waitFor.done,
                        _ => false
                    }
                };
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb && (co == null && routine == null || c == (object)co || c.root == routine)) c.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
            => invokes.Add(new Inv { mb = mb, name = name, due = Time.timeD + time });
        internal static void CancelInvoke(MonoBehaviour mb, string name)
            => invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (Inv inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue; // cancelled meanwhile
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                if (inv.due > Time.timeD + 1e-9) continue;
                invokes.Remove(inv);
                Call(inv.mb, inv.name);
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.timeD + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyTree(go);
                    go.transform.SetParentRaw(null);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    Transform.RemoveRef(c.gameObject.components, c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutine(mb, null, null);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && Active(mb.gameObject)) Call(mb, "OnApplicationQuit");
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static float frameDelta;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)(inFixed ? fixedTimeD : timeD);
        public static int frameCount => EngineLoop.frameCount;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind, frame, fixedMark;
        internal double until;
        internal Coroutine waitFor;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
