/// <summary>The soul stone a reward gives: its serial number, kind, random option and lock.</summary>
public class RewardSubDataSoulStone : RewardSubDataBase<RewardSubDataSoulStone>
{
	public long ssn;
	public int item_id;
	public int enchant_lv;
	public EquipAbilityType option_type;
	public int option_value;
	public bool isLock;

	public RewardSubDataSoulStone()
	{
	}

	public RewardSubDataSoulStone(string text)
	{
		Parse(text);
	}

	public RewardSubDataSoulStone(long ssn, int itemId, EquipAbilityType optionType, int optionValue, bool isLock)
	{
		this.ssn = ssn;
		this.item_id = itemId;
		this.option_type = optionType;
		this.option_value = optionValue;
		this.isLock = isLock;
	}
}
