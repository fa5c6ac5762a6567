/// <summary>Which point of its target a projectile flies to.</summary>
public enum ProjectileDestPosition
{
	Default = 0,
	Bottom,
	Top,
	RandomPos,
	Fix,
}
