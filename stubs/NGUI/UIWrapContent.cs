// Replaces NGUI (the Unity UI library, no registry serves it): UIWrapContent, an endless list:
// its children sit itemSize apart along the scroll direction, and a child that scrolls out of one
// end is moved to the other end and handed to onInitializeItem to show its new entry.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	/// <summary>When minIndex differs from maxIndex, entries outside minIndex..maxIndex are not shown.</summary>
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	List<Transform> mChildren = new List<Transform>();

	bool horizontal
	{
		get
		{
			UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			return sv == null || sv.movement != UIScrollView.Movement.Vertical;
		}
	}

	void Start()
	{
		SortAlphabetically();
		WrapContent();
	}

	void Update() { WrapContent(); }

	/// <summary>Orders the children by name and places them one itemSize apart from the origin.</summary>
	public void SortAlphabetically()
	{
		mChildren.Clear();
		Transform me = transform;
		for (int i = 0; i < me.childCount; ++i) mChildren.Add(me.GetChild(i));
		mChildren.Sort(UIGrid.SortByName);
		bool h = horizontal;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = h ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i, h);
		}
	}

	/// <summary>Moves children that left the visible region by more than half the list to the other end.</summary>
	public void WrapContent()
	{
		if (mChildren.Count == 0) return;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		bool h = horizontal;
		Vector4 clip = panel.finalClipRegion;
		Vector3 center = transform.InverseTransformPoint(panel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
		float extents = itemSize * mChildren.Count * 0.5f;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			if (t == null) continue;
			Vector3 pos = t.localPosition;
			float along = h ? pos.x - center.x : pos.y - center.y;
			float shift = 0f;
			while (along + shift < -extents) shift += extents * 2f;
			while (along + shift > extents) shift -= extents * 2f;
			if (shift == 0f) continue;
			Vector3 moved = h ? new Vector3(pos.x + shift, pos.y, pos.z) : new Vector3(pos.x, pos.y + shift, pos.z);
			int real = RealIndex(moved, h);
			if (minIndex != maxIndex && (real < minIndex || real > maxIndex)) continue;
			t.localPosition = moved;
			UpdateItem(t, i, h);
		}
	}

	int RealIndex(Vector3 pos, bool h)
	{
		return h ? Mathf.RoundToInt(pos.x / itemSize) : Mathf.RoundToInt(pos.y / itemSize);
	}

	void UpdateItem(Transform t, int index, bool h)
	{
		if (onInitializeItem != null) onInitializeItem(t.gameObject, index, RealIndex(t.localPosition, h));
	}
}
