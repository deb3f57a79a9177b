/*
 * Switches between state assets listed in the inspector, choosing each by its exact runtime type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
    public class StateMachine : NSMonoBehaviour
    {
        public ReadOnlyCollection<State> States => new(states.ToArray());

        [SerializeField] private List<State> states = new List<State>();
        public State CurrentState { get; private set; }

        public void SwitchState<TNewState>() where TNewState : State
        {
            // Matches the exact type only, so a subclass of TNewState is not found. An unknown
            // type leaves the current state running.
            State stateToSwitch = states.FirstOrDefault(s => s.GetType() == typeof(TNewState));

            if (stateToSwitch == null)
                return;

            // The old state ends before the new one starts. Switching to the current state's type
            // ends it and starts it again.
            if (CurrentState != null)
                CurrentState.EndState();

            CurrentState = stateToSwitch;
            stateToSwitch.StartState();
        }
    }
}
