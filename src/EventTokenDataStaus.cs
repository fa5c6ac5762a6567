using System.Collections.Generic;

/// <summary>The player's hero token event: tokens held and the slots of the board.</summary>
public class EventTokenDataStaus
{
	public int token_cnt;
	public long end_dt;
	public List<EventTokenData> slots = new List<EventTokenData>();
}
