/// <summary>
/// Holds one reply to a board article, filled by the reply list parser; articlekey points to the
/// article the reply belongs to.
/// </summary>
public class GuildManageBoardReplyData
{
	public string articlekey = string.Empty;
	public string key = string.Empty;
	public string name = string.Empty;
	public long usn = 0L;
	public int member_grade = 0;
	public long write_dt = 0L;
	public TimerData write_timer = null;
	public string text = string.Empty;
	public string img_url = string.Empty;
	public int _thumnailID = 0;
	public int _costume_id = 0;
	public int _enchant_lv = 0;
}
