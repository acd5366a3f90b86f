// Stand-in for Unity (UnityEngine): plain 2D physics (Rigidbody2D, colliders as axis-aligned boxes with a
// PhysicsMaterial2D's bounciness, Physics2D step and queries, collision/trigger messages, the layer collision matrix)
// and the 3D Rigidbody the wheel example spins.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        public float gravityScale = 1f, drag, angularDrag = 0.05f, mass = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        internal Vector2 force, preVelocity;
        internal float torque;
        internal Vector2? moveTarget;

        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.rotation.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += t / inertia * Mathf.Rad2Deg; else torque += t;
        }
        // Reaches the point during the next physics step.
        public void MovePosition(Vector2 p) { moveTarget = p; }

        // A box's moment of inertia, m (w^2 + h^2) / 12, from the body's colliders.
        internal float inertia
        {
            get
            {
                Vector3 e = Vector3.one * 0.5f;
                foreach (Collider2D c in GetComponentsInChildren<Collider2D>()) { e = c.bounds.extents; break; }
                // Only the first collider found counts, and a circle is taken as its box. With
                // radius 0.5 and mass 1 this gives (0.25 + 0.25) / 3 ≈ 0.167. Unity gives a disc m
                // r^2 / 2 = 0.125 and sums every attached collider.
                return Mathf.Max(1e-4f, mass * (e.x * e.x + e.y * e.y) / 3f);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity; // radians per second
        public float maxAngularVelocity = 7f, angularDrag = 0.05f, mass = 1f;
        Vector3 pendingSpin;

        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * t, mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            // Unit inertia: Force and Acceleration act over the next step, Impulse and VelocityChange at once.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) pendingSpin += t * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1f);
            else pendingSpin += mode == ForceMode.Impulse ? t / mass : t;
        }
        internal void step(float dt)
        {
            angularVelocity = Vector3.ClampMagnitude((angularVelocity + pendingSpin) / (1f + dt * angularDrag), maxAngularVelocity);
            pendingSpin = Vector3.zero;
            float deg = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (deg > 0) transform.rotation = Quaternion.AngleAxis(deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        protected virtual Vector2 localSize => Vector2.one;

        // World box from position, rotation (z), lossy scale, offset and size.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Quaternion r = transform.rotation;
                Vector3 c = transform.position + r * new Vector3(offset.x * s.x, offset.y * s.y, 0);
                float ex = Mathf.Abs(localSize.x * s.x) / 2, ey = Mathf.Abs(localSize.y * s.y) / 2;
                float a = r.eulerAngles.z * Mathf.Deg2Rad, cos = Mathf.Abs(Mathf.Cos(a)), sin = Mathf.Abs(Mathf.Sin(a));
                return new Bounds(c, new Vector3(2 * (cos * ex + sin * ey), 2 * (sin * ex + cos * ey), 0));
            }
        }
    }

    /// <summary>
    /// Unity's PhysicsMaterial2D also has a friction value. Here there is only bounciness, and
    /// Simulate always brakes with the fixed 0.4 whatever material the colliders carry.
    /// </summary>
    public class PhysicsMaterial2D : Object { public float bounciness; }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 localSize => size;
    }

    // Treated as its bounding box.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Unity scales a circle's radius by the larger of the x and y scales and keeps it round.
        /// Here each axis scales alone, so scale (2, 1) gives a 2 by 1 box. Rotation also widens
        /// it: radius 0.5 turned 45° gives bounds about 1.41 wide, where Unity's stay 1.
        /// </summary>
        protected override Vector2 localSize => new Vector2(radius * 2, radius * 2);
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
        public Collider2D collider, otherCollider;
    }

    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public Rigidbody2D rigidbody, otherRigidbody;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        // The body's object when the collider has one, as in Unity.
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance, fraction;
        public Collider2D collider;
        // The body's transform when the collider has one, as in Unity.
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers = true;
        const float Skin = 0.01f, Friction = 0.4f, BounceThreshold = 1f;
        static readonly HashSet<long> ignored = new HashSet<long>();
        static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

        static long key(Collider2D a, Collider2D b) => a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (!a || !b) return;
            if (ignore) ignored.Add(key(a, b)); else ignored.Remove(key(a, b));
        }
        // The layer collision matrix (Unity's project setting): pairs of layers that never meet.
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();
        static int layerKey(int a, int b) => a < b ? a << 5 | b : b << 5 | a;
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(layerKey(layer1, layer2)); else ignoredLayers.Remove(layerKey(layer1, layer2));
        }
        static bool skip(Collider2D a, Collider2D b) => ignored.Contains(key(a, b)) || ignoredLayers.Contains(layerKey(a.gameObject.layer, b.gameObject.layer));

        static List<Collider2D> live()
        {
            var l = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled) l.Add(c);
            return l;
        }
        static bool inMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger);
        static bool hits(Bounds a, Bounds b, float skin) =>
            a.min.x < b.max.x + skin && a.max.x > b.min.x - skin && a.min.y < b.max.y + skin && a.max.y > b.min.y - skin;

        // ---- step ----
        // A collider during one step: its box (lo/hi per axis) and its body (null when static).
        class Shape
        {
            public Collider2D c;
            public Rigidbody2D rb;
            public float[] lo = new float[2], hi = new float[2];
            public void fit() { Bounds b = c.bounds; lo[0] = b.min.x; lo[1] = b.min.y; hi[0] = b.max.x; hi[1] = b.max.y; }
            public void shift(int axis, float d) { lo[axis] += d; hi[axis] += d; }
            public bool near(Shape o, float skin, int axis) => lo[axis] < o.hi[axis] + skin && hi[axis] > o.lo[axis] - skin;
            public bool near(Shape o, float skin) => near(o, skin, 0) && near(o, skin, 1);
        }
        class Pair { public Collider2D a, b; public Rigidbody2D ra, rb; public bool trigger; }
        static readonly List<Shape> none = new List<Shape>();
        // Bodies stopped this step moving down onto a body, which carries them if it moves later this step.
        static readonly Dictionary<Rigidbody2D, List<(Rigidbody2D rb, List<Shape> mine)>> riders = new(ReferenceEqualityComparer.Instance);
        static int carrying;

        public static void Simulate(float dt)
        {
            // Physics2D.Simulate here also steps every 3D Rigidbody. In Unity the 2D step never
            // touches 3D bodies.
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.step(dt);
            riders.Clear();
            var shapes = new List<Shape>();
            var byBody = new Dictionary<Rigidbody2D, List<Shape>>(ReferenceEqualityComparer.Instance);
            foreach (Collider2D c in live())
            {
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb && !rb.simulated) continue;
                var sh = new Shape { c = c, rb = rb };
                sh.fit();
                shapes.Add(sh);
                if (rb is null) continue;
                if (!byBody.TryGetValue(rb, out var l)) byBody[rb] = l = new List<Shape>();
                l.Add(sh);
            }

            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) continue;
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                rb.preVelocity = rb.velocity;
                if (dynamic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.velocity /= 1f + dt * rb.drag;
                    rb.angularVelocity += rb.torque / rb.inertia * dt * Mathf.Rad2Deg;
                    rb.angularVelocity /= 1f + dt * rb.angularDrag;
                }
                rb.force = Vector2.zero; rb.torque = 0;
                Vector2 delta = rb.moveTarget.HasValue ? rb.moveTarget.Value - rb.position : rb.velocity * dt;
                rb.moveTarget = null;
                if (!byBody.TryGetValue(rb, out var mine)) mine = none;
                if (rb.angularVelocity != 0)
                {
                    rb.rotation += rb.angularVelocity * dt;
                    foreach (Shape m in mine) m.fit();
                }
                var own = mine.FindAll(m => !m.c.isTrigger);
                if (!dynamic || own.Count == 0) { move(rb, mine, 0, delta.x); move(rb, mine, 1, delta.y); continue; }
                var solid = shapes.FindAll(o => !o.c.isTrigger && !ReferenceEquals(o.rb, rb));
                depenetrate(rb, mine, own, solid);
                for (int axis = 0; axis < 2; axis++)
                {
                    float d = delta[axis], allowed = d;
                    if (d == 0) continue;
                    int other = 1 - axis;
                    Shape by = null, at = null;
                    foreach (Shape o in own)
                        foreach (Shape so in solid)
                        {
                            if (!o.near(so, -Skin, other) || skip(o.c, so.c)) continue;
                            float was = allowed;
                            if (d > 0 && so.lo[axis] >= o.hi[axis] - Skin) allowed = Mathf.Min(allowed, Mathf.Max(0, so.lo[axis] - o.hi[axis]));
                            if (d < 0 && so.hi[axis] <= o.lo[axis] + Skin) allowed = Mathf.Max(allowed, Mathf.Min(0, so.hi[axis] - o.lo[axis]));
                            if (allowed != was) (by, at) = (so, o);
                        }
                    if (allowed != d)
                    {
                        // Stopped: a static or kinematic body keeps its speed and this one takes it; two dynamic
                        // bodies share the normal speed by mass. The speed into it is reflected by the larger
                        // bounciness (Unity's mix) past Unity's bounce threshold (1). Only a body that stopped moving
                        // down onto a body rides it (carried if that moves later this step). Unity's default
                        // friction (0.4) brakes the other axis toward the other body's speed, by 0.4 of the normal
                        // speed the contact took away.
                        Vector2 v = rb.velocity;
                        Rigidbody2D ob = by.rb;
                        float vb = ob ? ob.velocity[axis] : 0, rel = v[axis] - vb;
                        float bounce = Mathf.Abs(rel) > BounceThreshold ? Mathf.Max(at.c.sharedMaterial?.bounciness ?? 0, by.c.sharedMaterial?.bounciness ?? 0) : 0;
                        if (ob?.bodyType != RigidbodyType2D.Dynamic) v[axis] = vb - bounce * rel;
                        else if (rel * d > 0)
                        {
                            float share = ob.mass / (rb.mass + ob.mass);
                            Vector2 w = ob.velocity;
                            w[axis] += (1 + bounce) * rel * (1 - share);
                            ob.velocity = w;
                            v[axis] -= (1 + bounce) * rel * share;
                        }
                        v[other] = Mathf.MoveTowards(v[other], ob ? ob.velocity[other] : 0, Friction * Mathf.Abs(v[axis] - rb.velocity[axis]));
                        rb.velocity = v;
                        if (ob && axis == 1 && d < 0) { if (!riders.TryGetValue(ob, out var rs)) riders[ob] = rs = new(); rs.Add((rb, mine)); }
                    }
                    move(rb, mine, axis, allowed);
                }
            }
            foreach (Shape sh in shapes) sh.fit();
            contacts(shapes);
        }

        // Moves the body's transform (its children follow) and its boxes, and, moving up or down, the bodies that ride it.
        static void move(Rigidbody2D rb, List<Shape> mine, int axis, float d)
        {
            if (d == 0) return;
            Vector3 p = rb.transform.position;
            p[axis] += d;
            rb.transform.position = p;
            foreach (Shape m in mine) m.shift(axis, d);
            if (axis != 1 || carrying > 8 || !riders.TryGetValue(rb, out var rs)) return; // a cap: bodies pressed on each other could carry each other round
            carrying++;
            foreach (var r in rs) move(r.rb, r.mine, axis, d);
            carrying--;
        }

        // Pushes a dynamic body out of static or kinematic boxes it already overlaps, along the shallower axis. Two
        // dynamic bodies that overlap (a coin spawned inside a body) part by their own motion: neither stops the other.
        static void depenetrate(Rigidbody2D rb, List<Shape> mine, List<Shape> own, List<Shape> solid)
        {
            foreach (Shape o in own)
                foreach (Shape so in solid)
                {
                    if (!o.near(so, -Skin) || skip(o.c, so.c) || so.rb?.bodyType == RigidbodyType2D.Dynamic) continue;
                    float px = Mathf.Min(o.hi[0] - so.lo[0], so.hi[0] - o.lo[0]);
                    float py = Mathf.Min(o.hi[1] - so.lo[1], so.hi[1] - o.lo[1]);
                    int axis = px < py ? 0 : 1;
                    float sign = o.lo[axis] + o.hi[axis] >= so.lo[axis] + so.hi[axis] ? 1 : -1;
                    move(rb, mine, axis, sign * Mathf.Min(px, py));
                    Vector2 v = rb.velocity;
                    if (v[axis] * sign < 0) { v[axis] = 0; rb.velocity = v; }
                }
        }

        // Finds touching pairs (sweep along x) and sends Enter/Stay/Exit for collisions and triggers.
        static void contacts(List<Shape> shapes)
        {
            shapes.Sort((p, q) => p.lo[0].CompareTo(q.lo[0]));
            var now = new Dictionary<long, Pair>();
            var events = new List<Action>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count && shapes[j].lo[0] <= shapes[i].hi[0] + 2 * Skin; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if ((a.rb is null && b.rb is null) || ReferenceEquals(a.rb, b.rb)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (!a.near(b, trigger ? 0 : 2 * Skin)) continue;
                    if (!trigger && a.rb?.bodyType != RigidbodyType2D.Dynamic && b.rb?.bodyType != RigidbodyType2D.Dynamic) continue;
                    // Phases are kept per pair and kind: a solid contact turning trigger exits and then enters.
                    long k = key(a.c, b.c) << 1 | (trigger ? 1L : 0);
                    if (skip(a.c, b.c)) continue;
                    var pair = now[k] = new Pair { a = a.c, b = b.c, ra = a.rb, rb = b.rb, trigger = trigger };
                    string phase = touching.ContainsKey(k) ? "Stay2D" : "Enter2D";
                    if (trigger) { events.Add(() => sendTrigger("OnTrigger" + phase, pair)); continue; }
                    // The contact: middle of the boxes' overlap; its normal along the axis of least overlap.
                    float ox = Mathf.Min(a.hi[0], b.hi[0]) - Mathf.Max(a.lo[0], b.lo[0]);
                    float oy = Mathf.Min(a.hi[1], b.hi[1]) - Mathf.Max(a.lo[1], b.lo[1]);
                    var point = new Vector2((Mathf.Max(a.lo[0], b.lo[0]) + Mathf.Min(a.hi[0], b.hi[0])) / 2, (Mathf.Max(a.lo[1], b.lo[1]) + Mathf.Min(a.hi[1], b.hi[1])) / 2);
                    int axis = ox < oy ? 0 : 1;
                    var n = Vector2.zero; n[axis] = a.lo[axis] + a.hi[axis] >= b.lo[axis] + b.hi[axis] ? 1 : -1;
                    events.Add(() => sendCollision("OnCollision" + phase, pair, point, n));
                }
            foreach (var kv in touching)
            {
                if (now.ContainsKey(kv.Key)) continue;
                Pair pair = kv.Value;
                events.Add(() => { if (pair.trigger) sendTrigger("OnTriggerExit2D", pair); else sendCollision("OnCollisionExit2D", pair, null, Vector2.zero); });
            }
            touching = now;
            foreach (Action e in events) e();
        }

        // The message goes to the collider's object and to its body's object if that is another one.
        static void send(Collider2D self, Rigidbody2D body, string msg, object arg)
        {
            GameObject go = self.gameObject;
            if (go.activeInHierarchy) go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            if (body && body.gameObject != go && body.gameObject.activeInHierarchy) body.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
        static void sendTrigger(string msg, Pair p)
        {
            if (!p.a || !p.b) return;
            send(p.a, p.ra, msg, p.b);
            if (p.a && p.b) send(p.b, p.rb, msg, p.a);
        }
        // normal points from b towards a; each side gets the other's collider and body.
        static void sendCollision(string msg, Pair p, Vector2? point, Vector2 normal)
        {
            Collision2D make(Collider2D self, Rigidbody2D rs, Collider2D other, Rigidbody2D ro, Vector2 n) => new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = ro, otherRigidbody = rs,
                relativeVelocity = (ro ? ro.preVelocity : Vector2.zero) - (rs ? rs.preVelocity : Vector2.zero),
                contacts = point.HasValue ? new[] { new ContactPoint2D { point = point.Value, normal = n, collider = other, otherCollider = self } } : new ContactPoint2D[0],
            };
            if (!p.a || !p.b) return;
            send(p.a, p.ra, msg, make(p.a, p.ra, p.b, p.rb, normal));
            if (p.a && p.b) send(p.b, p.rb, msg, make(p.b, p.rb, p.a, p.ra, -normal));
        }

        // ---- queries ----
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> all = cast(origin, direction, distance, layerMask);
            return all.Count > 0 ? all[0] : new RaycastHit2D();
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, Vector2.Distance(start, end), layerMask);
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => cast(start, end - start, Vector2.Distance(start, end), layerMask).ToArray();

        // Slab test against each box; a ray starting inside a box hits it at distance 0.
        static List<RaycastHit2D> cast(Vector2 o, Vector2 dir, float dist, int mask)
        {
            var list = new List<RaycastHit2D>();
            dir = dir.normalized;
            if (dir == Vector2.zero) return list;
            // Rays test each collider's bounds, not its shape. A ray crossing the corner region of
            // a circle's box hits here, while in Unity it misses.
            foreach (Collider2D c in live())
            {
                if (!inMask(c, mask)) continue;
                Bounds b = c.bounds;
                float tMin = 0, tMax = dist;
                Vector2 n = -dir;
                bool miss = false;
                for (int i = 0; i < 2 && !miss; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-8f) { miss = o[i] < b.min[i] || o[i] > b.max[i]; continue; }
                    float t1 = (b.min[i] - o[i]) / dir[i], t2 = (b.max[i] - o[i]) / dir[i];
                    float sign = -1;
                    if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                    if (t1 > tMin) { tMin = t1; n = Vector2.zero; n[i] = sign; }
                    tMax = Mathf.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss) continue;
                list.Add(new RaycastHit2D { collider = c, point = o + dir * tMin, normal = n, distance = tMin, fraction = float.IsInfinity(dist) ? 0 : tMin / Mathf.Max(dist, 1e-8f) });
            }
            list.Sort((a, b) => a.distance.CompareTo(b.distance));
            return list;
        }

        public static Collider2D OverlapPoint(Vector2 p, int layerMask = DefaultRaycastLayers)
        {
            // The test is against the bounds, not the shape. For a circle of radius 0.5 centred at
            // the origin, point (0.45, 0.45) lies about 0.64 away yet counts here, while Unity
            // finds no collider.
            foreach (Collider2D c in live())
                if (inMask(c, layerMask) && c.bounds.Contains(new Vector3(p.x, p.y, c.bounds.center.z))) return c;
            return null;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 p, float radius, int layerMask = DefaultRaycastLayers)
        {
            var l = new List<Collider2D>();
            // Each collider is measured by its bounds. A rotated box, or the corner region of a
            // circle's box, can be reported here where Unity, testing the real shape, reports
            // nothing.
            foreach (Collider2D c in live())
                if (inMask(c, layerMask) && Vector2.Distance(c.bounds.ClosestPoint(new Vector3(p.x, p.y, c.bounds.center.z)), p) <= radius) l.Add(c);
            return l.ToArray();
        }
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers)
        {
            var area = new Bounds();
            area.SetMinMax(new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y)), new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)));
            var l = new List<Collider2D>();
            foreach (Collider2D c in live())
                if (inMask(c, layerMask) && hits(c.bounds, area, 0)) l.Add(c);
            return l.ToArray();
        }
    }
}
