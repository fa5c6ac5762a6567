/// <summary>
/// The player's state in the likability event, as the server's getlikabilityevent* replies give
/// it in "detail" (each field by its own name).
/// </summary>
public class EventLikabilityStatus : JsonParser<EventLikabilityStatus>
{
	public int likability_value;
	public int my_likability_rank;
	public int my_likability_rank_percent;
	public int speech_id;
	public int speech_today_cnt;
	public int speech_today_limit;
	public int random_mission_id;
	public long random_mission_limit_dt;
	public int gift_normal;
	public int gift_special;
	public int gift_tutorial;
	public int first_contact;
	public long event_end_dt;
	public long event_end_rank_dt;

	/// <summary>Counts down to the event's end (or, once it ended, to the ranking's end).</summary>
	public TimerData event_timer;
	/// <summary>Counts down to the end of the random mission.</summary>
	public TimerData mission_timer;

	/// <summary>True while the event runs; in the ranking period after it, false.</summary>
	public bool IsEnable()
	{
		return 0 < event_end_dt;
	}

	public void Clear()
	{
		likability_value = 0;
		my_likability_rank = 0;
		my_likability_rank_percent = 0;
		speech_id = 0;
		speech_today_cnt = 0;
		speech_today_limit = 0;
		random_mission_id = 0;
		random_mission_limit_dt = 0;
		gift_normal = 0;
		gift_special = 0;
		gift_tutorial = 0;
		first_contact = 0;
		event_end_dt = 0;
		event_end_rank_dt = 0;
		event_timer = new TimerData();
		mission_timer = new TimerData();
	}
}
