/// <summary>
/// One mission: its row of missionList.txt (MissionManager.LoadMissionData) and the player's
/// progress on it from the server (accomplished, rewarded, count, time window).
/// </summary>
public class MissionData
{
	// The table row.
	public int id;
	public string title;
	public string subTitle;
	public string desc;
	public int mission_cond_type;
	public int daily_type;
	public int reward_type;
	public int reward_qty;
	public int reward_value;
	public string reward_subData;
	public string reward_img;
	public int cond1;
	public int cond2;
	public int cumulative;
	public string spr;
	public int point;
	public int guide_link;
	public int quick_link;
	public bool notice;
	public string tip;
	public int order;
	public int staticCategory;
	public int required_mission_id;
	public int required_dungeon_id;

	// The player's progress.
	public bool visible = true;
	public bool active;
	public bool updated;
	public bool accomplish_yn;
	public bool reward_yn;
	public int acc_cnt;
	public long start_dt;
	public long end_dt;

	/// <summary>The mission's kind (a MissionType value), from the table.</summary>
	public int category
	{
		get { return staticCategory; }
	}

	/// <summary>The count the mission asks for: cond2, or cond1 when cond2 is not set.</summary>
	public int MaxProgressCount
	{
		get { return 0 < cond2 ? cond2 : cond1; }
	}

	/// <summary>Newly accomplished and marked to be announced.</summary>
	public bool IsAlarmMission()
	{
		return updated && accomplish_yn && !reward_yn && notice;
	}

	/// <summary>Newly accomplished, with a place to go for its next step.</summary>
	public bool IsShortCutMission()
	{
		return updated && accomplish_yn && !reward_yn && 0 < guide_link;
	}

	/// <summary>A main quest mission newly accomplished.</summary>
	public bool IsMainMission()
	{
		return updated && accomplish_yn && !reward_yn && category == (int)MissionType.MAIN_QUEST;
	}

	/// <summary>The quest the mission is a step of, or null.</summary>
	public QuestData GetQuestData()
	{
		return QuestListManager.instance.GetQuestDataWithMissionID(id);
	}
}
