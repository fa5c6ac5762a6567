/// <summary>
/// One costume of a character in the costume list (getcharactercostume's costume_list): prices,
/// ownership, sale and grade-event periods, and the server time it was read at (now_dt).
/// csn is the character the list is for.
/// </summary>
public class CostumeChangeSlotData
{
	public long csn;
	public int costume_id;
	public bool owned_yn;
	public int owned_grade;
	public int need_coin;
	public int need_cash;
	public bool sell_yb;
	public bool limited_yb;
	public long limited_start_dt;
	public long limited_end_dt;
	public long open_start_dt;
	public bool is_free;
	public int free_grade;
	public long grade_event_start_dt;
	public long grade_event_end_dt;
	public int event_grade;
	public bool is_guild_yn;
	public bool isNew;
	public bool is_artbook_yn;
	public int sn;
	public long now_dt;
	public bool isLimited;

	/// <summary>A grade event (the costume sold at event_grade) is running now.</summary>
	public bool isGradeLimited
	{
		get { return 0 < event_grade && grade_event_start_dt <= now_dt && now_dt < grade_event_end_dt; }
	}

	/// <summary>The grade shown: the owned grade, else the grade a free or grade-event costume comes with.</summary>
	public int grade
	{
		get
		{
			if (owned_yn)
				return owned_grade;
			if (is_free)
				return free_grade;
			return isGradeLimited ? event_grade : 0;
		}
	}
}
