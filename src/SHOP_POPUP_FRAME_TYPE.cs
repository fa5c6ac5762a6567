/// <summary>The frames of the shop's event popup (ShopBuyEvent).</summary>
public enum SHOP_POPUP_FRAME_TYPE
{
	TYPE_BANNER,
	TYPE_BANNER_LIST,
	TYPE_SLOT_3,
}
