// Replaces NGUI (the Unity UI library, no registry serves it): UIToggle, a checkbox or, with a
// group number, one of a set of radio buttons.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange delegates are running.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a non-zero group are exclusive: turning one on turns the others off, and a click cannot turn the one that is on off.</summary>
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value) Set(value, true); }
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (enabled) value = !value;
	}

	public void Set(bool state, bool notify)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			UIToggle[] others = list.ToArray();
			for (int i = 0; i < others.Length; ++i)
				if (others[i] != this && others[i] != null && others[i].group == group) others[i].Set(false, notify);
		}
		mIsActive = state;
		if (!notify) return;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}
