// Replaces NGUI (the Unity UI library, no registry serves it): UIButton, which runs its onClick
// delegates when clicked (if enabled) and shows its normal sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	bool mNormalRead;
	bool mDisabled;

	/// <summary>Clickable: the script is on and its collider (if any) is on. Setting it also switches the collider.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled || mDisabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			mDisabled = !value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	UISprite targetSprite { get { UIWidget w = targetWidget; return w as UISprite; } }

	public string normalSprite
	{
		get
		{
			if (!mNormalRead)
			{
				mNormalRead = true;
				UISprite sp = targetSprite;
				if (sp != null) mNormalSprite = sp.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalRead = true;
			mNormalSprite = value;
			UISprite sp = targetSprite;
			if (sp != null && mState == State.Normal) sp.spriteName = value;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
