/*
 * Fills one soul-stone enchant result row. It shows the level, the first ability with its level
 * bonus added, and the option ability only at the maximum enchant level; either ability's labels
 * are hidden when its type is NONE.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/SoulStoneEnchantResultAbility")]
public class SoulStoneEnchantResultAbility : MonoBehaviour {
	
	public UILabel levelLabel;
	public UILabel abilityName_type1;
	public UISprite type1_img;
	public UILabel type1_num;
	public UILabel abilityName_type2;
	public UISprite type2_img;
	public UILabel type2_num;
	
    public void SetData(int enchantLv, SoulStoneItem item)
	{
		levelLabel.text = enchantLv.ToString();
		
		
		if (item.data.type_1st != ENUM_ABILITY_DATA_TYPE.NONE)
		{
			abilityName_type1.gameObject.SetActive(true);
			type1_img.gameObject.SetActive(true);
			type1_num.gameObject.SetActive(true);
			
			// A localized name starting with "%" marks a percentage; the marker is removed from
			// the name and "%" is appended to the number instead.
			string name = Localization.Localize("ABILITY" + (int)item.data.type_1st);
			bool isPercent = false;

			if (name.StartsWith("%"))
			{
				name = name.Substring(1);
				isPercent = true;
			}
			
			abilityName_type1.text = name;
			type1_img.spriteName = "ability_" + (int)item.data.type_1st;
			// The sum is computed before the string is built. For example, a base of 10 plus a
			// level bonus of 5 shows "15", or "15%" for a percent ability.
			type1_num.text = (item.data.value_1st + SoulStoneDataManager.Instance.GetResultData(item.data.type_1st, enchantLv)) + (isPercent ? "%" : string.Empty); 
		}
		else
		{
			abilityName_type1.gameObject.SetActive(false);
			type1_img.gameObject.SetActive(false);
			type1_num.gameObject.SetActive(false);
		}
		
		// The option ability appears only at or above MaxSoulStoneEnchantLevel and with a type
		// set; its value is shown as stored, with no level bonus.
		if (enchantLv >= CommonConst.MaxSoulStoneEnchantLevel && item.option_type != ENUM_ABILITY_DATA_TYPE.NONE)
		{
			abilityName_type2.gameObject.SetActive(true);
			type2_img.gameObject.SetActive(true);
			type2_num.gameObject.SetActive(true);
			
			string name = Localization.Localize("ABILITY" + (int)item.option_type);
			bool isPercent = false;

			if (name.StartsWith("%"))
			{
				name = name.Substring(1);
				isPercent = true;
			}

			abilityName_type2.text = name;
			type2_img.spriteName = "ability_" + (int)item.option_type;
            type2_num.text = item.option_value + (isPercent ? "%" : string.Empty); 
		}
		else
		{
			abilityName_type2.gameObject.SetActive(false);
			type2_img.gameObject.SetActive(false);
			type2_num.gameObject.SetActive(false);
		}
		
		
	}
}
