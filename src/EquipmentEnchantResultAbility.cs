/*
 * Fills one result row with a level and its first ability: the localized ability name, an icon
 * sprite and the value that EquipmentEnchantFunc.GetValue returns for that level.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EquipmentEnchantResultAbility")]
public class EquipmentEnchantResultAbility : MonoBehaviour {
    public UILabel levelLabel;
    public UILabel abilityName_type1;
    public UISprite type1_img;
    public UILabel type1_num;
    public UILabel abilityName_type2;
    public UISprite type2_img;
    public UILabel type2_num;

    public void SetData(int level, EquipData data) {
        levelLabel.text = level.ToString();

        // With no first ability, its name, icon and value widgets are all hidden.
        if (data.type_1st != AbilityType.NONE) {
            abilityName_type1.gameObject.SetActive(true);
            type1_img.gameObject.SetActive(true);
            type1_num.gameObject.SetActive(true);

            var typeName = Localization.Localize("ABILITY" + (int)data.type_1st);
            var hasPercent = false;
            // A localized name that starts with % loses that sign, and the sign is appended to the
            // value instead.
            if (typeName.StartsWith("%")) {
                typeName = typeName.Substring(1);
                hasPercent = true;
            }

            abilityName_type1.text = typeName;
            type1_img.spriteName = "ability_" + (int)data.type_1st;
            
            type1_num.text = EquipmentEnchantFunc.GetValue(data.enchant_id, data.type_1st, data.value_1st, level, data.id, data.ncCategory)  + (hasPercent ? "%" : string.Empty);
        } else {
            abilityName_type1.gameObject.SetActive(false);
            type1_img.gameObject.SetActive(false);
            type1_num.gameObject.SetActive(false);
        }

        // The second ability widgets are always hidden, each only when it is assigned.
        if (abilityName_type2 != null) {
            abilityName_type2.gameObject.SetActive(false);
        }
        if (type2_img != null) {
            type2_img.gameObject.SetActive(false);
        }
        if (type2_num != null) {
            type2_num.gameObject.SetActive(false);
        }
    }
}
