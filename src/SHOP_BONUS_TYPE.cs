/// <summary>A bonus of a shop sale (the server's bonus_type_a / bonus_type_b values).</summary>
public enum SHOP_BONUS_TYPE
{
	NONE = 0,
}
