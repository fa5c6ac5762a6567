/*
 * Lazily created singleton that loads every dungeon stage from a JSON text asset into a dictionary
 * keyed by stage index and groups friends by the stages they have reached. On first access it
 * loads the data, picks the difficulty from the player's last played stage and registers itself
 * with DataManagerHelper. Destructor clears both dictionaries and drops the instance, so the next
 * access reloads. Other code reads stages, filtered stage lists, per-stage friends and ban checks
 * through it, and the difficulty held here drives image choices in UndertempleData.
 */
using System.Collections.Generic;
using Monster;
using System.Linq;

public class UndertempleDataManager : IDataManager
{
    #region Constructor

    #endregion

    #region Field
    private STAGE_LEVEL_TYPE _difficulty_Type;
	/// <summary>
	/// Maps a stage index to at most three friends whose recorded stage is that index, sorted by
	/// clear time.
	/// </summary>
	private Dictionary<int, List<UserData>> m_friendDic = new Dictionary<int, List<UserData>>();
    /// <summary>
    /// Keyed by stageIdx; a repeated index in the data makes Add throw during loading.
    /// </summary>
    private Dictionary<int, UndertempleData> m_dic = new Dictionary<int, UndertempleData>();
    private readonly string path = "text/data/undertempleList.txt";
    #endregion

    #region Property
    private static UndertempleDataManager _instance = null;
    public static UndertempleDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UndertempleDataManager();

