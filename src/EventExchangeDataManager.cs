using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The exchanges of the exchange events (text/data/eventExchange.txt, a JSON array of
/// EventExchangeData rows), by type and id.
/// </summary>
public class EventExchangeDataManager
{
	private static EventExchangeDataManager _instance;
	public static EventExchangeDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EventExchangeDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	private List<EventExchangeData> m_list = new List<EventExchangeData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/eventExchange.txt");
		if (asset == null)
			return;
		m_list = LitJson.JsonMapper.ToObject<List<EventExchangeData>>(asset.text) ?? new List<EventExchangeData>();
		m_list.Sort((a, b) => a.id.CompareTo(b.id));
	}

	/// <summary>Null when the type has no exchange with that id (all of them are made).</summary>
	public EventExchangeData GetData(EVENT_EXCHANGE_TYPE type, int id)
	{
		return m_list.Find(data => data.event_type == (int)type && data.id == id);
	}

	/// <summary>The type's exchanges in id order.</summary>
	public List<EventExchangeData> GetList(EVENT_EXCHANGE_TYPE type)
	{
		return m_list.FindAll(data => data.event_type == (int)type);
	}
}
