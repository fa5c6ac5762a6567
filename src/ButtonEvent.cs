using UnityEngine;

/// <summary>
/// A button whose click does one thing: a subclass says what in Send (e.g. UISwitchToSubScene changes
/// the sub scene).
/// </summary>
public abstract class ButtonEvent : MonoBehaviour
{
	void OnClick()
	{
		Send();
	}

	protected abstract void Send();
}
