using UnityEngine;

/// <summary>
/// Shows a text tooltip at its object when tapped while enabled (a locked button tells why it is
/// locked this way).
/// </summary>
[AddComponentMenu("Script/UI/ClickToTooltip")]
public class ClickToTooltip : MonoBehaviour
{
	public string desc = string.Empty;
	public TextAnchor alignment = TextAnchor.UpperLeft;

	public void SetDesc(string text)
	{
		desc = text;
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(desc))
			return;
		Vector3 pos = transform.position;
		TooltipUI.Show(string.Empty, desc, pos.x, pos.y, 0f, alignment);
	}
}
