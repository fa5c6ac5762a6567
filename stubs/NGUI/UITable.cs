// Replaces NGUI (the Unity UI library, no registry serves it): UITable, which lays its children
// out in columns sized to their contents.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction { Down, Up, Left, Right }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	/// <summary>Cells a row holds before the next row starts; 0 is one endless row.</summary>
	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected UIPanel mPanel;
	protected bool mInitDone;
	protected bool mReposition;

	/// <summary>Setting true lays the children out again on the next update.</summary>
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected List<Transform> GetChildList()
	{
		Transform me = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < me.childCount; ++i)
		{
			Transform t = me.GetChild(i);
			if (!hideInactive || (t != null && NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort(UIGrid.SortHorizontal);
		else if (sorting == Sorting.Vertical) list.Sort(UIGrid.SortVertical);
		else if (sorting == Sorting.Custom)
		{
			if (onCustomSort != null) list.Sort(onCustomSort);
			else Sort(list);
		}
		return list;
	}

	protected virtual void Sort(List<Transform> list) { list.Sort(UIGrid.SortByName); }

	protected virtual void Start()
	{
		Init();
		Reposition();
	}

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
	}

	public virtual void Reposition()
	{
		if (!mInitDone) Init();
		mReposition = false;
		List<Transform> list = GetChildList();
		if (list.Count > 0) RepositionVariableSize(list);
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(transform, true);
			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}
		if (onReposition != null) onReposition();
	}

	/// <summary>
	/// Places the children in a table: each column is as wide as its widest cell and each row as
	/// tall as its tallest, with padding around every cell; a cell sits in its slot by cellAlignment.
	/// </summary>
	protected virtual void RepositionVariableSize(List<Transform> children)
	{
		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] cell = new Bounds[children.Count];
		float[] colW = new float[cols];
		float[] rowH = new float[rows];
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
			Vector3 s = t.localScale;
			b = new Bounds(Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			cell[i] = b;
			colW[i % cols] = Mathf.Max(colW[i % cols], b.size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], b.size.y);
		}
		Vector2 align = NGUIMath.GetPivotOffset(cellAlignment);
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * cols + c;
				if (i >= children.Count) break;
				Bounds b = cell[i];
				Transform t = children[i];
				Vector3 pos = t.localPosition;
				pos.x = x + padding.x - b.min.x + (colW[c] - b.size.x) * align.x;
				if (direction == Direction.Up)
					pos.y = y + padding.y - b.min.y + (rowH[r] - b.size.y) * align.y;
				else
					pos.y = -y - padding.y - b.max.y - (rowH[r] - b.size.y) * (1f - align.y);
				t.localPosition = pos;
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			Bounds tb = NGUIMath.CalculateRelativeWidgetBounds(transform);
			float dx = Mathf.Lerp(0f, tb.size.x, po.x);
			float dy = Mathf.Lerp(-tb.size.y, 0f, po.y);
			Transform me = transform;
			for (int i = 0; i < me.childCount; ++i)
			{
				Transform t = me.GetChild(i);
				Vector3 p = t.localPosition;
				t.localPosition = new Vector3(p.x - dx, p.y - dy, p.z);
			}
		}
	}
}
