/*
 * Records for soul stone enchant materials: per grade, the areas it applies to and, per enchant
 * level, a price, a probability and the materials needed.
 */
using System.Collections.Generic;
using LitJson;

public class SoulStoneEnchantMaterialPropData
{
	public int enchantLv;
	public int price;
	public int prob;
	public List<EnchantMaterialProp> matList = new List<EnchantMaterialProp>();

	public SoulStoneEnchantMaterialPropData(){}
	public SoulStoneEnchantMaterialPropData(int enchantLv, int price, int prob)
	{
		this.enchantLv = enchantLv;
		this.price = price;
		this.prob = prob;
	}
}

public class SoulStoneEnchantMaterialData
{
	public int grade;
	public List<int> areasList = new List<int>();
	public List<SoulStoneEnchantMaterialPropData> probList_ = new List<SoulStoneEnchantMaterialPropData>(10);
}
