// Replaces NGUI (the Unity UI library, no registry serves it): UIWidget, a rectangle of the
// screen with a colour, depth, size and pivot. Nothing is drawn; the values are kept and used
// for layout.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public delegate void OnDimensionsChanged();
	public delegate void OnDrawCallChange(UIWidget widget);

	/// <summary>Called when the width or height changes.</summary>
	public OnDimensionsChanged onChange;
	/// <summary>Called when the widget moves to another draw call (never here: nothing is drawn).</summary>
	public OnDrawCallChange onDrawCallChange;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public AspectRatioSource mKeepAspect = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspect; }
		set
		{
			mKeepAspect = value;
			if (value != AspectRatioSource.Free && mHeight != 0) aspectRatio = (float)mWidth / mHeight;
		}
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			int h = mHeight;
			if (mKeepAspect == AspectRatioSource.BasedOnWidth) h = Mathf.RoundToInt(value / aspectRatio);
			SetSize(value, h);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int w = mWidth;
			if (mKeepAspect == AspectRatioSource.BasedOnHeight) w = Mathf.RoundToInt(value * aspectRatio);
			SetSize(w, value);
		}
	}

	public void SetDimensions(int w, int h) { SetSize(w, h); }

	protected void SetSize(int w, int h)
	{
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (onChange != null) onChange();
	}

	/// <summary>Nothing is rendered, so no widget ever has a draw call.</summary>
	public UIDrawCall drawCall { get { return null; } }

	internal override Vector4 localRect
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		Vector3 p = cachedTransform.localPosition;
		p.x = Mathf.Lerp(left, right, po.x);
		p.y = Mathf.Lerp(bottom, top, po.y);
		cachedTransform.localPosition = p;
		SetSize(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
	}

	/// <summary>Snaps the position to whole units; images also take their source's size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	/// <summary>Fits a box collider on this object to the widget's area.</summary>
	public void ResizeCollider()
	{
		NGUITools.UpdateWidgetCollider(cachedGameObject);
	}
}
