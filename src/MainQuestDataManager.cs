/*
 * Loads main-quest chapter and mission definitions from one JSON asset into a dictionary keyed by
 * chapter id, and loads the dialog script for a mission when it is asked for. The singleton
 * creates and loads itself on first access and registers with DataManagerHelper; Destructor drops
 * it so the next access loads again. Chapters are linked through previous and next ids built
 * during loading, and missions are attached to their chapter in file order. The query methods
 * combine this static structure with live mission state from MissionManager and the player's
 * progress from FriendManager to find the next playable mission and the overall clear count.
 * Dialog files become groups of actions, each a MainQuestDialogData holding string properties read
 * through typed getters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// One dialog action: its kind plus the flat key/value strings of its JSON object, which are
/// converted only when a getter reads them.
/// </summary>
public class MainQuestDialogData
{
	public enum DATA_TYPE
	{
		NONE = -1,
		BACKGROUND,
		CHARACTER,
		DIALOG,
		AUTO_NEXT,
		EFFECT,
		BGM,
		SFX,
		SCREEN_SHAKE,
		SCREEN_FADE,
		MAX,
	}
	
	/// <summary>
	/// Stays NONE only when the parameterless constructor is used.
	/// </summary>
	protected DATA_TYPE m_dataType								= DATA_TYPE.NONE;
	protected Dictionary<string, string> m_datas	= new Dictionary<string, string>();
	
	public MainQuestDialogData()
	{
	}
	
	public MainQuestDialogData(DATA_TYPE type_, JsonReader reader_)
	{
		m_dataType = type_;
		
		// Consumes tokens from the shared reader up to this action object's end, so the caller
		// goes on reading right after it.
		Parse(reader_);
	}
	
	public DATA_TYPE dataType
	{
		get { return m_dataType; }
	}
	
	public bool IsContainsKey(string key_)
	{
		return m_datas.ContainsKey(key_);
	}

	public string GetValue(string key_)
	{
		if (m_datas.ContainsKey(key_))
		{
			return m_datas[key_];
		}

		// A missing key yields an empty string here and zero from the numeric getters; a present
		// but malformed value makes the Parse call throw.
		return string.Empty;
	}

	public int GetValueInt(string key_)
	{
		if (m_datas.ContainsKey(key_))
		{
			// Integers parse with the current culture, while floats use the invariant culture so
			// "1.5" reads the same on any device locale.
			return int.Parse(m_datas[key_]);
		}
		
		return 0;
	}
	
	public long GetValueLong(string key_)
	{
		if (m_datas.ContainsKey(key_))
		{
			return long.Parse(m_datas[key_]);
		}
		
		return 0;
	}
	
	public float GetValueFloat(string key_)
	{
		if (m_datas.ContainsKey(key_))
		{
			return float.Parse(m_datas[key_], CultureInfo.InvariantCulture);
		}
		
		return 0f;
	}

	public UnityEngine.Vector3 GetValueVector3(string key_)
	{
		UnityEngine.Vector3 ret = UnityEngine.Vector3.zero;
		
		if (m_datas.ContainsKey(key_))
		{
			// A value of "1.5,2,0" gives (1.5, 2, 0), and "3" gives (3, 0, 0); missing components
			// stay zero and components past the third are ignored.
			string[] datas = m_datas[key_].Split(',');
			if (datas != null)
			{
				if (0 < datas.Length)	ret.x = float.Parse(datas[0], CultureInfo.InvariantCulture);
				if (1 < datas.Length)	ret.y = float.Parse(datas[1], CultureInfo.InvariantCulture);
				if (2 < datas.Length)	ret.z = float.Parse(datas[2], CultureInfo.InvariantCulture);
			}
		}

		return ret;
	}
	
	protected virtual void Parse(JsonReader reader_)
	{	
		// Reads one flat object: its first object end stops the loop, and a repeated key makes
		// Dictionary.Add throw.
		while (reader_.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader_))
			{
				// Nothing.
			}
			else if (JsonUtil.IsObjectEndToken(reader_))
			{
				break;
			}
			else if (JsonUtil.IsPropertyToken(reader_))
			{
				m_datas.Add(reader_.Value.ToString(), JsonUtil.GetValue(reader_));
			}
		}
	}
}

public class MainQuestChapterData
{
	/// <summary>
	/// True only for chapters defined by their own chapter record; entries created because another
	/// record referred to them stay false and are left out of GetChapterDataList.
	/// </summary>
	public bool					isLoad			= false;

	public int					id				= 0;
	public string				name			= string.Empty;
	public string				img_name		= string.Empty;
	/// <summary>
	/// Filled from "required_id"; next_chapter_id is set on this chapter when a later chapter names
	/// it as required.
	/// </summary>
	public int					prev_chapter_id	= 0;
	public int					next_chapter_id	= 0;
	public List<string>			movie_name		= new List<string>();
	public List<MissionData>	missions		= new List<MissionData>();

	public int GetLastMissionId()
	{
		// Returns the id of the mission added last, which is the last one in file order, or 0 when
		// there are none.
		if (null != missions && 0 < missions.Count)
		{
			return missions[missions.Count-1].id;
		}

		return 0;
	}
	
	public int GetMissionIndex(int missionId_)
	{
		// Returns -1 when the mission is not in this chapter.
		return missions.FindIndex(x => x.id == missionId_);
	}

	public int GetAbleMissionCount()
	{
		List<MissionData> missionDatas = missions.FindAll(x => x.disable == false);
		return (null != missionDatas) ? missionDatas.Count : 0;
	}

	/// <summary>
	/// The static definition of a mission (id, image, disabled flag); runtime progress comes from
	/// the separate MissionData type returned by MissionManager.
	/// </summary>
	public class MissionData
	{
		public int		id			= 0;
		public string	img_name	= string.Empty;
		public bool		disable		= false;
	}
}

public class MainQuestDialogDataList
{
	public int										id		= 0;
	/// <summary>
	/// Each inner list is one object from the file's "start" or "end" array, holding the actions of
	/// that step in order.
	/// </summary>
	public List<List<MainQuestDialogData>> start	= new List<List<MainQuestDialogData>>();
	public List<List<MainQuestDialogData>> end		= new List<List<MainQuestDialogData>>();
}

public class MainQuestDataManager : IDataManager
{
	/// <summary>
	/// Lowest id among chapter records, -1 until one is read; GetChapterData falls back to it.
	/// </summary>
	private int m_firstChapterId = -1;
	private Dictionary<int, MainQuestChapterData> m_chapterDatas = new Dictionary<int, MainQuestChapterData>();

    #region SINGLETON
    static private MainQuestDataManager instance_ = null;
    static public MainQuestDataManager instance
    {
        get
        {
            if (instance_ == null)
			{
				// Load runs before registration, so the instance is registered already filled.
				instance_ = new MainQuestDataManager();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
            return instance_;
        }
        // Ignores the assigned value and always clears the instance.
        set { instance_ = null; }
    }
    public void Destructor() { instance_ = null; }
    #endregion

	/// <summary>
	/// The file is an array of flat objects. Each object's fields build up in locals, are reset at
	/// object start and are committed at object end by "type": 1 is a chapter keyed by "id", and 2
	/// is a mission whose "id" is the mission id and whose "required_id" names its chapter. Other
	/// types are ignored.
	/// </summary>
	private void Load()
	{
		m_firstChapterId = -1;

		// Chapter Datas
		string assetName = "text/data/mainQuestData.txt";
		UnityEngine.TextAsset textAsset = AssetBundleLoader.Load<UnityEngine.TextAsset>(assetName);
		if (null != textAsset)
		{
			int chapterId = 0;
			int type = 0;
			string name = string.Empty;
			string imgName = string.Empty;
			int prevChapterId = 0;
			List<string> movies = new List<string>();
            bool disable = false;

			JsonReader reader = new JsonReader(textAsset.text);
			if (reader != null)
			{
				while(reader.Read())
				{
					// The first array end ends loading; movie arrays are consumed by their own
					// inner loop and never reach this check.
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}
					
					if (JsonUtil.IsObjectStartToken(reader))
					{
						chapterId = 0;
						type = 0;
						name = string.Empty;
						imgName = string.Empty;
						prevChapterId = 0;
						movies.Clear();
						disable = false;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						if (type == 1)
						{
							// Chapter Info
							if (m_firstChapterId == -1 || m_firstChapterId > chapterId) m_firstChapterId = chapterId;
							
							// The entry may already exist as a placeholder made when a mission or
							// a later chapter referred to it; its fields are filled in place so
							// those missions and its next id survive.
							if (!m_chapterDatas.ContainsKey(chapterId))
							{
								m_chapterDatas.Add(chapterId, new MainQuestChapterData());
							}
							
							m_chapterDatas[chapterId].id = chapterId;
							m_chapterDatas[chapterId].name = name;
							m_chapterDatas[chapterId].img_name = imgName;
							m_chapterDatas[chapterId].prev_chapter_id = prevChapterId;
							// Movies are appended, so a chapter listed twice collects the movies
							// of both records.
							m_chapterDatas[chapterId].movie_name.AddRange(movies.ToArray());
							m_chapterDatas[chapterId].isLoad = true;
							
							if (0 < prevChapterId)
							{
								// A placeholder is made when the previous chapter has not been
								// read yet, so the link is recorded in any file order.
								if (!m_chapterDatas.ContainsKey(prevChapterId))
								{
									m_chapterDatas.Add(prevChapterId, new MainQuestChapterData());
									m_chapterDatas[prevChapterId].id = prevChapterId;
								}
								m_chapterDatas[prevChapterId].next_chapter_id = chapterId;
							}
						}
						else if (type == 2)
						{
							// Mission Info
							if (0 < prevChapterId)
							{
								if (!m_chapterDatas.ContainsKey(prevChapterId))
								{
									m_chapterDatas.Add(prevChapterId, new MainQuestChapterData());
									m_chapterDatas[prevChapterId].id = prevChapterId;
								}
								
								MainQuestChapterData.MissionData missionData = new MainQuestChapterData.MissionData();
								missionData.id = chapterId;
								missionData.img_name = imgName;
								missionData.disable = disable;
								// Missions keep file order, which GetLastMissionId,
								// GetMissionIndex and GetAbleNextMissionId depend on.
								m_chapterDatas[prevChapterId].missions.Add(missionData);
							}
						}
					}
					else if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "id"))						{ chapterId = JsonUtil.GetValueInt(reader); }
						else if (JsonUtil.IsPropertyName(reader, "type"))				{ type = JsonUtil.GetValueInt(reader); }
						else if (JsonUtil.IsPropertyName(reader, "name"))				{ name = JsonUtil.GetValue(reader); }
						else if (JsonUtil.IsPropertyName(reader, "img_name"))			{ imgName = JsonUtil.GetValue(reader); }
						else if (JsonUtil.IsPropertyName(reader, "required_id"))		{ prevChapterId = JsonUtil.GetValueInt(reader); }
						else if (JsonUtil.IsPropertyName(reader, "movie_name"))
						{
							movies = new List<string>();
							while(reader.Read())
							{
								if (JsonUtil.IsArrayEndToken(reader))
								{
									break;
								}
								
								// Only string tokens inside the movie array are collected.
								if (reader.Token == JsonToken.String)
								{
									movies.Add(JsonUtil.GetValue(reader));
								}
							}
						}
                        else if (JsonUtil.IsPropertyName(reader, "disable_mission")) { disable = JsonUtil.GetValueBoolean(reader); }
					}
				}
					
				reader.Close();
			}
		}
	}
	
	public MainQuestChapterData GetChapterData(int chapterId_ = -1)
	{
		// -1 selects the first chapter.
		if (chapterId_ == -1)	chapterId_ = m_firstChapterId;
		if (m_chapterDatas.ContainsKey(chapterId_))
		{
			return m_chapterDatas[chapterId_];
		}
		
		return null;
	}

	public MainQuestChapterData GetChapterDataByMissionId(int missionId_)
	{
		if (0 < missionId_)
		{
			// Linear scan over all chapters that returns the first one holding the mission; the
			// dictionary's enumeration order decides which one wins if several do.
			foreach (KeyValuePair<int, MainQuestChapterData> kvp in m_chapterDatas)
			{
				MainQuestChapterData data = kvp.Value;
				if (null != data && -1 < data.missions.FindIndex(x => x.id == missionId_))
				{
					// Found
					return data;
				}
			}
		}

		return null;
	}
	
	public List<MainQuestChapterData> GetChapterDataList()
	{
		// Only chapters defined by their own record are listed, in dictionary enumeration order
		// rather than sorted by id.
		List<MainQuestChapterData> mainQuestChapterDataList = new List<MainQuestChapterData>(m_chapterDatas.Count);
		foreach (KeyValuePair<int, MainQuestChapterData> kvp in m_chapterDatas)
		{
			MainQuestChapterData data = kvp.Value;
			if (data != null && data.isLoad == true)
			{
				mainQuestChapterDataList.Add(data);
			}
		}
		return mainQuestChapterDataList;
	}
	
	// 깨어있는 다음 미션을 알려주자.
	public int GetAbleNextMissionId(int missionId_)
	{
		// The result is 0 when no mission is available. A mission id of 0 means no progress and
		// picks the first chapter's first mission. Otherwise the next mission in the same chapter
		// is picked, or the first mission of the next chapter when this was the last; a disabled
		// candidate gives 0 rather than being skipped.
		int ret = 0;
		MainQuestChapterData chapterData = null;
		if (missionId_ == 0)
		{
			chapterData = GetChapterData(m_firstChapterId);
			if (chapterData != null && 0 < chapterData.missions.Count)
			{
				ret = chapterData.missions[0].id;
			}
		}
		else
		{
			chapterData = GetChapterDataByMissionId(missionId_);
			if (chapterData != null)
			{
				// With missions [101, 102, 103], id 102 gives index 2 and so 103, while id 103
				// gives index 3, which equals Count and moves on to the next chapter.
				int nextIndex = chapterData.missions.FindIndex(x => x.id == missionId_) + 1;
				if (nextIndex != -1 && chapterData.missions.Count > nextIndex)
				{
					if (chapterData.missions[nextIndex].disable == false) ret = chapterData.missions[nextIndex].id;
				}
				else
				{
					// A chapter with nothing after it has next_chapter_id 0, and the lookup then
					// finds nothing unless a chapter 0 exists.
					chapterData = GetChapterData(chapterData.next_chapter_id);
					if (chapterData != null && 0 < chapterData.missions.Count)
					{
						if (chapterData.missions[0].disable == false) ret = chapterData.missions[0].id;
					}
				}
			}
		}
		
		// 선행 조건을 체크하자.
		if (0 < ret)
		{
			// The candidate must exist in MissionManager, its required mission (if any) must
			// already be rewarded, and its required dungeon (if any) must be cleared; any failure
			// returns 0.
			MissionData missionData = MissionManager.GetMissionData(ret);
			if (missionData != null)
			{
				// 플레이어가 늦게 접속하는 경우 일정 시간에 보상 받기 전 미션에서 마지막 챕터의 미션이 클리어 되었을 수 있음
                if (0 < missionData.required_mission_id)
                {
                    MissionData requiredMission = MissionManager.GetMissionData(missionData.required_mission_id);
                    if (requiredMission != null && requiredMission.reward_yn == false)
                    {
                        ret = 0;
                    }
                }

                if (0 < missionData.required_dungeon_id
                    && CommonUtil.IsClearedStage(missionData.required_dungeon_id) == false)
                {
                    ret = 0;
                }
			}
			else
			{
				ret = 0;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Returns (clear, total) over every chapter entry, placeholders included. Chapter ids are
	/// compared numerically, so every chapter with an id below the player's last chapter counts as
	/// fully cleared. In the current chapter, the index of the last mission counts the missions
	/// before it, plus one if that mission is rewarded: 4 missions with the last at index 2 and
	/// rewarded gives 3.
	/// </summary>
	public KeyValuePair<int, int> GetMissionProcessState()
	{
		int clear = 0;
		int total = 0;

		List<MainQuestChapterData> chapterDatas = new List<MainQuestChapterData>(m_chapterDatas.Count);
		foreach (KeyValuePair<int, MainQuestChapterData> kvp in m_chapterDatas)
		{
			MainQuestChapterData data = kvp.Value;
			if (null != data)
			{
				total += data.missions.Count;

				// With no last chapter recorded, only the total grows and clear stays 0.
				if (null != FriendManager.instance.myData.last_main_quest_chapter)
				{
					if (data.id < FriendManager.instance.myData.last_main_quest_chapter.id)
					{
						// 이전 챕터 클리어
						clear += data.missions.Count;
					}
					else if (data.id == FriendManager.instance.myData.last_main_quest_chapter.id)
					{
						// 지금 챕터
						int missionId = FriendManager.instance.myData.last_main_quest_mission;
						clear += FriendManager.instance.myData.last_main_quest_chapter.GetMissionIndex(missionId);
						
						// 플레이어가 늦게 접속하는 경우 일정 시간에 보상 받기 전 미션에서 마지막 챕터의 미션이 클리어 되었을 수 있음
						MissionData lastMissionData = MissionManager.GetMissionData(missionId);
						if (null != lastMissionData && lastMissionData.reward_yn == true)
						{
							++clear;
						}
					}
				}
			}
		}
		
		return new KeyValuePair<int, int>(clear, total);
	}

	public int GetMainQuestMissionIdByTutorial(TUTORIAL_STEP step_)
	{
		// Fixed mapping from tutorial step to mission id; any step not listed returns 0.
		if (step_ == TUTORIAL_STEP.DUNGEON)					{ return 90101; }
		if (step_ == TUTORIAL_STEP.ENCHANT)					{ return 90103; }
		if (step_ == TUTORIAL_STEP.COMPOSE)					{ return 90111; }
		if (step_ == TUTORIAL_STEP.EQUIP)					{ return 90105; }
		if (step_ == TUTORIAL_STEP.SKILLCHANGE)				{ return 90107; }
		if (step_ == TUTORIAL_STEP.SOULSTONE)				{ return 90109; }
		if (step_ == TUTORIAL_STEP.EVOLVE)					{ return 90113; }
		if (step_ == TUTORIAL_STEP.BEYOND_CHARACTER)		{ return 90116; }
		if (step_ == TUTORIAL_STEP.EQUIP_EVOLVE)			{ return 90206; }
		if (step_ == TUTORIAL_STEP.BREAK_LIMIT_CHAR)		{ return 90208; }
		if (step_ == TUTORIAL_STEP.ENCHANT_CHARACTER_BEYOND){ return 90210; }
		if (step_ == TUTORIAL_STEP.BEYOND_EQUIPMENT)		{ return 90213; }
		
		return 0;
	}
	
	public MainQuestDialogDataList GetDialogData(int missionId_ = -1)
	{
		// Nothing is cached: each call loads the asset and parses it again.
		return LoadDialogData(missionId_);
	}

	MainQuestDialogDataList LoadDialogData(int missionId_)
	{
		MainQuestDialogDataList mainQuestQialogDataList = null;

		// Mission 1234 reads "text/mainQuest/1234.txt"; the default -1 reads
		// "text/mainQuest/-1.txt".
		string assetName = "text/mainQuest/" + missionId_.ToString() + ".txt";
		UnityEngine.TextAsset textAsset = AssetBundleLoader.Load<UnityEngine.TextAsset>(assetName);
		// Returns null when the asset cannot be loaded.
		if (null != textAsset)
		{
			JsonReader reader = new JsonReader(textAsset.text);
			if (reader != null)
			{
				mainQuestQialogDataList = new MainQuestDialogDataList();
				mainQuestQialogDataList.id = missionId_;
				while (reader.Read())
				{
					// Scans the whole file for "start" and "end" properties and hands each one to
					// the group parser.
					if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "start"))	ParseDialogActionDatas(mainQuestQialogDataList.start, reader);
						else if (JsonUtil.IsPropertyName(reader, "end"))	ParseDialogActionDatas(mainQuestQialogDataList.end, reader);
					}
				}
				
				reader.Close();
			}
		}
		
		return mainQuestQialogDataList;
	}

	private void ParseDialogActionDatas(List<List<MainQuestDialogData>> datas_, JsonReader reader_)
	{
		// Each object in the array becomes one group, and each recognised property inside it
		// becomes one action whose constructor consumes that property's own object.
		List<MainQuestDialogData> actions = null;
		
		while (reader_.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader_))
			{
				break;
			}
			
			if (JsonUtil.IsObjectStartToken(reader_))
			{
				actions = new List<MainQuestDialogData>();
			}
			else if (JsonUtil.IsObjectEndToken(reader_))
			{
				// The action constructors have already consumed their own object ends, so this end
				// closes the group, which is then added.
				datas_.Add(actions);
			}
			else if (JsonUtil.IsPropertyToken(reader_))
			{
				if (JsonUtil.IsPropertyName(reader_, "bg"))					{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.BACKGROUND, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "character"))		{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.CHARACTER, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "dialog"))		{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.DIALOG, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "auto_next"))		{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.AUTO_NEXT, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "effect"))		{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.EFFECT, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "bgm"))			{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.BGM, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "sfx"))			{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.SFX, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "screen_fade"))	{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.SCREEN_FADE, reader_)); }
				else if (JsonUtil.IsPropertyName(reader_, "screen_shake"))	{ actions.Add(new MainQuestDialogData(MainQuestDialogData.DATA_TYPE.SCREEN_SHAKE, reader_)); }
			}
		}
	}
}
