// Replaces NGUI (the Unity UI library, no registry serves it): UIButtonScale, which scales a
// target while the button is pressed.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	// Hidden so a built scene leaves it empty: empty means this object.
	[HideInInspector] public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	Vector3 mScale;
	bool mStarted;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (tweenTarget == null) tweenTarget = transform;
		if (!mStarted) { mStarted = true; mScale = tweenTarget.localScale; }
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}
