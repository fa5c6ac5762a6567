using System.Collections.Generic;

/// <summary>A character exchange event: its id, title and groups of characters.</summary>
public class EventCharExchangeData
{
	public int event_id;
	public string title = string.Empty;
	public List<EventCharExchangeDataDetail> detail = new List<EventCharExchangeDataDetail>();

	/// <summary>The group that holds the character, or null.</summary>
	public EventCharExchangeDataDetail GetDetail(int characterId)
	{
		return detail.Find(x => x.character_ids.Contains(characterId));
	}
}
