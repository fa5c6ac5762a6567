// Replaces NGUI (the Unity UI library, no registry serves it): UIButtonColor, which tints a
// target widget by button state (normal, hover, pressed, disabled), at once (no fade).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	// Hidden so a built scene leaves it empty: empty means this object.
	[HideInInspector] public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	protected bool mInitDone;
	Color mDefaultColor = Color.white;
	UIWidget mWidget;

	/// <summary>Colour of the target in the normal state (read from the target the first time).</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set
		{
			Init();
			mDefaultColor = value;
			if (mState == State.Normal && mWidget != null) mWidget.color = value;
		}
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected UIWidget targetWidget { get { Init(); return mWidget; } }

	protected void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		if (mWidget == null) return;
		switch (state)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
