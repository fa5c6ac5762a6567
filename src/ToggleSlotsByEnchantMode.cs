/*
 * Activates one slot panel for the current enchant mode on enable by switching each of the first
 * six entries of _slots on or off. Equipment modes, character enchant, evolve, the limit-break
 * modes and all other modes each map to one index. SoulStone hides all six.
 */
using UnityEngine;

/// <summary>
/// 강화 모드에 따라 특정 오브젝트들의 활성화 여부를 변경할 때 사용한다.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/ToggleSlotsByEnchantMode")]
public class ToggleSlotsByEnchantMode : MonoBehaviour {

	/// <summary>
	/// Every case sets indices 0 to 5, so the array needs at least six entries.
	/// </summary>
	public GameObject[] _slots;
//	0: 캐릭터
//	1: 장비장착중
//	2: 소울스톤
//	3:	장비캐릭터
//	4:	각성완료
//	5:	우화 완료

	void OnEnable() {
		if(null == EnchantMain.instance) {
			return;
		}

		switch(EnchantMain.instance.mode) {
			// Slot 1 is used for the three equipment modes.
			case EnchantMain.EnchantMode.Equipment:
			case EnchantMain.EnchantMode.LegendEquipment:
			case EnchantMain.EnchantMode.NCSoftEquipment:
				_slots[0].SetActive (false);
				_slots[1].SetActive (true);
				_slots[2].SetActive (false);
				_slots[3].SetActive (false);
				_slots[4].SetActive (false);
				_slots[5].SetActive (false);
				break;
			// SoulStone shows none of the six slots.
			case EnchantMain.EnchantMode.SoulStone:
				_slots[0].SetActive (false);
				_slots[1].SetActive (false);
				_slots[2].SetActive (false);
				_slots[3].SetActive(false);
				_slots[4].SetActive (false);
				_slots[5].SetActive (false);
				break;
			
			// Slot 3 is used for regular and beyond character enchant.
			case EnchantMain.EnchantMode.BeyondCharacterEnchant:
			case EnchantMain.EnchantMode.Enchant:
				_slots[0].SetActive(false);
				_slots[1].SetActive(false);
				_slots[2].SetActive(false);
				_slots[3].SetActive(true);
				_slots[4].SetActive (false);
				_slots[5].SetActive (false);
				break;
			// Slot 4 is used only for CharacterEvolve.
			case EnchantMain.EnchantMode.CharacterEvolve:
				_slots[0].SetActive(false);
				_slots[1].SetActive(false);
				_slots[2].SetActive(false);
				_slots[3].SetActive(false);
				_slots[4].SetActive(true);
				_slots[5].SetActive (false);
				break;
			// Slot 5 is used for the three limit-break modes, which include ArousalLimitBreak but
			// not Arousal.
			case EnchantMain.EnchantMode.BreakLimit:
			case EnchantMain.EnchantMode.BreakLimit_Beyond:
			case EnchantMain.EnchantMode.ArousalLimitBreak:
				_slots[0].SetActive(false);
				_slots[1].SetActive(false);
				_slots[2].SetActive(false);
				_slots[3].SetActive(false);
				_slots[4].SetActive (false);
				_slots[5].SetActive (true);
				break;
			// Slot 0 is used for every unlisted mode, for example Mix, Fusion, Arousal or Beyond.
			default:
				_slots[0].SetActive (true);
				_slots[1].SetActive (false);
				_slots[2].SetActive (false);
				_slots[3].SetActive (false);
				_slots[4].SetActive (false);
				_slots[5].SetActive (false);
				break;
		}
	}
}
