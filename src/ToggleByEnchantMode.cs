/*
 * Switches enchant-screen decorations to match the mode EnchantMain reports whenever this object
 * is enabled. OnEnable first sets main active for a fixed list of thirteen modes. It then
 * deactivates every object in all twenty arrays and finally activates the one array chosen for the
 * mode, so objects shown for an earlier mode never carry over. Nothing changes while
 * EnchantMain.instance is null.
 */
using System;
using UnityEngine;

/// <summary>
/// 강화 모드에 따라 특정 오브젝트들의 활성화 여부를 변경할 때 사용한다.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/ToggleByEnchantMode")]
public class ToggleByEnchantMode : MonoBehaviour {
	/// <summary>
	/// Toggled by its own mode list, independent of the per-mode arrays: for example, Equipment
	/// hides it while showing equipmentObjects.
	/// </summary>
	public GameObject main;

	/// <summary>
	/// 일반 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] enchantObjects;
	/// <summary>
	/// 조합 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] mixObjects;
	/// <summary>
	/// 초월 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] ultimateEnchantObjects;
	/// <summary>
	/// 다크 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] darkEnchantObjects;
	/// <summary>
	/// 장비 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] equipmentObjects;
	/// <summary>
	/// 소울스톤 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] soulstoneObjects;
	/// <summary>
	/// 인재 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] breakLimitObjects;
	/// <summary>
	/// 융합일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] fusionObjects;
	/// <summary>
	/// Nc장비 강화일 때 표시할 오브젝트들.
	/// </summary>
	public GameObject[] NCSoftEquipmentObjects;

	/// <summary>
	/// Shown only in Beyond mode.
	/// </summary>
	public GameObject[] beyondObjects;

	/// <summary>
	/// Shown only in EquipmentBeyond mode; BeyondEquipmentEnchant uses equipmentObjects instead.
	/// </summary>
	public GameObject[] beyondEquipmentObjects;

	/// <summary>
	/// Shown only in EquipmentEvolve mode.
	/// </summary>
	public GameObject[] evolveEquipmentObjects;

	/// <summary>
	/// Shown only in BeyondCharacterEnchant mode.
	/// </summary>
	public GameObject[] beyondEnchantObjects;

	/// <summary>
	/// Shown only in CharacterEvolve mode.
	/// </summary>
	public GameObject[] characterEvolveObjects;


	/// <summary>
	/// Shown only in BreakLimit_Beyond mode.
	/// </summary>
	public GameObject[] breakLimitBeyondObjects;

	/// <summary>
	/// Shown only in CharacterEquipment_Grow mode.
	/// </summary>
	public GameObject[] characterEquipGrowObjects;

	/// <summary>
	/// Shown only in BeyondImmortal mode.
	/// </summary>
	public GameObject[] beyondImmortalObjects;

	/// <summary>
	/// Shown only in EquipMentBeyondImmortal mode.
	/// </summary>
	public GameObject[] EquipmentbeyondImmortalObjects;
	/// <summary>
	/// 우화모드 일때 보일 오브젝트
	/// </summary>
	public GameObject[] arousalLimitBreakObject;
	/// <summary>
	/// 각성화 모드 일 때 보일 오브젝트
	/// </summary>
	public GameObject[] arousalObject;

