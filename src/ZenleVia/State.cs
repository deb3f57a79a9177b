/*
 * Abstract base for states run by StateMachine. Each state asset implements its start, end and
 * update work and exposes events for listeners.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public abstract class State : ScriptableObject
    {
        //Start
        public event UnityAction OnStarted;
        public abstract void StartState();

        //End
        public event UnityAction OnEnded;
        public abstract void EndState();

        //Update
        public event UnityAction OnUpdated;
        public abstract void UpdateState();
    }
}
