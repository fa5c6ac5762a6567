/*
 * A lazily created shared instance turns one type's rows from the occupation reward table into a
 * new list of CommonRewardData on every call.
 */
using System.Collections.Generic;

/// <summary>
/// The guild war's reward lists (season and contribution rewards) as CommonRewardData rows, from
/// the guild occupation ranking reward table (GuildOccupyRankRewardData).
/// </summary>
public class CommonRewardDataManager
{
	static CommonRewardDataManager _instance;

	public static CommonRewardDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CommonRewardDataManager();
			}
			return _instance;
		}
	}

	public List<CommonRewardData> GetDataWithType(COMMON_REWARD_TYPE type)
	{
		List<CommonRewardData> list = new List<CommonRewardData>();
		// Every type other than TYPE_BATTLEFIELD_SEASON, including unknown ones, reads the
		// CONTRIBUTION rows.
		OCCUPY_RANK_REWARD_TYPE rankType = type == COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_SEASON ? OCCUPY_RANK_REWARD_TYPE.SEASON : OCCUPY_RANK_REWARD_TYPE.CONTRIBUTION;
		GuildOccupyRankRewardData.GuildOccupyRankReward reward = GuildOccupyRankRewardData.instance.GetDataWithType(rankType);
		if (reward == null || reward.subs == null)
		{
			// Missing table data gives an empty list, never null, so callers can iterate the
			// result directly.
			return list;
		}
		foreach (GuildOccupyRankRewardData.GuildOccupyRankRewardItem item in reward.subs)
		{
			CommonRewardData data = new CommonRewardData();
			data.id = item.id;
			data.type = item.type;
			data.value = item.id;
			data.qty = item.qty;
			data.desc = item.desc;
			list.Add(data);
		}
		return list;
	}
}
