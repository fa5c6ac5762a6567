using UnityEngine;

/// <summary>
/// One soul stone the player owns: the stone (SoulStone: serial number, kind, enchantment, random
/// option) with the option offered by the last re-roll, its lock, and who has it socketed.
/// </summary>
public partial class SoulStoneItem : SoulStone
{
	/// <summary>The option a re-roll offered and the player has not yet accepted or refused.</summary>
	public int retry_option_type;
	public int retry_option_value;
	public bool isLock;
	/// <summary>True while a character has it socketed.</summary>
	public bool equipped;
	/// <summary>The character it is socketed in; 0 when none.</summary>
	public long csn;
	/// <summary>The list entry that shows it on the soul stone screen.</summary>
	public GameObject gameobj;

	/// <summary>True when the random option already has the highest value the kind allows.</summary>
	public bool IsMaxValue
	{
		get
		{
			SoulStoneData table = data;
			return table != null && option_value >= table.option_max;
		}
	}

	/// <summary>Takes over the soul stone a reward gave.</summary>
	public void Set(RewardSubDataSoulStone stone)
	{
		ssn = stone.ssn;
		item_id = stone.item_id;
		enchant_lv = stone.enchant_lv;
		option_type = stone.option_type;
		option_value = stone.option_value;
		isLock = stone.isLock;
	}
}
