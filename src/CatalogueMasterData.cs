using System.Collections.Generic;

/// <summary>
/// One costume catalogue (a set of costumes sold together for a time) as getcostumecataloguelist
/// sends it: its number, name, banner image, sale period and price. details (its costumes) stay
/// null until getcostumecataloguedetail has filled them (CostumeShopManager.CheckMasterData).
/// </summary>
public class CatalogueMasterData
{
	public int sn;
	public string name = string.Empty;
	public string banner = string.Empty;
	public long open_dt;
	public long close_dt;
	public int need_cash;
	public int need_coin;
	public List<CatalogueDetailData> details;

	/// <summary>On sale now (server time).</summary>
	public bool isValid()
	{
		long now = FriendManager.instance.myData.now;
		return open_dt <= now && now < close_dt;
	}
}
