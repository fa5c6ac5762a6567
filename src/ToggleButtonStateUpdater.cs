using UnityEngine;

/// <summary>
/// Sits on the root of a group of ToggleButtons and brings them all up to date at once (for
/// example when the character shown is locked or unlocked).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/ToggleButtonStateUpdater")]
public class ToggleButtonStateUpdater : MonoBehaviour
{
	/// <summary>
	/// Hidden buttons are included: a button may show itself again.
	/// </summary>
	public void UpdateState()
	{
		foreach (ToggleButton button in GetComponentsInChildren<ToggleButton>(true))
			button.UpdateState();
	}
}
