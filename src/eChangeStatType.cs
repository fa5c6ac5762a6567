/// <summary>The value a stat preview stepper changes: the character's level or its enchant level.</summary>
public enum eChangeStatType
{
	LEVEL,
	ENCHANT,
}
