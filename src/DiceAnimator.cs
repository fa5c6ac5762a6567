using UnityEngine;

/// <summary>The dice of the dice event: RunDice plays its roll and shows the face rolled (sprite dice_N).</summary>
public class DiceAnimator : MonoBehaviour
{
	public UISprite faceSprite;
	public Animation rollAnimation;

	public void RunDice(int number)
	{
		if (rollAnimation != null)
			rollAnimation.Play();
		if (faceSprite != null)
			faceSprite.spriteName = "dice_" + number;
	}
}
