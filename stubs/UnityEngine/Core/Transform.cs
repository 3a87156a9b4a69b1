// Stand-in for UnityEngine.Transform (Unity engine, not available here): parent/child hierarchy with world and local position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        protected internal Transform()
        {
        }

        #region Local and world values

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set
            {
                m_LocalPosition = value;
            }
        }

        public Quaternion localRotation
        {
            get => m_LocalRotation;
            set
            {
                // Unity keeps the stored rotation normalized.
                m_LocalRotation = Quaternion.Normalize(value);
            }
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set
            {
                m_LocalScale = value;
            }
        }

        /// <summary>
        /// Read-only here, as are eulerAngles, forward and right below; Unity gives all four
        /// setters as well.
        /// </summary>
        public Vector3 localEulerAngles => m_LocalRotation.eulerAngles;

        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent is null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_Parent is null ? point : m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

        /// <summary>
        /// Only this two-argument form exists here; Unity also has overloads that take a Transform
        /// target or use a default up vector.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        #endregion

        #region Hierarchy

        public Transform parent => m_Parent;

        public Transform root => m_Parent is null ? this : m_Parent.root;

        public int childCount => m_Children.Count;

        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException here, where Unity throws a
        /// UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays) => SetParentCore(parent, worldPositionStays, true);

        internal void SetParentCore(Transform parent, bool worldPositionStays, bool refresh)
        {
            if (ReferenceEquals(parent, m_Parent))
                return;
            for (Transform p = parent; p is object; p = p.m_Parent)
            {
                if (p == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself");
                    return;
                }
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent is object)
            {
                EngineLoop.RemoveRef(m_Parent.m_Children, this);
                if (parent is null && m_GameObject is object)
                    m_GameObject.m_SceneHandle = m_Parent.root.m_GameObject.m_SceneHandle;
            }
            m_Parent = parent;
            if (parent is object)
                parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = m_Parent is null ? scale : Divide(scale, m_Parent.lossyScale);
            }
            if (refresh && m_GameObject is object)
                m_GameObject.RefreshActive();
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                    return null;
                t = next;
            }
            return t;
        }

        internal void CopyLocalFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        internal void TakeOver(Transform old)
        {
            CopyLocalFrom(old);
            m_Parent = old.m_Parent;
            if (m_Parent is object)
                m_Parent.m_Children[m_Parent.m_Children.FindIndex(x => ReferenceEquals(x, old))] = this;
            m_Children.AddRange(old.m_Children);
            foreach (Transform child in m_Children)
                child.m_Parent = this;
            old.m_Children.Clear();
            old.m_Parent = null;
        }

        internal void DetachFromParent()
        {
            if (m_Parent is object)
                EngineLoop.RemoveRef(m_Parent.m_Children, this);
            m_Parent = null;
        }

        #endregion
    }
}
