using UnityEngine;

/// <summary>
/// Puts its object on the left or the right half of its parent: the local x keeps its distance
/// from the centre and takes the sign of the side (a panel shown next to an ally on the left or an
/// enemy on the right).
/// </summary>
[AddComponentMenu("Script/UI/Common/UIPivot")]
public class UIPivot : MonoBehaviour
{
	public enum Side
	{
		Left,
		Right,
	}

	private Side side_ = Side.Left;

	public Side side
	{
		get { return side_; }
		set
		{
			side_ = value;
			Vector3 pos = transform.localPosition;
			float x = Mathf.Abs(pos.x);
			transform.localPosition = new Vector3(value == Side.Left ? -x : x, pos.y, pos.z);
		}
	}
}
