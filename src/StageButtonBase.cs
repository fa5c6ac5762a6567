using UnityEngine;

/// <summary>
/// A spot button on a board picture (ChanceLandStageButton): placed at its table position on the
/// picture, with the point the walking character stands on.
/// </summary>
public class StageButtonBase : MonoBehaviour
{
	/// <summary>The size of the board picture the button is placed on.</summary>
	public Vector3 textureWidgetSize;
	/// <summary>Where the character stands on the spot; the button itself when unset.</summary>
	public Transform standPoint;

	/// <summary>btnPos is the spot's place on the board picture, from its centre.</summary>
	public void SetStageBtnPosition(Vector2 btnPos)
	{
		transform.localPosition = new Vector3(btnPos.x, btnPos.y, 0f);
	}

	public Transform GetStageButtonTransform()
	{
		return standPoint != null ? standPoint : transform;
	}
}
