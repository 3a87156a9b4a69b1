// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not available here): forwarding to the GameObject, enabled, coroutines.
using System;
using System.Collections;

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

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        /// <summary>
        /// Takes only a method name here; Unity also has overloads with a value and
        /// SendMessageOptions.
        /// </summary>
        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);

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

    /// <summary>
    /// Has only the IEnumerator StartCoroutine and Coroutine StopCoroutine here. Unity also offers
    /// string overloads, StopAllCoroutines and Invoke.
    /// </summary>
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
    }
}
