using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The guild war field's tile table (text/data/guildBattleFieldTile.txt: a JSON array of
/// GuildBattleFieldTileData), loaded when Instance is first read.
/// </summary>
public class GuildBattleFieldTileDataMgr
{
	static GuildBattleFieldTileDataMgr _instance;

	public static GuildBattleFieldTileDataMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildBattleFieldTileDataMgr();
				_instance.Load();
			}
			return _instance;
		}
	}

	readonly List<GuildBattleFieldTileData> list = new List<GuildBattleFieldTileData>();

	void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/guildBattleFieldTile.txt");
		if (asset != null)
		{
			list.AddRange(JsonMapper.ToObject<List<GuildBattleFieldTileData>>(asset.text));
		}
	}

	public List<GuildBattleFieldTileData> GetList()
	{
		return list;
	}

	public GuildBattleFieldTileData GetDataByIndex(int index)
	{
		return list.Find(data => data.index == index);
	}
}
