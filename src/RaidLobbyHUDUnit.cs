/*
 * HUD over a raid lobby character that shows the nickname with a rank suffix, the level, and an
 * attack-type icon.
 */
using UnityEngine;

public class RaidLobbyHUDUnit : HUDUnit {
	public UISprite type;
	public UILabel lv;
	public UILabel nickname;

	public void SetInfo(string nick, CharacterData data)
	{
		if (data == null)
		{
			return;
		}

		string dan = string.Empty;
		// Training characters show a rank string from CharTrainingDataManager; others show the
		// enchant level, so enchant 3 gives "(+3)".
		if( data.isTrainingCharacter )
		{
			dan = "(" + CharTrainingDataManager.GetDanString( data.character, data.enchant_lv ) + ")";
		}
		else
		{
			dan = "(+" + data.enchant_lv + ")";
		}

		if (nickname != null)
		{
			nickname.text = nick + dan;
		}

		if (lv != null)
		{
			lv.text = "LV" + data.level;
		}

		// Attack types not listed here leave the previous sprite in place.
		switch (data.characterAttackType)
		{
		case CharacterAttackType.Defense:
			type.spriteName = "ico_defense";
			break;
		case CharacterAttackType.Attack:
			type.spriteName = "ico_attack";
			break;
		case CharacterAttackType.Complex:
			type.spriteName = "ico_mix";
			break;
		case CharacterAttackType.Support:
			type.spriteName = "ico_support";
			break;
		}
	}
}
