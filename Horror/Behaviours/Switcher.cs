/*
 * Holds an on/off value and raises OnChanged with the new value each time it is set. Start copies
 * the serialized start value without raising the event. Every set through State, Turn, TurnOn or
 * TurnOff invokes the event even when the value does not change, so calling TurnOn twice notifies
 * twice.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Behaviours
{
    [Serializable]
    public class Switcher : MonoBehaviour
    {
        [SerializeField]
        private bool m_StartState;
        [SerializeField]
        private StateChangedEvent m_OnChanged = new StateChangedEvent();

        private bool m_State;

        public StateChangedEvent OnChanged
        {
            get { return m_OnChanged; }
        }
        public bool State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                OnStateChanged(value);
            }
        }

        private void Start()
        {
            m_State = m_StartState;
        }

        public void Turn()
        {
            State = !State;
        }
        public void TurnOn()
        {
            State = true;
        }
        public void TurnOff()
        {
            State = false;
        }

        protected virtual void OnStateChanged(bool state)
        {
            OnChanged.Invoke(state);
        }

        [Serializable]
        public class StateChangedEvent : UnityEvent<bool> { }
    }
}
