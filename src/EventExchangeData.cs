using System.Collections.Generic;

/// <summary>One exchange of an exchange event: what it asks for (source_list) and what it gives.</summary>
public class EventExchangeData
{
	/// <summary>The EVENT_EXCHANGE_TYPE the exchange belongs to.</summary>
	public int event_type;
	/// <summary>The exchange's number; the exchanges of a type are made in id order.</summary>
	public int id;
	public string title = string.Empty;
	public string desc = string.Empty;
	public List<ExchangeSourceData> source_list = new List<ExchangeSourceData>();
	public REWARD_TYPE reward_type;
	public int reward_id;
	public int reward_qty;
}
