using UnityEngine;

/// <summary>
/// Tweens only the local x of its object from `from` to `to`; y and z stay as they are.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Position X")]
public class TweenPositionX : UITweener
{
	public float from;
	public float to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Lerp(from, to, factor), pos.y, pos.z);
	}
}
