/// <summary>One war of the guild war season log: when it was fought (dates) and its result ("W", "D" or "L").</summary>
public class BattleFieldMatchListData : JsonParser<BattleFieldMatchListData>
{
	public long dates;
	public string result = string.Empty;
	public string enemy_guild_name = string.Empty;
	public int enemy_guild_level;
	public int battle_point;

	public bool IsWin
	{
		get { return result == "W"; }
	}

	public bool IsDraw
	{
		get { return result == "D"; }
	}

	public bool IsLose
	{
		get { return result == "L"; }
	}
}
