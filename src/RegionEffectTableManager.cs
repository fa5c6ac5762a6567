/*
 * Loads a JSON table of region effects keyed by stage theme and answers whether the current
 * stage's effect touches any character on the player's team. The first read of Instance creates
 * the manager, fills the dictionary from a text asset and registers it with DataManagerHelper.
 * Destructor empties the table and drops the instance, so the next read reloads it.
 * GetRegionEffectData turns a stage index into a theme, and IsAffectedInMyTeam uses it with the
 * shared stage index to test the three team slots.
 */
using UnityEngine;
using LitJson;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// 지역 번호로 소속되어 있는 지역 효과 데이터를 얻어오기 위한 테이블
/// </summary>
public class RegionEffectTableManager : IDataManager
{
    /// <summary>
    /// Keyed by each JSON object's theme value; a theme that appears twice makes Dictionary.Add
    /// throw while loading.
    /// </summary>
    private Dictionary<int, RegionEffectData> regionEffectDic = new Dictionary<int, RegionEffectData>();
    private readonly StringBuilder path_regionEffectList = new StringBuilder("text/data/regionDebuff.txt");

    #region singleton
    static RegionEffectTableManager _instance = null;
    public static RegionEffectTableManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new RegionEffectTableManager();
                // Loading runs before registration; if the asset is missing the instance is still
                // returned with an empty table, so every lookup logs an error and returns null.
                _instance.LoadRegionEffectTable();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }
    #endregion

    public void Destructor()
    {
        regionEffectDic.Clear();
        // Dropping the static reference makes the next Instance read build and load a fresh
        // manager.
        _instance = null;
    }

    public RegionEffectData GetRegionEffectData(int stageIndex)
    {
        // Stages are grouped in hundreds by integer division: stage 1203 gives theme 12, stage 99
        // gives theme 0.
        int theme = stageIndex / 100;
        if(regionEffectDic.ContainsKey(theme))
        {
            return regionEffectDic[theme];
        }
        else
        {
            Debug.LogError("RegionEffectData not data!!");
        }
        return null;
    }
    /// <summary>
    /// 내 팀에 해당지역에 영향을 받는 캐릭터가 있는지 확인한다.
    /// </summary>
    public bool IsAffectedInMyTeam()
    {
        RegionEffectData data = GetRegionEffectData(SharedData.stageIndex);
        if (data == null)
            return false;
        // Collects character ids from the three team slots, skipping any slot whose lookup returns
        // null, so the list holds zero to three ids.
        List<int> chaDataList = new List<int>();
        if( CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.csn) != null )
        {
            chaDataList.Add(CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.csn).character);
        }
        if(CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot2csn) != null )
        {
            chaDataList.Add(CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot2csn).character);
        }
        if (CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot3csn) != null)
        {
            chaDataList.Add(CharacterDataManager.instance.GetMyCharacterData(FriendManager.instance.myData.slot3csn).character);
        }

        for (int i = 0; i < chaDataList.Count; i++)
        {
            for (int j = 0; j < data.characterClass.Count; j++)
            {
                // A -1 entry never matches, so it can fill a list without effect; the first class,
                // group or attack type match on any member returns true at once.
                if (data.characterClass[j] != -1 && data.characterClass[j] == (int)CharacterDataManager.GetCharacterClass(chaDataList[i]))
                    return true;
            }

            for (int j = 0; j < data.characterGroup.Count; j++)
            {
                if (data.characterGroup[j] != -1 && data.characterGroup[j] == (int)CharacterDataManager.GetCharacterGroup(chaDataList[i]))
                    return true;
            }

            for (int j = 0; j < data.attacktype.Count; j++)
            {
                if (data.attacktype[j] != -1 && data.attacktype[j] == (int)CharacterDataManager.GetCharacterAttackType(chaDataList[i]))
                    return true;
            }
        }

        return false;
    }

    void LoadRegionEffectTable()
    {
	    TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>(path_regionEffectList.ToString());

	    if (null == jsonAsset)
	    {
		    Debug.LogError("regionDebuff file not find. path:" + path_regionEffectList.ToString());
		    return;
	    }


        JsonReader reader = new JsonReader(jsonAsset.text);
        RegionEffectData data = null;
        // Emptying first keeps a reload from mixing with entries already stored.
        regionEffectDic.Clear();
        while (reader.Read())
        {
            // Each JSON object becomes one RegionEffectData: created at its start token, filled by
            // its properties and stored at its end token, so the file must be a flat sequence of
            // objects with no nested ones.
            if(JsonUtil.IsObjectStartToken(reader))
            {
                data = new RegionEffectData();
            }
            else if(JsonUtil.IsObjectEndToken(reader))
            {
                regionEffectDic.Add(data.stageTheme, data);
                data = null;
            }
            else if(JsonUtil.IsPropertyToken(reader))
            {
                if(JsonUtil.IsPropertyName(reader, "theme"))
                {
                    data.stageTheme = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "class"))
                {
                    // Each list property is one string that is split at commas into ints by
                    // CommonUtil.ParseStrToIntList.
                    data.characterClass = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "group"))
                {
                    data.characterGroup = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "attacktype"))
                {
                    data.attacktype = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "buffid"))
                {
                    data.buffid = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
            }
        }
        reader.Close();
	}
}
