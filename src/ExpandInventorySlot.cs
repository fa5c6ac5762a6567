/// <summary>
/// Size of an inventory that can be bought bigger (equipment, pets): the slots it has now, the most
/// it can grow to, and the slots and price of one expansion.
/// </summary>
public class ExpandInventorySlot
{
	public int max_count;
	public int max_expand_count;
	/// <summary>Slots one expansion adds.</summary>
	public int expand_count;
	/// <summary>Cash price of one expansion.</summary>
	public int expand_price;

	public bool IsAbleExpand()
	{
		return max_count < max_expand_count;
	}

	/// <summary>Slots the next expansion adds: one step, or what is left below the most.</summary>
	public int GetExpandCount()
	{
		int left = max_expand_count - max_count;
		if (left <= 0)
		{
			return 0;
		}
		return expand_count > 0 && expand_count < left ? expand_count : left;
	}

	public int GetExpandPrice()
	{
		return expand_price;
	}
}
