/// <summary>A post of the guild's free board (or, with notice set, the guild notice shown first): its writer, text and time.</summary>
public class GuildFreeBoard
{
	public string key = string.Empty;
	public long usn;
	public string nick = string.Empty;
	public string profileImageUrl = string.Empty;
	public int character;
	public int skinIdx;
	public int enchant_lv;
	/// <summary>The writer's level and grade in the guild.</summary>
	public int grade;
	public int member_grade;
	public string text = string.Empty;
	/// <summary>Time since the post was written.</summary>
	public TimerData write_timer;
	public bool notice;
}
