/*
 * Base MonoBehaviour that forwards state queries and changes to a StateEngine on the same
 * GameObject, and passes itself to that engine when Initialize is called.
 */
using System;
using UnityEngine;

namespace StateMachine
{
    [RequireComponent(typeof(StateEngine))]
    public class StateBehaviour : MonoBehaviour
    {
        private StateEngine _stateMachine;

        /// <summary>
        /// Looks the engine up once and caches it. If none is found, it adds one and fetches it
        /// again, so a missing component is created rather than returned as null.
        /// </summary>
        public StateEngine stateMachine
        {
            get
            {
                if (_stateMachine == null) {
                    _stateMachine = GetComponent<StateEngine>();
                }
                if (_stateMachine == null) {
                    gameObject.AddComponent<StateEngine>();
                    _stateMachine = GetComponent<StateEngine>();
                }
                return _stateMachine;
            }
        }

        public Enum GetState()
        {
            return stateMachine.GetState();
        }

        protected void Initialize<T>()
        {
            stateMachine.Initialize<T>(this);
        }

        /// <summary>
        /// Without an explicit transition, the change uses StateTransition.Safe.
        /// </summary>
        protected virtual void ChangeState(Enum newState)
        {
            stateMachine.ChangeState(newState, StateTransition.Safe);
        }

        protected virtual void ChangeState(Enum newState, StateTransition transition)
        {
            stateMachine.ChangeState(newState, transition);
        }
    }
}
