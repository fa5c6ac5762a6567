/// <summary>
/// NONE is 0; the exchange kinds are 1 to 3.
/// </summary>
public enum EXCHANGE_TYPE
{
	NONE,
	FUSION,
	MIX,
	RESELECT_GACHA,
	// Other names that the mix screen uses.
	EXCHANGE = RESELECT_GACHA,
	COMPOSE = MIX,
}
