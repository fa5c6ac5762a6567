/*
 * Shows the assigned background on enable and hides it on disable, but only while an EnchantMain
 * instance exists.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/ToggleEnchantBG")]
public class ToggleEnchantBG : MonoBehaviour {

	public GameObject _uiEnchantBG;

	void OnEnable() {
		if(null == EnchantMain.instance) {
			return;
		}
		_uiEnchantBG.gameObject.SetActive(true);
	}

	void OnDisable() {
		if(null == EnchantMain.instance) {
			return;
		}
		_uiEnchantBG.gameObject.SetActive(false);
	}
}
