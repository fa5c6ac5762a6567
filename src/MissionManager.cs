/*
 * Keeps the client's table of mission definitions, loaded from a bundled JSON text asset and keyed
 * by integer mission id, and merges server progress into those shared entries. Network replies,
 * whether raw JSON read token by token or packet lists, are looked up by mission id and set the
 * accomplish, reward, visibility, active and count fields in place. Query methods then scan the
 * same table to build category lists, count progress in id ranges and decide whether a reward
 * badge should show. Login data is buffered first and applied later. Reward replies are merged per
 * reward type and shown in a popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LitJson;
using WWWPacket;

public class MissionManager
{
	/// <summary>
	/// Set by SetLoginUpdateMission and cleared by SetLoginNewIcon, so the login "new" events are
	/// sent once per login.
	/// </summary>
	public static bool	login_updated = true;
	private const int	MISSION_NEWBIE_DAY = 6;
	private const int	MISSION_NEWBIE_WEEK = 1006;

	/// <summary>
	/// Moved to REQUEST by RequestMissionList and back to NONE when ReceiveMissionList parses the
	/// reply.
	/// </summary>
	private static MISSION_DATA_STATE	m_missionDataState = MISSION_DATA_STATE.NONE;
	/// <summary>
	/// Maps each int mission id to its MissionData. Every query and update method reads or changes
	/// these shared objects directly rather than copies.
	/// </summary>
	private static Hashtable			_missionTable = new Hashtable();
	
	// 로그인미션 업데이트 관련
	private static List<MissionData>	loginMissionList = null;

	/// <summary>
	/// Reused by GetAllNextMission and cleared on each call. A caller that keeps the returned list
	/// sees its contents change on the next call.
	/// </summary>
	private static List<MissionData>	nextMissionList = new List<MissionData>();
	/// <summary>
	/// Reused by ProcessReward, which clears it before each parse.
	/// </summary>
	private static List<RewardItemData>	rewardList = new List<RewardItemData>();

	private enum MISSION_DATA_STATE
	{
		NONE = -1,
		REQUEST = 0,
		RESEIVE = 1
	}

	/// <summary>
	/// Returns the live table itself, so changes made by callers affect every method here.
	/// </summary>
	public static Hashtable missionTable()
	{
		return _missionTable;
	}

	public static void LoadMissionData()
	{
		// Cleared first so a reload replaces the table instead of failing on ids that are already
		// present.
		_missionTable.Clear();
		TextAsset tsAsset = AssetBundleLoader.Load<TextAsset>("text/data/missionList.txt");
		Debug.CheckJsonRead(tsAsset, "missionList.txt 테이블이 문제가있습니다!");
		MissionData tmpData = null;

		// Reads the file as a stream of tokens. Each object start creates a new MissionData, each
		// property fills one field, and each object end stores the entry.
		JsonReader jreader = new JsonReader(tsAsset.text);
		while (jreader.Read())
		{
			if ("ObjectStart" == jreader.Token.ToString())
			{
				tmpData = new MissionData();
			}
			else if ("ObjectEnd" == jreader.Token.ToString())
			{
				// Hashtable.Add throws if two objects in the file share an id, so ids in the file
				// must be unique.
				_missionTable.Add(tmpData.id, tmpData);
			}
			else if ("PropertyName" == jreader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(jreader, "id"))
					tmpData.id = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "title"))
					tmpData.title = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "subtitle"))
					tmpData.subTitle = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "description"))
					tmpData.desc = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "mission_type"))
					tmpData.mission_cond_type = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "daily_type"))
					tmpData.daily_type = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "reward_type"))
					tmpData.reward_type = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "reward_qty"))
					tmpData.reward_qty = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "cond1"))
					tmpData.cond1 = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "cond2"))
					tmpData.cond2 = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "cumulative"))
					tmpData.cumulative = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "mission_img"))
					tmpData.spr = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "reward_img"))
					tmpData.reward_img = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "point"))
					tmpData.point = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "guide_link"))
					tmpData.guide_link = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "quick_link"))
					tmpData.quick_link = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "reward_value"))
					tmpData.reward_value = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "notice"))
					tmpData.notice = JsonUtil.GetValueBoolean(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "tip"))
					tmpData.tip = JsonUtil.GetValue(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "order"))
					tmpData.order = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "category"))
					tmpData.staticCategory = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "required_mission_id"))
					tmpData.required_mission_id = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "required_dungeon"))
					tmpData.required_dungeon_id = JsonUtil.GetValueInt(jreader);
				else if (JsonUtil.IsPropertyName(jreader, "reward_subData"))
					tmpData.reward_subData = JsonUtil.GetValue(jreader);
			}
		}
		// Property names not listed above are skipped, and their values are passed over by the
		// next Read.
		jreader.Close();
	}

	/// <summary>
	/// Array form of GetMissionDataList with the same filtering rules.
	/// </summary>
	public static MissionData[] GetMissionDataListArray(int category, bool includeInvisible = false, bool dailyClearInclude = false)
	{
		List<MissionData> list = GetMissionDataList(category, includeInvisible, dailyClearInclude);
		return list.ToArray();
	}

	/// <summary>
	/// Returns the missions of one category. A mission counts as visible when includeInvisible is
	/// true or its own visible flag is set. Some categories also pull in related ones.
	/// </summary>
	public static List<MissionData> GetMissionDataList(int category, bool includeInvisible = false, bool dailyClearInclude = false)
	{
		bool visible = false;

		List<MissionData> list = new List<MissionData>();
		IDictionaryEnumerator iterator = _missionTable.GetEnumerator();
		while (iterator.MoveNext())
		{
			MissionData data = (MissionData)iterator.Value;
			visible = includeInvisible || data.visible;
			if (visible && data.category == category)
				list.Add(data);
			// A NORMAL list also takes visible LINE_AREA, LINE_AREA_STORY and LINE_AREA_HARD_STORY
			// missions. DAILY_CLEAR missions are added only when dailyClearInclude is set, and
			// then whether visible or not.
			if (category == (int)MissionType.NORMAL)
			{
				if (visible && (data.category == (int)MissionType.LINE_AREA
					|| data.category == (int)MissionType.LINE_AREA_STORY
					|| data.category == (int)MissionType.LINE_AREA_HARD_STORY))
				{
					list.Add(data);
				}
				if (dailyClearInclude && data.category == (int)MissionType.DAILY_CLEAR)
					list.Add(data);
			}
			else if (category == (int)MissionType.SPECIAL)
			{
				if (visible && data.category == (int)MissionType.SPECIAL_REPEAT)
					list.Add(data);
			}
			else if (category == (int)MissionType.EXCEPTION_MISSION && !visible && data.category == category)
			{
				list.Add(data);
			}
		}

		return list;
	}

	/// <summary>
	/// Returns null for an id that is not in the table, so callers must check for null.
	/// </summary>
	public static MissionData GetMissionData(int id)
	{
		if(_missionTable.ContainsKey(id)== false )
			return null;
		return (MissionData)_missionTable[id];
	}

	/// <summary>
	/// Finds a mission by category and cond1. If several match, the one returned depends on
	/// Hashtable enumeration order, which is not defined.
	/// </summary>
	public static MissionData GetMissionData(int stageIndex, MissionType category)
	{
		IDictionaryEnumerator iterator = _missionTable.GetEnumerator();
		while (iterator.MoveNext())
		{
			MissionData data = (MissionData)iterator.Value;
			if ((int)category == data.category && data.cond1 == stageIndex)
				return data;
		}
		return null;
	}

	/// <summary>
	/// Gathers the current active mission of the first four quests, and only quests that exist and
	/// are open. A quest with no active mission adds nothing, so the list can hold fewer than four
	/// entries.
	/// </summary>
	public static List<MissionData> GetAllNextMission()
	{
		nextMissionList.Clear();
		List<QuestData> questList = QuestListManager.instance.GetQuestList();

		for (int i = 0; i < questList.Count; i++)
		{
			if (i >= 4)
				break;

			QuestData quest = questList[i];
			if (quest != null && quest.IsOpen == true)
			{
				MissionData mission = quest.GetNowActiveMission();
				if (mission != null)
					nextMissionList.Add(mission);
			}
		}

		return nextMissionList;
	}

	/// <summary>
	/// Uses only the first quest in the quest list. Returns null when the list is empty or that
	/// quest has no active mission.
	/// </summary>
	public static MissionData GetPranNextMission()
	{
		List<QuestData> questList = QuestListManager.instance.GetQuestList();
		if (questList.Count > 0)
		{
			QuestData pranQuest = questList[0];
			if (pranQuest != null)
				return pranQuest.GetNowActiveMission();
			else
				Debug.LogError("pranQuest has null.");
		}
		return null;
	}

	/// <summary>
	/// True when any visible mission in the listed categories is accomplished but not yet rewarded.
	/// Failing that, it checks the login reward state and then category 6 through IsRewardExist.
	/// </summary>
	public static bool IsRewardExistNormalMission()
	{
		foreach (MissionData data in _missionTable.Values)
		{
			if (data.visible == false)
				continue;

			if (data.reward_yn == false &&
				data.accomplish_yn == true)
			{
				if (data.category == (int)MissionType.NORMAL ||
					data.category == (int)MissionType.SPECIAL ||
					data.category == (int)MissionType.EVENT ||
					data.category == (int)MissionType.LINE_AREA ||
					data.category == (int)MissionType.SPECIAL_REPEAT ||
					data.category == (int)MissionType.LINE_AREA_STORY ||
					data.category == (int)MissionType.DAILY_CLEAR ||
					data.category == (int)MissionType.JITSU)
					return true;
			}
		}

		if (CommonUtil.isLoginMissionReward() == true)
			return true;

		if (IsRewardExist(6) == true)
			return true;

		return false;
	}

	/// <summary>
	/// Passing -1, which is also the default, logs an error and returns false, so callers must
	/// always give a category.
	/// </summary>
	public static bool IsRewardExist(int category = -1)
	{
		if (category == -1)
		{
			Debug.LogError("Mission Category Error");
			return false;
		}

		foreach (MissionData data in _missionTable.Values)
		{
			if (data.visible == false)
				continue;

			// Only visible missions that are accomplished and unrewarded count. An exact category
			// match returns at once, and the branches below widen some categories.
			if (data.reward_yn == false &&
				data.accomplish_yn == true)
			{
				if (data.category == category)
					return true;
				else if (category == (int)MissionType.NORMAL)
				{
					// 일반미션 미완료 체크
					if (data.category == (int)MissionType.LINE_AREA)
						return true;

					if (data.category == (int)MissionType.LINE_AREA_STORY)
						return true;
				}
				else if (category == (int)MissionType.SPECIAL)
				{
					// 스페셜 반복미션 미완료 체크
					if (data.category == (int)MissionType.SPECIAL_REPEAT)
						return true;
				}
				else if (category == (int)MissionType.NOMAD_TOWER_DESPAIR)
				{
					// 노마드 던전 미션 미완료 체크
					if (data.category == (int)MissionType.NOMAD_TOWER_DESPAIR)
						return true;
				}
				else if (category == (int)MissionType.NOMAD_TOWER_WORLD)
				{
					// 노마드 던전 미션 미완료 체크
					if (data.category == (int)MissionType.NOMAD_TOWER_WORLD)
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Among PONG missions, ids of 25000 and above belong to this check. Ids below 25000 belong to
	/// IsRewardExistDungeonWorldConquer, so the two checks split the category without overlap.
	/// </summary>
	public static bool IsRewardExistDungeonDespairConquer()
	{
		foreach (MissionData data in _missionTable.Values)
		{
			if (data.id >= 25000 && data.visible && data.reward_yn == false &&
				data.accomplish_yn == true && data.category == (int)MissionType.PONG)
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsRewardExistDungeonWorldConquer()
	{
		foreach (MissionData data in _missionTable.Values)
		{
			if (data.id < 25000 && data.visible && data.reward_yn == false &&
				data.accomplish_yn == true && data.category == (int)MissionType.PONG)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Marks the request as pending and sends the session id. The reply goes to successMethod or
	/// failMethod on the receiver, which should pass the text on to ReceiveMissionList.
	/// </summary>
	public static void RequestMissionList(GameObject receiver, string successMethod, string failMethod = "")
	{
		m_missionDataState = MISSION_DATA_STATE.REQUEST;
		string url = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(url, receiver, successMethod, failMethod, true, false, true);
	}

	/// <summary>
	/// 일부 미션을 초기화 하는 용도로 쓰이며, 요청방법은 클라이언트 미션 탭진입시에 요청하여 초기화한다.
	/// </summary>
	/// <param name="type">MissionType.</param>
	public static void InitMissionByType(MissionType type)
	{
		// Lists with includeInvisible false, so only missions that are currently visible are
		// reset, except for EXCEPTION_MISSION, which GetMissionDataList returns whether visible or
		// not. Because visible is set to false here, calling this again before new server data
		// arrives resets nothing further in other categories.
		List<MissionData> missions = GetMissionDataList((int)type, false, false);
		for (int i = 0; i < missions.Count; i++)
		{
			missions[i].accomplish_yn = false;
			missions[i].reward_yn = false;
			missions[i].updated = false;
			missions[i].visible = false;
			missions[i].acc_cnt = 0;
			missions[i].start_dt = 0;
			missions[i].end_dt = 0;
		}
	}

	/// <summary>
	/// Parses the full mission-list reply. The list is merged with update and checkAlarm both
	/// false, so loading it at login fires no completion events or alarms. The server times are
	/// stored on the player data.
	/// </summary>
	public static void ReceiveMissionList(string text)
	{
		m_missionDataState = MISSION_DATA_STATE.NONE;
		JsonReader jreader = new JsonReader(text);
		while (jreader.Read())
		{
			if (JsonUtil.IsPropertyName(jreader, "missionlist"))
			{
				UpdateMissionList(jreader, false, false);
				
				// Sends the login "new" events only if login_updated is still set.
				SetLoginNewIcon();
			}
			else if (JsonUtil.IsPropertyName(jreader, "now"))
			{
				FriendManager.instance.myData.now = JsonUtil.GetValueLong(jreader);
			}
			else if (JsonUtil.IsPropertyName(jreader, "next0am"))
			{
				FriendManager.instance.myData.next0am = JsonUtil.GetValueLong(jreader);
			}
		}
		jreader.Close();
	}

	/// <summary>
	/// Applies only to PONG missions that are not already accomplished. An object with no
	/// accomplish_yn still makes the mission active and refreshes its visibility, but leaves
	/// accomplish unchanged.
	/// </summary>
	public static void UpdatePongMissionList(string text)
	{
		JsonReader jreader = new JsonReader(text);
		while (jreader.Read())
		{
			if (JsonUtil.IsPropertyName(jreader, "missionlist"))
			{
				int id = 0;
				// -1 means accomplish_yn was missing from the current object. ObjectStart resets
				// it, but not id.
				int accomplish = -1;

				while (jreader.Read())
				{
					if (JsonUtil.IsValueNull(jreader))
						break;
					
					if ("ArrayEnd" == jreader.Token.ToString())
					{
						break;
					}
					else if ("ObjectEnd" == jreader.Token.ToString())
					{
						MissionData data = GetMissionData(id);
						if (data != null && data.category == (int)MissionType.PONG && !data.accomplish_yn )
						{
							data.visible = IsVisibleMission(id);
							if (accomplish != -1)
							{
								// Reached only for missions not yet accomplished, so each
								// completion is reported once here. A later reply with false
								// changes nothing because of the check above.
								data.accomplish_yn = (accomplish == 1) ? true : false ;
								if ( data.accomplish_yn == true )
								{
									data.updated = true;
									CyraVan.MissionComplete(data.id);
								}
							}
							data.active = true;
						}
					}
					else if ("ObjectStart" == jreader.Token.ToString())
					{
						accomplish = -1;
					}
					else if ("PropertyName" == jreader.Token.ToString())
					{
						if (JsonUtil.IsPropertyName(jreader, "accomplish_yn"))
							accomplish = JsonUtil.GetValueBoolean(jreader) ? 1 : 0;
						else if (JsonUtil.IsPropertyName(jreader, "mission_id"))
							id = JsonUtil.GetValueInt(jreader);
					}
				}
			}
		}
		jreader.Close();
	}

	/// <summary>
	/// Does not touch the table. It builds a list of mission records from the reader's current
	/// array, ending at ArrayEnd or a null value, and SetLoginUpdateMission applies them later.
	/// Each call replaces the earlier buffered list.
	/// </summary>
	public static void LoginUpdateMissionList(JsonReader reader)
	{
		int id = 0;
		int accomplish = -1;
		int reward = -1;
		int accCnt = -1;
		long start_dt = 0;
		long end_dt = 0;

		loginMissionList = new List<MissionData>();
		while (reader.Read())
		{
			if (JsonUtil.IsValueNull(reader))
				break;
			
			if ("ArrayEnd" == reader.Token.ToString())
			{
				break;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				MissionData data = new MissionData();
				data.id = id;
				data.acc_cnt = accCnt;
				// Fields missing from an object become false, or -1 for acc_cnt, because of the
				// resets at ObjectStart.
				data.accomplish_yn = (accomplish == 1) ? true : false;
				data.reward_yn = (reward == 1) ? true : false;
				data.start_dt = start_dt;
				data.end_dt = end_dt;
				loginMissionList.Add(data);
			}
			else if ("ObjectStart" == reader.Token.ToString())
			{
				accomplish = -1;
				reward = -1;
				accCnt = -1;
				start_dt = 0;
				end_dt = 0;
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "accomplish_yn"))
					accomplish = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "reward_yn"))
					reward = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "acc_cnt"))
					accCnt = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "mission_id"))
					id = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "start_dt"))
					start_dt = JsonUtil.GetValueLong(reader);
				else if (JsonUtil.IsPropertyName(reader, "end_dt"))
					end_dt = JsonUtil.GetValueLong(reader);
			}
		}
	}

	/// <summary>
	/// Sets login_updated even when no list is buffered, so the next SetLoginNewIcon still sends
	/// its events.
	/// </summary>
	public static void SetLoginUpdateMission()
	{
		login_updated = true;		// 로그인시 미션 업데이트 체크 변수
		if (loginMissionList == null)
			return;

		for (int i = 0, maxCount = loginMissionList.Count; i < maxCount; i++)
		{
			MissionData data = GetMissionData(loginMissionList[i].id);
			if (data != null)
			{
				data.visible = IsVisibleMission(loginMissionList[i].id);
				if (loginMissionList[i].accomplish_yn)
				{
					data.accomplish_yn = loginMissionList[i].accomplish_yn;
					data.updated = true;
					CyraVan.MissionComplete(data.id);
				}
				data.active = true;
				// Unlike accomplish_yn, reward_yn and acc_cnt are copied as they are. A record
				// without them writes false and -1.
				data.reward_yn = loginMissionList[i].reward_yn;
				data.acc_cnt = loginMissionList[i].acc_cnt;
			}
		}

		// Emptied after use, so a second call applies nothing until LoginUpdateMissionList runs
		// again.
		loginMissionList.Clear();
	}

	/// <summary>
	/// Hides a mission only when it is the start mission of the quest that owns it. Missions with
	/// no quest are always visible.
	/// </summary>
	public static bool IsVisibleMission(int id)
	{
		QuestData quest = QuestListManager.instance.GetQuestDataWithMissionID(id);
		if(quest != null)
		{
			if(quest.IsStartMission(id) == true)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Merges a JSON array of progress records into the table. The -1 values mean a field was
	/// missing, and a missing field leaves the stored value as it was. start_dt and end_dt,
	/// however, are always written, as 0 when missing.
	/// </summary>
	public static void UpdateMissionList(JsonReader reader, bool update = true, bool checkAlarm = true)
	{
		int id = 0;
		int accomplish = -1;
		int reward = -1;
		int accCnt = -1;
		long start_dt = 0;
		long end_dt = 0;

		while (reader.Read())
		{
			if (JsonUtil.IsValueNull(reader))
				break;
			
			if ("ArrayEnd" == reader.Token.ToString())
			{
				break;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				MissionData data = GetMissionData(id);
				if (data != null)
				{
					data.visible = IsVisibleMission(id);
					data.start_dt = start_dt;
					data.end_dt = end_dt;
					if (accomplish != -1)
					{
						data.accomplish_yn = (accomplish == 1) ? true : false;
						data.active = true;
						// With update false, for example at the full load in ReceiveMissionList,
						// accomplished missions are set without the updated flag or the completion
						// report.
						if (update == true && data.accomplish_yn == true)
						{
							data.updated = true;
							CyraVan.MissionComplete(data.id);
						}
					}
					if (reward != -1)
						data.reward_yn = (reward == 1) ? true : false;
					if (accCnt != -1)
						data.acc_cnt = accCnt;
				}
			}
			else if ("ObjectStart" == reader.Token.ToString())
			{
				accomplish = -1;
				reward = -1;
				accCnt = -1;
				start_dt = 0;
				end_dt = 0;
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "accomplish_yn"))
					accomplish = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "reward_yn"))
					reward = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "acc_cnt"))
					accCnt = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "mission_id"))
					id = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "start_dt"))
					start_dt = JsonUtil.GetValueLong(reader);
				else if (JsonUtil.IsPropertyName(reader, "end_dt"))
					end_dt = JsonUtil.GetValueLong(reader);
			}
		}

		if (checkAlarm == true)
			CheckAlarm();
	}

	/// <summary>
	/// The packet form differs from the JSON form: only true flags are copied, so a false
	/// accomplish_yn or reward_yn never clears a stored true, and the mission becomes active only
	/// on completion.
	/// </summary>
	public static void UpdateMissionList(List<RaidPacket.Mission> list, bool update = true, bool checkAlarm = true)
	{
		for (int i = 0; i < list.Count; i++)
		{
			MissionData data = GetMissionData(list[i].mission_id);
			if (data != null)
			{
				data.visible = IsVisibleMission(list[i].mission_id);
				if (list[i].accomplish_yn)
				{
					data.accomplish_yn = list[i].accomplish_yn;
					data.active = true;
					if (update == true && data.accomplish_yn == true)
					{
						data.updated = true;
						CyraVan.MissionComplete(data.id);
					}
				}
				if (list[i].reward_yn)
					data.reward_yn = list[i].reward_yn;
				if (list[i].acc_cnt != -1)
					data.acc_cnt = list[i].acc_cnt;
			}
		}

		if (checkAlarm == true)
			CheckAlarm();
	}

	/// <summary>
	/// Same rules as the RaidPacket overload, applied to WWWPacket.Mission entries.
	/// </summary>
	public static void UpdateMissionList(List<WWWPacket.Mission> list, bool update = true, bool checkAlarm = true)
	{
		for (int i = 0; i < list.Count; i++)
		{
			
			MissionData data = GetMissionData(list[i].mission_id);
			
			if (data != null)
			{
				data.visible = IsVisibleMission(list[i].mission_id);
				if (list[i].accomplish_yn)
				{
					data.accomplish_yn = list[i].accomplish_yn;
					data.active = true;
					if (update == true && data.accomplish_yn == true)
					{
						data.updated = true;
						CyraVan.MissionComplete(data.id);
					}
				}
				if (list[i].reward_yn)
					data.reward_yn = list[i].reward_yn;
				if (list[i].acc_cnt != -1)
					data.acc_cnt = list[i].acc_cnt;
			}
		}

		if (checkAlarm == true)
			CheckAlarm();
	}

	/// <summary>
	/// Like the JSON UpdateMissionList, except that active is always set, dates are kept when the
	/// reply sends 0, and each entry also goes through ExceptionMissionHandling.
	/// </summary>
	public static void UpdateStageMissionList(JsonReader reader, bool update = true, bool checkAlarm = true)
	{
		int id = 0;
		int accomplish = -1;
		int reward = -1;
		int accCnt = -1;
		long start_dt = 0;
		long end_dt = 0;

		while (reader.Read())
		{
			if (JsonUtil.IsValueNull(reader))
				break;
			
			if ("ArrayEnd" == reader.Token.ToString())
			{
				break;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				MissionData data = GetMissionData(id);
				if (data != null)
				{
					data.visible = IsVisibleMission(id);
					data.active = true;
					if (accomplish != -1)
					{
						data.accomplish_yn = (accomplish == 1) ? true : false;
						if (update == true && data.accomplish_yn == true)
						{
							data.updated = true;
							CyraVan.MissionComplete(data.id);
						}
					}
					if (reward != -1)
						data.reward_yn = (reward == 1) ? true : false;
					if (accCnt != -1)
						data.acc_cnt = accCnt;
					if (start_dt != 0)
						data.start_dt = start_dt;
					if (end_dt != 0)
						data.end_dt = end_dt;
					
					ExceptionMissionHandling(data, id);
				}
			}
			else if ("ObjectStart" == reader.Token.ToString())
			{
				accomplish = -1;
				reward = -1;
				accCnt = -1;
				start_dt = 0;
				end_dt = 0;
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "accomplish_yn"))
					accomplish = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "reward_yn"))
					reward = JsonUtil.GetValueBoolean(reader) ? 1 : 0;
				else if (JsonUtil.IsPropertyName(reader, "acc_cnt"))
					accCnt = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "mission_id"))
					id = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "start_dt"))
					start_dt = JsonUtil.GetValueLong(reader);
				else if (JsonUtil.IsPropertyName(reader, "end_dt"))
					end_dt = JsonUtil.GetValueLong(reader);
			}
		}

		if (checkAlarm == true)
			CheckAlarm();
	}
	/// <summary>
	/// Scans every mission once. Alarm ids are shown together in one MissionAlarmUI, shortcut ids
	/// are appended to the shared shortcut list, and any mission matching one of the three checks
	/// has its updated flag cleared.
	/// </summary>
	public static void CheckAlarm()
	{

		List<int> list = new List<int>();
		List<int> shortList = new List<int>();

		IDictionaryEnumerator iterator = _missionTable.GetEnumerator();
		while (iterator.MoveNext())
		{
			MissionData data = (MissionData)iterator.Value;
			if (data != null)
			{
				if (data.IsAlarmMission() || data.IsShortCutMission() || data.IsMainMission())
				{
					if (data.IsAlarmMission())
						list.Add(data.id);
					if (data.IsShortCutMission())
						shortList.Add(data.id);
					if (data.IsMainMission() == true)
					{
						// If several missions are main missions, the last one enumerated wins, and
						// Hashtable order is not defined.
						SharedData.mainQuestMissionId = data.id;
					}
					data.updated = false;
				}
			}
			else
			{
				Debug.LogError("data has null.");
			}
		}

		// 획득 미션 알림
		if (list.Count > 0)
			MissionAlarmUI.Show(list);
		
		// 쇼트컷 추가
		if(shortList.Count > 0)
			SharedData.missionShortcut_.AddRange(shortList);
			
	}

	/// <summary>
	/// 로그인시 New 아이콘 노출
	/// </summary>
	public static void SetLoginNewIcon()
	{
		if (login_updated)
		{
			// 미션이벤트 리스트 갱신
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_NEW_UPDATE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
			login_updated = false;
		}
	}

	/// <summary>
	/// True if any visible EVENT mission is in the table, whatever its progress.
	/// </summary>
	public static bool IsEventMissionExist()
	{
		foreach (MissionData data in _missionTable.Values)
		{
			if (data.visible == false)
				continue;

			if (data.category == (int)MissionType.EVENT)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns the title of one visible PONG mission flagged as updated and clears its flag.
	/// Repeated calls return each such mission once, then null.
	/// </summary>
	public static string GetAccomplishedPongEventMission()
	{
		foreach (MissionData data in _missionTable.Values)
		{
			if (data.visible == false)
				continue;

			if (data.category == (int)MissionType.PONG && data.updated == true)
			{
				data.updated = false;
				return data.title;
			}
		}

		return null;
	}

	/// <summary>
	/// For an UNLOCK_CONTENTS mission whose cond1 stage is not yet cleared, the desc field is read
	/// as the unlock id and queued for a popup. desc must therefore be integer text, or int.Parse
	/// throws.
	/// </summary>
	public static void ExceptionMissionHandling(MissionData data, int id)
	{
		if (data.category == (int)MissionType.UNLOCK_CONTENTS
				 && CommonUtil.IsClearedStage(Convert.ToInt32(data.cond1))== false ) // 해금콘텐츠 미션문제
		{
			SetUnlockContents(int.Parse(data.desc));
		}
	}

	/// <summary>
	/// 값 테이블 기준으로 해당하는 가이드 문구를 리턴해 준다.
	/// </summary>
	/// <returns>The guide button text.</returns>
	/// <param name="guideType">Guide link type.</param>
	public static string GetGuideButtonText(GuideLinkType guideType)
	{
		// Used when the type matches no case below.
		string guideText = Localization.Localize("MISSIONGUIDE0");
		switch (guideType)
		{
		case GuideLinkType.CHARACTER_ENCHANT:
		case GuideLinkType.CHARACTER_MIX:
		case GuideLinkType.EQUIPMENT_EQUIP:
		case GuideLinkType.EQUIPMENT_ENCHANT:
		case GuideLinkType.EQUIPMENT_DECOMPOSE:
		case GuideLinkType.SKILL_CHANAGE:
		case GuideLinkType.SOULSTONE:
		case GuideLinkType.BREAKLIMIT:		// 캐릭터 기본가이드 뚫기
		case GuideLinkType.BEYOND:		// 캐릭터 각성 가이드
		case GuideLinkType.EQUIPMENT_BEYOND:	// 장비 강화 가이드
		case GuideLinkType.FUSION:	// 용석 융합
		case GuideLinkType.SUMMONS:
			// Each character or equipment type uses its own key, built from its enum value.
			guideText = Localization.Localize(string.Format("MISSIONGUIDE{0}", (int)guideType));
			break;
		case GuideLinkType.PVP_READY:
		case GuideLinkType.PVP_PLAY:
		case GuideLinkType.PVP_LEAGUE:
		case GuideLinkType.PVP_REWARD:
			guideText = Localization.Localize("MISSIONGUIDE201");
			break;
		}
		return guideText;
	}

	/// <summary>
	/// 값 테이블의 가이드 유형별로 분할하여 하는 함수.
	/// </summary>
	public static void ViewGuidePopupWithType(GuideLinkType guideType)
	{
		switch (guideType)
		{
		case GuideLinkType.CHARACTER_ENCHANT:
		case GuideLinkType.CHARACTER_MIX:
		case GuideLinkType.EQUIPMENT_EQUIP:
		case GuideLinkType.EQUIPMENT_ENCHANT:
		case GuideLinkType.EQUIPMENT_DECOMPOSE:
		case GuideLinkType.SKILL_CHANAGE:
		case GuideLinkType.SOULSTONE:
		case GuideLinkType.BREAKLIMIT:		// 캐릭터 기본가이드 뚫기
		case GuideLinkType.BEYOND:		// 캐릭터 각성 가이드
		case GuideLinkType.EQUIPMENT_BEYOND:	// 장비 강화 가이드
		case GuideLinkType.FUSION:	// 용석 융합
		case GuideLinkType.SUMMONS:
		// These two types open a character guide popup but have no case in GetGuideButtonText, so
		// their button shows the default text.
		case GuideLinkType.BEYOND_CHARACTER_ENCHANT:
		case GuideLinkType.EVOLVE_CHARACTER:
			GuideCharacter.Show((int)guideType);
			break;
		case GuideLinkType.PVP_READY:
		case GuideLinkType.PVP_PLAY:
		case GuideLinkType.PVP_LEAGUE:
		case GuideLinkType.PVP_REWARD:
			// Passes the PvP enum value minus 200 as the page index.
			GuideBattle.Show(GuideBattle.Category.BattleTeam, (int)guideType - 200);
			break;
		}
	}

	public static void ViewQuickChanageLevel(QUICK_LINK_TYPE quickType, int option = 0)
	{
		CommonUtil.QuickLink(quickType, option);
	}	
	public static void SetUnlockContents(int id)
	{
		SharedData.unlockPopupList.Enqueue((UNLOCK_CONTENTS)id);
	}

	/// <summary>
	/// False both for unknown ids and for missions not yet accomplished.
	/// </summary>
	public static bool IsMissionClear(int id)
	{
		MissionData data = GetMissionData(id);
		if (data != null)
		{
			if (data.accomplish_yn)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Counts accomplished missions whose ids fall in the inclusive range. For example, minID 100
	/// and maxID 102 check ids 100, 101 and 102.
	/// </summary>
	public static int GetMissionProgressCount(int minID, int maxID)
	{
		int count = 0;

		IDictionaryEnumerator iterator = _missionTable.GetEnumerator();
		while (iterator.MoveNext())
		{
			int id = (int)iterator.Key;
			MissionData data = (MissionData)iterator.Value;
			if (minID <= id && id <= maxID)
			{
				if (data.accomplish_yn)
					count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Counts every loaded mission id in the inclusive range, accomplished or not. It is the
	/// denominator for GetMissionProgressCount.
	/// </summary>
	public static int GetMissionTotalCount(int minID, int maxID)
	{
		int count = 0;

		IDictionaryEnumerator iterator = _missionTable.GetEnumerator();
		while (iterator.MoveNext())
		{
			int id = (int)iterator.Key;
			MissionData data = (MissionData)iterator.Value;
			if (minID <= id && id <= maxID)
				count++;
		}

		return count;
	}

	/// <summary>
	/// The reply should be passed to ProcessReward. It is sent with the session id and the mission
	/// id.
	/// </summary>
	public static void SendGetReward(int mission_id, GameObject _eventReceiver, string successMethodName, string failMethodName = "")
	{
		string url = "getmissionreward?sid=" + FriendManager.instance.myData.sid;
		url += "&id=" + mission_id;
		
		WWWUtil.instance.Get(url, _eventReceiver, successMethodName, failMethodName, false, false, true);
	}

	/// <summary>
	/// Parses a reward reply. It updates the player's coin and cash, marks each listed mission as
	/// rewarded, merges reward entries by type, and then notifies the UI.
	/// </summary>
	public static void ProcessReward(string text, GameObject _eventReceiver, string processRewardMethodName = "", string okMethodName = "")
	{
		int RwdType = 0;
		int RwdQty = 0;
		int RwdValue = 0;
		bool messag_box = false;
		MissionData data = null;

		rewardList.Clear();
		JsonReader jreader = new JsonReader(text);
		
		while (jreader.Read())
		{
			// The coin and cash values are totals from the server and replace the stored ones.
			if (JsonUtil.IsPropertyName(jreader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(jreader);
			else if (JsonUtil.IsPropertyName(jreader, "cash"))
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(jreader);
			else if (JsonUtil.IsPropertyName(jreader, "reward_list"))
			{
				while (jreader.Read())
				{
					if ("ArrayEnd" == jreader.Token.ToString())
					{
						break;
					}
					else if ("ObjectEnd" == jreader.Token.ToString())
					{
						bool exist = false;
						foreach (RewardItemData iData in rewardList)
						{
							// Entries with the same msg_type are summed. For example, type 3 with
							// qty 10 and then type 3 with qty 5 give one entry of 15, which keeps
							// the first entry's value and message_box.
							if (iData.Key == RwdType)
							{
								exist = true;
								iData.Value += RwdQty;
								break;
							}
						}

						if (!exist)
						{
							RewardItemData rID = new RewardItemData();
							rID.Key = RwdType;
							rID.Value = RwdQty;
							rID.Id = RwdValue;
							rID.message_box = messag_box;
							rewardList.Add(rID);
							// The new-icon update runs only for the first entry of each reward
							// type.
							CommonUtil.UpdateNewIconByReward((REWARD_TYPE)RwdType);
						}
					}
					else if ("PropertyName" == jreader.Token.ToString())
					{
						if (JsonUtil.IsPropertyName(jreader, "id"))
						{
							int missionId = JsonUtil.GetValueInt(jreader);
							// data ends up as the last mission id in the reply, and that mission
							// is the one reported to CyraVan below.
							data = GetMissionData(missionId);
							if (data != null)
								data.reward_yn = true;
						}
						else if (JsonUtil.IsPropertyName(jreader, "msg_type"))
							RwdType = JsonUtil.GetValueInt(jreader);
						else if (JsonUtil.IsPropertyName(jreader, "qty"))
							RwdQty = JsonUtil.GetValueInt(jreader);
						else if (JsonUtil.IsPropertyName(jreader, "value"))
							RwdValue = JsonUtil.GetValueInt(jreader);
						else if (JsonUtil.IsPropertyName(jreader, "message_box"))
							messag_box = JsonUtil.GetValueBoolean(jreader);
					}
				}
			}
		}
		jreader.Close();

		// Sent before the receiver callback, so UI that listens for these events is refreshed
		// before processRewardMethodName runs.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));

		_eventReceiver.SendMessage(processRewardMethodName, SendMessageOptions.DontRequireReceiver);
		// Only the first merged reward entry is shown in the popup and reported.
		FullPopupUI.instance.ShowRewardPopup((REWARD_TYPE)rewardList[0].Key, rewardList[0].Value, rewardList[0].Id, _eventReceiver, okMethodName, rewardList[0].message_box);
		
		if (data != null)
			CyraVan.MissionReward(data.id, (REWARD_TYPE)rewardList[0].Key, rewardList[0].Id, rewardList[0].Value);

		AudioManager.PlaySFX("mission_reward");
	}

	/// <summary>
	/// Each row of SHOP_GROW_PACKAGE pairs a package sn in column 0 with a quest id in column 1.
	/// The first row that matches is used.
	/// </summary>
	public static QuestData GetGrowPackageQuestData(int sn)
	{
		for (int i = 0; i < CommonConst.SHOP_GROW_PACKAGE.GetLength(0); i++)
		{
			if (CommonConst.SHOP_GROW_PACKAGE[i, 0] == sn)
			{
				int questId = CommonConst.SHOP_GROW_PACKAGE[i, 1];
				return QuestListManager.instance.GetQuestDataWithID(questId);
			}
		}
		return null;
	}

	/// <summary>
	/// The package's start mission is its quest's mission_min_id. Null if no row matches the sn or
	/// that id is not in the table.
	/// </summary>
	public static MissionData GetGrowPackageStartMission(int sn)
	{
		QuestData quest = GetGrowPackageQuestData(sn);
		if (quest != null)
			return GetMissionData(quest.mission_min_id);
		return null;
	}

	public static bool CheckGrowPackageStartMission(int sn)
	{
		MissionData mission = GetGrowPackageStartMission(sn);
		if (mission != null && mission.accomplish_yn)
			return true;
		return false;
	}

	public static List<MissionData> GetGrowPackageMission(int sn)
	{
		QuestData quest = GetGrowPackageQuestData(sn);
		if (quest != null)
			return quest.GetMissionList();
		return null;
	}

	/// <summary>
	/// True if any mission of the package's quest is accomplished but not yet rewarded. False when
	/// no quest matches.
	/// </summary>
	public static bool CheckGrowPackageMissionReward(int sn)
	{
		List<MissionData> list = GetGrowPackageMission(sn);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].accomplish_yn && !list[i].reward_yn)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only when every mission is both accomplished and rewarded. It also returns true when no
	/// quest matches the sn, since there is no list to check.
	/// </summary>
	public static bool CheckGrowPackageMissionAllClear(int sn)
	{
		List<MissionData> list = GetGrowPackageMission(sn);
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].accomplish_yn || !list[i].reward_yn)
					return false;
			}
		}
		return true;
	}
}
