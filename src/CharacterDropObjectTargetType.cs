/// <summary>
/// Target side of a dropped object: none, player or enemy.
/// </summary>
public enum CharacterDropObjectTargetType
{
	NONE,
	PLAYER,
	ENEMY
}
