/*
 * Builds an id dictionary from the table on the first read of Instance, so Get answers by key
 * instead of by search.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The descent events (text/data/eventDescent.txt, a JSON array of EventDescentData rows), by id.</summary>
public class EventDescentDataManager
{
	private static EventDescentDataManager _instance;
	public static EventDescentDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EventDescentDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	private readonly Dictionary<int, EventDescentData> m_data = new Dictionary<int, EventDescentData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/eventDescent.txt");
		// A missing asset or a null mapping leaves the dictionary empty, and Get then returns null
		// for every id.
		if (asset == null)
			return;
		List<EventDescentData> list = LitJson.JsonMapper.ToObject<List<EventDescentData>>(asset.text);
		if (list == null)
			return;
		// Rows are stored in file order, so a repeated id keeps the last row.
		foreach (EventDescentData data in list)
			m_data[data.id] = data;
	}

	/// <summary>Null for an unknown id.</summary>
	public EventDescentData Get(int id)
	{
		EventDescentData data;
		return m_data.TryGetValue(id, out data) ? data : null;
	}
}
