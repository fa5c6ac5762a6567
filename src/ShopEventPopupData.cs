/*
 * Collects what the shop event popup shows. The constructor sets the frame type, button type and
 * banner name. Shop items are added one at a time or taken from a billing package, and the billing
 * packages are kept in their own list.
 */
using System.Collections.Generic;

/// <summary>What the shop's event popup (ShopBuyEvent) shows: its frame, button, banner and items.</summary>
public class ShopEventPopupData
{
	public SHOP_POPUP_FRAME_TYPE frameType;
	public SHOP_POPUP_BUTTON_EVENT buttonType;
	public string banner_name;
	public List<ShopMasterData> masterList = new List<ShopMasterData>();
	public List<BillingPackageInfo> billingInfoList = new List<BillingPackageInfo>();

	public ShopEventPopupData(SHOP_POPUP_FRAME_TYPE frameType, SHOP_POPUP_BUTTON_EVENT buttonType, string bannerName)
	{
		this.frameType = frameType;
		this.buttonType = buttonType;
		banner_name = bannerName;
	}

	public bool IsViewBanner
	{
		// No banner is shown when the name is null or empty.
		get { return !string.IsNullOrEmpty(banner_name); }
	}

	public void AddMasterData(ShopMasterData data)
	{
		masterList.Add(data);
	}

	public void AddMasterData(BillingPackageInfo info)
	{
		// Appends every shop item the package lists after those already there; duplicates are
		// kept.
		masterList.AddRange(info.GetShopMasterList());
	}

	public void AddBilllingInfo(List<BillingPackageInfo> list)
	{
		billingInfoList.AddRange(list);
	}
}
