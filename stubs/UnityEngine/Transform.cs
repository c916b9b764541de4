// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, ordered children,
// sibling indexes, Find by path) and stored positions, rotations, scales and rect sizes. Nothing is
// laid out or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;
        Quaternion m_LocalRotation = Quaternion.identity;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) { p.m_Children.Add(this); gameObject.m_Scene = p.gameObject.m_Scene; }
            if (worldPositionStays) position = world;
            if (before != gameObject.activeInHierarchy) Engine.HierarchyActivationChanged(gameObject, !before);
        }

        List<Transform> Siblings { get { return m_Parent != null ? m_Parent.m_Children : null; } }
        public int GetSiblingIndex()
        {
            if (Siblings != null) return Siblings.IndexOf(this);
            return Engine.AllGameObjects().Where(g => g.transform.m_Parent == null && g.m_Scene == gameObject.m_Scene).ToList().IndexOf(gameObject);
        }
        public void SetSiblingIndex(int index)
        {
            // Does nothing for an object without a parent, unlike Unity, which reorders root
            // objects within their scene.
            if (Siblings == null) return;
            Siblings.Remove(this);
            Siblings.Insert(Math.Max(0, Math.Min(index, Siblings.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in m_Children.ToList()) c.SetParent(null); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 position
        {
            // Takes account of the parents' positions and scales but not their rotations, e.g. a
            // parent at (10,0,0) with scale 2 and a local position of (1,1,0) gives (12,2,0);
            // Unity also rotates by the parent.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Vector3.Scale(value - m_Parent.position, Inverse(m_Parent.lossyScale)); }
        }
        /// <summary>
        /// The local rotation is returned and set, ignoring the parents' rotations, unlike Unity,
        /// where rotation is in world space; eulerAngles below works the same way.
        /// </summary>
        public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 eulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

        static Vector3 Inverse(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        Vector2 Size
        {
            get
            {
                Vector2 parentSize = m_Parent is RectTransform p ? p.Size : Vector2.zero;
                return new Vector2(parentSize.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, parentSize.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
            }
        }
        public Rect rect { get { Vector2 s = Size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = m_Parent is RectTransform p ? p.Size : Vector2.zero;
            Vector2 d = sizeDelta;
            if (axis == Axis.Horizontal) d.x = size - parentSize.x * (anchorMax.x - anchorMin.x);
            else d.y = size - parentSize.y * (anchorMax.y - anchorMin.y);
            sizeDelta = d;
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 p = position, s = lossyScale;
            corners[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y);
            corners[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y);
            corners[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y);
            corners[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y);
        }
    }
}
