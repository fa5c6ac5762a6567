using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The guild buff table (text/data/guildBuffList.txt: a JSON array of {id, buff_group,
/// buff_sub_group, shop_sn, buff_name, icon}), loaded when Instance is first read. A build
/// without the table has no guild buffs.
/// </summary>
public class GuildBuffDataManager
{
	static GuildBuffDataManager _instance;

	public static GuildBuffDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildBuffDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	readonly Dictionary<int, GuildBuffData> table = new Dictionary<int, GuildBuffData>();

	void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/guildBuffList.txt");
		if (asset == null)
		{
			return;
		}
		foreach (GuildBuffData data in JsonMapper.ToObject<List<GuildBuffData>>(asset.text))
		{
			table[data.id] = data;
		}
	}

	public GuildBuffData GetData(int id)
	{
		GuildBuffData data;
		return table.TryGetValue(id, out data) ? data : null;
	}
}
