/// <summary>Kind of a training slot: the level (rank) slot or a skill slot.</summary>
public enum TRAININGSLOT_TYPE
{
	NONE = 0,
	LEVEL = 1,
	SKILL = 2,
}
