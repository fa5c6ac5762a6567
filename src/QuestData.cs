using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One quest of the quest screens (MyData.selectQuestData holds the chosen one): a row of
/// text/data/questList.txt (QuestListManager) naming a run of missions (mission_min_id to
/// mission_max_id: the first one opens the quest, the others are its steps, clear_mission_id
/// rewards finishing them all), the quest's character and texts.
/// </summary>
public partial class QuestData
{
	public int idx;
	public string QuestName;
	public string CharacterName;
	public int char_img_idx;
	public string icon_img_name;
	public string bg_img_name;
	public int mission_min_id;
	public int mission_max_id;
	public int clear_mission_id;
	public QUEST_OPEN_TYPE openType;
	public long end_dt;
	public string open_rwd_icon0;
	public string open_rwd_icon1;
	public string FirstEnterSpeech;
	public string ClearSpeech;
	public string ClearLinkSpeech;
	public string LockSpeech;
	public string PlayRewardTitle;
	public string PlayRewardDesc;
	public string ClearRewardTitle;
	public string ClearRewardDesc;
	public bool IsNewCombackMission;

	/// <summary>The quest exists in the mission table (its start mission is known).</summary>
	public bool IsValid
	{
		get { return null != MissionManager.GetMissionData(mission_min_id); }
	}

	/// <summary>Open: its start mission is accomplished (and, for a timed quest, before its end).</summary>
	public bool IsOpen
	{
		get
		{
			MissionData start = MissionManager.GetMissionData(mission_min_id);
			if (start == null || !start.accomplish_yn)
				return false;
			return openType != QUEST_OPEN_TYPE.CHECK_MISSION_TIME || end_dt == 0 || FriendManager.instance.myData.now < end_dt;
		}
	}

	public bool IsStartMission(int id)
	{
		return id == mission_min_id;
	}

	public bool ContainID(int id)
	{
		return mission_min_id < id && id <= mission_max_id;
	}

	/// <summary>The step number (from 1) of mission id in the quest.</summary>
	public int GetIndexWithID(int id)
	{
		return id - mission_min_id;
	}

	/// <summary>The quest's steps, in order.</summary>
	public List<MissionData> GetMissionList()
	{
		List<MissionData> list = new List<MissionData>();
		for (int id = mission_min_id + 1; id <= mission_max_id; ++id)
		{
			MissionData data = MissionManager.GetMissionData(id);
			if (data != null)
				list.Add(data);
		}
		return list;
	}

	public MissionData GetClearMission()
	{
		return MissionManager.GetMissionData(clear_mission_id);
	}

	/// <summary>The first step not yet accomplished, null when all are.</summary>
	public MissionData GetNowActiveMission()
	{
		return GetMissionList().Find(m => !m.accomplish_yn);
	}

	public int TotalCount
	{
		get { return GetMissionList().Count; }
	}

	public int ClearCount
	{
		get { return GetMissionList().FindAll(m => m.accomplish_yn).Count; }
	}

	/// <summary>A step or the clear mission is accomplished and not yet rewarded.</summary>
	public bool IsHaveReward
	{
		get { return GetRewardQueue().Count > 0; }
	}

	/// <summary>The missions whose rewards wait, the steps first and the clear mission last.</summary>
	public Queue<QuestRewardData> GetRewardQueue()
	{
		Queue<QuestRewardData> queue = new Queue<QuestRewardData>();
		foreach (MissionData mission in GetMissionList())
		{
			if (mission.accomplish_yn && !mission.reward_yn)
				queue.Enqueue(new QuestRewardData(mission));
		}
		MissionData clear = GetClearMission();
		if (clear != null && clear.accomplish_yn && !clear.reward_yn)
			queue.Enqueue(new QuestRewardData(clear));
		return queue;
	}

	/// <summary>The first entry into the open quest; consume marks it seen.</summary>
	public bool IsFirstOpenEnter(bool consume)
	{
		string key = "QUEST_FIRST_ENTER_" + idx;
		bool first = IsOpen && PlayerPrefs.GetInt(key, 0) == 0;
		if (first && consume)
			PlayerPrefs.SetInt(key, 1);
		return first;
	}

	/// <summary>The first entry of the day into the quest (ShowGuideOpenCheck marks the day).</summary>
	public bool IsDailyOpenEnter()
	{
		return CommonUtil.IsDailyOpenableWithKey("QUEST_DAILY_ENTER_" + idx);
	}

	/// <summary>Shows the quest's guide popup (its character and next step); onClose runs when it closes.</summary>
	public void ShowGuideOpenCheck(MissionControlShortcutPopupUI.close_call_back onClose)
	{
		PlayerPrefs.SetString("QUEST_DAILY_ENTER_" + idx, System.DateTime.Today.Ticks.ToString());
		MissionControlShortcutPopupUI.instance.ShowOpenQuest(this, FirstEnterSpeech, true, onClose);
	}
}
