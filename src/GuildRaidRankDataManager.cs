using System.Collections.Generic;
using WWWPacket;

/// <summary>
/// The guild raid rankings the raid replies bring: the guild's members today, yesterday and this
/// week (ranked by total score), and the guilds this week.
/// </summary>
public class GuildRaidRankDataManager
{
	static GuildRaidRankDataManager _instance;

	public static GuildRaidRankDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildRaidRankDataManager();
			}
			return _instance;
		}
	}

	public List<GuildRaidMemberDailyRank> memberDailyRank = new List<GuildRaidMemberDailyRank>();
	public List<GuildRaidMemberDailyRank> memberLastDailyRank = new List<GuildRaidMemberDailyRank>();
	public List<GuildRaidMemberWeeklyRank> memberWeeklyRank = new List<GuildRaidMemberWeeklyRank>();
	public List<GuildRaidRank> weeklyGuildRank = new List<GuildRaidRank>();

	/// <summary>Replaces ranking with list, best total score first, ranks numbered from 1.</summary>
	public void SetMemberRank<T>(List<T> list, List<T> ranking) where T : GuildRaidMemberRankCommon
	{
		ranking.Clear();
		if (list == null)
		{
			return;
		}
		ranking.AddRange(list);
		ranking.Sort((a, b) => b.totalScore.CompareTo(a.totalScore));
		for (int i = 0; i < ranking.Count; i++)
		{
			ranking[i].rank = i + 1;
		}
	}

	public void SetWeeklyGuildRank(List<GuildRaidRank> list)
	{
		weeklyGuildRank.Clear();
		weeklyGuildRank.AddRange(list);
	}

	static T Mine<T>(List<T> ranking) where T : GuildRaidMemberRankCommon
	{
		long usn = FriendManager.instance.myData.usn;
		return ranking.Find(member => member.usn == usn);
	}

	/// <summary>The player's rank among the members today (0 when it has none).</summary>
	public int TodayMyRankInMembers()
	{
		GuildRaidMemberDailyRank mine = Mine(memberDailyRank);
		return mine == null ? 0 : mine.rank;
	}

	public int WeekMyRankInMembers()
	{
		GuildRaidMemberWeeklyRank mine = Mine(memberWeeklyRank);
		return mine == null ? 0 : mine.rank;
	}

	public long WeeklyTotalScoreInMembers()
	{
		GuildRaidMemberWeeklyRank mine = Mine(memberWeeklyRank);
		return mine == null ? 0 : mine.totalScore;
	}
}
