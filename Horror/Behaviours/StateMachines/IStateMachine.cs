/*
 * A state machine over keys of T that reports state changes and remembers the previous state.
 */
using UnityEngine.Events;

namespace Horror.Behaviours.StateMachines
{
    public interface IStateMachine<T>
    {
        UnityEvent OnStateChanged { get; }

        T PreviousState { get; }

        T State { get; }

        void Update();

        void SetState(T state);
    }
}
