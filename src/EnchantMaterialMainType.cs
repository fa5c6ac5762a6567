public enum EnchantMaterialMainType
{
	eMMT_NONE,
	eMMT_HALIDOM,
	eMMT_NC_SCROLL,
	eMMT_BEYOND_FEATHER,
	eMMT_ENCHANT_DUST,
	eMMT_ENCHANT_ESSENCE,
	eMMT_CHARACTER_IMMORTAL_ESSENCE,
	eMMT_SOUL_STONE_PIECE,
	eMMT_CRACK_STONE,
	eMMT_ENCHANT_LUCKY_CHAM,
	eMMT_ENCHANT_ORIENTAL,
	eMMT_RAID_COIN,
	eMMT_GOLD_DUST,
	eMMT_PET_OPTIONCHANGE,
	eMMT_GROW_TICKET,
	eMMT_ENCHANT_HAMMER,
	/// <summary>
	/// Gold, where a price or reward is paid in gold instead of a material (shown with the gold icon).
	/// </summary>
	eMMT_GOLD = 16,
	/// <summary>
	/// Value 17 has no member; AROUSAL_MAT follows as 19.
	/// </summary>
	eMMT_ENCHANT_DIMENTION = 18,
	eMMT_AROUSAL_MAT
}
