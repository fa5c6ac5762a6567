using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A drop-down list whose open list scrolls: text items, each with a data object. Choosing an item
/// (setting value) runs onChange with current pointing at the list, so a handler reads the chosen
/// item's data.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UIScrollablePopupList")]
public class UIScrollablePopupList : UIWidgetContainer
{
	/// <summary>The list whose onChange is running.</summary>
	public static UIScrollablePopupList current;

	public List<string> items = new List<string>();
	/// <summary>The data of each item, at the same index as its text.</summary>
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string selected_;

	/// <summary>The chosen item's text. Setting another item chooses it and runs onChange.</summary>
	public string value
	{
		get { return selected_; }
		set
		{
			if (selected_ == value)
				return;
			selected_ = value;
			if (null == value)
				return;

			UIScrollablePopupList prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	/// <summary>The chosen item's data, or null.</summary>
	public object data
	{
		get
		{
			int index = items.IndexOf(selected_);
			return index >= 0 && index < itemData.Count ? itemData[index] : null;
		}
	}

	public void AddItem(string text, object itemDataObject)
	{
		items.Add(text);
		itemData.Add(itemDataObject);
	}

	/// <summary>
	/// Removes every item; the choice is kept as text until another item is chosen.
	/// </summary>
	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}
}
