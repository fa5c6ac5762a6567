/// <summary>
/// Summoning pieces the player holds for one character, equipment or exclusive item (id): how many
/// are held and how many a summon needs.
/// </summary>
public class SummonsData
{
	public REWARD_TYPE rewardType;
	public int id;
	public int haveCount;
	public int needCount;

	public SummonsData()
	{
	}

	public SummonsData(REWARD_TYPE rewardType, int id, int haveCount, int needCount)
	{
		this.rewardType = rewardType;
		this.id = id;
		this.haveCount = haveCount;
		this.needCount = needCount;
	}
}
