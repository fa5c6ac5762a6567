using System.Collections.Generic;

/// <summary>
/// The goods of the exchange shops by index, and the hash code of that table (trades send it
/// back). ExchangeClient fills it from the trade status reply.
/// </summary>
public class ExchangeManager
{
	private static ExchangeManager _instance;
	public static ExchangeManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new ExchangeManager();
			return _instance;
		}
	}

	public int HashCode;
	public Dictionary<int, ExchangeItemData> table = new Dictionary<int, ExchangeItemData>();

	public ExchangeItemData GetData(int index)
	{
		ExchangeItemData data;
		return table.TryGetValue(index, out data) ? data : null;
	}
}
