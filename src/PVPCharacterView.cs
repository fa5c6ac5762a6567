using UnityEngine;

/// <summary>
/// The camera of the PvP intro that shows both teams while the round panel is up. SetCameraPosition
/// puts it (cameraTransform, or this object) at startPosition; PlayMoveCamera then moves it to
/// endPosition in moveTime seconds (local positions).
/// </summary>
public class PVPCharacterView : MonoBehaviour
{
	public Transform cameraTransform;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float moveTime = 1f;

	Transform CameraTarget
	{
		get { return null != cameraTransform ? cameraTransform : transform; }
	}

	public void SetCameraPosition()
	{
		CameraTarget.localPosition = startPosition;
	}

	public void PlayMoveCamera()
	{
		TweenPosition.Begin(CameraTarget.gameObject, moveTime, endPosition);
	}
}
