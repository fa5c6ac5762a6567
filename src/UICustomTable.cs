/*
 * Lays out a list of instantiated child items as a scrolling table inside an NGUI clipping panel,
 * and keeps only the items near the visible clip region active. Items are created through Add,
 * AddFront, PushBack or SetDataList and are tracked in childrenList_, with a parallel alignment
 * list, so every insertion, move or removal must touch both lists at the same index. On frames
 * that need a reposition, LateUpdate rebuilds the cached per-child bounds and calls the inherited
 * Reposition, while RepositionVariableSize overrides how each child is placed. Every frame,
 * UpdateVisibility turns those cached bounds and the clip offset from the saved clip position into
 * an index range, and toggles the children outside it. ShowItem and ShowItemByScrollVale scroll
 * the parent UIScrollView toward an item, using slot positions computed from child sizes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Port of UITable that has a number of features for customization,
/// such as scrolling items within clipping panel identically to the wrap feature, 
/// item limit per line, vertical bottom-up arrangement and more flexible cell 
/// alignment for perfect center alignment, when panel clipping regions vary.
/// Some features from UITable are removed in favor of a more simplified implementation.
/// </summary>
public class UICustomTable : UITable
{
	/// <summary>
	/// Also scales the visible line range to item indices, and splits slot indices into a line and
	/// a column.
	/// </summary>
	public int maxPerLine; // How many rows or columns to place on one line. 0 for endless.
	public bool reverseY; // Changes scrolling direction
	/// <summary>
	/// firstIndex_ and lastIndex_ hold the half-open item range [first, last) that UpdateVisibility
	/// last applied.
	/// </summary>
	protected int firstIndex_;
	protected int lastIndex_;
	/// <summary>
	/// Nearest UIPanel in the parents, found in Start. UpdateVisibility, GetActiveChildIndex and
	/// the Up-direction centering skip that work when it is null, and ShowItemByScrollVale needs it
	/// set.
	/// </summary>
	private UIPanel clippingPanel;
	public bool _refreshPos; // 파티클 재생성을 위해 리프레시
	/// <summary>
	/// Scaled bounds of each child, in childrenList_ order, rebuilt only in LateUpdate when a
	/// reposition is pending. It stays null until then, which keeps UpdateVisibility idle.
	/// </summary>
	private Bounds[] childrenBounds;
	
	/// <summary>
	/// Ordered children of the table; _alignList holds one alignment for each entry, at the same
	/// index.
	/// </summary>
	public List<GameObject> childrenList_ = new List<GameObject>();
	/// <summary>
	/// When set, DestroyChild leaves removed children alive, so deleting only drops them from the
	/// lists.
	/// </summary>
	[HideInInspector]
	public bool usePrefabPool;
	
	/// <summary>
	/// Arrangment of elements according to scroll direction.
	/// </summary>
	public Arrangement arrangement
	{
		get
		{
			// Up and Down count as vertical; every other direction counts as horizontal.
			if (direction == Direction.Down || direction == Direction.Up)
				return Arrangement.Vertical;
			return Arrangement.Horizontal;
		}
	}
	
	/// <summary>
	/// One alignment per child, kept parallel to childrenList_; Add stores eAT_LEFT.
	/// </summary>
	private List<ALIGN_TEXT> _alignList = new List<ALIGN_TEXT>();
	/// <summary>
	/// Alignments of the children that CustomChildList kept; CustomReposition fills it and
	/// RepositionVariableSize reads it for Up-direction centering.
	/// </summary>
	private List<ALIGN_TEXT> _temp = new List<ALIGN_TEXT>();
	
	/// <summary>
	/// Initialization.
	/// </summary>
	protected override void Start ()
	{
		// Marks initialization as done, so CustomReposition does not call Init.
		mInitDone = true;

		clippingPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (keepWithinPanel) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		Reposition();
	}
	
	/// <summary>
	/// Adds an element to the table as a child.
	/// </summary>
	public GameObject Add(GameObject prefab)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		// New items start at the table origin with unit scale, until PushBack or a reposition
		// places them.
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		childrenList_.Add(go);
		// Keeps _alignList the same length as childrenList_, because CustomChildList indexes both
		// in step.
		_alignList.Add(ALIGN_TEXT.eAT_LEFT);
		return go;
	}
	
	/// <summary>
	/// Adds an element with data argument and inits it.
	/// Protocol: a_prefab must have function void SetData(a_arg)
	/// </summary>
	public GameObject Add(GameObject a_prefab, object a_arg)
	{
		GameObject go = Add(a_prefab);
		// SetData is sent with DontRequireReceiver, so a prefab without that method raises no
		// error.
		if (go != null)
			go.SendMessage("SetData", a_arg, SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// <summary>
	/// Adds an element and repositions it.
	/// </summary>
	public GameObject PushBack(GameObject prefab)
	{
		GameObject go = Add(prefab);
		// The new item is already last in childrenList_, so its slot index is Count - 1.
		SetSlotPosition(go, childrenList_.Count - 1);
		return go;
	}

	/// <summary>
	/// Add an element to the begining of the List.
	/// </summary>
	public GameObject AddFront(GameObject a_prefab, ALIGN_TEXT a_eAlign = ALIGN_TEXT.eAT_LEFT)
	{
		GameObject go = Instantiate(a_prefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.LayerChildren(gameObject.layer);

		// Inserting at 0 shifts every existing item's index up by one; the new item stays at the
		// origin until the table repositions.
		childrenList_.Insert(0, go);
		_alignList.Insert(0, a_eAlign);
		return go;
	}
	
	/// <summary>
	/// Move an element in the children list to the front of the list.
	/// </summary>
	public GameObject MoveToFront(int index, ALIGN_TEXT a_eAlign = ALIGN_TEXT.eAT_LEFT)
	{
		// index must lie within childrenList_, or the list indexer throws.
		GameObject temp = childrenList_[index];
		childrenList_.RemoveAt(index);
		childrenList_.Insert(0, temp);
		
		//alignment행도 동일하게 유지
		_alignList.RemoveAt(index);
		// The moved item takes a_eAlign; the alignment it had at index is dropped, not carried
		// along.
		_alignList.Insert(0, a_eAlign);
		return temp;
	}
	
	/// <summary>
	/// Delete an element, the element must inside the children List.
	/// </summary>
	public void DeleteByIndex(int a_index)
	{
		// Both lists lose the entry before DestroyChild runs, so every index after a_index shifts
		// down by one.
		GameObject child = childrenList_[a_index];
		childrenList_.RemoveAt(a_index);
		_alignList.RemoveAt(a_index);
		DestroyChild(child);
	}
	
	/// <summary>
	/// Delete all children.
	/// </summary>
	public virtual void Clear()
	{
		for (int i = 0; i < childrenList_.Count; i++)
		{
			// With usePrefabPool set, DestroyChild does nothing, so the children stay under the
			// table and only the lists are emptied.
			DestroyChild(childrenList_[i].gameObject);
		}
		childrenList_.Clear();
		_alignList.Clear();
		// Zeroing the range makes the next UpdateVisibility treat any non-empty range as a change.
		firstIndex_ = lastIndex_ = 0;
	}

	/// <summary>
	/// Saves clip range used for visibility updates.
	/// </summary>
	public void SetClipRange() {
		// UpdateVisibility subtracts the saved x and y from the live clip region, so scroll
		// offsets are measured from the position at this call; until it is called, the saved
		// position is zero.
		if (clippingPanel != null) defaultClipPos = clippingPanel.finalClipRegion;
	}
	
	/// <summary>
	/// Make data list.
	/// </summary>
	public void SetDataList(GameObject prefab, List<object> objectList)
	{
		// Clear runs first, so an empty objectList leaves the table empty and returns without
		// calling Reposition.
		Clear();
		
		if (objectList.Count == 0)
			return;
		
		for (int i = 0; i < objectList.Count; i++)
		{
			// PushBack places each item by the sizes of the items before it, and SetData then
			// fills it; the final Reposition lays all of them out again once their contents are
			// set.
			GameObject go = PushBack(prefab);
			if (go != null)
				go.SendMessage("SetData", objectList[i], SendMessageOptions.DontRequireReceiver);
		}
		
		Reposition();
	}
	
	public int GetItemCount()
	{
		return childrenList_.Count;
	}
	
	public GameObject GetItem(int idx)
	{
		// Returns null instead of throwing for any index outside 0..Count-1.
		if(idx < 0)
			return null;
		
		if(childrenList_.Count <= idx)
			return null;
		
		return childrenList_[idx];
	}
	
	/// <summary>
	/// Gets currently visible partially or fully child index within clipping panel.
	/// </summary>
	public int GetActiveChildIndex()
	{
		// Sums the children's scaled sizes along the scroll axis, and breaks once the sum of the
		// earlier children exceeds the clip height (w) or width (z). Example: clip height 300 and
		// children 100 high give sums 0, 100, 200, 300, 400, so the loop breaks at child 4 and
		// returns 3. Returns 0 when there is no panel or no child.
		int idx = 0;
		float size = 0;
		if (clippingPanel != null){
			Bounds[] bounds = new Bounds[childrenList_.Count];
			for (int i = 0; i < childrenList_.Count; i++)
			{
				if(arrangement == Arrangement.Vertical && clippingPanel.finalClipRegion.w < size ||
				   (arrangement == Arrangement.Horizontal) && clippingPanel.finalClipRegion.z < size)
					break;
				
				Transform t = childrenList_[i].transform;
				Bounds wb = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
				Vector3 scale = t.localScale;
				wb.min = Vector3.Scale(wb.min, scale);
				wb.max = Vector3.Scale(wb.max, scale);
				bounds[i] = wb;
				
				if(arrangement == Arrangement.Vertical)
					size += wb.size.y;
				else if(arrangement == Arrangement.Horizontal)
					size += wb.size.x;
				
				idx = i;
			}
		}
		return idx;
	}
	
	private void DestroyChild(GameObject child)
	{
		// Non-pooled children are detached from the table and destroyed at once; pooled ones are
		// left as they are.
		if (!usePrefabPool)
		{
			child.transform.parent = null;
			DestroyImmediate(child);
		}
	}

	/// <summary>
	/// Update the table if something changes.
	/// </summary>
	protected override void LateUpdate ()
	{
		// 파티클 재생성을 위해 리프레시
		if(_refreshPos)
		{
			// _refreshPos is a one-shot request: it raises mReposition and then clears itself.
			mReposition = true;
			_refreshPos = false;
		}
		
		if (mReposition)
		{
			// Bounds are cached here, scaled by each child's localScale, so UpdateVisibility can
			// run every frame without measuring widgets. They are refreshed only on frames with a
			// pending reposition.
			childrenBounds = new Bounds[childrenList_.Count];
			for (int i = 0; i < childrenList_.Count; i++)
			{
				Transform t = childrenList_[i].transform;
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
				Vector3 scale = t.localScale;
				b.min = Vector3.Scale(b.min, scale);
				b.max = Vector3.Scale(b.max, scale);
				childrenBounds[i] = b;
			}

			Reposition();
		}
		
		// Runs every frame, including frames without a reposition, and uses the last cached
		// bounds.
		UpdateVisibility();
	}
	
	/// <summary>
	/// Calculates childrent bounds and toggles enabled state based on visibility. 
	/// </summary>
	private void UpdateVisibility()
	{
		if (childrenList_.Count == 0)
			return;
		
		if (clippingPanel != null && childrenBounds != null)
		{
			int first;
			int last;
			// The live clip region minus the saved clip position gives the scroll offset; the
			// vertical case takes -clip.y as the distance along the list.
			Vector4 clip = clippingPanel.finalClipRegion;
			clip.x -= defaultClipPos.x;
			clip.y -= defaultClipPos.y;
			if(arrangement == Arrangement.Vertical)
			{
				first = Mathf.Max (0, GetActiveIndex(childrenBounds, -clip.y));
				// The end index gets +2: one to make it exclusive and one extra item past the clip
				// edge, capped at Count. Example: heights 100, no padding, offset 250, clip height
				// 300: first = GetActiveIndex(250) = 2 and last = GetActiveIndex(550) + 2 = 7, so
				// items 2 to 6 are active.
				last = Mathf.Min (GetActiveIndex(childrenBounds, -clip.y+clip.w)+2, childrenList_.Count);
			}
			else
			{
				first = Mathf.Max (0, GetActiveIndex(childrenBounds, clip.x));
				last = Mathf.Min (GetActiveIndex(childrenBounds, clip.x+clip.z)+2, childrenList_.Count);
			}
			
			if(maxPerLine > 0)
			{
				first = Mathf.Min (first * maxPerLine, childrenList_.Count);
				last = Mathf.Min (last * maxPerLine, childrenList_.Count);
			}
			
			if(reverseY)
			{
				// Mirrors the range for bottom-up layouts: with 20 items, the range 0 to 6 becomes
				// 14 to 20.
				int temp = first;
				first = childrenList_.Count - last;
				last = childrenList_.Count - temp;
			}

			// Children are toggled only when the range changes. Each child gets OnVisible while it
			// is active: false before it is deactivated, and true after it is activated.
			if (firstIndex_ != first || lastIndex_ != last) {
				for (int i = 0; i < childrenList_.Count; i++) {
					if (childrenList_[i].gameObject.activeSelf) {
						if (i < first || i >= last) {
							childrenList_[i].gameObject.SendMessage("OnVisible", false, SendMessageOptions.DontRequireReceiver);
							childrenList_[i].gameObject.SetActive(false);
						}
					}
				}
				firstIndex_ = first;
				lastIndex_ = last;
				for (int i = firstIndex_; i < lastIndex_; i++) {
					if (!childrenList_[i].gameObject.activeSelf) {
						childrenList_[i].gameObject.SetActive(true);
						childrenList_[i].gameObject.SendMessage("OnVisible", true, SendMessageOptions.DontRequireReceiver);
					}
				}
			} else if (firstIndex_ == last) {
				// Reached when the range is unchanged and empty. The last min(maxPerLine, Count)
				// children are activated, without OnVisible: with 10 items and maxPerLine 3 these
				// are items 7 to 9, and with maxPerLine 0 there are none.
				for (int i=Mathf.Min(maxPerLine, childrenList_.Count); i>0; i--) {
					childrenList_[childrenList_.Count-i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first index whose running extent, where each item adds its size plus one
	/// padding, reaches clipRange after both are floored. If none does, it returns the last index;
	/// an empty array or a negative clipRange gives 0. Example: heights 100, padding 0, clipRange
	/// 250 give sums 100, 200, 300, so it returns 2.
	/// </summary>
	private int GetActiveIndex(Bounds[] bounds, float clipRange)
	{
		int idx = 0;
		float size = 0;
		
		for (int i = 0; i < bounds.Length; i++)
		{
			idx = i;
			
			if(arrangement == Arrangement.Vertical)
				size += bounds[i].size.y + padding.y;
			else
				size += bounds[i].size.x + padding.x;
			
			if(Mathf.FloorToInt(clipRange) <= Mathf.FloorToInt (size))
				break;
		}
		
		return idx;
	}
	
	
	/// <summary>
	/// Clip position saved by SetClipRange; zero until that call.
	/// </summary>
	private Vector4 defaultClipPos = new Vector4();
	
	private void OnEnable()
	{
		// Reapplies the cached visible range as soon as the table is enabled, without waiting for
		// the next LateUpdate.
		UpdateVisibility();
	}
	
	private Vector3 GetSlotPosition(int i, float depth = 0)
	{
		//row, col
		int x = 0;
		if(maxPerLine != 0)
		{
			x = i % maxPerLine;
			i = i / maxPerLine;
		}

		float xx = 0f;
		float yy = 0f;
		if (i > 0)
		{
			for (int c = 0; c < i; c++)
			{
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(childrenList_[c].transform, !hideInactive);
				Vector3 scale = childrenList_[c].transform.localScale;
				b.min = Vector3.Scale(b.min, scale);
				b.max = Vector3.Scale(b.max, scale);
				xx += b.size.x;
				yy += b.size.y;
			}
		}
		
		return arrangement == Arrangement.Horizontal ? new Vector3(xx, -yy * x, depth) : new Vector3(xx * x, -yy, depth) ;
	}
	
	
	private void SetSlotPosition(GameObject obj, int i)
	{
		Transform t = obj.transform;
		float depth = t.localPosition.z;
		Bounds cell = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
		Vector3 cellSize = Vector3.Scale(cell.size, t.localScale);
		
		int x = 0;
		if(maxPerLine != 0)
		{
			x = i % maxPerLine;
			i = i / maxPerLine;
		}

		float xx = 0f;
		float yy = 0f;
		if (i > 0)
		{
			for (int c = 0; c < i; c++)
			{
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(childrenList_[c].transform, !hideInactive);
				Vector3 scale = childrenList_[c].transform.localScale;
				b.min = Vector3.Scale(b.min, scale);
				b.max = Vector3.Scale(b.max, scale);
				xx += b.size.x;
				yy += b.size.y;
			}
		}
		
		t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(xx, -cellSize.y * x, depth) : new Vector3(cellSize.x * x, -yy, depth) ;
	}
	
	// UITable.Reposition with small modifications.
	public void CustomReposition()
	{
		// Init runs only in play mode, for an active table that has not been initialized.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{ Init(); }
		mReposition = false;
		Transform myTrans = transform;
		
		_temp.Clear();
		// _temp is refilled with the alignments of the children that made it into the list, for
		// RepositionVariableSize to read.
		List<Transform> ordered = CustomChildList(ref _temp);
		
		if (ordered.Count > 0) RepositionVariableSize(ordered);
		
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(myTrans, true);
			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}
		
		if (onReposition != null) onReposition();
	}
	
	public List<Transform> CustomChildList(ref List<ALIGN_TEXT> a_alignList)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < childrenList_.Count; ++i)
		{
			Transform t = childrenList_[i].transform;
			
			// Without hideInactive every child is kept; with it, only non-null, active children
			// are kept.
			if (!hideInactive || t && NGUITools.GetActive(t.gameObject))
			{
				list.Add(t);
				// Alignments are appended in childrenList_ order; the sorting below reorders only
				// the transforms.
				a_alignList.Add(_alignList[i]);
			}
		}
		
		if (sorting != Sorting.None)
		{
			if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
			else if (sorting == Sorting.Horizontal) list.Sort(UIGrid.SortHorizontal);
			else if (sorting == Sorting.Vertical) list.Sort(UIGrid.SortVertical);
			else if (onCustomSort != null) list.Sort(onCustomSort);
			else Sort(list);
		}
		return list;
	}
	
	// UITable.RepositionVariableSize with small modifications.   
	protected override void RepositionVariableSize (List<Transform> children)
	{
		// Single pivot
		float xOffset = 0f;
		float yOffset = 0f;
		
		// cols counts lines and rows counts items per line: columns 3 with 7 children gives cols =
		// 7 / 3 + 1 = 3 and rows = 3. With columns 0, every child sits on one line.
		int cols = columns > 0 ? children.Count / columns + 1 : 1;
		int rows = columns > 0 ? columns : children.Count;
		
		// bounds is indexed [line, position in line]; boundsPerCol gathers the bounds for each
		// position across all lines, and boundsPerRow the bounds for each line.
		Bounds[,] bounds = new Bounds[cols, rows];
		Bounds[] boundsPerCol = new Bounds[rows];
		Bounds[] boundsPerRow = new Bounds[cols];
		
		int x = 0, y = 0;
		
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
			Vector3 scale = t.localScale;
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[y, x] = b;
			boundsPerCol[x].Encapsulate(b);
			boundsPerRow[y].Encapsulate(b);
			if (++x >= columns && columns > 0)
			{
				x = 0;
				++y;
			}
		}
		
		// Sort through all the bounds and center them
		x = 0;
		y = 0;
		
		Vector2 cellAlignmentOffset = NGUIMath.GetPivotOffset( cellAlignment );
		
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = bounds[y, x];
			Bounds bCol = boundsPerCol[x];
			Bounds bRow = boundsPerRow[y];
			Vector3 pos = t.localPosition;
			// Puts the cell's left edge at xOffset, shifts it by the cellAlignment share of the
			// spare column width, and adds padding. Example: a 100-wide item in a 200-wide column
			// with a centered pivot gets a Lerp of -50, so it moves 50 right.
			pos.x = xOffset + b.extents.x - b.center.x;
			pos.x -= Mathf.Lerp(0, (b.max.x - b.min.x) - (bCol.max.x - bCol.min.x), cellAlignmentOffset.x) - padding.x;
			
			if (direction == Direction.Down)
			{
				// Down: the top edge goes to -yOffset and is lowered by the cellAlignment share of
				// the spare line height.
				pos.y = -yOffset - b.extents.y - b.center.y;
				pos.y += Mathf.Lerp((b.max.y - b.min.y) - (bRow.max.y - bRow.min.y), 0, cellAlignmentOffset.y) - padding.y;
			}
			else if(direction == Direction.Up)
			{
				// Centering needs _temp to match the child list, which CustomReposition provides.
				// A centered item shifts right by half the difference between the clip width and
				// its own unscaled width.
				if(_temp.Count > 0 && _temp.Count == children.Count && _temp[i] == ALIGN_TEXT.eAT_CENTER) {
					if(clippingPanel != null) {
						Vector4 v4 = clippingPanel.finalClipRegion;
						float width = v4.z;
						Bounds childBounds = NGUIMath.CalculateRelativeWidgetBounds(children[i], false);
						pos.x += width/2.0f - childBounds.size.x/2.0f;
					}
				}
				// Up: the bottom edge goes to yOffset, so lines stack upward.
				pos.y = yOffset + b.extents.y - b.center.y;
				pos.y -= Mathf.Lerp(0, (b.max.y - b.min.y) - (bRow.max.y - bRow.min.y), cellAlignmentOffset.y) - padding.y;
			}
			else if(direction == Direction.Left)
			{
				// Left and Right overwrite x and leave y at the child's current localPosition.y.
				// For Left, x works out to xOffset - bCol.min.x + padding.x.
				pos.x = xOffset + b.extents.x - b.center.x;
				pos.x += b.min.x - bCol.min.x + padding.x;
			}
			else if(direction == Direction.Right)
			{
				// Right mirrors the offset to -xOffset - b.max.x, then applies the same column
				// shift.
				pos.x = -xOffset - b.extents.x - b.center.x;
				pos.x += b.min.x - bCol.min.x + padding.x;
			}
			
			// Each cell advances x by its column width plus padding on both sides. At the end of a
			// line, x resets and y advances by the line height plus double padding.
			xOffset += bCol.size.x + padding.x * 2f;
			
			t.localPosition = pos;
			if (++x >= columns && columns > 0)
			{
				x = 0;
				++y;
				
				xOffset = 0f;
				yOffset += bRow.size.y + padding.y * 2f;
			}
		}
		
		// Apply the origin offset
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			// The pivot shift uses the table's own bounds: a center pivot on a 400 by 300 table
			// gives w = 200 and h = -150, so every child moves 200 left and 150 up.
			cellAlignmentOffset = NGUIMath.GetPivotOffset(pivot);
			
			Bounds tableBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			float w = Mathf.Lerp(0, tableBounds.size.x, cellAlignmentOffset.x);
			float h = Mathf.Lerp(-tableBounds.size.y, 0, cellAlignmentOffset.y);
			
			// Every transform child is shifted, including children left out of the child list. A
			// child with a SpringPosition has its spring target moved instead of its position.
			for (int i = 0; i < transform.childCount; ++i)
			{
				Transform t = transform.GetChild(i);
				SpringPosition sp = t.GetComponent<SpringPosition>();
				
				if (sp != null)
				{
					sp.target.x -= w;
					sp.target.y -= h;
				}
				else
				{
					Vector3 v = t.localPosition;
					v.x -= w;
					v.y -= h;
					t.localPosition = v;
				}
			}
		}
	}
	
	/// <summary>
	/// Enum scroll orientation.
	/// </summary>
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// Moves the scroll bar to bring the item into view.
	/// </summary>
	public void ShowItem(int idx)
	{
		int maxEnabled = maxPerLine == 0 ? 1 : maxPerLine;
		int index = idx / maxEnabled;
		int lastIndex = (GetItemCount() - 1) / maxEnabled;
		if(index != 0 && index == lastIndex) {
			idx = Mathf.Max(lastIndex-1, 0) * maxEnabled;
		}

		Vector3 pos = GetSlotPosition(idx, 0);
		ShowItemByScrollVale(arrangement == Arrangement.Horizontal ? pos.x : pos.y);
	}

	/// <summary>
	/// Move Scroll for show item by scroll value
	/// </summary>
	public void ShowItemByScrollVale(float scrollValue)
	{
		// Does nothing when no UIScrollView is found in the parents.
		UIScrollView scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		if(null != scroll) {
			//View(좌우) 방향스크롤
			if(arrangement == Arrangement.Horizontal)
			{
				// max is the total content width, taken from the slot past the last item.
				// Scrolling happens only when max exceeds the clip width, and the value is clamped
				// so the view stops at the end of the content.
				float max = GetSlotPosition(GetItemCount(), 0).x;
				if(max > clippingPanel.baseClipRegion.z) {
					if(max-scrollValue < clippingPanel.baseClipRegion.z) {
						scrollValue = max-clippingPanel.baseClipRegion.z;
					}

					scroll.MoveRelative(new Vector3(-scrollValue, 0f, 0f));
				}
			}
			else { //View(상하) 방향스크롤
				// Slot y is zero or negative, so max is the content height. Example: height 1000,
				// clip 400, scrollValue -800: 1000 - 800 < 400, so scrollValue becomes -600 and
				// the content moves up 600.
				float max = GetSlotPosition(GetItemCount(), 0).y*-1;
				if(max > clippingPanel.baseClipRegion.w) {
					if(max+scrollValue < clippingPanel.baseClipRegion.w) {
						scrollValue = -(max-clippingPanel.baseClipRegion.w);
					}

					scroll.MoveRelative(new Vector3(0f, -scrollValue, 0f));
				}
			}
		}
	}
}
