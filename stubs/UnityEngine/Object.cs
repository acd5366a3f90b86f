// Stand-in for Unity (UnityEngine): Object with Unity's null rules, Instantiate (tree clone) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
        public override int GetHashCode() => id;

        // A destroyed object compares equal to null and is false in `if (x)`.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Destroy ----
        public static void Destroy(Object obj, float t = 0) { if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keepOnLoad = true;
        }

        // ---- Find ----
        // Components (or GameObjects) on live objects, active ones unless includeInactive, enabled or not.
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var list = new List<T>();
            bool wantGo = typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object);
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.destroyed || !go.IsLive || !includeInactive && !go.activeInHierarchy) continue;
                if (wantGo && go is T g) list.Add(g);
                foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, null, null, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, position, rotation, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, position, rotation, parent, false);

        static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool stays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Plain asset (Material, ScriptableObject...): copy its fields.
                var map0 = new Dictionary<object, object>();
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map0[original] = copy;
                CopyFields(original, copy, map0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject clone;
            EngineLoop.building++; // wake only after the whole tree is built and placed
            try
            {
                clone = CloneTree(srcGo, map, pairs);
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
                clone.name = srcGo.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, stays);
                else t.SetParent(null, true);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            }
            finally { EngineLoop.building--; }
            if (EngineLoop.building == 0) EngineLoop.WakePending();
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.activeSelf = src.activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            if (src.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component d = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = d;
                pairs.Add((c, d));
                if (!(c is Transform)) go.Attach(d);
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                CloneTree(child.gameObject, map, pairs).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // Unity serialization rule for a field: engine-declared fields are all copied unless
        // [NonSerialized]; game fields are copied when public or [SerializeField].
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, f.DeclaringType.Assembly == typeof(Object).Assembly);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        // A game field of a type Unity does not serialize keeps the clone's own (constructor) value.
        static readonly object Skip = new object();
        static bool SerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
            && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);

        // Deep copy of serialized data; references to objects inside the cloned tree point at the clones.
        static object CopyValue(object v, Dictionary<object, object> map, bool engineField, int depth = 0)
        {
            // Every struct value is copied as it stands, including a game struct without
            // [Serializable]. Unity copies only structs marked [Serializable], so in Unity such a
            // field keeps its default in the clone.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (depth > 10) return Skip;
            Type t = v.GetType();
            object Elem(object e) { object c = CopyValue(e, map, engineField, depth + 1); return c == Skip ? null : c; }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Elem(a.GetValue(i)), i);
                return na;
            }
            // Nested containers such as a List of Lists are copied level by level here. Unity's
            // serializer does not copy nested containers, so in Unity the clone keeps its
            // constructor value.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(Elem(e));
                return nl;
            }
            // Unity's own serializer never copies Dictionary fields, so in Unity a clone keeps the
            // value its constructor gave. This stub deep-copies them, keys and values alike.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) // as Odin serializes them
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) nd[Elem(e.Key)] = Elem(e.Value);
                return nd;
            }
            if (SerializableClass(t))
            {
                object n = New(t);
                foreach (FieldInfo f in SerializedFields(t))
                {
                    object c = CopyValue(f.GetValue(v), map, f.DeclaringType.Assembly == typeof(Object).Assembly, depth + 1);
                    if (c != Skip) f.SetValue(n, c);
                }
                return n;
            }
            return engineField ? v : Skip;
        }

        // Like Unity's serializer: the parameterless constructor if there is one, else no constructor.
        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // Unity's defaults for null serialized fields of game classes (on AddComponent / CreateInstance).
        internal static void FillDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (SerializableClass(t) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                {
                    v = New(t);
                    FillDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(o, v);
            }
        }
    }
}
