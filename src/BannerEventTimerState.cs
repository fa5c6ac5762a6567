/// <summary>
/// Where now stands against an event's start and end times.
/// </summary>
public enum BannerEventTimerState
{
	None,
	NotYet,
	Started,
	Finished,
}
