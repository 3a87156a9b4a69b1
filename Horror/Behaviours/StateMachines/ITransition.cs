/*
 * A transition from one state of T to another that can be executed.
 */
using System;

namespace Horror.Behaviours.StateMachines
{
    public interface ITransition<T> : IEquatable<ITransition<T>>
    {
        T From { get; }

        T To { get; }

        void Execute();
    }
}
