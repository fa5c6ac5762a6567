using System.Collections.Generic;

/// <summary>
/// A guild as the guild replies describe it (UserDataUpdateUtil.ParseGuildInfo fills it): number
/// (gid, 0 for none), name, level, points, texts, master, the player's grade in it, its ruby, shop
/// and laboratory levels and the laboratory skill levels. MyData.guildData is the player's own
/// guild. Partial, so that the guild part may add its member, applicant, exchange and monster data
/// in a file of its own.
/// </summary>
public partial class GuildData
{
	public int gid;
	public string name = string.Empty;
	public int level;
	public int point;
	public int rank;
	public string notice = string.Empty;
	public string intro = string.Empty;
	public string master_name = string.Empty;
	/// <summary>usn of the guild master.</summary>
	public long gmu;
	/// <summary>The player's grade in the guild.</summary>
	public int my_grade;
	public int numOfMember;
	public int guild_ruby;
	public int shop_level;
	public int laboratory_level;
	/// <summary>Laboratory skill levels, by skill type.</summary>
	public Dictionary<int, int> laboratory_skills = new Dictionary<int, int>();
	/// <summary>0 when joining needs the master's approval.</summary>
	public int join_enable;
	public int state;
	public int openSprcialSeason;

	/// <summary>True when this is a guild at all (the player's guild data holds gid 0 outside one).</summary>
	public bool hasJoined()
	{
		return gid > 0;
	}

	/// <summary>True when this is the player's own guild.</summary>
	public bool isMyGuild()
	{
		return gid > 0 && gid == FriendManager.instance.myData.guildData.gid;
	}

	/// <summary>True when the player is this guild's master.</summary>
	public bool isGuildMaster()
	{
		return isGuildMaster(FriendManager.instance.myData.usn);
	}

	public bool isGuildMaster(long usn)
	{
		return gid > 0 && usn != 0 && gmu == usn;
	}
}
