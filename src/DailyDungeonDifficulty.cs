/// <summary>
/// Daily dungeon difficulties; None is 0, and Normal through VeryHard are 1 to 3.
/// </summary>
public enum DailyDungeonDifficulty
{
	None,
	Normal,
	Hard,
	VeryHard
}
