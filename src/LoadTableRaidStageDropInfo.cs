using System.Collections.Generic;
using LitJson;

/// <summary>
/// The raid stages' drop table (text/data/raidStageDropList.txt): a JSON array of rows
/// {"stage_id", "drop_type", "type", "id", "sub_desc", "text_key"}, where drop_type is a
/// RaidDropType: what every player may get, or what each reward grade gets.
/// </summary>
public class LoadTableRaidStageDropInfo
{
	public enum RaidDropType
	{
		Common,
		Grade_1,
		Grade_2,
		Grade_3,
		Grade_4
	}

	private const string path = "text/data/raidStageDropList.txt";

	private static LoadTableRaidStageDropInfo _instance;
	public static LoadTableRaidStageDropInfo instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LoadTableRaidStageDropInfo();
			}
			return _instance;
		}
	}

	private Dictionary<long, List<RaidStageDropData>> _table;

	/// <summary>Reads the table once; a missing table gives no drops.</summary>
	public void LoadTable()
	{
		if (_table != null)
			return;
		_table = new Dictionary<long, List<RaidStageDropData>>();
		UnityEngine.TextAsset asset = AssetBundleLoader.Load<UnityEngine.TextAsset>(path);
		if (asset == null)
			return;

		JsonReader reader = new JsonReader(asset.text);
		RaidStageDropData data = null;
		int stageId = 0, dropType = 0;
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new RaidStageDropData();
				stageId = 0;
				dropType = 0;
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				List<RaidStageDropData> list;
				long key = Key(stageId, (RaidDropType)dropType);
				if (!_table.TryGetValue(key, out list))
				{
					list = new List<RaidStageDropData>();
					_table.Add(key, list);
				}
				list.Add(data);
			}
			else if (JsonUtil.IsPropertyName(reader, "stage_id")) stageId = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "drop_type")) dropType = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "type")) data.type = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "id")) data.id = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "sub_desc")) data.sub_desc = JsonUtil.GetValueBoolean(reader);
			else if (JsonUtil.IsPropertyName(reader, "text_key")) data.text_key = JsonUtil.GetValue(reader);
		}
		reader.Close();
	}

	/// <summary>The stage's drops of that kind, or null when it has none.</summary>
	public List<RaidStageDropData> GetStageDropInfo(int stageIndex, RaidDropType dropType)
	{
		LoadTable();
		List<RaidStageDropData> list;
		return _table.TryGetValue(Key(stageIndex, dropType), out list) ? list : null;
	}

	private static long Key(int stageIndex, RaidDropType dropType)
	{
		return (long)stageIndex * 16 + (int)dropType;
	}
}
