using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StateMachine
{
	/// <summary>
	/// Runs the states of an enum for a StateBehaviour. The hooks of a state are the owner's methods
	/// named STATE_Enter, STATE_Exit (plain or coroutines), STATE_Finally, STATE_Update,
	/// STATE_LateUpdate and STATE_FixedUpdate; a missing hook does nothing.
	/// </summary>
	public class StateEngine : MonoBehaviour
	{
		readonly Dictionary<Enum, StateMapping> stateLookup = new Dictionary<Enum, StateMapping>();
		StateMapping currentState;
		StateMapping destinationState, queuedState;
		bool inTransition;
		Coroutine transitionRoutine, exitRoutine, enterRoutine;

		public static IEnumerator DoNothingCoroutine() { yield break; }

		public static void DoNothing() { }

		public Enum GetState()
		{
			return currentState != null ? currentState.state : null;
		}

		public void Initialize<T>(StateBehaviour owner)
		{
			stateLookup.Clear();
			foreach (object value in Enum.GetValues(typeof(T)))
			{
				Enum state = (Enum)value;
				StateMapping mapping = new StateMapping(state);
				foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					string prefix = state + "_";
					if (!m.Name.StartsWith(prefix) || m.GetParameters().Length != 0) continue;
					string hook = m.Name.Substring(prefix.Length);
					MethodInfo method = m;
					switch (hook)
					{
						case "Enter": mapping.Enter = Routine(owner, method); break;
						case "Exit": mapping.Exit = Routine(owner, method); break;
						case "Finally": mapping.Finally = () => method.Invoke(owner, null); break;
						case "Update": mapping.Update = () => method.Invoke(owner, null); break;
						case "LateUpdate": mapping.LateUpdate = () => method.Invoke(owner, null); break;
						case "FixedUpdate": mapping.FixedUpdate = () => method.Invoke(owner, null); break;
					}
				}
				stateLookup[state] = mapping;
			}
		}

		static Func<IEnumerator> Routine(object owner, MethodInfo method)
		{
			if (method.ReturnType == typeof(IEnumerator))
				return () => (IEnumerator)method.Invoke(owner, null);
			return () => { method.Invoke(owner, null); return DoNothingCoroutine(); };
		}

		public void ChangeState(Enum newState, StateTransition transition)
		{
			StateMapping next;
			if (!stateLookup.TryGetValue(newState, out next))
				throw new Exception("No state " + newState + " was initialized");
			if (inTransition)
			{
				// A Safe change asked for while a state still exits or enters (LobbyMainNew asks
				// from inside its _Enter hooks) runs when that transition ends; the last one asked wins.
				if (transition == StateTransition.Safe)
				{
					queuedState = next;
					return;
				}
				StopCoroutine(transitionRoutine);
				if (exitRoutine != null) StopCoroutine(exitRoutine);
				if (enterRoutine != null) StopCoroutine(enterRoutine);
				queuedState = null;
			}
			else if (currentState == next) return;
			destinationState = next;
			transitionRoutine = StartCoroutine(Transition());
		}

		IEnumerator Transition()
		{
			inTransition = true;
			while (destinationState != null)
			{
				if (currentState != null)
				{
					exitRoutine = StartCoroutine(currentState.Exit());
					yield return exitRoutine;
					currentState.Finally();
				}
				currentState = destinationState;
				enterRoutine = StartCoroutine(currentState.Enter());
				yield return enterRoutine;
				destinationState = queuedState != currentState ? queuedState : null;
				queuedState = null;
			}
			inTransition = false;
		}

		// Deactivation stops the coroutines, and with them a transition still running.
		void OnDisable()
		{
			inTransition = false;
			destinationState = queuedState = null;
		}

		void Update()
		{
			if (currentState != null && !inTransition) currentState.Update();
		}

		void LateUpdate()
		{
			if (currentState != null && !inTransition) currentState.LateUpdate();
		}

		void FixedUpdate()
		{
			if (currentState != null && !inTransition) currentState.FixedUpdate();
		}
	}
}
