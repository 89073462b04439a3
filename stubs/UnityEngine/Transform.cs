// Plain stand-in for the Unity engine that lets the project's code run: Transform and RectTransform.
// World position = parent position + localPosition (rotation and scale are not applied to it); angles likewise.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalEuler;
        internal Vector3 m_LocalScale = new Vector3(1, 1, 1);

        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => m_Children.Count;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
        }

        internal Vector3 WorldEuler => m_Parent is null ? m_LocalEuler : m_Parent.WorldEuler + m_LocalEuler;
        public Vector3 localEulerAngles { get => Normalize(m_LocalEuler); set => m_LocalEuler = value; }
        public Vector3 eulerAngles
        {
            get => Normalize(WorldEuler);
            set => m_LocalEuler = m_Parent is null ? value : value - m_Parent.WorldEuler;
        }
        public Quaternion rotation { get => new Quaternion(eulerAngles); set => eulerAngles = value.m_Euler; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        static float Normalize(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? 0f : a;
        }
        static Vector3 Normalize(Vector3 v) => new Vector3(Normalize(v.x), Normalize(v.y), Normalize(v.z));

        public void Translate(Vector3 translation) => position = position + translation;

        public Transform GetChild(int index)
        {
            if (index >= 0 && index < m_Children.Count) return m_Children[index];
            // Unity throws for any index outside the children; here a blank placeholder object
            // instead grows blank children, named by their index, until the index exists.
            if (index >= 0 && m_GameObject.blank && !m_Destroyed)
            {
                while (m_Children.Count <= index) Placeholders.NewBlankChild(this, "Child" + m_Children.Count);
                return m_Children[index];
            }
            throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
        }

        // Direct children by name, or a path "a/b"; inactive children count.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                    if (c.m_GameObject.name == part) { next = c; break; }
                if (next is null)
                {
                    // Unity returns null for a missing name; here only a non-blank or destroyed
                    // object does, while a blank one gets a new blank child with that name.
                    if (!cur.m_GameObject.blank || cur.m_Destroyed) return null;
                    next = Placeholders.NewBlankChild(cur, part).m_Transform;
                }
                cur = next;
            }
            return cur;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (m_Destroyed || ReferenceEquals(p, m_Parent)) return;
            if (!(p is null) && (p.m_Destroyed || p.IsInside(this)))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to itself, one of its children, or a destroyed object.");
                return;
            }
            Vector3 worldPos = position, worldEuler = WorldEuler;
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            if (m_Parent is null) Engine.roots.Remove(go); else m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is null) Engine.roots.Add(go); else p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                m_LocalEuler = p is null ? worldEuler : worldEuler - p.WorldEuler;
            }
            bool now = go.activeInHierarchy;
            if (!was && now) Engine.Activate(go);
            else if (was && !now) Engine.Deactivate(go);
        }

        bool IsInside(Transform ancestor)
        {
            for (Transform t = this; !(t is null); t = t.m_Parent)
                if (ReferenceEquals(t, ancestor)) return true;
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent is null)
            {
                Engine.roots.Remove(m_GameObject);
                Engine.roots.Insert(Math.Clamp(index, 0, Engine.roots.Count), m_GameObject);
            }
            else
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Insert(Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
            }
        }

        /// <summary>
        /// A copy of the child list is enumerated, so reparenting or destroying children in the
        /// loop skips none, unlike Unity, which walks the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100, 100);
        internal RectTransform() { }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    }
}
