/// <summary>
/// Pet ability record whose description is built from localized text. type picks the EQUIPABIL
/// format string, and value plus any enchant bonus fills it. The bonus for an enchant level comes
/// from EquipmentEnchantFunc, using enchant_type_id and the ability type.
/// </summary>
public class PetAbilityData : JsonParser<PetAbilityData>
{
	public int		type	= 0;
	public int		grade	= 0;
	public PET_RARE_GRADE rare;
	public int		value	= 0;
	public int		skill_type = 0;
	public string	icon = string.Empty;

    public int enchant_type_id = -1;

    public EquipAbilityType AbilityType { get { return (EquipAbilityType)type; } }
    public PET_SKILL_TYPE SkillType { get { return (PET_SKILL_TYPE)skill_type; } }

    public string GetSkillDescription()
    {
        // Uses enchant level 0.
        return GetSkillDescription(0);   
    }
    public string GetSkillDescription(int enchantLv)
    {
        int enchantValue = 0;
        enchantValue = EquipmentEnchantFunc.GetValue(enchant_type_id, AbilityType, enchantLv);

        return GetSkillDescriptionWithAdditiveValue(enchantValue);
    }
    /// <summary>
    /// Returns the same bonus that GetSkillDescription adds, without formatting any text.
    /// </summary>
    public int GetSkillEnchantLvValue(int enchantLv)
    {
        int enchantValue = 0;
        enchantValue = EquipmentEnchantFunc.GetValue(enchant_type_id, AbilityType, enchantLv);
        return enchantValue;
    }

    public string GetSkillDescriptionWithAdditiveValue(int additiveValue)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        // For type 3, value 10 and a bonus of 5, the key is EQUIPABIL3 and its format receives 15.
        // The result is the PET_SKILLDESC_BASE text, a space, then that string.
        string originalStr = Localization.Localize(string.Format("EQUIPABIL{0}", type));
        string strDesc = string.Format(originalStr, value + additiveValue);

		builder.Append(Localization.Localize("PET_SKILLDESC_BASE")).Append(" ").Append(strDesc);

        return builder.ToString();
    }
}
