/*
 * Loads guild occupation ranking reward definitions from a JSON text file and looks them up by
 * reward category. ParseData fills mDataList, and GetDataWithType searches that list for the entry
 * whose root_id equals an OCCUPY_RANK_REWARD_TYPE value. The list is cleared in Destroy, which the
 * base class is told to run on scene change. Each entry holds its sub items and a localized guide
 * text.
 */
using System.Collections.Generic;

public enum OCCUPY_RANK_REWARD_TYPE
{
	CONTRIBUTION = 1,
	SEASON = 2
}

public class GuildOccupyRankRewardData : Monster.GenericData<GuildOccupyRankRewardData>
{
	List<GuildOccupyRankReward> mDataList;

	protected override Monster.DataTable.DESTROY_TYPE destroyType
	{
		get
		{
			return Monster.DataTable.DESTROY_TYPE.CHANGE_SCENE;
		}
	}

	protected override string mDataFileName
	{
		get
		{
			return "text/data/GuildOccupyRankReward.txt";
		}
	}

	protected override void Destroy()
	{
		Monster.Utility.SafeClear(ref mDataList);

		base.Destroy();
	}

	protected override bool ParseData(string data)
	{
		mDataList = LitJson.JsonMapper.ToObject<List<GuildOccupyRankReward>>(data);

		// A null or empty list counts as a parse failure, so an empty JSON array makes ParseData
		// return false.
		if (mDataList.IsNullOrEmpty<List<GuildOccupyRankReward>>())
		{
			Debug.LogError("JsonParsing Error!!");

			return false;
		}

		return true;
	}

	public GuildOccupyRankReward GetDataWithType(OCCUPY_RANK_REWARD_TYPE type)
	{
		if(mDataList.IsNullOrEmpty<List<GuildOccupyRankReward>>())
		{
			Debug.LogError("길드 점령 랭킹전 보상 정보가 없습니다.");

			return null;
		}

		// Find returns the first match or null; for example SEASON matches root_id 2.
		return mDataList.Find(a => a.root_id == (int)type);
	}

	public class GuildOccupyRankRewardItem
	{
		public string desc = string.Empty;

		public int id;
		public int type;
		public int qty;

		[NonJsonMember]
		public REWARD_TYPE reward_type
		{
			get
			{
				return (REWARD_TYPE)type;
			}
		}
	}

	public class GuildOccupyRankReward
	{
        public int root_id;
		public List<GuildOccupyRankRewardItem> subs;

		[NonJsonMember]
		public string guideText
		{
			get
			{
				switch (root_id)
				{
				case (int)OCCUPY_RANK_REWARD_TYPE.CONTRIBUTION:
					return Localization.Localize("LOBBYGUILDBATTLE_298");

				case (int)OCCUPY_RANK_REWARD_TYPE.SEASON:
					return Localization.Localize("LOBBYGUILDBATTLE_299");
				}

				// Any root_id other than 1 or 2 gets an empty guide text.
				return string.Empty;
			}
		}
	}
}
