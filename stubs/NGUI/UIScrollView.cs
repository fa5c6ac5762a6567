// Replaces NGUI (the Unity UI library, no registry serves it): UIScrollView, which scrolls the
// content of a clipping panel. Scrolling moves the panel's transform and shifts its clip offset
// the other way, so the visible window stays put while the content slides under it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	/// <summary>Also lets a grid under the view skip dragging when its content fits.</summary>
	public bool autoGridDragIfFits;
	public float scrollWheelFactor = 0.25f;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	// Hidden: empty by default, so a built scene does not give the view made-up scroll bars.
	[HideInInspector] public UIProgressBar horizontalScrollBar;
	[HideInInspector] public UIProgressBar verticalScrollBar;

	/// <summary>Set when a touch that dragged the view is lifted; the pinch-zoom script clears it.</summary>
	public bool mPinchToZoomEnded;

	/// <summary>Sum of all moves since the last ResetPosition.</summary>
	public Vector3 totalMoveRelative;

	UIPanel mPanel;
	bool mPressed;
	bool mDragged;
	bool mIgnoreCallbacks;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	/// <summary>A touch is down on the view.</summary>
	public bool pressed { get { return mPressed; } }

	public bool isDragging { get { return mPressed && mDragged; } }

	/// <summary>Box around the content's widgets, in the view's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>Half the visible size, less the soft edge, and the centre of the visible region.</summary>
	void GetView(out Vector2 center, out Vector2 half)
	{
		Vector4 clip = panel.finalClipRegion;
		Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero;
		center = new Vector2(clip.x, clip.y);
		half = new Vector2(Mathf.Max(0f, clip.z * 0.5f - soft.x), Mathf.Max(0f, clip.w * 0.5f - soft.y));
	}

	bool fits
	{
		get
		{
			Vector2 c, h;
			GetView(out c, out h);
			Vector3 size = bounds.size;
			return size.x <= h.x * 2f && size.y <= h.y * 2f;
		}
	}

	/// <summary>Scrolls back to the start given by contentPivot (top-left by default).</summary>
	public void ResetPosition()
	{
		if (panel == null) return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, true);
		totalMoveRelative = Vector3.zero;
	}

	/// <summary>
	/// Scrolls to a place given as 0..1 of the scrollable range on each axis: x 0 shows the left end,
	/// y 0 the top end.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector2 c, h;
		GetView(out c, out h);
		float ox = Mathf.Lerp(b.min.x + h.x, b.max.x - h.x, x);
		float oy = Mathf.Lerp(b.max.y - h.y, b.min.y + h.y, y);
		if (!canMoveHorizontally) ox = c.x;
		if (!canMoveVertically) oy = c.y;
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = !updateScrollbars;
		MoveRelative(new Vector3(c.x - ox, c.y - oy, 0f));
		mIgnoreCallbacks = ignore;
	}

	/// <summary>Moves the content by the given amount (in the view's parent space).</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
		totalMoveRelative += relative;
		UpdateScrollbars(false);
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, true, true); }

	/// <summary>Brings the content back inside the visible region; springs there unless instant.</summary>
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
		}
		else
		{
			DisableSpring();
			MoveRelative(constraint);
		}
		return true;
	}

	void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, UpdatePosition);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, UpdatePosition);
	}

	/// <summary>Scrolls the content to where the scroll bars point.</summary>
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	/// <summary>Sets the scroll bars to the current scroll place.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (mIgnoreCallbacks || panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = bounds;
		Vector2 c, h;
		GetView(out c, out h);
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null) SetBar(horizontalScrollBar, b.min.x, b.max.x, c.x - h.x, c.x + h.x, false);
		if (verticalScrollBar != null) SetBar(verticalScrollBar, b.min.y, b.max.y, c.y - h.y, c.y + h.y, true);
		mIgnoreCallbacks = false;
	}

	static void SetBar(UIProgressBar bar, float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
	{
		float content = contentMax - contentMin;
		float view = viewMax - viewMin;
		float range = content - view;
		float v = range > 0f ? (viewMin - contentMin) / range : 0f;
		if (inverted && range > 0f) v = 1f - v;
		bar.value = Mathf.Clamp01(v);
	}

	/// <summary>A touch went down (true) or up (false) on the content.</summary>
	public void Press(bool isPressed)
	{
		if (!enabled) return;
		mPressed = isPressed;
		if (isPressed)
		{
			mDragged = false;
			DisableSpring();
		}
		else
		{
			if (mDragged) mPinchToZoomEnded = true;
			if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
		}
	}

	/// <summary>The touch moved by delta (in UI units) while down.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		if (disableDragIfFits && panel != null && fits) return;
		Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
		mDragged = true;
		MoveRelative(offset);
	}

	public void Scroll(float delta)
	{
		if (!enabled) return;
		float d = delta * scrollWheelFactor * 100f;
		if (canMoveVertically) MoveRelative(new Vector3(0f, -d, 0f));
		else if (canMoveHorizontally) MoveRelative(new Vector3(d, 0f, 0f));
		if (restrictWithinPanel) RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}
}
