/// <summary>What a projectile flies at and whether it pierces.</summary>
public enum TargetType
{
	EnemyToPlayer = 0,
	Player,
	EnemyToEnemy,
	EnemyPiercing,
	StraightPiercing,
}
