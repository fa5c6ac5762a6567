/// <summary>A row of the guild war tile popup's battle board: a player fighting on the tile and its side.</summary>
public class GuildBattleFieldJoinUserData
{
	public GwBattleUserInfo info;
	public bool isMyTeam;

	public GuildBattleFieldJoinUserData(GwBattleUserInfo info, bool isMyTeam)
	{
		this.info = info;
		this.isMyTeam = isMyTeam;
	}

	public ulong usn
	{
		get { return info.usn; }
	}
}
