// Stand-in for Unity (UnityEngine): GameObject (components, activation, messages, prefab roots).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefabRoot, keepOnLoad;
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        /// <summary>
        /// Any int is stored here, while Unity's layer setter reports an error for values outside 0
        /// to 31.
        /// </summary>
        public int layer;
        string m_tag = "Untagged";
        /// <summary>
        /// Any non-null string becomes the tag in this stub, unlike Unity, which rejects a tag that
        /// its tag manager does not define; null turns into Untagged here.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        /// Stand-in only: a prefab asset root. It and everything under it is never live.
        public static GameObject CreatePrefab(string name) => new GameObject(name) { prefabRoot = true };

        // Live: a scene object (not part of a prefab asset) that is not destroyed.
        internal bool IsLive
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.prefabRoot) return false;
                return true;
            }
        }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) return false;
                return true;
            }
        }

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            EngineLoop.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        // ---- components ----
        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return transform;
            if (t == typeof(RectTransform)) return transform as RectTransform ?? ReplaceTransform(new RectTransform());
            var c = (Component)Activator.CreateInstance(t, true);
            FillDefaults(c);
            Attach(c);
            return c;
        }

        // Unity swaps a UI object's Transform for a RectTransform in place.
        internal RectTransform ReplaceTransform(RectTransform r)
        {
            Transform old = transform;
            r.localPosition = old.localPosition; r.localRotation = old.localRotation; r.localScale = old.localScale;
            if (old.parent != null) { r.m_parent = old.parent; old.parent.children[old.parent.children.FindIndex(c => ReferenceEquals(c, old))] = r; }
            foreach (Transform c in old.children.ToArray()) c.SetParentRaw(r);
            components[components.FindIndex(c => ReferenceEquals(c, old))] = r;
            r.gameObject = this;
            transform = r;
            return r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(transform, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(Transform t, List<T> l, bool inactive)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            l.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.children) Collect(c, l, inactive);
        }
        /// <summary>
        /// The walk checks every ancestor whether it is active or not, unlike Unity, whose default
        /// GetComponentInParent skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && (Component)(object)c != null) return c;
            }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (!destroyed && activeInHierarchy && IsLive)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && EngineLoop.Call(mb, methodName, value, true)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
