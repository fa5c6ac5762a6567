/// <summary>
/// What it costs to take a soul stone of one grade out of its socket: reward_type (a REWARD_TYPE
/// number), reward_value (the item id) and reward_qty.
/// </summary>
public class DetachData
{
	public int grade;
	public int reward_type;
	public int reward_value;
	public int reward_qty;
}
