// Replaces NGUI (the Unity UI library, no registry serves it): TweenFill, which changes the fill
// amount of the object's sprite from `from` to `to`.
using UnityEngine;

public class TweenFill : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIBasicSprite mSprite;

	public float value
	{
		get { if (mSprite == null) mSprite = GetComponent<UIBasicSprite>(); return mSprite != null ? mSprite.fillAmount : 0f; }
		set { if (mSprite == null) mSprite = GetComponent<UIBasicSprite>(); if (mSprite != null) mSprite.fillAmount = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
