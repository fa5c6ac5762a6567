/// <summary>
/// Condition filters numbered 0 to 5; ALL is 0 and therefore the default.
/// </summary>
public enum CONDITION_CHECK
{
	ALL,
	TRAINING,
	SEVEN_STAR,
	SIX_STAR,
	FIVE_STAR,
	NOT_EVOLUTION
}
