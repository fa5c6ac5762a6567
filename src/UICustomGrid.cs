using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A UIGrid bound to a list of data: each item is a copy of a slot prefab, made a child of the grid
/// and given its data by SendMessage("SetData", data), so the prefab's script takes its own data
/// type. The grid keeps the data and the slots in the same order, and scrolls the UIScrollView it
/// sits in to an item or to a place. m_padding moves every cell, to keep the content centred in a
/// clip region that was made larger.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UICustomGrid")]
public class UICustomGrid : UIGrid
{
	public Vector2 m_padding = Vector2.zero;
	/// <summary>ScrollTo lands on a whole line of cells instead of anywhere between.</summary>
	public bool scrollBySlot;

	private List<object> dataList_ = new List<object>();
	private List<GameObject> items_ = new List<GameObject>();
	private GameObject prefab_;
	private bool keepScrollPosition_;

	/// <summary>
	/// Replaces every slot: one new copy of prefab for each item of list. The scroll goes back to
	/// the start unless KeepScrollPosition(true) was set.
	/// </summary>
	public void SetDataList(GameObject prefab, List<object> list)
	{
		Clear();
		prefab_ = prefab;
		if (null != list)
		{
			foreach (object data in list)
				AddSlot(prefab, data, items_.Count);
		}
		Reposition();

		if (!keepScrollPosition_)
			ResetScrollPosition();
	}

	public void SetDataList<T>(GameObject prefab, List<T> list)
	{
		SetDataList(prefab, null == list ? null : list.ConvertAll(x => (object)x));
	}

	/// <summary>
	/// Gives the existing slots the new data in order, adding slots (copies of the last prefab) or
	/// removing them as the count changes. The scroll stays where it is.
	/// </summary>
	public void ChangeDataList(List<object> list)
	{
		if (null == list)
			list = new List<object>();

		for (int i = 0; i < list.Count; ++i)
		{
			if (i < items_.Count)
			{
				dataList_[i] = list[i];
				items_[i].SendMessage("SetData", list[i], SendMessageOptions.DontRequireReceiver);
			}
			else if (null != prefab_)
			{
				AddSlot(prefab_, list[i], items_.Count);
			}
		}

		while (items_.Count > list.Count)
			RemoveSlot(items_.Count - 1, false);

		Reposition();
	}

	public GameObject Add(GameObject prefab, object data)
	{
		prefab_ = prefab;
		GameObject go = AddSlot(prefab, data, items_.Count);
		mReposition = true;
		return go;
	}

	public GameObject AddFront(GameObject prefab, object data)
	{
		prefab_ = prefab;
		GameObject go = AddSlot(prefab, data, 0);
		mReposition = true;
		return go;
	}

	private GameObject AddSlot(GameObject prefab, object data, int index)
	{
		GameObject go = NGUITools.AddChild(gameObject, prefab);
		go.transform.SetSiblingIndex(index);
		items_.Insert(index, go);
		dataList_.Insert(index, data);
		// A slot may hide itself in Awake until its data comes: it takes the data while shown.
		if (!go.activeSelf)
			go.SetActive(true);
		go.SendMessage("SetData", data, SendMessageOptions.DontRequireReceiver);
		return go;
	}

	private void RemoveSlot(int index, bool immediate)
	{
		GameObject go = items_[index];
		items_.RemoveAt(index);
		dataList_.RemoveAt(index);
		if (null == go)
			return;
		go.transform.parent = null;
		if (immediate)
			UnityEngine.Object.DestroyImmediate(go);
		else
			UnityEngine.Object.Destroy(go);
	}

	public new int GetItemCount()
	{
		return items_.Count;
	}

	/// <summary>The slot of the item at index, or null.</summary>
	public new GameObject GetItem(int index)
	{
		return index >= 0 && index < items_.Count ? items_[index] : null;
	}

	/// <summary>The data of the item at index, or null.</summary>
	public object GetItemObject(int index)
	{
		return index >= 0 && index < dataList_.Count ? dataList_[index] : null;
	}

	public int FindItemObjectIdx(Predicate<object> match)
	{
		return dataList_.FindIndex(match);
	}

	public void DeleteItem(int index)
	{
		if (index < 0 || index >= items_.Count)
			return;
		RemoveSlot(index, false);
		mReposition = true;
	}

