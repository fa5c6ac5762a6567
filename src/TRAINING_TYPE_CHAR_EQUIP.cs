/// <summary>Whether a training slot trains the character or one of its equipment.</summary>
public enum TRAINING_TYPE_CHAR_EQUIP
{
	CHAR_TRAINING = 0,
	EQUIP_TRAINING = 1,
}
