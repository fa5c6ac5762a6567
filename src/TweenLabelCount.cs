using UnityEngine;

/// <summary>
/// Counts the number on a UILabel from `from` to `to` (e.g. a score going up), shown with thousands
/// separators.
/// </summary>
[RequireComponent(typeof(UILabel))]
[AddComponentMenu("NGUI/Tween/Tween Label Count")]
public class TweenLabelCount : UITweener
{
	public float from;
	public float to;

	private UILabel label_;

	public UILabel label
	{
		get
		{
			if (null == label_)
				label_ = GetComponent<UILabel>();
			return label_;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		long count = (long)Mathf.Round(Mathf.Lerp(from, to, factor));
		label.text = string.Format("{0:#,###0}", count);
	}
}
