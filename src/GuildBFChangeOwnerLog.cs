/// <summary>A guild war field log line: a side took a tile (from its former holder).</summary>
public class GuildBFChangeOwnerLog : GuildBFLog
{
	readonly bool isMyTeam;
	readonly GUILD_BF_TEAM beforeOwner;
	readonly byte tileIndex;

	public GuildBFChangeOwnerLog(bool isMyTeam, GUILD_BF_TEAM beforeOwner, byte tileIndex) : base(isMyTeam)
	{
		this.isMyTeam = isMyTeam;
		this.beforeOwner = beforeOwner;
		this.tileIndex = tileIndex;
	}

	public override string text
	{
		get { return string.Format(Localization.Localize("GUILD_FIELD_LOG_3"), TeamName(isMyTeam), TileName(tileIndex), beforeOwner); }
	}
}
