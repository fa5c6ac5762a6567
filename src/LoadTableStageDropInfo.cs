using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The stage drop table (text/data/stageDropInfo.txt: a JSON array of DropInfo): which rewards each
/// stage drops. Loading it also tells the character and equipment tables where each is gained.
/// </summary>
public class LoadTableStageDropInfo
{
	private static LoadTableStageDropInfo s_instance;
	public static LoadTableStageDropInfo instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new LoadTableStageDropInfo();
			}
			return s_instance;
		}
	}

	private stageDropInfo table_;

	/// <summary>Reads the table once (later calls keep it).</summary>
	public void LoadStageDropInfo()
	{
		if (table_ != null)
		{
			return;
		}
		table_ = ScriptableObject.CreateInstance<stageDropInfo>();
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/stageDropInfo.txt");
		if (!Debug.CheckJsonRead(asset, "LoadTableStageDropInfo: no table"))
		{
			return;
		}
		JsonReader reader = new JsonReader(asset.text);
		reader.Read();
		table_.SetData(Monster.JsonConverter.ParseJson(reader, typeof(List<DropInfo>)));
		reader.Close();
		table_.OnEnable();
	}

	/// <summary>The stage's drops (an empty list for a stage the table does not name).</summary>
	public List<StageDropInfo> GetDropData(int stageIndex)
	{
		LoadStageDropInfo();
		List<StageDropInfo> list;
		if (table_.dic.TryGetValue(stageIndex, out list) && list != null)
		{
			return list;
		}
		return new List<StageDropInfo>();
	}
}
