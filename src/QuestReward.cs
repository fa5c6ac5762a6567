/// <summary>One reward of a claimed mission (an entry of "reward_list" in the mission reward reply).</summary>
public class QuestReward : JsonParser<QuestReward>
{
	public int id;
	public int reward_type;
	public int qty;
	public bool message_box;

	public REWARD_TYPE rewardType
	{
		get { return (REWARD_TYPE)reward_type; }
	}
}
