/// <summary>
/// Costume grades with gaps: Normal, High and Rare are 5, 6 and 7, Legendary 99, Beyond 100.
/// </summary>
public enum CostumeGrade
{
	None,
	Normal = 5,
	High,
	Rare,
	Legendary = 99,
	Beyond = 100
}
