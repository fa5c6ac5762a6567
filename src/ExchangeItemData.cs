/// <summary>One goods of the exchange shops: what it costs (buy_type/id/qty) and gives (reward_type/id/qty).</summary>
public class ExchangeItemData : JsonParser<ExchangeItemData>
{
	public int index;
	public string Icon;
	public REWARD_TYPE buy_type;
	public int buy_id;
	public int buy_qty;
	public REWARD_TYPE reward_type;
	public int reward_id;
	public int reward_qty;
	public int limit_buy_count;
}
