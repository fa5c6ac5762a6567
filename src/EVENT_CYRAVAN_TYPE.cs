/// <summary>What raised the likability in the likability event's log.</summary>
public enum EVENT_CYRAVAN_TYPE
{
	LIKABILITY = 1,
	MISSION = 2,
	GIFT1 = 3,
	GIFT2 = 4,
}
