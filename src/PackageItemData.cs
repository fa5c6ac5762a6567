/// <summary>
/// Holds one package content entry parsed from JSON. itemType and giveType are exposed as enums,
/// and excludeBonus 1 marks an item excluded from the bonus count, 2 a bonus-count item, any other
/// value neither.
/// </summary>
public class PackageItemData : JsonParser<PackageItemData> {
	public int itemSn;
	public int itemType;
	public int itemValue;
	public int itemQty;
	public int excludeBonus;
	public int giveType;
	public int remainUnlockCnt;
	
	public REWARD_TYPE RewardType { get { return (REWARD_TYPE)itemType; } }
	
	public ITEM_GIVE_TYPE GiveType { get { return (ITEM_GIVE_TYPE)giveType; } }
	
	/// <summary>
	/// 보너스 개수를 제외한 아이템인지
	/// </summary>
	public bool isExcludeItem {
		get { return excludeBonus == 1; }
	}
	
	/// <summary>
	/// 보너스 개수 아이템인지
	/// </summary>
	public bool isBonusCountItem {
		get { return excludeBonus == 2; }
	}
}
