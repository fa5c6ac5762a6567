// Replaces NGUI (the Unity UI library, no registry serves it): UIPopupList, a button that opens a
// list of text items; choosing one sets value and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	/// <summary>The list whose onChange delegates are running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>When set, clicking the button while the list is open leaves it open.</summary>
	public bool isKeepDropList;

	[SerializeField] string mSelectedItem;
	bool mOpen;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	public void OnClick()
	{
		if (!enabled) return;
		if (!mOpen) mOpen = items.Count > 0;
		else if (!isKeepDropList) mOpen = false;
	}

	public void CloseSelf() { mOpen = false; }
}
