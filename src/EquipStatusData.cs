using System.Collections.Generic;

/// <summary>
/// A character's stats from its equipment, by ability type (an ability with no entry is 0).
/// </summary>
public class EquipStatusData
{
	public Dictionary<EquipAbilityType, int> dic = new Dictionary<EquipAbilityType, int>();

	public int this[EquipAbilityType type]
	{
		get
		{
			int value;
			return dic.TryGetValue(type, out value) ? value : 0;
		}
		set { dic[type] = value; }
	}

	/// <summary>Takes over the other's values, dropping its own.</summary>
	public void Copy(EquipStatusData other)
	{
		dic.Clear();
		foreach (KeyValuePair<EquipAbilityType, int> pair in other.dic)
			dic[pair.Key] = pair.Value;
	}
}
