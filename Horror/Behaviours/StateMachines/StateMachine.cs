/*
 * Runs a keyed state machine: states and transitions are tagged with key values, and the current
 * key decides which state callbacks run. The constructor enters the initial key's states without
 * running any transition. SetState exits the old key's states, runs transitions whose From and To
 * match the old and new keys, enters the new key's states, refreshes the cached current states and
 * raises OnStateChanged, in that order. Update forwards only to the cached states.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace Horror.Behaviours.StateMachines
{
    public class StateMachine<T> : IStateMachine<T>
        where T : struct
    {
        public StateMachine(IEnumerable<ITransition<T>> transitions, IEnumerable<IState<T>> states) : this(transitions, states, default)
        {
        }
        public StateMachine(IEnumerable<ITransition<T>> transitions, IEnumerable<IState<T>> states, T state)
        {
            // Duplicates are dropped by Distinct, and a null sequence leaves the empty array.
            if (transitions != null) Transitions = transitions.Distinct().ToArray();
            if (states != null) States = states.Distinct().ToArray();

            // PreviousState starts equal to the initial key, so before the first change both
            // report it.
            PreviousState = state;
            State = state;
            InitStateMachine();
        }

        protected ITransition<T>[] Transitions { get; private set; } = new ITransition<T>[0];
        protected IState<T>[] States { get; private set; } = new IState<T>[0];

        private IState<T>[] m_CurrentStates = new IState<T>[0];

        public UnityEvent OnStateChanged { get; private set; } = new UnityEvent();
        public T PreviousState { get; private set; }
        public T State { get; private set; }

        public void Update()
        {
            foreach (var state in m_CurrentStates) state.OnUpdate();
        }
        public void SetState(T state)
        {
            // Setting the current key again does nothing: no callbacks run and no event fires.
            if (State.Equals(state)) return;

            PreviousState = State;
            State = state;
            Execute();
            OnStateChanged.Invoke();
        }

        private void InitStateMachine()
        {
            // This path skips null states, unlike the exit and enter loops used by SetState.
            ForceExecuteEnterStates(State);
            CacheCurrentStates();
        }

        private void Execute()
        {
            ExecuteExitStates(PreviousState);
            ExecuteTransition();
            ExecuteEnterStates(State);
            CacheCurrentStates();
        }
        private void ExecuteTransition()
        {
            foreach (var transition in Transitions)
            {
                // Several transitions may match one change; each runs, in the order they were
                // added.
                if (!transition.From.Equals(PreviousState) || !transition.To.Equals(State)) continue;

                transition.Execute();
            }
        }
        private void ExecuteExitStates(T activator)
        {
            foreach (var state in States)
            {
                if (!state.Activator.Equals(activator)) continue;

                state.OnExit();
            }
        }
        private void ExecuteEnterStates(T activator)
        {
            foreach (var state in States)
            {
                if (!state.Activator.Equals(activator)) continue;

                state.OnEnter();
            }
        }
        private void ForceExecuteEnterStates(T activator)
        {
            foreach (var state in States)
            {
                if (state == null ||
                    !state.Activator.Equals(activator)) continue;

                state.OnEnter();
            }
        }
        private void CacheCurrentStates() =>
            m_CurrentStates = States.Where(state => state.Activator.Equals(State)).ToArray();
    }
}
