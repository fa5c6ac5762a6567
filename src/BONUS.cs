/// <summary>AIData.bonus values that are not a score: take the character's score, or none.</summary>
public enum BONUS
{
	NO_BONUS = 0,
	BONUS_CHARACTERDATA = 1,
}
