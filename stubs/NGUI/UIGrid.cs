// Replaces NGUI (the Unity UI library, no registry serves it): UIGrid, which lays its children out
// in fixed-size cells, row by row or column by column.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells a line holds before the next line starts; 0 is one endless line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected bool mReposition;
	protected bool mInitDone;
	protected UIPanel mPanel;

	/// <summary>Setting true lays the children out again on the next update.</summary>
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>The children to lay out, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		Transform me = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < me.childCount; ++i)
		{
			Transform t = me.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
		else if (sorting == Sorting.Custom)
		{
			if (onCustomSort != null) list.Sort(onCustomSort);
			else Sort(list);
		}
		return list;
	}

	protected virtual void Sort(List<Transform> list) { }

	public virtual void Reposition()
	{
		if (!mInitDone) Init();
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.Vertical)
				pos = new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			else
				pos = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
			t.localPosition = pos;
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float w = (arrangement == Arrangement.Vertical ? maxY : maxX) * cellWidth;
			float h = (arrangement == Arrangement.Vertical ? maxX : maxY) * cellHeight;
			float dx = Mathf.Lerp(0f, w, po.x);
			float dy = Mathf.Lerp(-h, 0f, po.y);
			for (int i = 0; i < list.Count; ++i)
			{
				Vector3 p = list[i].localPosition;
				list[i].localPosition = new Vector3(p.x - dx, p.y - dy, p.z);
			}
		}
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(transform, true);
			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}
		if (onReposition != null) onReposition();
	}

	/// <summary>Lays the children out now.</summary>
	public void RepositionEx() { Reposition(); }

	/// <summary>Puts the children in the order of the comparison (layout and GetItem follow it).</summary>
	public void Sort(Comparison<Transform> comparison)
	{
		List<Transform> list = new List<Transform>();
		Transform me = transform;
		for (int i = 0; i < me.childCount; ++i) list.Add(me.GetChild(i));
		list.Sort(comparison);
		for (int i = 0; i < list.Count; ++i) list[i].SetSiblingIndex(i);
		mReposition = true;
	}

	public int GetItemCount() { return transform.childCount; }

	/// <summary>The child at the index (in the order added), or null.</summary>
	public GameObject GetItem(int index)
	{
		Transform me = transform;
		return index >= 0 && index < me.childCount ? me.GetChild(index).gameObject : null;
	}

	/// <summary>Takes the object out of the grid (it is not destroyed).</summary>
	public void DeleteItem(GameObject go)
	{
		if (go == null || go.transform.parent != transform) return;
		go.transform.parent = null;
		mReposition = true;
	}

	/// <summary>Adds a copy of the prefab as the last child and returns it.</summary>
	public GameObject Add(GameObject prefab)
	{
		GameObject go = NGUITools.AddChild(gameObject, prefab);
		mReposition = true;
		return go;
	}

	/// <summary>Removes every child (destroyed at the end of the frame).</summary>
	public void Clear()
	{
		Transform me = transform;
		for (int i = me.childCount - 1; i >= 0; --i)
		{
			GameObject go = me.GetChild(i).gameObject;
			go.transform.parent = null;
			UnityEngine.Object.Destroy(go);
		}
		mReposition = true;
	}

	/// <summary>Removes and destroys every child now.</summary>
	public void ClearImmediate()
	{
		Transform me = transform;
		for (int i = me.childCount - 1; i >= 0; --i) UnityEngine.Object.DestroyImmediate(me.GetChild(i).gameObject);
		mReposition = true;
	}
}
