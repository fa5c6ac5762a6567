/*
 * Pairs a reward with a list of sn values and gives it a sort rank. GetOrder maps the reward type
 * to a rank, and GetCompareOder orders two rewards by that rank and then, for equal ranks, by a
 * key chosen by type, returning -1, 0 or 1 like a Comparison.
 */
using System.Collections.Generic;

public class MessageRewardData
{
	public int send_type;

	public List<long> sn = new List<long>();

	public RewardData data = new RewardData(0, 0, 0, null);

	/// <summary>
	/// Lower rank sorts first: cash 1, coin 2, every character-like type 3, up to the exp-up items
	/// at 13 to 15; any unlisted type gets 99.
	/// </summary>
	public int GetOrder()
	{
		switch (this.data.type)
		{
		case REWARD_TYPE.CASH:
			return 1;
		case REWARD_TYPE.COIN:
			return 2;
		case REWARD_TYPE.CHARACTER:
		case REWARD_TYPE.PET:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX_48:
		case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_5:
		case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_1:
		case REWARD_TYPE.GOD_CHARACTER_ENCHANT_15:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX_55_15:
			return 3;
		case REWARD_TYPE.EQUIPMENT:
			return 4;
		case REWARD_TYPE.SOUL_STONE:
			return 5;
		case REWARD_TYPE.SUMMON_CHARACTER:
			return 6;
		case REWARD_TYPE.SUMMON_EQUIPMENT:
			return 7;
		case REWARD_TYPE.ENCHANT_MATERIAL:
			return 8;
		case REWARD_TYPE.EQUIP_OFF:
			return 9;
		case REWARD_TYPE.EXPUP_LOW:
			return 13;
		case REWARD_TYPE.EXPUP_MIDDLE:
			return 14;
		case REWARD_TYPE.EXPUP_HIGH:
			return 15;
		default:
			return 99;
		}
	}

	/// <summary>
	/// Returns -1 when this reward sorts before compare; for example cash (rank 1) against coin
	/// (rank 2) gives -1.
	/// </summary>
	public int GetCompareOder(MessageRewardData compare)
	{
		if (this.GetOrder() < compare.GetOrder())
		{
			return -1;
		}
		if (this.GetOrder() > compare.GetOrder())
		{
			return 1;
		}
		// Reached only with equal ranks; the tie-break is chosen by this reward's type, and types
		// not handled below return 0.
		int characterGrade = 0;
		int characterGrade2 = 0;
		switch (this.data.type)
		{
		case REWARD_TYPE.CHARACTER:
		case REWARD_TYPE.PET:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX_48:
		case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_5:
		case REWARD_TYPE.ORIENT_CHARACTER_ENCHANT_1:
		case REWARD_TYPE.GOD_CHARACTER_ENCHANT_15:
		case REWARD_TYPE.CHARACTER_BEYOND_MAX_55_15:
			// Character-like rewards put the higher grade first: grade 5 against grade 3 returns
			// -1.
			characterGrade = CharacterDataManager.GetCharacterGrade(this.data.id);
			characterGrade2 = CharacterDataManager.GetCharacterGrade(compare.data.id);
			if (characterGrade > characterGrade2)
			{
				return -1;
			}
			if (characterGrade < characterGrade2)
			{
				return 1;
			}
			break;
		case REWARD_TYPE.EQUIPMENT:
			// Equipment and soul stones likewise put the larger GetOrder value first.
			characterGrade = EquipDataManager.GetEquipData(this.data.id).GetOrder();
			characterGrade2 = EquipDataManager.GetEquipData(compare.data.id).GetOrder();
			if (characterGrade > characterGrade2)
			{
				return -1;
			}
			if (characterGrade < characterGrade2)
			{
				return 1;
			}
			break;
		case REWARD_TYPE.SOUL_STONE:
			characterGrade = SoulStoneDataManager.GetData(this.data.id).GetOrder();
			characterGrade2 = SoulStoneDataManager.GetData(compare.data.id).GetOrder();
			if (characterGrade > characterGrade2)
			{
				return -1;
			}
			if (characterGrade < characterGrade2)
			{
				return 1;
			}
			break;
		case REWARD_TYPE.SUMMON_CHARACTER:
		case REWARD_TYPE.SUMMON_EQUIPMENT:
		case REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM:
			// Summon rewards sort by ascending id, while enchant materials below sort by
			// descending id.
			if (this.data.id > compare.data.id)
			{
				return 1;
			}
			if (this.data.id < compare.data.id)
			{
				return -1;
			}
			break;
		case REWARD_TYPE.ENCHANT_MATERIAL:
			if (this.data.id > compare.data.id)
			{
				return -1;
			}
			if (this.data.id < compare.data.id)
			{
				return 1;
			}
			break;
		}
		return 0;
	}
}
