using System.Collections.Generic;

/// <summary>
/// What the chance-land spots can give (text/data/chanceLandReward.txt, a JSON array of RewardItem
/// rows), shown by kind of spot in the reward popup.
/// </summary>
public class ChanceLandRewardData : Monster.GenericData<ChanceLandRewardData>
{
	public enum CHANCELAND_REWARD_TYPE
	{
		BATTLE_POINT = 1,
		REWARD_POINT = 2,
		FINISH = 3,
	}

	public class RewardItem
	{
		/// <summary>The kind of spot (CHANCELAND_REWARD_TYPE).</summary>
		public int point_type;
		/// <summary>The reward's REWARD_TYPE, its id and how many.</summary>
		public int type;
		public int id;
		public int value;
	}

	private List<RewardItem> mDataList = new List<RewardItem>();

	protected override string mDataFileName
	{
		get { return "text/data/chanceLandReward.txt"; }
	}

	protected override bool ParseData(string data)
	{
		mDataList = LitJson.JsonMapper.ToObject<List<RewardItem>>(data);
		if (mDataList == null || mDataList.Count == 0)
		{
			mDataList = new List<RewardItem>();
			Debug.LogError("ChanceLandRewardData: empty table");
			return false;
		}
		return true;
	}

	protected override void Destroy()
	{
		mDataList.Clear();
		base.Destroy();
	}

	/// <summary>The rewards of one kind of spot, in table order (empty when it has none).</summary>
	public static List<RewardItem> GetDataListByType(CHANCELAND_REWARD_TYPE type)
	{
		return instance.mDataList.FindAll(item => item.point_type == (int)type);
	}
}
