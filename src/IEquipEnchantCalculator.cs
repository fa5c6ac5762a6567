/// <summary>
/// The arithmetic of an equipment upgrade with materials: how much exp a level spans, how many
/// materials reach the highest level and what a number of materials gives.
/// </summary>
public interface IEquipEnchantCalculator
{
	/// <summary>The exp the level spans (from its start to the next level's).</summary>
	float GetCurMaxExp(int grade, int enchantLv, int limitLv);

	/// <summary>Multipliers of each material's exp: the event bonus and the lucky charm's (1 for none).</summary>
	void SetBonus(float enchantUpBonus, float luckyChamBonus);

	/// <summary>The materials that take the item to the highest level.</summary>
	int NeedMaterialCount(InventoryData item);

	/// <summary>The levels the materials add and the exp left within the level reached.</summary>
	void ExpectEnchantResult(InventoryData item, int materialCount, out int addEnchantLv, out int addExp);
}
