// Replaces NGUI (the Unity UI library, no registry serves it): UIPanel, the container that groups
// widgets and clips them to a region. The clip region and offset are kept and drive scrolling.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] int mDepth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }

	/// <summary>Clip region (centre x, centre y, width, height) in the panel's space, before the offset.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	[System.Obsolete("Use baseClipRegion")]
	public Vector4 clipRange { get { return baseClipRegion; } set { baseClipRegion = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	/// <summary>Visible region (centre x, centre y, width, height) in the panel's space; the screen when not clipping.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
				return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width, Screen.height);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	public float height { get { return finalClipRegion.w; } }

	internal override Vector4 localRect
	{
		get
		{
			Vector4 c = finalClipRegion;
			return new Vector4(c.x - c.z * 0.5f, c.y - c.w * 0.5f, c.x + c.z * 0.5f, c.y + c.w * 0.5f);
		}
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Transform parent = cachedTransform.parent;
		Vector3 lb = new Vector3(left, bottom, 0f), rt = new Vector3(right, top, 0f);
		if (parent != null)
		{
			lb = parent.TransformPoint(lb);
			rt = parent.TransformPoint(rt);
		}
		lb = cachedTransform.InverseTransformPoint(lb);
		rt = cachedTransform.InverseTransformPoint(rt);
		mClipRange = new Vector4((lb.x + rt.x) * 0.5f - mClipOffset.x, (lb.y + rt.y) * 0.5f - mClipOffset.y,
			rt.x - lb.x, rt.y - lb.y);
	}

	/// <summary>The panel that holds the given transform.</summary>
	public static UIPanel Find(Transform trans) { return NGUITools.FindInParents<UIPanel>(trans); }

	/// <summary>Offset that keeps an area (min..max in panel space) inside the visible region.</summary>
	internal Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 c = finalClipRegion;
		float sx = hasClipping ? mClipSoftness.x : 0f;
		float sy = hasClipping ? mClipSoftness.y : 0f;
		Vector2 areaMin = new Vector2(c.x - c.z * 0.5f + sx, c.y - c.w * 0.5f + sy);
		Vector2 areaMax = new Vector2(c.x + c.z * 0.5f - sx, c.y + c.w * 0.5f - sy);
		return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
	}

	/// <summary>Moves the target so its widgets stay inside the visible region.</summary>
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f) return false;
		if (immediate)
		{
			target.localPosition += offset;
			SpringPosition sp = target.GetComponent<SpringPosition>();
			if (sp != null) sp.enabled = false;
		}
		else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}
}
