namespace EventMenu
{
	/// <summary>
	/// An event's key: the string hash of its key name (EventMenuKeyValues holds the known ones).
	/// </summary>
	public enum EventMenuHashCode
	{
		None = 0,
	}
}
