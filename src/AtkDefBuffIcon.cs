/*
 * When the icon is clicked, reads the attack-defense buff timer from TimerManager and shows a
 * tooltip at the icon with the localized title and a body that embeds the timer as a short time
 * string.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/AtkDefBuffIcon")]
public class AtkDefBuffIcon: MonoBehaviour{

	void OnClick () {
		int atkdefbufftimer = TimerManager.instance.UpdateAtkDefBuffTimer();
		string title = Localization.Localize("LOBBY86");
		string text = string.Format(Localization.Localize("LOBBY87"), TimerManager.GetShortKoreanTimeString(atkdefbufftimer));
		TooltipUI.Show(title, text, gameObject.transform.position.x, 
		                              gameObject.transform.position.y, 30,
		                              TextAnchor.MiddleLeft );
	}
}
