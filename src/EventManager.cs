using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The global EventManager of the UI: a GameObject registers for an event type with the name of a
/// method, and dispatchEvent sends each registered object that method with the event
/// (GameObject.SendMessage, so any component on the object may take it). A listener registered
/// twice is called twice. Reached through GlobalReferencingMonoBehaviour&lt;EventManager&gt;, so
/// it is created on first use and kept across scene loads.
///
/// The static members forward to Monster.EventManager, the int-typed event system: source files
/// that import the Monster namespace still name that one plain EventManager, and this class,
/// being in the global namespace, is found first.
/// </summary>
public class EventManager : GlobalReferencingMonoBehaviour<EventManager>
{
	private class Listener
	{
		public GameObject target;
		public string method;
	}

	private Dictionary<string, List<Listener>> listeners_ = new Dictionary<string, List<Listener>>();

	public void addEventListener(string eventType, GameObject target, string method)
	{
		if (null == target || string.IsNullOrEmpty(eventType))
			return;

		List<Listener> list;
		if (!listeners_.TryGetValue(eventType, out list))
		{
			list = new List<Listener>();
			listeners_.Add(eventType, list);
		}
		list.Add(new Listener { target = target, method = method });
	}

	/// <summary>
	/// Drops every registration of target for eventType.
	/// </summary>
	public void removeEventListener(string eventType, GameObject target)
	{
		List<Listener> list;
		if (null != eventType && listeners_.TryGetValue(eventType, out list))
			list.RemoveAll(l => l.target == target || null == l.target);
	}

	/// <summary>
	/// Drops every registration of target, whatever the event type.
	/// </summary>
	public void removeAllEventListeners(GameObject target)
	{
		foreach (List<Listener> list in listeners_.Values)
			list.RemoveAll(l => l.target == target || null == l.target);
	}

	public bool checkEventListener(string eventType, GameObject target)
	{
		List<Listener> list;
		if (null == eventType || !listeners_.TryGetValue(eventType, out list))
			return false;
		return list.Exists(l => l.target == target && null != l.target);
	}

	/// <summary>
	/// Sends evt to the listeners of its type in the order they registered. The list is copied
	/// first, so a listener may register or remove listeners while it runs; destroyed objects are
	/// dropped.
	/// </summary>
	public void dispatchEvent(CustomEventObj evt)
	{
		List<Listener> list;
		if (null == evt || null == evt.type || !listeners_.TryGetValue(evt.type, out list))
			return;

		list.RemoveAll(l => null == l.target);
		foreach (Listener l in list.ToArray())
		{
			if (null != l.target)
				l.target.SendMessage(l.method, evt, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void AddEventListener(int eventType, Monster.IEventListener target, string function)
	{
		Monster.EventManager.AddEventListener(eventType, target, function);
	}

	public static void AddEventListener(int eventType, Monster.IEventListener target, string function, bool whenActivated)
	{
		Monster.EventManager.AddEventListener(eventType, target, function, whenActivated);
	}

	public static void RemoveEventListener(Monster.IEventListener target)
	{
		Monster.EventManager.RemoveEventListener(target);
	}

	public static void SendEvent(int eventType, bool immidiate, params object[] args)
	{
		Monster.EventManager.SendEvent(eventType, immidiate, args);
	}

	public static void SendEvent(int eventType, params object[] args)
	{
		Monster.EventManager.SendEvent(eventType, args);
	}
}
