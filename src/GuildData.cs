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
	/// <summary>The guild's goal (0 to 3: eGUILD_GOAL) and whether it shows in the guild search (0 no).</summary>
	public int guild_goals;
	public int search_enable = 1;
	/// <summary>Whether the player may take guild invitations (enable_invite_option: the option is offered).</summary>
	public bool enable_invite_option;
	public bool invite_option = true;
	/// <summary>When the player was last invited to a guild, in server seconds.</summary>
	public long last_invite_time;

	public GuildMonsterData monster = new GuildMonsterData();
	public List<GuildMemberData> member_list = new List<GuildMemberData>();
	public List<ApplicantMemberData> applicant_list = new List<ApplicantMemberData>();
	/// <summary>usn of the members the guild chat reports online.</summary>
	public List<long> online_member_list = new List<long>();
	/// <summary>The guild's exchanges, by what they take.</summary>
	public Dictionary<REWARD_TYPE, GuildExchangeData> exchanges = new Dictionary<REWARD_TYPE, GuildExchangeData>();
	/// <summary>Time left until the exchanges' day ends.</summary>
	public TimerData trade_end_timer;

	/// <summary>The player is the master of the guild.</summary>
	public bool isMasterGrade
	{
		get { return my_grade == (int)GuildGradeType.MASTER; }
	}

	public bool isSubMasterGrade
	{
		get { return my_grade == (int)GuildGradeType.SUB_MASTER; }
	}

	/// <summary>The player manages the guild: its master or a sub-master.</summary>
	public bool isManagerGrade
	{
		get { return isMasterGrade || isSubMasterGrade; }
	}

	/// <summary>The laboratory level the laboratory skills are active up to.</summary>
	public int cacheLaboratoryLevel
	{
		get { return laboratory_level; }
	}

	/// <summary>The player's own entry of the member list, or null.</summary>
	public GuildMemberData GetMyGuildMemberData()
	{
		long usn = FriendManager.instance.myData.usn;
		return member_list.Find(member => member.usn == usn);
	}

	/// <summary>What the guild adds to its members' characters (nothing outside a guild).</summary>
	public GuildApplyData GetApplyData()
	{
		GuildApplyData data = new GuildApplyData();
		if (hasJoined())
		{
			data.monster_grade = monster.grade;
			data.laboratory_level = laboratory_level;
			data.laboratory_skills = new Dictionary<int, int>(laboratory_skills);
		}
		return data;
	}

	/// <summary>The level of one of the guild's buildings.</summary>
	public int GetGuildBuildingLevel(GUILD_BUILDING_TYPE type)
	{
		switch (type)
		{
			case GUILD_BUILDING_TYPE.SHOP: return shop_level;
			case GUILD_BUILDING_TYPE.LAB: return laboratory_level;
			case GUILD_BUILDING_TYPE.MONSTER: return monster.level;
			default: return level;
		}
	}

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
