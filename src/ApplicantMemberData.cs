/// <summary>A player who asked to join the guild, as the applicant list gives it.</summary>
public class ApplicantMemberData
{
	public long usn;
	public string nick = string.Empty;
	public string profileImageUrl = string.Empty;
	public int character;
	public int enchant_lv;
	public int skinIdx;
	/// <summary>The player's level.</summary>
	public int grade;
	public int exp;
	public TimerData login_timer;
}
