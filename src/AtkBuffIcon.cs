/*
 * When the icon is clicked, reads the attack buff timer from TimerManager and shows a tooltip at
 * the icon with the localized title and a body that embeds the timer as a short time string.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/AtkBuffIcon")]
public class AtkBuffIcon : MonoBehaviour{

	void OnClick () {
		int atkbufftimer = TimerManager.instance.UpdateAtkBuffTimer();
		string title = Localization.Localize("LOBBY64");
		string text = string.Format(Localization.Localize("LOBBY66"), TimerManager.GetShortKoreanTimeString(atkbufftimer));
		TooltipUI.Show(title, text, gameObject.transform.position.x, 
		                              gameObject.transform.position.y, 30,
		                              TextAnchor.MiddleLeft );
	}
}
