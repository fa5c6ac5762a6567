/// <summary>
/// What a tutorial step does (the "type" column of the tutorial table).
/// </summary>
public enum TUTORIAL_TYPE
{
	NONE = 0,
	MOVE,
	ATTACK,
	ATTACK_BOX,
	SKILL,
	TAG,
	CHANGE,
	EXP,
	SCENEANI,
	TOOLTIP,
	SKIP,
}
