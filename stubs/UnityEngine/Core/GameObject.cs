// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, tags, layers, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy;
        internal bool m_Template, m_Dying;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
            m_ActiveInHierarchy = true;
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_SceneHandle = SceneManager.GetActiveScene().handle;
            Attach(m_Transform = new Transform());
            if (!template)
                EngineLoop.Register(this);
        }

        public Transform transform => m_Transform;

        /// <summary>
        /// Any int is accepted as a layer in this stub. Unity only allows layers in the range 0 to
        /// 31 and logs an error for other values.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is accepted as a tag here, and null or empty becomes
            // "Untagged". Unity logs an error when a tag is not defined in the project's tag list.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => m_ActiveInHierarchy;

        public void SetActive(bool value)
        {
            // Calling SetActive on a destroyed GameObject does nothing in this stub. In Unity,
            // using a destroyed GameObject throws a MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed)
                return;
            m_ActiveSelf = value;
            RefreshActive();
        }

        internal void RefreshActive()
        {
            Transform p = m_Transform.parent;
            bool now = !m_Destroyed && !m_Dying && !m_Template && m_ActiveSelf && (p is null || p.gameObject.m_ActiveInHierarchy);
            if (now == m_ActiveInHierarchy)
                return;
            m_ActiveInHierarchy = now;
            foreach (Component c in m_Components.ToArray())
            {
                if (m_ActiveInHierarchy != now)
                    return;
                if (now)
                    EngineLoop.Activate(c);
                else
                    EngineLoop.Deactivate(c);
            }
            if (m_ActiveInHierarchy != now)
                return;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                child.gameObject.RefreshActive();
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_Template)
                EngineLoop.RegisterComponent(c);
        }

        internal Transform ReplaceTransform(Type type)
        {
            Transform old = m_Transform;
            if (old.GetType() == type)
                return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = this;
            t.TakeOver(old);
            m_Components[m_Components.FindIndex(x => ReferenceEquals(x, old))] = t;
            old.m_Destroyed = true;
            EngineLoop.UnregisterComponent(old);
            if (!m_Template)
                EngineLoop.RegisterComponent(t);
            m_Transform = t;
            EngineLoop.FillSerialized(t, 0);
            return t;
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add '" + type + "' to " + name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
                return ReplaceTransform(type);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogError("Can't add component '" + type.Name + "' because one is already on " + name);
                return null;
            }
            AddRequired(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineLoop.FillSerialized(c, 0);
            if (m_ActiveInHierarchy)
                EngineLoop.Activate(c);
            return c;
        }

        internal void AddRequired(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r == null || GetComponent(r) != null)
                        continue;
                    if (typeof(Transform).IsAssignableFrom(r))
                        ReplaceTransform(r);
                    else if (!r.IsAbstract && !r.IsInterface && r != type)
                        AddComponent(r);
                }
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>() => Convert<T>(Collect(typeof(T), false, 0));

        public Component[] GetComponents(Type type) => Collect(type, false, 0).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> all = Collect(type, includeInactive, 1);
            return all.Count > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => Convert<T>(Collect(typeof(T), includeInactive, 1));

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            List<Component> all = Collect(type, includeInactive, -1);
            return all.Count > 0 ? all[0] : null;
        }

        static T[] Convert<T>(List<Component> list)
        {
            var result = new T[list.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (T)(object)list[i];
            return result;
        }

        // direction: 0 = this object only, 1 = this and children (depth first), -1 = this and parents
        List<Component> Collect(Type type, bool includeInactive, int direction)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, direction, list);
            return list;
        }

        void Collect(Type type, bool includeInactive, int direction, List<Component> list)
        {
            if (direction == 0 || includeInactive || m_ActiveInHierarchy)
            {
                foreach (Component c in m_Components)
                {
                    if (type.IsInstanceOfType(c))
                        list.Add(c);
                }
            }
            if (direction > 0)
            {
                foreach (Transform child in m_Transform.m_Children)
                    child.gameObject.Collect(type, includeInactive, direction, list);
            }
            else if (direction < 0 && m_Transform.parent is object)
                m_Transform.parent.gameObject.Collect(type, includeInactive, direction, list);
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            if (!m_ActiveInHierarchy)
                return false;
            bool any = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed)
                    continue;
                MethodInfo m = EngineLoop.FindMessage(c.GetType(), methodName, value);
                if (m == null)
                    continue;
                any = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                try
                {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return any;
        }

        #endregion

    }
}
