/// <summary>The tabs of the shop, in their order on the screen; NONE opens the default tab.</summary>
public enum SHOP_TAB
{
	NONE = -1,
	RECOMMENDATION = 0,
	PACKAGE,
	GACHA,
	CASH,
	COIN_KEY,
	ETC,
	EVENT,
	MILEAGE,
	GUILD_MONSTER,
}
