/// <summary>
/// Kinds of dropped object: none, a fixed-position buff or a movable buff.
/// </summary>
public enum CharacterDropObjectType
{
	NONE,
	FIXED_POS_BUFF,
	MOVABLE_BUFF
}
