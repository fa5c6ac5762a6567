/// <summary>One slot of the hero token event board: its place, whether it is revealed, and its reward.</summary>
public class EventTokenData
{
	public int index;
	public int position;
	public int exchange;
	public REWARD_TYPE item_type;
	public int item_id;
	public int item_qty;
}
