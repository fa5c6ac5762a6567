/// <summary>
/// One entry of the summon table (getsummonlist): what can be summoned (type, a REWARD_TYPE
/// number: character, equipment or exclusive item; id) and how many pieces it takes.
/// </summary>
public class sSummonsData
{
	public REWARD_TYPE type;
	public int id;
	public int needCount;
}
