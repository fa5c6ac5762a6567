using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Looks up the texts of a reward by its REWARD_TYPE number and id. The table
/// text/data/rewardLocalize.txt is a JSON array of RewardTextData rows whose text fields are
/// Localization keys; they are localized when the table loads.
/// </summary>
public static class RewardLocalizeManager
{
	private static Dictionary<long, RewardTextData> s_table;

	private static long Key(int type, int id)
	{
		return ((long)type << 32) | (uint)id;
	}

	private static Dictionary<long, RewardTextData> table
	{
		get
		{
			if (s_table == null)
			{
				s_table = new Dictionary<long, RewardTextData>();
				TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/rewardLocalize.txt");
				if (asset == null || string.IsNullOrEmpty(asset.text))
				{
					Debug.LogError("RewardLocalizeManager: no text/data/rewardLocalize.txt");
				}
				else
				{
					List<RewardTextData> rows = JsonMapper.ToObject<List<RewardTextData>>(asset.text);
					for (int i = 0; rows != null && i < rows.Count; i++)
					{
						RewardTextData row = rows[i];
						row.name = Localize(row.name);
						row.detail_desc = Localize(row.detail_desc);
						row.sub_desc = Localize(row.sub_desc);
						row.set_title = Localize(row.set_title);
						row.set_ability = Localize(row.set_ability);
						s_table[Key(row.type, row.id)] = row;
					}
				}
			}
			return s_table;
		}
	}

	private static string Localize(string key)
	{
		return string.IsNullOrEmpty(key) ? string.Empty : Localization.Localize(key);
	}

	/// <summary>The reward's texts; null when the table has no row for it.</summary>
	public static RewardTextData GetData(int type, int id)
	{
		RewardTextData data;
		table.TryGetValue(Key(type, id), out data);
		return data;
	}

	public static string GetName(int type, int id)
	{
		RewardTextData data = GetData(type, id);
		return data != null ? data.name : string.Empty;
	}

	public static string GetDesc(int type, int id)
	{
		RewardTextData data = GetData(type, id);
		return data != null ? data.detail_desc : string.Empty;
	}
}
