// Replaces NGUI (the Unity UI library, no registry serves it): UIProgressBar, a 0..1 value shown
// by a foreground widget, optionally in steps.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	/// <summary>The bar whose onChange delegates are running.</summary>
	public static UIProgressBar current;

	public Transform thumb;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
	public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

	/// <summary>The value, rounded to the nearest step when numberOfSteps is more than 1.</summary>
	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			float after = this.value;
			ShowValue(after);
			if (before == after) return;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	void ShowValue(float v)
	{
		UIBasicSprite sp = mFG as UIBasicSprite;
		if (sp != null && sp.type == UIBasicSprite.Type.Filled)
			sp.fillAmount = (mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom) ? 1f - v : v;
	}
}
