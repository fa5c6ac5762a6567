/// <summary>How a returning projectile moves back.</summary>
public enum ProjectileReturnType
{
	None = 0,
	MoveToHitter,
}
