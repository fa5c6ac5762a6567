/// <summary>
/// A member of a guild as the member lists give it: the player (usn, nick, picture, main
/// character), its grade in the guild (member_grade, see ePERMISSION), its points and rank there,
/// its last login, the friendship gift timer and its exchanges today.
/// </summary>
public class GuildMemberData
{
	/// <summary>member_grade values.</summary>
	public enum ePERMISSION
	{
		GUILD_MASTER = 0,
		NORMAL = 1,
		SUB_GUILD_MASTER = 2,
	}

	public long usn;
	public string nick = string.Empty;
	public string profileImageUrl = string.Empty;
	public int character;
	public int enchant_lv;
	public int skinIdx;
	/// <summary>The player's level.</summary>
	public int grade;
	public int member_grade = (int)ePERMISSION.NORMAL;
	public int member_point;
	public int rank;
	public long login_dt;
	public TimerData login_timer;
	public SendTimer friendship_sender = new SendTimer(UserData.FRIENDSHIP_SEND_COOLTIME);
	public int exchange_count;
	/// <summary>True when the member is of a guild being visited.</summary>
	public bool visit;
}
