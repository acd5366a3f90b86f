// Stand-in for Unity (UnityEngine): Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        public GameObject gameObject { get => m_go; internal set => m_go = value; }
        public Transform transform => m_go.transform;
        public override string name { get => m_go != null ? m_go.name : base.name; set { if (m_go != null) m_go.name = value; } }
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        /// <summary>
        /// This stub compares strings only, so a tag that was never defined just gives false,
        /// unlike Unity, which reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string t) => m_go.tag == t;
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_go != null) EngineLoop.Sync(mb);
            }
        }
        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the frame loop.
        [NonSerialized] internal bool awoken, isOn, started, deferred;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutine(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutine(this, null, routine); }
        public void StopAllCoroutines() => EngineLoop.StopCoroutine(this, null, null);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            FillDefaults(so);
            so.name = "";
            return so;
        }
    }
}
