using System.Collections.Generic;

/// <summary>
/// A billing package as the shop's package popups show it: its banner image, the popup frame it
/// is shown in and the shop items it bundles, in the order their prices are listed. It holds no
/// purchase state: buying goes through PlatformPlugins.
/// </summary>
public class BillingPackageInfo
{
	public string banner_image;
	public SHOP_POPUP_FRAME_TYPE frame_type;
	public List<ShopMasterData> shopMasterList = new List<ShopMasterData>();

	public SHOP_POPUP_FRAME_TYPE GetFrameType()
	{
		return frame_type;
	}

	public List<ShopMasterData> GetShopMasterList()
	{
		return shopMasterList;
	}
}
