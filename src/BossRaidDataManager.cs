/*
 * Loads the raid debuff table from a JSON text asset and answers lookups by buff type. The
 * singleton is built on first access to `instance`: it parses the asset and registers itself with
 * DataManagerHelper. `Destructor` clears the static reference, so the next access builds a new
 * manager and reloads the file.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BossRaidDebuffData : JsonParser<BossRaidDebuffData>
{
	public BuffType debuff;			// buff type
	public string icon = string.Empty;		// 아이콘
	public string name = string.Empty;		// 이름
	public string description = string.Empty;	// 설명
}

public class BossRaidDataManager : IDataManager
{
	static BossRaidDataManager _instance = null;
	public static BossRaidDataManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new BossRaidDataManager();
				_instance.LoadData();

				DataManagerHelper.Instance.Add(_instance);
			}

			return _instance;
		}
	}

	public void Destructor()
	{
		_instance = null;
	}

	/// <summary>
	/// Uses BuffTypeComparer as the key comparer; holds one entry per buff type.
	/// </summary>
	Dictionary<BuffType, BossRaidDebuffData> m_debuffList = new Dictionary<BuffType, BossRaidDebuffData>(new BuffTypeComparer());

	void LoadData()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/raidDebuffList.txt");
		JsonReader reader = new JsonReader(asset.text);
		BossRaidDebuffData data = null;
		// Reads tokens until the first array end. Each object start begins a new record,
		// properties fill it, and the object end stores it.
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}

			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new BossRaidDebuffData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// When a buff type appears twice, the first record is kept and later ones are
				// dropped.
				if (data != null && !m_debuffList.ContainsKey(data.debuff))
				{
					m_debuffList.Add(data.debuff, data);
				}
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				data.Parse(data, reader);
			}
		}
		reader.Close();
	}

	public BossRaidDebuffData GetDebuffData(BuffType buffType)
	{
		// Returns null for a buff type the file did not list.
		if(m_debuffList.ContainsKey(buffType))
			return m_debuffList[buffType];

		return null;
	}
}
