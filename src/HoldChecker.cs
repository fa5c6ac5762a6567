using UnityEngine;

/// <summary>
/// Turns a press on a button into touch messages for a stepper: beginMessage when the press starts,
/// holdMessage every frame while it lasts (with the seconds held so far, so the receiver times its own
/// repeats) and releaseMessage when it ends. The messages go to target, or up from this button to the
/// screen that holds it when no target is set. Init ties the checker to the camera of the screen: a
/// press ends when that camera stops taking input (the screen was closed or covered).
/// </summary>
public class HoldChecker : MonoBehaviour
{
	public GameObject target;
	public string beginMessage = "OnTouchBegin";
	public string holdMessage = "OnTouchHold";
	public string releaseMessage = "OnTouchRelease";

	private Camera mCamera;
	private bool mPressed = false;
	private float mStartTime;

	public void Init(Camera camera)
	{
		mCamera = camera;
		mPressed = false;
	}

	private void Send(string message, object value = null)
	{
		if (string.IsNullOrEmpty(message))
			return;
		if (target != null)
		{
			if (value == null)
				target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
		else if (value == null)
			SendMessageUpwards(message, SendMessageOptions.DontRequireReceiver);
		else
			SendMessageUpwards(message, value, SendMessageOptions.DontRequireReceiver);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed == mPressed)
			return;
		mPressed = isPressed;
		if (isPressed)
		{
			mStartTime = Time.realtimeSinceStartup;
			Send(beginMessage);
		}
		else
		{
			Send(releaseMessage);
		}
	}

	void OnDisable()
	{
		if (mPressed)
			OnPress(false);
	}

	void Update()
	{
		if (!mPressed)
			return;
		if (mCamera != null && !mCamera.isActiveAndEnabled)
		{
			OnPress(false);
			return;
		}
		Send(holdMessage, Time.realtimeSinceStartup - mStartTime);
	}
}
