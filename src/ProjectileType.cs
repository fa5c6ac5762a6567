/// <summary>The kind of projectile component a projectile object carries.</summary>
public enum ProjectileType
{
	Normal = 0,
	DelayHit,
}
