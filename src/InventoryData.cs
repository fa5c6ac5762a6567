/// <summary>
/// One piece of equipment in the player's inventory: its serial number (isn), kind (item_id),
/// enchantment, lock and who wears it. The static data of the kind come from the equipment table.
/// Partial, so that the equipment screens' part may add set-item lookups in a file of its own.
/// </summary>
public partial class InventoryData : IInventoryData
{
	public long isn;
	public int item_id;
	public int enchant_lv { get; set; }
	public int enchant_exp { get; set; }
	public bool locked;
	public bool isNew;
	/// <summary>True while a character wears it.</summary>
	public bool equipped;
	/// <summary>The character wearing it; 0 when none.</summary>
	public long csn;

	/// <summary>The equipment table row of the kind; null for an unknown kind.</summary>
	public EquipData data
	{
		get { return EquipDataManager.GetEquipData(item_id); }
	}

	/// <summary>The set the kind belongs to; null when it is in none.</summary>
	public SetAbilData setData
	{
		get
		{
			EquipData equip = data;
			return equip != null ? EquipDataManager.GetSetData(equip.setOptionIndex) : null;
		}
	}

	public EquipGrade grade
	{
		get
		{
			EquipData equip = data;
			return equip != null ? equip.grade : default(EquipGrade);
		}
	}

	public int limitLv
	{
		get
		{
			EquipData equip = data;
			return equip != null ? equip.limitLv : 0;
		}
	}
}
