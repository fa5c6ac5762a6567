using System.Collections.Generic;

/// <summary>An exchange shop as the trade status reply gives it: its slots, its resets left and its end.</summary>
public class ExchangeShopData
{
	public EXCHANGESHOPTYPE shop_type;
	public List<ExchangeShopSlotData> slot_data = new List<ExchangeShopSlotData>();
	public int remain_cnt;
	public int use_cnt;
	public long end_dt;
}
