// Stand-in for the Unity engine: the player loop (script messages, coroutines, Invoke, Destroy) that
// Host.RunFrame drives, and the script message calls by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		[ThreadStatic] internal static GameObject constructing;

		// ---- script messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			lock (methods)
			{
				if (!methods.TryGetValue((type, name), out MethodInfo[] found))
				{
					var list = new List<MethodInfo>();
					for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
					methods[(type, name)] = found = list.ToArray();
				}
				return found;
			}
		}

		internal static bool Has(object target, string name) { return Methods(target.GetType(), name).Length > 0; }

		// Calls a script method by name; an IEnumerator one is started as a coroutine unless the caller wants the routine.
		internal static object Call(MonoBehaviour target, string name, object arg, bool hasArg, bool startRoutine = false)
		{
			MethodInfo[] found = Methods(target.GetType(), name);
			// Of overloads, the one whose parameter takes the argument's type.
			// (A parameter after the first may be optional: it takes its default.)
			MethodInfo m = (hasArg && arg != null ? found.FirstOrDefault(x => x.GetParameters().Length >= 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg) && x.GetParameters().Skip(1).All(p => p.HasDefaultValue)) : null)
				?? found.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? found.FirstOrDefault();
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : ps.Select((p, i) => i == 0 && (hasArg || !p.HasDefaultValue) ? arg : p.DefaultValue).ToArray();
			try
			{
				object result = m.Invoke(target, args);
				if (startRoutine && result is IEnumerator routine) StartCoroutine(target, routine, name);
				return result;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// An animation event reaches each script of the object that has its function, with the parameter its signature takes.
		internal static void FireAnimationEvent(GameObject go, AnimationEvent e)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					foreach (MethodInfo m in Methods(mb.GetType(), e.functionName).Take(1))
					{
						Type p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
						object arg = p == null ? null : p == typeof(string) ? e.stringParameter : p == typeof(int) ? e.intParameter
							: p == typeof(float) ? e.floatParameter : p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
						Call(mb, e.functionName, arg, p != null, true);
					}
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			Send(new List<GameObject> { go }, name, arg, hasArg, options);
		}
		internal static void Send(List<GameObject> targets, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (go == null || (!go.activeInHierarchy && !go.dormant)) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Has(mb, name))
					{
						received = true;
						Call(mb, name, arg, hasArg, true);
					}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- life cycle ----
		// Brings the components' Awake/OnEnable/OnDisable state in line with the object's activity.
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}
		internal static void Refresh(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			GameObject go = mb.gameObject;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
				if (mb.destroyed || go.activeInHierarchy != active) return;
			}
			bool on = active && mb.enabled;
			if (on == mb.onEnabled) return;
			mb.onEnabled = on;
			Call(mb, on ? "OnEnable" : "OnDisable", null, false);
			if (!go.activeInHierarchy) StopCoroutines(mb, x => true);
		}

		internal static void Activate(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				if (t.gameObject.dormant)
				{
					t.gameObject.dormant = false;
					objects.Add(t.gameObject);
				}
			Refresh(root);
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			if (!doomed.Any(d => ReferenceEquals(d.Key, obj))) doomed.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				go.SetActiveSilently(false);
				Refresh(go);
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					foreach (Component c in t.gameObject.components.ToArray()) Kill(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				go.transform.SetParentSilently(null);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component comp)
			{
				if (comp is Behaviour b) b.enabled = false;
				Kill(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
			}
			c.destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c)).ToArray()) Finish(c);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			Coroutine waiter = co.waiter;
			co.waiter = null;
			if (waiter != null && !waiter.done)
			{
				waiter.wait = null;
				Step(waiter);
			}
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			if ((object)co.owner == null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(co); return; }
			object y = co.routine.Current;
			co.wait = y;
			co.frame = Time.frameCount;
			if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
			else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
			{
				var child = new Coroutine { owner = co.owner, routine = nested };
				coroutines.Add(child);
				Step(child);
				co.wait = child;
			}
			if (co.wait is Coroutine c)
			{
				if (c.done) co.wait = null;
				else c.waiter = co;
			}
		}

		// Resumes the coroutines whose wait is over; endOfFrame selects those waiting for WaitForEndOfFrame.
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				object y = co.wait;
				bool ready;
				if (y is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || y is Coroutine) ready = false;
				else if (y is WaitForSeconds) ready = Time.time >= co.until;
				else if (y is WWW www) ready = www.isDone;
				else if (y is AsyncOperation op) ready = op.isDone;
				else if (y is CustomYieldInstruction cy) ready = !cy.keepWaiting;
				else ready = co.frame < Time.frameCount;
				if (ready) Step(co);
			}
		}

		// ---- the frame ----
		internal static void RunFrame()
		{
			Time.Advance();
			SceneLoader.LoadPending();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
					{
						mb.started = true;
						Call(mb, "Start", null, false, true);
					}
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += Math.Max(i.repeat, 0.0001f); else invokes.Remove(i);
				if (!i.target.destroyed) Call(i.target, i.method, null, false, true);
			}
			// One physics step a frame (the network clients pump their events in FixedUpdate).
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Animation a && !a.destroyed && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
			ResumeCoroutines(false);
			CallAll("LateUpdate");
			ResumeCoroutines(true);
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static void CallAll(string message)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && !mb.destroyed && Has(mb, message))
						Call(mb, message, null, false);
		}

		internal static Type FindType(string name, Type baseType)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					if ((t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract) return t;
			}
			return null;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
		internal Coroutine waiter;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		readonly float until;
		public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	/// <summary>
	/// Only isDone is modelled; Unity's AsyncOperation also reports progress and has
	/// allowSceneActivation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
