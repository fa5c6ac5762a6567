using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stage table (text/data/stageMobList.txt: an array of MobListData rows keyed by "stage"),
/// loaded on first use.
/// </summary>
public class StageDataManager : IDataManager
{
	readonly string path = "text/data/stageMobList.txt";
	readonly Dictionary<int, MobListData> table_ = new Dictionary<int, MobListData>();

	static StageDataManager _instance = null;
	public static StageDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new StageDataManager();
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

	/// <summary>The stage's row, or null when the table has none.</summary>
	public MobListData GetStageMobListData(int stage)
	{
		MobListData data;
		return table_.TryGetValue(stage, out data) ? data : null;
	}

	void LoadData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>(path);
		if (textAsset == null)
		{
			Debug.LogError("no " + path);
			return;
		}
		LitJson.JsonReader reader = new LitJson.JsonReader(textAsset.text);
		MobListData data = null;
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
				data = new MobListData();
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				if (data != null)
					table_[data.stage] = data;
				data = null;
			}
			else if (JsonUtil.IsPropertyToken(reader) && data != null)
				data.Parse(data, reader);
		}
		reader.Close();
	}
}
