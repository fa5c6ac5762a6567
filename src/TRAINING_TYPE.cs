/// <summary>What a character training step raises (training table's training_type).</summary>
public enum TRAINING_TYPE
{
	TYPE_DAN_UP = 1,
	TYPE_SKILL = 2,
	TYPE_PASSIVE_SKILL = 3,
	TYPE_ABILITY = 4,
}
