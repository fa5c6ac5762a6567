/// <summary>
/// A soul stone as a character carries it in a socket: serial number, kind, enchantment and random
/// option. SoulStoneItem, the stone as held in the player's list, extends it.
/// </summary>
public class SoulStone
{
	public long ssn;
	public int item_id;
	public int enchant_lv;
	public EquipAbilityType option_type;
	public int option_value;

	/// <summary>The soul stone table row of the kind; null for an unknown kind.</summary>
	public SoulStoneData data
	{
		get { return SoulStoneDataManager.GetData(item_id); }
	}

	public void Clear()
	{
		ssn = 0;
		item_id = 0;
		enchant_lv = 0;
		option_type = default(EquipAbilityType);
		option_value = 0;
	}

	/// <summary>Copies the other stone.</summary>
	public void Set(SoulStone other)
	{
		if (other == null)
		{
			Clear();
			return;
		}
		ssn = other.ssn;
		item_id = other.item_id;
		enchant_lv = other.enchant_lv;
		option_type = other.option_type;
		option_value = other.option_value;
	}
}
