// Stand-in for Unity (UnityEngine): Transform hierarchy (local/world position, rotation, scale) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [System.NonSerialized] internal Transform m_parent;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        /// <summary>
        /// Iterates a copy taken at the call, so children moved during the loop don't change it;
        /// Unity's enumerator walks the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        // Product of the scales down the hierarchy (rotated, skewed scales are not modelled).
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (gameObject != null) EngineLoop.Refresh(gameObject);
        }
        // Engine lists compare by reference (a destroyed object Equals null, as in Unity).
        internal static void RemoveRef<T>(List<T> l, T x) where T : class
        {
            int i = l.FindIndex(e => ReferenceEquals(e, x));
            if (i >= 0) l.RemoveAt(i);
        }
        internal void SetParentRaw(Transform p)
        {
            if (m_parent != null) RemoveRef(m_parent.children, this);
            m_parent = p;
            p?.children.Add(this);
        }

        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null, true); }
        /// <summary>
        /// A root object keeps its place here, since only a parent's children list is reordered;
        /// Unity also orders root objects in the scene.
        /// </summary>
        public void SetAsFirstSibling() { if (m_parent != null) { RemoveRef(m_parent.children, this); m_parent.children.Insert(0, this); } }
    }

    // UI transform: a Transform with a size (layout is not rebuilt).
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
