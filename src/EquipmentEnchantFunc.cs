using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// How enchanting raises an ability. The equipment enchant table (text/data/equipEnchantList.txt,
/// a list of {"enchant_id", "type", "value": [bonus at level 0, 1, 2, ...]}) gives, for an enchant
/// kind and an ability, the bonus at each enchant level; past the last level the last bonus holds.
/// </summary>
public static class EquipmentEnchantFunc
{
	private static Dictionary<long, EquipEnchantData> table_;

	/// <summary>The bonus of the ability at the enchant level; 0 when the table has none.</summary>
	public static int GetValue(int enchantId, EquipAbilityType type, int enchantLevel)
	{
		EquipEnchantData data;
		if (enchantLevel < 0 || !Table().TryGetValue(Key(enchantId, type), out data) || data.valueList.Count == 0)
			return 0;
		return data.valueList[Mathf.Min(enchantLevel, data.valueList.Count - 1)];
	}

	/// <summary>An item's ability value at the enchant level: its base value plus the level's bonus.</summary>
	public static int GetValue(int enchantId, EquipAbilityType type, int baseValue, int enchantLevel, int equipId, int ncCategory)
	{
		return baseValue + GetValue(enchantId, type, enchantLevel);
	}

	private static long Key(int enchantId, EquipAbilityType type)
	{
		return ((long)enchantId << 16) + (int)type;
	}

	private static Dictionary<long, EquipEnchantData> Table()
	{
		if (table_ != null)
			return table_;
		table_ = new Dictionary<long, EquipEnchantData>();
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/equipEnchantList.txt");
		if (asset == null)
			return table_;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			EquipEnchantData data = new EquipEnchantData();
			data.abilityType = (EquipAbilityType)(int)rows[i]["type"];
			LitJson.JsonData values = rows[i]["value"];
			for (int j = 0; j < values.Count; j++)
				data.valueList.Add((int)values[j]);
			table_[Key((int)rows[i]["enchant_id"], data.abilityType)] = data;
		}
		return table_;
	}
}
