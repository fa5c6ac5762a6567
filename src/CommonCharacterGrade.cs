/// <summary>
/// Character grades numbered 0 to 5, from None up to Beyond.
/// </summary>
public enum CommonCharacterGrade
{
	None,
	Normal,
	High,
	Rare,
	Legendary,
	Beyond
}
