// Stand-in for Unity (UnityEngine): rendering, particle, audio and animation components as state holders (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int id, float v) => floats[id] = v;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material m_material;
        public Material material { get => m_material ??= new Material(); set => m_material = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class ParticleSystemRenderer : Renderer { }

    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }

    // Particles are counted, not simulated: emission rate over the particles' lifetime.
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public float constant { get => constantMax; set { constantMin = constantMax = value; } }
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve(v);
        }
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public ParticleSystemStopAction stopAction { get => ps.stopAction; set => ps.stopAction = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.rate; set => ps.rate = value; }
        }
        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
        }
        public struct TrailModule
        {
            readonly ParticleSystem ps;
            internal TrailModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.trailsEnabled; set => ps.trailsEnabled = value; }
        }

        // Particles hit colliders within the shape's radius; with messages on, each frame of contact sends
        // OnParticleCollision(other object) to this object and OnParticleCollision(this object) to the other.
        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.collisionEnabled; set => ps.collisionEnabled = value; }
            public bool sendCollisionMessages { get => ps.sendCollisionMessages; set => ps.sendCollisionMessages = value; }
            public LayerMask collidesWith { get => ps.collidesWith; set => ps.collidesWith = value; }
        }

        // Stand-in only: playOnAwake is off unless set (Unity's default is on).
        public bool loop = true, playOnAwake, emissionEnabled = true, trailsEnabled, collisionEnabled, sendCollisionMessages;
        public int collidesWith = -1;
        public float duration = 5f, shapeRadius = 1f;
        public MinMaxCurve startLifetime = new MinMaxCurve(5f), rate = new MinMaxCurve(10f);
        public ParticleSystemStopAction stopAction;
        [System.NonSerialized] bool playing, awoken;
        [System.NonSerialized] double playTime, stopTime = double.NegativeInfinity;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public TrailModule trails => new TrailModule(this);
        public CollisionModule collision => new CollisionModule(this);

        // Once a frame: a system set to play on awake starts with its object, a finished non-looping one does its
        // stopAction, and one with collision messages sends them.
        internal static void RunFrame()
        {
            foreach (ParticleSystem ps in FindObjectsOfType<ParticleSystem>())
            {
                if (ps.playOnAwake && !ps.awoken) { ps.awoken = true; ps.Play(); }
                if (ps.playing && !ps.isPlaying)
                {
                    ps.Stop();
                    if (ps.stopAction == ParticleSystemStopAction.Destroy) Destroy(ps.gameObject);
                    else if (ps.stopAction == ParticleSystemStopAction.Disable) ps.gameObject.SetActive(false);
                }
                if (!ps.collisionEnabled || !ps.sendCollisionMessages || ps.particleCount == 0) continue;
                foreach (Collider2D c in Physics2D.OverlapCircleAll(ps.transform.position, ps.shapeRadius, ps.collidesWith))
                {
                    GameObject other = c.gameObject;
                    if (other == ps.gameObject) continue;
                    ps.gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
                    if (other) other.SendMessage("OnParticleCollision", ps.gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        double Now => Time.timeD;
        double EmitEnd => playing ? (loop ? Now : System.Math.Min(Now, playTime + duration)) : stopTime;

        public bool isPlaying => playing && (loop || Now < playTime + duration + startLifetime.constantMax);
        public void Play() { playing = true; playTime = Now; }
        public void Stop() { if (playing) { stopTime = EmitEnd; playing = false; } }

        // Particles emitted at rateOverTime while emitting, each living startLifetime.
        public int particleCount
        {
            get
            {
                if (!emissionEnabled) return 0;
                double from = System.Math.Max(playTime, Now - startLifetime.constantMax), to = EmitEnd;
                return to > from ? (int)System.Math.Ceiling(rate.constantMax * (to - from)) : 0;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }

    // Keeps its parameters; animation events registered by the start fire after their delay.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        static readonly List<(string parameter, float delay, string method)> events = new List<(string, float, string)>();
        static readonly Dictionary<string, float> loops = new Dictionary<string, float>();
        /// Stand-in only: the looping state this animator plays from the start (its default state) until a trigger.
        public string defaultState;
        static readonly List<(Animator anim, string parameter, string method, double due)> due = new List<(Animator, string, string, double)>();

        /// Stand-in only: when the trigger `parameter` is set, or the bool `parameter` set true,
        /// `method` is sent to the Animator's object `delay` seconds (scaled) later.
        public static void RegisterEvent(string parameter, float delay, string method) => events.Add((parameter, delay, method));
        /// Stand-in only: the state `parameter` starts over every `length` seconds, its events with it.
        public static void RegisterLoop(string parameter, float length) => loops[parameter] = length;

        public void SetBool(string name, bool v)
        {
            bool was = GetBool(name);
            bools[name] = v;
            // Only turning it on starts the animation (scripts set it every frame); turning it off leaves it.
            if (v && !was) Fire(name);
            else if (!v) due.RemoveAll(d => d.anim == (object)this && d.parameter == name);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float v) => floats[name] = v;
        // A trigger takes the animator out of its looping default state: the loop stops.
        public void SetTrigger(string name)
        {
            if (defaultState != null && name != defaultState)
            {
                due.RemoveAll(d => d.anim == (object)this && d.parameter == defaultState);
                defaultState = null;
            }
            Fire(name);
        }

        // Setting it again restarts the animation: its pending events start over.
        void Fire(string parameter)
        {
            due.RemoveAll(d => d.anim == (object)this && d.parameter == parameter);
            if (!isActiveAndEnabled || speed <= 0) return;
            foreach (var e in events)
                if (e.parameter == parameter) due.Add((this, parameter, e.method, Time.timeD + e.delay / speed));
            // A loop's end: no message, and the state starts over once nothing of it is pending.
            if (loops.TryGetValue(parameter, out float length)) due.Add((this, parameter, null, Time.timeD + length / speed));
        }

        internal static void RunEvents()
        {
            var ready = due.FindAll(d => !d.anim.destroyed && d.due <= Time.timeD + 1e-9);
            due.RemoveAll(d => d.anim.destroyed || d.due <= Time.timeD + 1e-9);
            foreach (var d in ready)
                if (d.method != null && d.anim.isActiveAndEnabled) d.anim.gameObject.SendMessage(d.method, null, SendMessageOptions.DontRequireReceiver);
            if (loops.Count == 0) return;
            foreach (Animator a in Object.FindObjectsOfType<Animator>())
                if (a.defaultState != null && loops.ContainsKey(a.defaultState) && !due.Exists(d => d.anim == (object)a && d.parameter == a.defaultState))
                    a.Fire(a.defaultState);
        }
    }
}
