/*
 * Shows at most one of the assigned grids, chosen by the enchant mode, each time this object is
 * enabled.
 */
using UnityEngine;
using System;

[AddComponentMenu("Script/UI/newLobby/enchant/ToggleGridByEnchantMode")]
public class ToggleGridByEnchantMode : MonoBehaviour {
	public GameObject[] grids;

	void OnEnable() {
		if(null == EnchantMain.instance) {
			return;
		}

		Array.ForEach(grids, arg => arg.SetActive(false));

		switch(EnchantMain.instance.mode) {
			// These four modes leave every grid hidden after the reset above; NCSoftEquipment uses
			// grids[1] and all other modes use grids[0].
			case EnchantMain.EnchantMode.DarkEnchant:
			case EnchantMain.EnchantMode.Equipment:
			case EnchantMain.EnchantMode.SoulStone:
			case EnchantMain.EnchantMode.LegendEquipment:
				// 그리드 하나짜리 모드들은 따로 컨트롤 하지 않는다.
				break;
			case EnchantMain.EnchantMode.NCSoftEquipment:
				grids[1].SetActive(true);
				break;
			default:
				grids[0].SetActive(true);
				break;
		}
	}
}
