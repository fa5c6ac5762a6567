// Replaces NGUI (the Unity UI library, no registry serves it): SpringPanel, which eases a scroll
// panel to a target position over a few frames.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Starts (or retargets) the panel's spring toward the local position pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		Vector3 delta = after - before;
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(delta);
		else
		{
			t.localPosition = after;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.clipOffset -= new Vector2(delta.x, delta.y);
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
