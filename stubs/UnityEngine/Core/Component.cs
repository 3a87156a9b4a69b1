// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not available here): forwarding to the GameObject, enabled, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Started, m_EnableCalled;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.m_Transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);

        public bool TryGetComponent(Type type, out Component component) => m_GameObject.TryGetComponent(type, out component);

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);

        public Component GetComponentInChildren(Type type, bool includeInactive) => m_GameObject.GetComponentInChildren(type, includeInactive);

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);

        public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);

        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();

        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInParent(type, includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);

        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (value)
                    EngineLoop.Activate(this);
                else
                    EngineLoop.Deactivate(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject is object && m_GameObject.m_ActiveInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.m_ActiveInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineScheduler.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is object && routine.m_Owner == this)
                CoroutineScheduler.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine) => CoroutineScheduler.Stop(this, routine);

        public void StopAllCoroutines() => CoroutineScheduler.StopAll(this);
    }
}
