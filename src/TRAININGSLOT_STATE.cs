/// <summary>
/// State of a training slot. The three shown states index TrainingSlotType.states_; NONE shows
/// nothing.
/// </summary>
public enum TRAININGSLOT_STATE
{
	NONE = -1,
	UNPREPARED = 0,
	PREPARED = 1,
	COMPLETE = 2,
}
