using UnityEngine;

/// <summary>
/// The lock mark of a ToggleButton: tapping it shows why the button is off.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/ToggleButtonToolTip")]
public class ToggleButtonToolTip : MonoBehaviour
{
	private string desc_ = string.Empty;

	public void SetDesc(string desc)
	{
		desc_ = desc;
	}

	private void OnClick()
	{
		if (string.IsNullOrEmpty(desc_))
			return;
		Vector3 pos = transform.position;
		TooltipUI.Show(string.Empty, desc_, pos.x, pos.y, 0f, TextAnchor.UpperLeft, 0f, true);
	}
}
