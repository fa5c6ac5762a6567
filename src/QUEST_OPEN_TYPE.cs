/// <summary>How a quest opens: always (after its start mission), or only within its time window.</summary>
public enum QUEST_OPEN_TYPE
{
	NORMAL = 0,
	CHECK_MISSION_TIME = 1,
}
