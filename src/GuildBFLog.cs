/// <summary>
/// One line of the guild war field's log (GuildBattleFieldManager.AddLog): whose side it concerns
/// (GUILD_BF_LOG_CATE) and its text, which is also the field's notice.
/// </summary>
public abstract class GuildBFLog
{
	public GUILD_BF_LOG_CATE category = GUILD_BF_LOG_CATE.TOTAL;
	public readonly long time = FriendManager.instance.myData.now;

	protected GuildBFLog(bool? isMyTeam)
	{
		if (isMyTeam.HasValue)
		{
			category = isMyTeam.Value ? GUILD_BF_LOG_CATE.MY : GUILD_BF_LOG_CATE.ENEMY;
		}
	}

	public abstract string text { get; }

	public override string ToString()
	{
		return text;
	}

	/// <summary>The tile's name as the player's side sees it.</summary>
	protected static string TileName(byte tileIndex)
	{
		GuildBattleFieldTileData data = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(tileIndex);
		return data == null ? tileIndex.ToString() : data.name;
	}

	protected static string TeamName(bool isMyTeam)
	{
		GuildBattleFieldTeamInfo team = isMyTeam ? GuildBattleFieldManager.Instance.MyTeamInfo : GuildBattleFieldManager.Instance.EnemyTeamInfo;
		return team.name;
	}
}
