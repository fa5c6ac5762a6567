/// <summary>Mission categories (MissionType numbers) that the likability event reads its level
/// missions by.</summary>
public enum MISSION_CATEGORY
{
	LIKABILITY_EVENT = MissionType.EVENT_LIKABILITY,
}
