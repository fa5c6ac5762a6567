using System.Collections.Generic;

/// <summary>The hero token event's slots by index, and the hash code of the board (exchanges send it back).</summary>
public class EventTokenManager
{
	private static EventTokenManager _instance;
	public static EventTokenManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new EventTokenManager();
			return _instance;
		}
	}

	public int HashCode;
	public Dictionary<int, EventTokenData> table = new Dictionary<int, EventTokenData>();

	public EventTokenData GetData(int index)
	{
		EventTokenData data;
		return table.TryGetValue(index, out data) ? data : null;
	}
}
