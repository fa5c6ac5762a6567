/// <summary>A guild war field log line: a side got a magic book.</summary>
public class GuildBFGetMagicBookLog : GuildBFLog
{
	readonly bool isMyTeam;
	readonly ushort magicBook;

	public GuildBFGetMagicBookLog(bool isMyTeam, ushort magicBook) : base(isMyTeam)
	{
		this.isMyTeam = isMyTeam;
		this.magicBook = magicBook;
	}

	public override string text
	{
		get { return string.Format(Localization.Localize("GUILD_FIELD_LOG_6"), TeamName(isMyTeam), Localization.Localize("GUILD_OCCUPY_NAME_" + magicBook)); }
	}
}
