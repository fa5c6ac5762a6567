// Replaces NGUI (the Unity UI library, no registry serves it): EventDelegate, a callback that is
// either a plain C# delegate or a method found by name on a MonoBehaviour, kept in lists that
// widgets run when something happens (click, value change, tween end).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// Serialized as NGUI's are, so a copy of a prefab calls its own copy of the target.
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool isValid
	{
		get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	/// <summary>Runs the callback. A named method gets default values for any parameters.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		if (mMethod == null)
		{
			for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
				mMethod = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
					BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (mMethod == null)
			{
				Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
				return false;
			}
		}
		ParameterInfo[] ps = mMethod.GetParameters();
		object[] args = null;
		if (ps.Length > 0)
		{
			args = new object[ps.Length];
			for (int i = 0; i < ps.Length; ++i)
			{
				Type pt = ps[i].ParameterType;
				args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
			}
		}
		try { mMethod.Invoke(mMethod.IsStatic ? null : mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		return true;
	}

	bool Matches(Callback call)
	{
		return call != null && mCallback != null && mCallback.Equals(call);
	}

	/// <summary>Runs every delegate of the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
			if (copy[i] != null) copy[i].Execute();
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].isValid) return true;
		return false;
	}

	/// <summary>Adds the callback to the list unless it is there already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Matches(callback)) return list[i];
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// <summary>Takes the callback out of the list; false when it was not there.</summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Matches(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		return false;
	}
}
