/// <summary>
/// The target rule of a character in an arena team: attack the enemy with the most or least attack
/// or defence. The number is what the arena replies send; Max counts the rules.
/// </summary>
public enum StrategyType
{
	None = 0,
	ATTACK_MAX,
	ATTACK_MIN,
	DEFENSE_MAX,
	DEFENSE_MIN,
	Max,
}
