/*
 * Material-slot panel that compares the character's level label, HP, attack and defence now with
 * the values one enchant level higher.
 */
using UnityEngine;

public class EnchantCharInfo : EnchantCharacterMaterialSlots
{
	public UILabel								labelLv_;
	public UILabel								labelHp_;
	public UILabel								labelAtk_;
	public UILabel								labelDef_;
	public UILabel								labelAfterLv_;
	public UILabel								labelAfterHp_;
	public UILabel								labelAfterAtk_;
	public UILabel								labelAfterDef_;

	public override void SetTargetData( CharacterData data )
	{
		base.SetTargetData( data );
		sStatusData status = CharacterDataManager.GetStatusData(data.csn, data.character, data.level, CharacterType.Player, false, data.skinIdx, false);
		CommonUtil.SetCharacterEnchantLabel(labelLv_, data);
		labelHp_.text = status.hp.ToString();
		labelAtk_.text = status.atk.ToString();
		labelDef_.text = status.def.ToString();

		// 1つ上の強化段階のイメージを出してあげる
		data.enchant_lv++;
		sStatusData afterStatus = CharacterDataManager.GetStatusData(data.csn, data.character, data.level, CharacterType.Player, false, data.skinIdx, false);
		CommonUtil.SetCharacterEnchantLabel(labelAfterLv_, data);
		labelAfterHp_.text = afterStatus.hp.ToString();
		labelAfterAtk_.text = afterStatus.atk.ToString();
		labelAfterDef_.text = afterStatus.def.ToString();
		data.enchant_lv--;
	}
}
