using UnityEngine;

/// <summary>
/// Offers a discount of the month's sales on lobby entry: Buy opens the shop on the discounted
/// item; either way the popup is marked shown and the lobby's callback runs when it closes.
/// </summary>
public class MonthlyGrossDiscountPopup : AbstractPopupUI<MonthlyGrossDiscountPopup>
{
	public delegate void OnCloseEvent();

	public UILabel titleLabel;

	private MonthlyGrossDiscountDataTable.DiscountData mData;
	private OnCloseEvent mOnClose;

	public static void Show(MonthlyGrossDiscountDataTable.DiscountData data, OnCloseEvent onClose)
	{
		MonthlyGrossDiscountPopup popup = instance;
		popup.mData = data;
		popup.mOnClose = onClose;
		data.popupOpened = true;
		popup.OnShow();
		if (popup.titleLabel != null)
			popup.titleLabel.text = Localization.Localize("MONTHLY_GROSS" + data.key);
	}

	[NGUIEventHandler]
	private void OnClickBuy()
	{
		int sn = mData != null ? mData.shop_sn : 0;
		OnClose();
		ShopMasterData item;
		if (ShopManager.Find(sn, out item))
			CommonUtil.OpenShopSceneWithMasterData(item);
	}

	protected override void OnClose()
	{
		OnCloseEvent onClose = mOnClose;
		mOnClose = null;
		base.OnClose();
		if (onClose != null)
			onClose();
	}
}
