/// <summary>A draw-rate event on a gacha item (the gacha rate table), shown until end_dt.</summary>
public class ShopGachaRateData : JsonParser<ShopGachaRateData>
{
	public int sn;
	public int item_sn;
	public string desc;
	public long start_dt;
	public long end_dt;

	public bool IsValid()
	{
		long now = FriendManager.instance.myData.now;
		return (start_dt == 0 || start_dt <= now) && GetCloseRemainSec() > 0;
	}

	public long GetCloseRemainSec()
	{
		return end_dt - FriendManager.instance.myData.now;
	}
}
