using System.Collections.Generic;

/// <summary>The daily dungeons: which week days are open today, and the plays used and allowed.</summary>
public class DailyData
{
	public List<int> dungeon_list = new List<int>();
	public int playcnt;
	public int maxcnt;
}
