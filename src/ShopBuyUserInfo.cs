using LitJson;

/// <summary>
/// What the player bought of one shop item (the buy history reply): the item, the bonus and
/// step-up counts, and the wait before the next buy. Properties fill the public field of the same
/// name (JsonParser).
/// </summary>
public class ShopBuyUserInfo : JsonParser<ShopBuyUserInfo>
{
	public int item_sn;
	public int bonus_buy_count;
	public int step_up_buy_count;
	/// <summary>Seconds before the item may be bought again.</summary>
	public int delay_sec;
}
