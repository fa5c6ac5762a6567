/// <summary>What the button of the shop's event popup does.</summary>
public enum SHOP_POPUP_BUTTON_EVENT
{
	CLOSE,
	PURCHASE,
	LINK_SHOP,
}
