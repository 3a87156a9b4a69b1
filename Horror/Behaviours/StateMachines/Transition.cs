/*
 * Pairs a from key and a to key with an action that StateMachine runs on a matching change. A null
 * action is rejected at construction, and equality compares only the two keys, so transitions
 * between the same keys are equal whatever their actions.
 */
using System;

namespace Horror.Behaviours.StateMachines
{
    public struct Transition<T> : ITransition<T>
        where T : struct
    {
        private System.Action m_Action;

        public Transition(T from, T to, System.Action action)
        {
            if (action is null) throw new ArgumentNullException(nameof(action));

            From = from;
            To = to;
            m_Action = action;
        }

        public T From { get; private set; }
        public T To { get; private set; }

        public bool Equals(ITransition<T> other)
        {
            if (other is null) return false;

            return To.Equals(other.To) && From.Equals(other.From);
        }

        public void Execute()
        {
            m_Action();
        }
    }
}