                _instance.LoadData();
				// Set after LoadData, from the last played stage: hard if that is a hard stage,
				// otherwise normal.
				_instance.difficulty_Type = _instance.GetLastPlayedDifficulty();
				DataManagerHelper.Instance.Add(_instance);
            }

            return _instance;
        }
    }
	public STAGE_LEVEL_TYPE difficulty_Type { get { return _difficulty_Type; } set { _difficulty_Type = value; } }
	#endregion

	#region Method
	private STAGE_LEVEL_TYPE GetLastPlayedDifficulty()
	{
		if (CommonUtil.IsUndertempleHardStage(FriendManager.instance.myData.basement_last_played_dungeon_id) == true)
		{
			return STAGE_LEVEL_TYPE.HARD;
		}
		else // Normal Type
		{
			return STAGE_LEVEL_TYPE.NORMAL;
		}
	}

    /// <summary>
    /// Returns the stage to start from. That is the first stage when nothing is cleared, the last
    /// stage once the clear has reached it, and otherwise one past the clear; for example, a clear
    /// of 104 with a last of 110 gives 105. Any other difficulty gives 0.
    /// </summary>
    public int GetUndertempleLastStageIndex()
    {
        int beginIndex = 0;

        if (difficulty_Type == STAGE_LEVEL_TYPE.NORMAL)
        {
            if (FriendManager.instance.myData.basement_clear_dungeon_id == 0)
            {
                beginIndex = CommonData.UndertempleStageIndex;
            }
            else if (FriendManager.instance.myData.basement_clear_dungeon_id >= FriendManager.instance.myData.last_basement_dungeon_id)
			{
                beginIndex = FriendManager.instance.myData.last_basement_dungeon_id;
			}
			else
			{
				beginIndex = FriendManager.instance.myData.basement_clear_dungeon_id + 1;
			}
        }
        else if (difficulty_Type == STAGE_LEVEL_TYPE.HARD)
        {
            if (FriendManager.instance.myData.basement_hard_clear_dungeon_id == 0)
            {
                beginIndex = CommonData.UndertempleHardStageIndex;
            }
            else if (FriendManager.instance.myData.basement_hard_clear_dungeon_id >= FriendManager.instance.myData.last_basement_hard_dungeon_id)
			{
                beginIndex = FriendManager.instance.myData.last_basement_hard_dungeon_id;
			}
			else
			{
				beginIndex = FriendManager.instance.myData.basement_hard_clear_dungeon_id + 1;
			}
        }

        return beginIndex;
    }

    public UndertempleData GetData(int id)
    {
        if (m_dic.ContainsKey(id) == true)
        {
            return m_dic[id];
        }
        else
        {
            return null;
        }
    }

    public void Destructor()
    {
        m_friendDic.Clear();
        m_dic.Clear();
        // Dropping the instance makes the next Instance access reload the data and recompute the
        // difficulty.
        _instance = null;
    }

    /// <summary>
    /// Dictionary order decides the list order, since nothing is sorted here.
    /// </summary>
    public List<UndertempleData> GetDataList( int lastStageIdx = 0, STAGE_LEVEL_TYPE type = STAGE_LEVEL_TYPE.NORMAL)
    {
        List<UndertempleData> list = new List<UndertempleData>();

		// 노말 / 하드 던전 정보를 모두 보여줌
		foreach (var each in m_dic)
		{
			UndertempleData data = each.Value;

			if (type == STAGE_LEVEL_TYPE.NORMAL) // 노말 던전 일 때 처리
			{
				// With lastStageIdx 0, the normal branch accepts every stage, hard ones included.
				// Otherwise it keeps stages up to lastStageIdx that lie below the first hard
				// index.
				if (lastStageIdx == 0 || (data.stageIdx <= lastStageIdx && data.stageIdx < CommonData.UndertempleHardStageIndex))
				{
					//Test하느라 감추는 로직을 삽입함
					if (SharedData.GetGameMode(data.stageIdx) == GameMode.LiPin)
					{
						continue;
					}

					list.Add(data);
				}
			}
			else if (type == STAGE_LEVEL_TYPE.HARD)		// 하드 던전 일 때 처리
			{
				if (lastStageIdx == 0 || data.stageIdx <= lastStageIdx)
				{
					// The hard branch keeps hard stages and the indexes 0 and 1, and additionally
					// excludes the EventDescent mode.
					if (CommonUtil.IsUndertempleHardStage(data.stageIdx) || data.stageIdx == 0 || data.stageIdx == 1)
					{
						//Test하느라 감추는 로직을 삽입함
						if (SharedData.GetGameMode(data.stageIdx) == GameMode.LiPin ||
							SharedData.GetGameMode(data.stageIdx) == GameMode.EventDescent)
						{
							continue;
						}

						list.Add(data);
					}
				}
			}
		}

        return list;
    }

	public List<UserData> GetFriendListWithStageIdx(int stageIdx)
	{
		if (m_friendDic.ContainsKey(stageIdx) == true)
		{
			return m_friendDic[stageIdx];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the first ban condition matching the character, or null when the stage is unknown or
	/// nothing bans it.
	/// </summary>
	public CharacterBanCondition GetBanConditionWithStageIdx(int stageidx, CharacterData character)
	{
		CharacterBanCondition banData = null;
		UndertempleData stageData = GetData(stageidx);

		if (stageData != null)
		{
			stageData.banContainer.TryBanType(character, out banData);
		}

		return banData;
	}

	/// <summary>
	/// Logs an error and reports the stage as unplayable when it is unknown.
	/// </summary>
	public bool IsCanPlayStage(int stageIdx)
	{
		var data = GetData(stageIdx);
		if (data != null)
		{
			return data.IsCanPlayDeck(stageIdx);
		}
		else
		{
			UnityEngine.Debug.LogError("data has null.");
			return false;
		}
	}
	#endregion

	#region 아래는 로컬 함수이다.
	private void LoadData()
    {
        UnityEngine.TextAsset asset = AssetBundleLoader.Load<UnityEngine.TextAsset>(path);
        UndertempleData uData = null;
        // Each top-level object becomes one UndertempleData, whose properties are parsed as they
        // are read and which is stored at its closing brace.
        LitJson.JsonReader reader = new LitJson.JsonReader(asset.text);
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                uData = new UndertempleData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                m_dic.Add(uData.stageIdx, uData);
                uData = null;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                uData.Parse(uData, reader);
            }
        }

		reader.Close();

		//친구 뿅
		var list = FriendManager.instance.GetFriendList();
		if (list != null)
		{
			for (int i = 0; i < list.Length; ++i)
			{
                int stageIndex = 0;
                stageIndex = list[i].basement_dungeon_id;
                if (stageIndex > 0)
                {
                    if (m_friendDic.ContainsKey(stageIndex) == false)
                    {
                        m_friendDic.Add(stageIndex, new List<UserData>());
                    }

                    if (m_friendDic[stageIndex].Count < 3)
                    {
                        m_friendDic[stageIndex].Add(list[i]);
                    }
                }

                stageIndex = list[i].basement_hard_dungeon_id;
                if (stageIndex > 0)
                {
                    if (m_friendDic.ContainsKey(stageIndex) == false)
                    {
                        m_friendDic.Add(stageIndex, new List<UserData>());
                    }

                    if (m_friendDic[stageIndex].Count < 3)
                    {
                        m_friendDic[stageIndex].Add(list[i]);
                    }
                }
			}

			// Sorting happens after the three-friend cap, so it orders only the kept friends,
			// ascending by that difficulty's clear time.
			foreach (var each in m_friendDic)
			{
				List<UserData> friendList = each.Value;
				if (friendList != null && friendList.Count > 0)
				{
					if (CommonUtil.IsUndertempleHardStage(each.Key) == true)
					{
						friendList.Sort(delegate (UserData a, UserData b) { return a.basement_hard_clear_dt.CompareTo(b.basement_hard_clear_dt); });
					}
					else
					{
						friendList.Sort(delegate (UserData a, UserData b) { return a.basement_clear_dt.CompareTo(b.basement_clear_dt); });
					}
				}
			}
		}
    }
    #endregion
}
