/// <summary>
/// Equipment upgrade arithmetic on the tables: the level thresholds of EquipmentEnchantExp, the
/// material of EquipmentEnchantMaterialDataMgr and that material's exp.
/// </summary>
public class EquipEnchantCalculator : IEquipEnchantCalculator
{
	/// <summary>
	/// Multipliers applied to each material's exp; 1 means no bonus, and SetBonus turns any value
	/// of zero or below back into 1.
	/// </summary>
	private float enchantUpBonus_ = 1f;
	private float luckyChamBonus_ = 1f;

	private static int Exp(int grade, int limitLv, int enchantLv)
	{
		return EquipmentEnchantExpDataManager.instance.GetExp(grade, limitLv, enchantLv);
	}

	/// <summary>
	/// The exp between this level's threshold and the next: thresholds 100 and 160 give 60. A level
	/// at or above the maximum uses the last span, and a negative span returns 0.
	/// </summary>
	public float GetCurMaxExp(int grade, int enchantLv, int limitLv)
	{
		if (enchantLv >= CommonConst.MaxEquipmentEnchantLevel)
			enchantLv = CommonConst.MaxEquipmentEnchantLevel - 1;
		int span = Exp(grade, limitLv, enchantLv + 1) - Exp(grade, limitLv, enchantLv);
		return span > 0 ? span : 0;
	}

	public void SetBonus(float enchantUpBonus, float luckyChamBonus)
	{
		enchantUpBonus_ = enchantUpBonus > 0 ? enchantUpBonus : 1f;
		luckyChamBonus_ = luckyChamBonus > 0 ? luckyChamBonus : 1f;
	}

	/// <summary>The exp one material gives the item, bonuses included.</summary>
	private int ExpPerMaterial(InventoryData item)
	{
		EquipEnchantMaterialData enchant = EquipmentEnchantMaterialDataMgr.Instance.GetEnchantData((int)item.grade, item.limitLv);
		MaterialData material = EnchantMaterialDataManager.instance.GetEnchantMaterialData(enchant.matid);
		if (material == null)
			return 0;
		// The result is truncated after both bonuses: exp 30 with 1.5 and 1.2 gives 54.
		return (int)(material.Exp * enchantUpBonus_ * luckyChamBonus_);
	}

	public int NeedMaterialCount(InventoryData item)
	{
		int perMaterial = ExpPerMaterial(item);
		if (perMaterial <= 0)
			return 0;
		int grade = (int)item.grade;
		int need = Exp(grade, item.limitLv, CommonConst.MaxEquipmentEnchantLevel) - (Exp(grade, item.limitLv, item.enchant_lv) + item.enchant_exp);
		if (need <= 0)
			return 0;
		// Ceiling division: 100 exp needed at 30 per material gives (100 + 29) / 30 = 4.
		return (need + perMaterial - 1) / perMaterial;
	}

	public void ExpectEnchantResult(InventoryData item, int materialCount, out int addEnchantLv, out int addExp)
	{
		int grade = (int)item.grade;
		// Works in cumulative exp. Take level 2 with threshold 50, 10 exp held and two materials
		// of 30: the total is 120. The level 3 threshold of 90 is passed and the level 4 threshold
		// of 150 is not, so addEnchantLv is 1 and addExp is 30. A threshold of 0 or less also
		// stops the climb.
		int total = Exp(grade, item.limitLv, item.enchant_lv) + item.enchant_exp + materialCount * ExpPerMaterial(item);
		int level = item.enchant_lv;
		while (level < CommonConst.MaxEquipmentEnchantLevel)
		{
			int next = Exp(grade, item.limitLv, level + 1);
			if (next <= 0 || total < next)
				break;
			level++;
		}
		addEnchantLv = level - item.enchant_lv;
		addExp = total - Exp(grade, item.limitLv, level);
	}
}
