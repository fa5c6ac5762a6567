// Replaces NGUI (the Unity UI library, no registry serves it): SpringPosition, which eases an
// object to a target local position over a few frames.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		Transform t = transform;
		Vector3 p = Vector3.Lerp(t.localPosition, target, 1f - Mathf.Exp(-strength * dt));
		bool done = (p - target).sqrMagnitude < 0.01f;
		t.localPosition = done ? target : p;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
