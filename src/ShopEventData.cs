using System.Collections.Generic;

/// <summary>
/// The player's side of the shop (the shop event reply): what was bought of each item, the plus
/// bonuses already received by item, and how many of each limited item were sold in all.
/// </summary>
public class ShopEventData
{
	public List<ShopBuyUserInfo> userInfo = new List<ShopBuyUserInfo>();
	public Dictionary<int, int> plusBonusList = new Dictionary<int, int>();
	public Dictionary<int, int> sellCount = new Dictionary<int, int>();
}
