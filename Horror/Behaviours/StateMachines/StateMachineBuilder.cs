/*
 * Collects states and transitions through chained Add calls and hands them to a new StateMachine
 * on Build, which can be called again to make another machine from the entries added so far.
 * AddTransition throws at once on a null action, while null state callbacks become no-ops. Without
 * a start key the machine begins at the key type's default value, such as 0 for an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Horror.Behaviours.StateMachines
{
    public class StateMachineBuilder<TKey> : IStateMachineBuilder<StateMachine<TKey>, TKey>
        where TKey : struct
    {
        private List<Transition<TKey>> m_Transitions = new List<Transition<TKey>>();
        private List<State<TKey>> m_States = new List<State<TKey>>();

        public StateMachineBuilder<TKey> AddState(TKey key, System.Action onEnter, System.Action onExit, Action onUpdate)
        {
            m_States.Add(new State<TKey>(key, onEnter, onExit, onUpdate));
            return this;
        }
        public StateMachineBuilder<TKey> AddTransition(TKey from, TKey to, System.Action action)
        {
            m_Transitions.Add(new Transition<TKey>(from, to, action));
            return this;
        }

        public StateMachine<TKey> Build()
        {
            return Build(default);
        }
        public StateMachine<TKey> Build(TKey state)
        {
            return new StateMachine<TKey>(m_Transitions.Cast<ITransition<TKey>>(), m_States.Cast<IState<TKey>>(), state);
        }
    }
}
