/*
 * Loads the table once, on the first read of Instance; GetData then answers by a linear search of
 * the rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The character exchange events (text/data/eventCharExchange.txt, a JSON array of
/// EventCharExchangeData rows), by event id.</summary>
public class EventCharExchangeDataManager
{
	private static EventCharExchangeDataManager _instance;
	public static EventCharExchangeDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EventCharExchangeDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	private List<EventCharExchangeData> m_list = new List<EventCharExchangeData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/eventCharExchange.txt");
		// A missing asset leaves the list empty, and a null mapping result is replaced by an empty
		// list, so lookups never meet a null list.
		if (asset == null)
			return;
		m_list = LitJson.JsonMapper.ToObject<List<EventCharExchangeData>>(asset.text) ?? new List<EventCharExchangeData>();
	}

	public EventCharExchangeData GetData(int eventId)
	{
		return m_list.Find(data => data.event_id == eventId);
	}
}
