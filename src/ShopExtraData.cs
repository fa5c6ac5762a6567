using LitJson;

/// <summary>
/// A time-limited bonus on a shop item (the extra table): up to two bonus rewards, or a double
/// bonus, between start_dt and end_dt; plus_max_recv_cnt is how many buys get it.
/// </summary>
public class ShopExtraData : JsonParser<ShopExtraData>
{
	public int sn;
	public int item_sn;
	public int double_bonus;
	public int bonus1_type;
	public int bonus1_value;
	public int bonus1_qty;
	public int bonus2_type;
	public int bonus2_value;
	public int bonus2_qty;
	public int plus_max_recv_cnt;
	public long start_dt;
	public long end_dt;

	public bool IsValid()
	{
		long now = FriendManager.instance.myData.now;
		return (start_dt == 0 || start_dt <= now) && (end_dt == 0 || now < end_dt);
	}

	public bool IsDoubleBonus()
	{
		return double_bonus > 0;
	}

	public long GetEndDt()
	{
		return end_dt;
	}

	public ShopItemInfo[] GetBonuses()
	{
		return new ShopItemInfo[]
		{
			new ShopItemInfo { type = bonus1_type, value = bonus1_value, qty = bonus1_qty },
			new ShopItemInfo { type = bonus2_type, value = bonus2_value, qty = bonus2_qty },
		};
	}
}
