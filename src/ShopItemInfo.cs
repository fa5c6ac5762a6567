/// <summary>One thing a shop item gives: a REWARD_TYPE, its value (an item id ...) and quantity.</summary>
public class ShopItemInfo
{
	public int type;
	public int value;
	public int qty;
}