	/// <summary>
	/// Runs on each enable, so the layout follows the mode current at that moment; a mode change
	/// while the object stays enabled is not picked up until the next enable.
	/// </summary>
	void OnEnable() {
		if(null == EnchantMain.instance) {
			return;
		}

		EnchantMain.EnchantMode enchantMode = EnchantMain.instance.mode;

		// Modes left out of this list, such as Equipment, SoulStone, Beyond, EquipmentEvolve or
		// the immortal modes, hide main.
		bool showMainObject = (enchantMode == EnchantMain.EnchantMode.Enchant
			|| enchantMode == EnchantMain.EnchantMode.Mix
			|| enchantMode == EnchantMain.EnchantMode.UltimateEnchant
			|| enchantMode == EnchantMain.EnchantMode.DarkEnchant
			|| enchantMode == EnchantMain.EnchantMode.BreakLimit
			|| enchantMode == EnchantMain.EnchantMode.Fusion
			|| enchantMode == EnchantMain.EnchantMode.NCSoftEquipment
			|| enchantMode == EnchantMain.EnchantMode.Tutorial
			|| enchantMode == EnchantMain.EnchantMode.BeyondCharacterEnchant
			|| enchantMode == EnchantMain.EnchantMode.CharacterEvolve
			|| enchantMode == EnchantMain.EnchantMode.BreakLimit_Beyond
			|| enchantMode == EnchantMain.EnchantMode.Arousal
			|| enchantMode == EnchantMain.EnchantMode.ArousalLimitBreak
			);

		if(null != main) {
			main.SetActive(showMainObject);
		}
		
		// Every array must be assigned, because Array.ForEach throws on a null array. Hiding
		// everything before showing one array means an object listed in several arrays ends active
		// only if the chosen array holds it.
		Array.ForEach(enchantObjects, arg => arg.SetActive(false));
		Array.ForEach(mixObjects, arg => arg.SetActive(false));
		Array.ForEach(ultimateEnchantObjects, arg => arg.SetActive(false));
		Array.ForEach(darkEnchantObjects, arg => arg.SetActive(false));
		Array.ForEach(equipmentObjects, arg => arg.SetActive(false));
		Array.ForEach(soulstoneObjects, arg => arg.SetActive(false));
		Array.ForEach(breakLimitObjects, arg => arg.SetActive(false));
		Array.ForEach(fusionObjects, arg => arg.SetActive(false));
		Array.ForEach(NCSoftEquipmentObjects, arg => arg.SetActive(false));
		Array.ForEach(beyondObjects, arg => arg.SetActive(false));
		Array.ForEach(beyondEquipmentObjects, arg => arg.SetActive(false));
		Array.ForEach(evolveEquipmentObjects, arg => arg.SetActive(false));
		Array.ForEach(beyondEnchantObjects, arg => arg.SetActive(false));
		Array.ForEach(characterEvolveObjects, arg => arg.SetActive(false));
		Array.ForEach(breakLimitBeyondObjects, arg => arg.SetActive(false));
		Array.ForEach(characterEquipGrowObjects, arg => arg.SetActive(false));
		Array.ForEach(beyondImmortalObjects, arg => arg.SetActive(false));
		Array.ForEach(EquipmentbeyondImmortalObjects, arg => arg.SetActive(false));
		Array.ForEach(arousalObject, arg=>arg.SetActive(false));
		Array.ForEach(arousalLimitBreakObject, arg => arg.SetActive(false));

		GameObject[] showObjs = null;
		// Each mode selects one array; Equipment, BeyondEquipmentEnchant and LegendEquipment all
		// share equipmentObjects.
		switch(enchantMode) {
			case EnchantMain.EnchantMode.Enchant:
				showObjs = enchantObjects;
			break;
			case EnchantMain.EnchantMode.Mix:
				showObjs = mixObjects;
			break;
			case EnchantMain.EnchantMode.UltimateEnchant:
				showObjs = ultimateEnchantObjects;
			break;
			case EnchantMain.EnchantMode.DarkEnchant:
				showObjs = darkEnchantObjects;
			break;
			case EnchantMain.EnchantMode.Equipment:
			case EnchantMain.EnchantMode.BeyondEquipmentEnchant:
			case EnchantMain.EnchantMode.LegendEquipment:
				showObjs = equipmentObjects;
			break;
			case EnchantMain.EnchantMode.SoulStone:
				showObjs = soulstoneObjects;
			break;
			case EnchantMain.EnchantMode.BreakLimit:
				showObjs = breakLimitObjects;
			break;
			case EnchantMain.EnchantMode.Fusion:
				showObjs = fusionObjects;
			break;
			case EnchantMain.EnchantMode.NCSoftEquipment:
				showObjs = NCSoftEquipmentObjects;
			break;
			case EnchantMain.EnchantMode.Beyond:
				showObjs = beyondObjects;
			break;
			case EnchantMain.EnchantMode.EquipmentBeyond:
				showObjs = beyondEquipmentObjects;
				break;
			case EnchantMain.EnchantMode.EquipmentEvolve:
				showObjs = evolveEquipmentObjects;
				break;
			case EnchantMain.EnchantMode.BeyondCharacterEnchant:
				showObjs = beyondEnchantObjects;
				break;
			case EnchantMain.EnchantMode.CharacterEvolve:
				showObjs = characterEvolveObjects;
				break;
			case EnchantMain.EnchantMode.BreakLimit_Beyond:
				showObjs = breakLimitBeyondObjects;
				break;
			case EnchantMain.EnchantMode.CharacterEquipment_Grow:
			showObjs = characterEquipGrowObjects;
				break;
			case EnchantMain.EnchantMode.BeyondImmortal:
				showObjs = beyondImmortalObjects;
				break;
			case EnchantMain.EnchantMode.EquipMentBeyondImmortal:
				showObjs = EquipmentbeyondImmortalObjects;
				break;
			case EnchantMain.EnchantMode.Arousal:
				showObjs = arousalObject;
				break;
			case EnchantMain.EnchantMode.ArousalLimitBreak:
				showObjs = arousalLimitBreakObject;
				break;
		}

		// Activation runs last so it overrides the blanket deactivation above.
		Array.ForEach(showObjs, arg => arg.SetActive(true));
	}
}
