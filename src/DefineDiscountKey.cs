/// <summary>
/// The keys of the discounts SharedData keeps (SharedData.SetDiscountData stores a key by its
/// name's hash code, so each key here is the hash code of its own name).
/// </summary>
public static class DefineDiscountKey
{
	public static readonly int EQUIP_ENCHANT_EXP = "EQUIP_ENCHANT_EXP".GetHashCode();
	public static readonly int EQUIP_ENCHANT_PRICE = "EQUIP_ENCHANT_PRICE".GetHashCode();
	public static readonly int BEYOND_DECOMPOSE = "BEYOND_DECOMPOSE".GetHashCode();
}