	/// <summary>
	/// Removes the item given by its slot object or by its data.
	/// </summary>
	public void DeleteItem(object item)
	{
		GameObject go = item as GameObject;
		DeleteItem(null != go ? items_.IndexOf(go) : dataList_.IndexOf(item));
	}

	public new void Clear()
	{
		for (int i = items_.Count - 1; i >= 0; --i)
			RemoveSlot(i, false);
		base.Clear();
	}

	public new void ClearImmediate()
	{
		for (int i = items_.Count - 1; i >= 0; --i)
			RemoveSlot(i, true);
		base.ClearImmediate();
	}

	/// <summary>The child at index in layout order (as GetChildList), or null.</summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>The slots that are active, in order.</summary>
	public List<GameObject> GetActiveList()
	{
		return items_.FindAll(go => null != go && go.activeSelf);
	}

	public int GetActiveSlotCount()
	{
		return GetActiveList().Count;
	}

	/// <summary>
	/// Puts the items in the order of comparison on their data; the slots keep their data.
	/// </summary>
	public void Sort(Comparison<object> comparison)
	{
		List<int> order = new List<int>();
		for (int i = 0; i < dataList_.Count; ++i)
			order.Add(i);
		List<object> data = new List<object>(dataList_);
		// A stable sort: equal items keep their order.
		order.Sort((a, b) =>
		{
			int c = comparison(data[a], data[b]);
			return c != 0 ? c : a.CompareTo(b);
		});

		List<GameObject> slots = new List<GameObject>(items_);
		for (int i = 0; i < order.Count; ++i)
		{
			dataList_[i] = data[order[i]];
			items_[i] = slots[order[i]];
			items_[i].transform.SetSiblingIndex(i);
		}
		Reposition();
	}

	public override void Reposition()
	{
		base.Reposition();
		if (m_padding == Vector2.zero)
			return;
		foreach (Transform t in GetChildList())
		{
			Vector3 pos = t.localPosition;
			t.localPosition = new Vector3(pos.x + m_padding.x, pos.y - m_padding.y, pos.z);
		}
	}

	/// <summary>
	/// Where the cell of the item at index is, in the space of the grid's parent (where a selection
	/// mark next to the grid lives).
	/// </summary>
	public Vector3 GetSlotPosition(int index, float z = 0f)
	{
		int col = maxPerLine > 0 ? index % maxPerLine : index;
		int line = maxPerLine > 0 ? index / maxPerLine : 0;
		Vector3 cell = arrangement == Arrangement.Vertical
			? new Vector3(cellWidth * line, -cellHeight * col, 0f)
			: new Vector3(cellWidth * col, -cellHeight * line, 0f);
		Vector3 pos = transform.localPosition + cell + new Vector3(m_padding.x, -m_padding.y, 0f);
		pos.z = z;
		return pos;
	}

	private int LineCount()
	{
		if (maxPerLine <= 0)
			return items_.Count;
		return (items_.Count + maxPerLine - 1) / maxPerLine;
	}

	/// <summary>
	/// Scrolls so that the item at index is in view.
	/// </summary>
	public void ShowItem(int index)
	{
		int lines = LineCount();
		if (lines <= 1 || index < 0)
			return;
		int line = maxPerLine > 0 ? index / maxPerLine : index;
		ScrollTo((float)line / (lines - 1));
	}

	/// <summary>
	/// Scrolls to a place given as 0 (start) to 1 (end) of the scrollable range.
	/// </summary>
	public void ScrollTo(float delta)
	{
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (null == scroll)
			return;

		delta = Mathf.Clamp01(delta);
		int lines = LineCount();
		if (scrollBySlot && lines > 1)
			delta = Mathf.Round(delta * (lines - 1)) / (lines - 1);

		scroll.SetDragAmount(delta, delta, false);
	}

	public void ResetScrollPosition()
	{
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (null != scroll)
			scroll.ResetPosition();
	}

	public void InitScrollPosition()
	{
		ResetScrollPosition();
	}

	/// <summary>
	/// With true, SetDataList leaves the scroll where it is.
	/// </summary>
	public void KeepScrollPosition(bool keep)
	{
		keepScrollPosition_ = keep;
	}
}
