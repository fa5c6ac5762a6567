/// <summary>One reward of a mission reward list: its type (Key), what it names (Id) and how many (Value).</summary>
public class RewardItemData
{
	public int Key;
	public int Id;
	public int Value;
	/// <summary>True when the reward went to the mail box.</summary>
	public bool message_box;
}
