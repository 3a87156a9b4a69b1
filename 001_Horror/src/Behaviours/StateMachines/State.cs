using System;

namespace Horror.Behaviours.StateMachines
{
    /// <summary>
    /// Missing callbacks are replaced with no-ops, so the On methods can be called without null
    /// checks. Two states are equal when they share an Activator, regardless of their callbacks.
    /// </summary>
    public struct State<T> : IState<T>
        where T : struct
    {
        private System.Action m_OnEnterAction;
        private System.Action m_OnExitAction;
        private System.Action m_OnUpdateAction;

        public State(T activator,
            Action onEnter,
            Action onExit,
            Action onUpdate)
        {
            Activator = activator;
            m_OnEnterAction = onEnter ?? new Action(() => { });
            m_OnExitAction = onExit ?? new Action(() => { });
            m_OnUpdateAction = onUpdate ?? new Action(() => { });
        }

        public T Activator { get; private set; }

        public void OnEnter()
        {
            m_OnEnterAction();
        }

        public void OnExit()
        {
            m_OnExitAction();
        }

        public void OnUpdate()
        {
            m_OnUpdateAction();
        }

        public bool Equals(IState<T> other)
        {
            if (other is null) return false;

            return Activator.Equals(other.Activator);
        }
    }
}
