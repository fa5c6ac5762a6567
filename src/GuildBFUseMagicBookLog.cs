/// <summary>A guild war field log line: a side used a magic book on a tile.</summary>
public class GuildBFUseMagicBookLog : GuildBFLog
{
	readonly bool isMyTeam;
	readonly ushort magicBook;
	readonly byte tileIndex;

	public GuildBFUseMagicBookLog(bool isMyTeam, ushort magicBook, byte tileIndex) : base(isMyTeam)
	{
		this.isMyTeam = isMyTeam;
		this.magicBook = magicBook;
		this.tileIndex = tileIndex;
	}

	public override string text
	{
		get { return string.Format(Localization.Localize("GUILD_FIELD_LOG_5"), TeamName(isMyTeam), Localization.Localize("GUILD_OCCUPY_NAME_" + magicBook), TileName(tileIndex)); }
	}
}
