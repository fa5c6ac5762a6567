/// <summary>One reward: what it is, which one (an item, character or pet id), how many, and its extra data.</summary>
public class RewardData
{
	public REWARD_TYPE type;
	public int id;
	public int qty;
	/// <summary>The soul stone, equipment, pet or costume details; null for plain rewards.</summary>
	public IRewardSubData sub_data;

	public RewardData()
	{
	}

	public RewardData(int type, int id, int qty, IRewardSubData subData = null)
	{
		this.type = (REWARD_TYPE)type;
		this.id = id;
		this.qty = qty;
		this.sub_data = subData;
	}

	public void Clear()
	{
		type = REWARD_TYPE.NONE;
		id = 0;
		qty = 0;
		sub_data = null;
	}
}
