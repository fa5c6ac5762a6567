/*
 * Sets the background texture for the current enchant mode each time this object is enabled. The
 * mode, and for some modes the target character or equipment, selects an asset path. The texture
 * is then loaded through AssetBundleLoader into bgTexture_.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/ToggleEnchantBGMode")]
public class ToggleEnchantBGMode : MonoBehaviour {
	public UITexture bgTexture_;

	void OnEnable() {
		if(null == EnchantMain.instance) {
			return;
		}
		string imagePath=string.Empty;
		switch(EnchantMain.instance.mode){
			case EnchantMain.EnchantMode.Arousal:
			case EnchantMain.EnchantMode.ArousalLimitBreak:
				imagePath = "ui/bg/ArousalBg.png";
				break;
		case EnchantMain.EnchantMode.Fusion:
			imagePath = "ui/bg/fusion_bg01.png";
			break;
			case EnchantMain.EnchantMode.LegendEquipment:
				imagePath = "ui/bg/enchantBg_7.png";
				break;
			case	EnchantMain.EnchantMode.EquipmentBeyond:
			case	EnchantMain.EnchantMode.BeyondEquipmentEnchant:
				imagePath = "ui/bg/enchantBg_7s.png";
				break;
			case EnchantMain.EnchantMode.EquipmentEvolve:
				imagePath = "ui/bg/enchantBg.png";
				break;
			case EnchantMain.EnchantMode.CharacterEquipment_Grow:
				imagePath = "ui/bg/enchantBg_Exclusive.png";
				break;
			case EnchantMain.EnchantMode.NCSoftEquipment:
				imagePath = "ui/bg/characterThemeBg/NCTalkingIsland.png";
				break;
			// These four modes use the immortal background when the target character is immortal,
			// and otherwise the same background as the beyond equipment modes.
			case	EnchantMain.EnchantMode.BreakLimit:
			case	EnchantMain.EnchantMode.Beyond:
			case	EnchantMain.EnchantMode.BeyondCharacterEnchant:
			case EnchantMain.EnchantMode.BreakLimit_Beyond:
				if(EnchantMain.instance.targetCharacterData.isImmortalCharacter)
					imagePath="ui/bg/enchantBg_BeyondImmortal.png";
				else
					imagePath="ui/bg/enchantBg_7s.png";
				break;
			case EnchantMain.EnchantMode.BeyondImmortal:
			case EnchantMain.EnchantMode.EquipMentBeyondImmortal:
				imagePath="ui/bg/enchantBg_BeyondImmortal.png";
				break;
			// Character- or raid-grade equipment gets the exclusive background; the inner break
			// leaves the switch before the plain fallback, which also covers a null target.
			case EnchantMain.EnchantMode.Equipment:
				if(EnchantMain.instance.targetEquipmentData != null){
					if((EnchantMain.instance.targetEquipmentData.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT || EnchantMain.instance.targetEquipmentData.grade == EquipGrade.E_EG_RAID_EQUIPMENT)){
						imagePath = "ui/bg/enchantBg_Exclusive.png";
						break;
					}
				}
				imagePath = "ui/bg/enchantBg.png";
				break;
			
			default:
				imagePath = "ui/bg/enchantBg.png";
				break;
		}

		if(!string.IsNullOrEmpty(imagePath)){
			// The texture is reloaded on every enable, even when the mode has not changed.
			bgTexture_.mainTexture = AssetBundleLoader.Load<Texture>(imagePath);
		}
	}
}
