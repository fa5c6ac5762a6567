/// <summary>
/// The equipment ability table (text/data/equipAbilityTable.txt): caps the values and rates that
/// equipment, buffs and status give an ability.
/// </summary>
public class TableEquipAbility : TableData<TableEquipAbility, DataEquipAbility>
{
	protected override string FileName { get { return "equipAbilityTable"; } }

	/// <summary>Lowers value to the ability's highest value; true when it was over it.</summary>
	public bool SetLimitValue(EquipAbilityType type, ref float value)
	{
		DataEquipAbility row = rows_.Find(x => x.type == (int)type);
		return null != row && Cap(row.max_value, ref value);
	}

	/// <summary>Lowers a rate (a fraction) to the ability's highest rate; true when it was over it.</summary>
	public bool SetLimitRateValue(EquipAbilityType type, ref float value)
	{
		DataEquipAbility row = rows_.Find(x => x.type == (int)type);
		return null != row && Cap(row.max_rate, ref value);
	}

	private static bool Cap(float limit, ref float value)
	{
		if (limit <= 0f || value <= limit)
			return false;
		value = limit;
		return true;
	}
}
