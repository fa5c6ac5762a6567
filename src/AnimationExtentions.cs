using UnityEngine;

/// <summary>
/// Animation extention methods.
/// </summary>
public static class AnimationExtentions
{
	/// <summary>
	/// Sets the playing speed of every clip of the animation: 0 freezes it where it is (it still counts
	/// as playing), 1 plays at normal speed.
	/// </summary>
	public static void SetSpeed(this Animation animation, float speed)
	{
		foreach (AnimationState state in animation)
			state.speed = speed;
	}
}
