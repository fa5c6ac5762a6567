/*
 * On click, refreshes the buff timer for its remaining seconds and shows a tooltip at the icon's
 * position with that time in short form.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MinaBuffIcon")]
public class MinaBuffIcon : MonoBehaviour
{
	private void OnClick()
	{
		int seconds = TimerManager.instance.UpdateMinaBuffTimer();
		string tooltipTitle = Localization.Localize("MINABUFF1");
		string tooltipLabel = string.Format(Localization.Localize("MINABUFF2"), TimerManager.GetShortKoreanTimeString(seconds));
		TooltipUI.Show(tooltipTitle, tooltipLabel, base.transform.position.x, base.transform.position.y);
	}
}
