using System;

namespace Horror.Behaviours.StateMachines
{
    /// <summary>
    /// Missing callbacks are replaced with no-ops, so the On methods can be called without null
    /// checks. Two states are equal when they share an Activator and the same callbacks, so states
    /// that only share a key are all kept.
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
            if (!(other is State<T> state)) return false;

            return Activator.Equals(state.Activator) && m_OnEnterAction == state.m_OnEnterAction
                && m_OnExitAction == state.m_OnExitAction && m_OnUpdateAction == state.m_OnUpdateAction;
        }

        public override int GetHashCode() => Activator.GetHashCode();
    }
}
