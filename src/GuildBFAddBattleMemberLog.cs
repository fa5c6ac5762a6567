/// <summary>A guild war field log line: a player of a side went into battle on a tile.</summary>
public class GuildBFAddBattleMemberLog : GuildBFLog
{
	readonly string nick;
	readonly string tileName;
	readonly GUILD_BF_TEAM owner;
	readonly GUILD_BF_TILE tileType;

	public GuildBFAddBattleMemberLog(bool isMyTeam, string nick, string tileName, GUILD_BF_TEAM owner, GUILD_BF_TILE tileType) : base(isMyTeam)
	{
		this.nick = nick;
		this.tileName = tileName;
		this.owner = owner;
		this.tileType = tileType;
	}

	public override string text
	{
		get { return string.Format(Localization.Localize("GUILD_FIELD_LOG_4"), nick, tileName); }
	}
}
