/// <summary>
/// Enchant character IDs: EGG1 to EGG6 are 3000 to 3005, and MIN and MAX bound the range 3000 to
/// 3100.
/// </summary>
public enum EnchantCharacterID
{
	EGG1 = 3000,
	EGG2,
	EGG3,
	EGG4,
	EGG5,
	EGG6,
	MIN = 3000,
	MAX = 3100
}
