/// <summary>Which side a hit reaches, with or without the caster.</summary>
public enum TargetHitType
{
	Enemy = 0,
	Ally,
	All,
	EnemyExcludeCaster,
	AllyExcludeCaster,
	AllExcludeCaster,
}
