// Replaces NGUI (the Unity UI library, no registry serves it): NGUIMath, the geometry helpers of
// the UI (pivots, widget bounds, keeping a rectangle inside an area).
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Where the pivot sits in the widget: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		float x, y;
		switch (pv)
		{
			case UIWidget.Pivot.TopLeft: x = 0f; y = 1f; break;
			case UIWidget.Pivot.Top: x = 0.5f; y = 1f; break;
			case UIWidget.Pivot.TopRight: x = 1f; y = 1f; break;
			case UIWidget.Pivot.Left: x = 0f; y = 0.5f; break;
			case UIWidget.Pivot.Right: x = 1f; y = 0.5f; break;
			case UIWidget.Pivot.BottomLeft: x = 0f; y = 0f; break;
			case UIWidget.Pivot.Bottom: x = 0.5f; y = 0f; break;
			case UIWidget.Pivot.BottomRight: x = 1f; y = 0f; break;
			default: x = 0.5f; y = 0.5f; break;
		}
		return new Vector2(x, y);
	}

	/// <summary>A rectangle (left, bottom, right, top) of t's space seen from relativeTo's space (null: world).</summary>
	internal static Vector4 RectIn(Transform relativeTo, Transform t, Vector4 r)
	{
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 p = new Vector3((i & 1) == 0 ? r.x : r.z, (i & 2) == 0 ? r.y : r.w, 0f);
			p = t.TransformPoint(p);
			if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
			x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y);
			x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
		}
		return new Vector4(x0, y0, x1, y1);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	/// <summary>Box around every widget under content, in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!considerInactive && !w.enabled) continue;
			Vector4 r = RectIn(relativeTo, w.cachedTransform, w.localRect);
			Vector3 z = relativeTo.InverseTransformPoint(w.cachedTransform.position);
			if (!any)
			{
				min = new Vector3(r.x, r.y, z.z);
				max = new Vector3(r.z, r.w, z.z);
				any = true;
			}
			else
			{
				min = Vector3.Min(min, new Vector3(r.x, r.y, z.z));
				max = Vector3.Max(max, new Vector3(r.z, r.w, z.z));
			}
		}
		if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>
	/// Offset that moves a rectangle (minRect..maxRect) so that, along each axis, it stays inside the
	/// area when smaller than it, or covers the area when larger.
	/// </summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(ConstrainAxis(minRect.x, maxRect.x, minArea.x, maxArea.x),
			ConstrainAxis(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float ConstrainAxis(float lo, float hi, float areaLo, float areaHi)
	{
		if (hi - lo > areaHi - areaLo)
		{
			if (lo > areaLo) return areaLo - lo;
			if (hi < areaHi) return areaHi - hi;
		}
		else
		{
			if (lo < areaLo) return areaLo - lo;
			if (hi > areaHi) return areaHi - hi;
		}
		return 0f;
	}

	/// <summary>A rectangle in pixels of a width x height texture, as texture coordinates (0..1, origin bottom-left).</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}
}
