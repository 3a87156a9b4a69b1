/*
 * A state of a state machine over T, with enter, exit and update hooks.
 */
using System;

namespace Horror.Behaviours.StateMachines
{
    public interface IState<T> : IEquatable<IState<T>>
    {
        T Activator { get; }

        void OnEnter();

        void OnExit();

        void OnUpdate();
    }
}
