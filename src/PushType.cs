/// <summary>Kind of a push message (its "push_type" number); 0 is a plain message.</summary>
public enum PushType
{
	Normal = 0,
	DailyBox,
	Expedition,
	Event_LuckyBag,
}
