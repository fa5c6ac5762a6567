namespace EventMenu
{
	/// <summary>
	/// Where an event shows in the lobby, from its recommend value (EventMenuData.eventType).
	/// </summary>
	public enum EVENT_RECOMMEND_TYPE
	{
		EVENT_LIMIT_EVENT,
		EVENT_NEWS,
		EVENT_EXCHANGE,
	}
}
