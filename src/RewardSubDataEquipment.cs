/// <summary>The equipment a reward gives: its inventory serial number and flags.</summary>
public class RewardSubDataEquipment : RewardSubDataBase<RewardSubDataEquipment>
{
	public long isn;
	public bool isNewItem;
	public bool isLock;

	public RewardSubDataEquipment()
	{
	}

	public RewardSubDataEquipment(string text)
	{
		Parse(text);
	}
}
