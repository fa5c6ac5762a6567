/*
 * Per-state set of enter, exit and update callbacks. Each field starts as a StateEngine method
 * group, so none is null until a caller assigns one.
 */
using System;
using System.Collections;

namespace StateMachine
{
    public class StateMapping
    {
        public Enum state;

        public Func<IEnumerator> Enter = StateEngine.DoNothingCoroutine;
        public Func<IEnumerator> Exit = StateEngine.DoNothingCoroutine;

        public Action Finally = StateEngine.DoNothing;

        public Action Update = StateEngine.DoNothing;
        public Action LateUpdate = StateEngine.DoNothing;
        public Action FixedUpdate = StateEngine.DoNothing;

        public StateMapping(Enum state) { this.state = state; }
    }
}
