/*
 * Holds the lucky bag event state filled from JSON through JsonParser: event currency, bag counts
 * per difficulty, three mission slot ids, the mission refresh counters and the refresh cost. Clear
 * resets every field to its initial value, including a refresh cost of 20.
 */
using UnityEngine;
using LitJson;

using SmallJson.Extension;

// 스페셜 이벤트 복권 상태
public class EventLuckyBagState : JsonParser<EventLuckyBagState>
{
	public int event_coin = 0;          //복권 재화
	public int luckybag_easy = 0;       //가지고있는 쉬움복권갯수
	public int luckybag_normal = 0;     //가지고있는 보통복권갯수
	public int luckybag_hard = 0;       //가지고있는 어려움복권갯수
	public int mission_id_1 = 0;         //미션id1
	public int mission_id_2 = 0;         //미션id2
	public int mission_id_3 = 0;         //미션id3
	public int current_mission_count = 0;	//미션리프레시갯수
	public int limit_mission_count = 0;	//미션리프레시횟수제한
	public int refresh_mission_count = 0;	//추가리프레시횟수제한
	public int limit_refresh_mission_count = 0; //추가리프레시제한
	public int cost_refresh_mission = 20; //추가 리프레시 비용

	public EventLuckyBagState()
	{
	}

	public void Clear()
	{
		event_coin = 0;
		luckybag_easy = 0;
		luckybag_normal = 0;
		luckybag_hard = 0;
		mission_id_1 = 0;
		mission_id_2 = 0;
		mission_id_3 = 0;
		current_mission_count = 0;
		limit_mission_count = 0;
		refresh_mission_count = 0;
		limit_refresh_mission_count = 0;
		cost_refresh_mission = 20;
	}

	/// <summary>
	/// Any other type returns -1, which keeps it apart from a count of zero bags.
	/// </summary>
	public int GetLuckyBagCount(EVENT_LUCKYBAG_TYPE type_)
	{
		if (type_ == EVENT_LUCKYBAG_TYPE.HARD)
			return luckybag_hard;
		else if(type_ == EVENT_LUCKYBAG_TYPE.NORMAL)
		    return luckybag_normal;
		else if (type_ == EVENT_LUCKYBAG_TYPE.EASY)
		    return luckybag_easy;

		return -1;
	}

	/// <summary>
	/// Maps slot indexes 0 to 2 to mission ids. Any other index returns -1.
	/// </summary>
	public int GetMissionId(int idx_)
	{
		if (idx_ == 0) return mission_id_1;
		else if (idx_ == 1) return mission_id_2;
		else if (idx_ == 2) return mission_id_3;

		return -1;
	}

	/// <summary>
	/// Reverse of GetMissionId, checked in slot order, so the lowest slot holding the id wins.
	/// While the state is cleared, id 0 matches slot 0.
	/// </summary>
	public int GetMissionIdx(int missionId_)
	{
		if (missionId_ == mission_id_1) return 0;
		else if (missionId_ == mission_id_2) return 1;
		else if (missionId_ == mission_id_3) return 2;

		return -1;
	}
}
