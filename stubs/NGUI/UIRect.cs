// Replaces NGUI (the Unity UI library, no registry serves it): UIRect, the base of widgets and
// panels. It caches its transform and can anchor its four sides to other objects.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side anchored to a target: lerp of the target's sides by relative, plus absolute.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	Transform mTrans;
	GameObject mGo;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	public abstract float alpha { get; set; }

	bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>This rect's own area in its local space: left, bottom, right, top.</summary>
	internal abstract Vector4 localRect { get; }

	/// <summary>Anchor targets are read when anchors update, so there is nothing cached to reset.</summary>
	public void ResetAnchors() { }

	public void UpdateAnchors()
	{
		if (!isAnchored) return;
		Transform parent = cachedTransform.parent;
		Vector4 cur = NGUIMath.RectIn(parent, cachedTransform, localRect);
		float l = Side(leftAnchor, parent, 0, cur.x);
		float r = Side(rightAnchor, parent, 0, cur.z);
		float b = Side(bottomAnchor, parent, 1, cur.y);
		float t = Side(topAnchor, parent, 1, cur.w);
		OnAnchor(l, b, r, t);
	}

	public void ResetAndUpdateAnchors()
	{
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Places this rect so it covers the given area of its parent's space.</summary>
	protected abstract void OnAnchor(float left, float bottom, float right, float top);

	static float Side(AnchorPoint ap, Transform parent, int axis, float current)
	{
		if (ap.target == null) return current;
		UIRect rect = ap.target.GetComponent<UIRect>();
		float lo, hi;
		if (rect != null)
		{
			Vector4 r = NGUIMath.RectIn(parent, ap.target, rect.localRect);
			lo = axis == 0 ? r.x : r.y;
			hi = axis == 0 ? r.z : r.w;
		}
		else
		{
			Vector3 p = parent != null ? parent.InverseTransformPoint(ap.target.position) : ap.target.position;
			lo = hi = axis == 0 ? p.x : p.y;
		}
		return Mathf.Lerp(lo, hi, ap.relative) + ap.absolute;
	}

	protected virtual void Start()
	{
		UpdateAnchors();
	}
}
