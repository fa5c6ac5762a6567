/// <summary>
/// The older name of CustomEventObj, still used by some senders and listeners. It is the same
/// event, so a CustomEvent reaches listeners that take a CustomEventObj.
/// </summary>
public class CustomEvent : CustomEventObj
{
	public CustomEvent(string eventType) : base(eventType)
	{
	}
}
