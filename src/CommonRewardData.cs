/// <summary>A reward row of a reward list: what it gives (reward_type, value for an item's id, qty) and what earns it (desc).</summary>
public class CommonRewardData
{
	public int id;
	public int type;
	public int value;
	public int qty;
	public string desc = string.Empty;

	public REWARD_TYPE reward_type
	{
		get { return (REWARD_TYPE)type; }
	}
}
