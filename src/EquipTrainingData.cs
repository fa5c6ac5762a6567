/*
 * Loads per-character equipment training rows and three skill keys from one JSON text asset into
 * two dictionaries keyed by character ID, and answers lookups over them. The lazily created
 * singleton loads the file on first access and registers itself with DataManagerHelper. Destructor
 * empties both maps and drops the instance, so the next access builds and loads a new one. Each
 * character's rows are sorted by enchant_lv ascending at load time, and GetEnchantLv and
 * GetAttachDataListWithType walk them in that order. Some lookups run LoadData again when a
 * character ID is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EquipTrainingData
{
    public int equip_index;
    public int enchant_lv;
    public TRAING_EQUIP_TYPE training_type;
    public int type1;
    public float value1;
    public int type2;
    public float value2;
}

/// <summary>
/// Filled from the Key_5, Key_10 and Key_15 properties; GetSkillKey picks one of them by
/// CommonConst.T_E_SKILL_1, _2 or _3.
/// </summary>
public class EquipTrainingSkillData
{
    public int key_5;
    public int key_10;
    public int key_15;
}

public class EquipTrainingDataManager : IDataManager
{

    /// <summary>
    /// Character ID to that character's rows, sorted ascending by enchant_lv when the file is
    /// parsed.
    /// </summary>
    private Dictionary<int, List<EquipTrainingData>> m_dic = new Dictionary<int, List<EquipTrainingData>>();
    private Dictionary<int, EquipTrainingSkillData> m_dicSkill = new Dictionary<int, EquipTrainingSkillData>();
    private readonly string DATA_PATH = "text/training/trainingData_equipment.txt";

    private static EquipTrainingDataManager _instance = null;
    public static EquipTrainingDataManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new EquipTrainingDataManager();
                _instance.LoadData();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }

    public void Destructor()
    {
        m_dic.Clear();
        m_dicSkill.Clear();
        _instance = null;
    }

    /// <summary>
    /// Returns the cached list itself, so a caller that modifies it changes the table; null when
    /// the character has no entry.
    /// </summary>
    public List<EquipTrainingData> GetDataList(int characterID)
    {
        if (m_dic.ContainsKey(characterID))
            return m_dic[characterID];
        return null;
    }

    /// <summary>
    /// Linear search for the first row with both this slot and this exact enchant level;
    /// training_type is not checked, so with several rows at that level the first in list order
    /// wins. Null if the character or row is absent.
    /// </summary>
    public EquipTrainingData GetData(int characterID, E_SUB_CATE slot, int enchantLv)
    {
        List<EquipTrainingData> datas = null;
        if (m_dic.TryGetValue(characterID, out datas))
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                if (datas[i].enchant_lv == enchantLv && datas[i].equip_index == (int)slot)
                    return datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the slot's TYPE_DAN_UP rows whose enchant_lv is at or below the given level. Example:
    /// DAN_UP rows at 5, 10 and 15 with enchant_lv 12 give 2; enchant_lv 4 gives 0.
    /// </summary>
    public static int GetDan(int characterID, int enchant_lv, E_SUB_CATE slot)
    {
        int dan = 0;
        List<EquipTrainingData> datas = Instance.GetDataList(characterID);
        if (datas != null && 0 < datas.Count)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                EquipTrainingData data = datas[i];
                if (
                    data.training_type == TRAING_EQUIP_TYPE.TYPE_DAN_UP &&
                    ((int)slot == data.equip_index &&
                    enchant_lv >= data.enchant_lv))
                {
                    ++dan;
                }
            }
        }
        return dan;
    }

    /// <summary>
    /// Inverse of GetDan: walks the slot's TYPE_DAN_UP rows in stored, ascending order and returns
    /// the enchant_lv of the dan-th one. With rows at 5, 10 and 15, dan 2 returns 10; dan zero or
    /// less, or above the row count, returns 0.
    /// </summary>
    public static int GetEnchantLv(int characterID, int dan,E_SUB_CATE slot)
    {
        int enchant_lv = 0;
        if (0 < dan)
        {
            int leftCount = 0;
            List<EquipTrainingData> datas = Instance.GetDataList(characterID);
            if (datas != null)
            {
                for (int i = 0; i < datas.Count; ++i)
                {
                    EquipTrainingData data = datas[i];
                    if (data.training_type == TRAING_EQUIP_TYPE.TYPE_DAN_UP
                        && (int)slot == data.equip_index)
                    {
                        leftCount++;
                        if (leftCount == dan)
                        {
                            enchant_lv = data.enchant_lv;
                            break;
                        }
                    }

                }
            }
        }
        return enchant_lv;
    }

    /// <summary>
    /// Joins the decimal text of both numbers and parses it back: item 1234 with lv 5 gives 12345,
    /// with lv 12 gives 123412. Convert.ToInt32 throws OverflowException when the joined digits
    /// exceed int range, and a negative lv puts a minus sign mid-string, which throws
    /// FormatException.
    /// </summary>
    public static int GetLvItemID(int itemid_, int lv_)
    {
        string strItemCode = itemid_.ToString() + lv_.ToString();
        int itemID = System.Convert.ToInt32(strItemCode.ToString());
        return itemID;
    }

    /// <summary>
    /// Inclusive on both ends: 160 and 200 both return true.
    /// </summary>
    public static bool IsSummonsType(int id)
    {
        return 160 <= id && id <= 200;
    }



    /// <summary>
    /// Collects rows of one training type and slot at or below enchant_lv; a later row replaces a
    /// kept row sharing its type1 when its value1 is strictly larger, or sharing its type2 when its
    /// value2 is strictly larger, so on equal values the earlier, lower-level row stays. Returns an
    /// empty list, never null, when enchant_lv is zero or less or nothing matches.
    /// </summary>
    public List<EquipTrainingData> GetAttachDataListWithType(int characterID, int enchant_lv, E_SUB_CATE slot, TRAING_EQUIP_TYPE type)
    {
        List<EquipTrainingData> list = new List<EquipTrainingData>();
        if (0 < enchant_lv)
        {
            List<EquipTrainingData> datas = GetDatasWithEnchantLv(characterID, enchant_lv);
            for (int i = 0; i < datas.Count; ++i)
            {
                // Cleared only when the row was appended because no kept row shared its type1, so
                // the type2 step below does not append it again.
                bool bAdded = true;
                EquipTrainingData data = datas[i];
                if (data != null)
                {
                    if (type == data.training_type && data.equip_index == (int)slot)
                    {
                        // Example: A (type1 1, value1 5, type2 2) then B (type1 1, value1 8, type2
                        // 4): A is appended, B replaces it because 8 > 5, and the type2 search
                        // then finds B itself, so the result is [B].
                        EquipTrainingData equipTrainingData = list.Find((EquipTrainingData d) => { return (d.training_type == data.training_type && d.type1 == data.type1); });
                        if (equipTrainingData != null)
                        {
                            if (data.value1 > equipTrainingData.value1)
                            {
                                list.Remove(equipTrainingData);
                                list.Add(data);
                            }
                        }
                        else
                        {
                            list.Add(data);
                            bAdded = false;
                        }

                        // Can find the row just added above, since it matches its own type2; its
                        // value2 is then not greater than itself and nothing changes.
                        equipTrainingData = list.Find((EquipTrainingData d) => { return (d.training_type == data.training_type && d.type2 == data.type2); });
                        if (equipTrainingData != null)
                        {
                            if (data.value2 > equipTrainingData.value2)
                            {
                                list.Remove(equipTrainingData);
                                // Keeps a row that already went in through the type1 replacement
                                // from being listed twice.
                                if (!list.Contains(data))
                                    list.Add(data);
                            }
                        }
                        else if (bAdded)
                        {
                            // Reached when a row lost the type1 comparison and no kept row shares
                            // its type2, so it is kept for its type2.
                            list.Add(data);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns a new list of every row of the character at or below enchant_lv, across all slots
    /// and types. A character missing from m_dic makes the whole file load again first; if it is
    /// still missing, or enchant_lv is zero or less, the list is empty.
    /// </summary>
    private List<EquipTrainingData> GetDatasWithEnchantLv(int characterID, int enchant_lv)
    {
        if (!m_dic.ContainsKey(characterID))
            LoadData();

        List<EquipTrainingData> list = new List<EquipTrainingData>();
        if (0 < enchant_lv)
        {
            if (m_dic.ContainsKey(characterID))
            {
                list.AddRange(m_dic[characterID].FindAll((EquipTrainingData d) => { return d.enchant_lv <= enchant_lv; }));
            }
        }

        return list;
    }

    /// <summary>
    /// Any type other than the three constants, or a character still absent after reloading, yields
    /// 0.
    /// </summary>
    public int GetSkillKey(int characterId, int type)
    {
        if (!m_dicSkill.ContainsKey(characterId))
            LoadData();

        if (m_dicSkill.ContainsKey(characterId))
        {
            if (CommonConst.T_E_SKILL_1 == type)
            {
                return m_dicSkill[characterId].key_5;
            }
            else if (CommonConst.T_E_SKILL_2 == type)
            {
                return m_dicSkill[characterId].key_10;
            }
            else if (CommonConst.T_E_SKILL_3 == type)
            {
                return m_dicSkill[characterId].key_15;
            }
        }
        return 0;
    }

    /// <summary>
    /// Expects a top-level array of character objects, each with id, a dataList array of rows and
    /// Key_5/Key_10/Key_15. A missing asset only logs an error and leaves the maps as they were.
    /// </summary>
    void LoadData()
    {
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>(DATA_PATH);
        if(null != jsonAsset)
        {
            EquipTrainingData equipTrainingData = null;
            List<EquipTrainingData> equipTrainingDataList = null;
            EquipTrainingSkillData equipTrainingSkillData = null;
            JsonReader reader = new JsonReader(jsonAsset.text);
            int characterId = 0;
            m_dic.Clear();
            while (reader.Read())
            {
                // The nested dataList loop consumes its own array end and row object ends, so this
                // break and the object-end branch only see the top-level array and character
                // objects.
                if (JsonUtil.IsArrayEndToken(reader)) break;
                else if (JsonUtil.IsObjectStartToken(reader))
                {
                    characterId = 0;
                    equipTrainingDataList = new List<EquipTrainingData>();
                    equipTrainingSkillData = new EquipTrainingSkillData();
                }
                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    // List.Sort is not stable, so rows with equal enchant_lv may not keep their
                    // file order.
                    equipTrainingDataList.Sort((d1, d2) => { return d1.enchant_lv.CompareTo(d2.enchant_lv); });
                    // A repeated id is logged and the later object's data discarded; the first one
                    // stays.
                    if (!m_dic.ContainsKey(characterId))
                    {
                        m_dic.Add(characterId, equipTrainingDataList);
                    }
                    else
                    {
                        Debug.LogError("m_dic contains key : " + characterId);
                    }

                    if (!m_dicSkill.ContainsKey(characterId))
                    {
                        m_dicSkill.Add(characterId, equipTrainingSkillData);
                    }
                    else
                    {
                        Debug.LogError("m_dicSkill contains key : " + characterId);
                    }
                }
                else if (JsonUtil.IsPropertyToken(reader))
                {
                    if (JsonUtil.IsPropertyName(reader, "id"))
                    {
                        characterId = (int)JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "dataList"))
                    {
                        // Reads rows until this array's end; each row object starts a fresh
                        // EquipTrainingData that is appended when its object closes.
                        while (reader.Read())
                        {
                            if (JsonUtil.IsArrayEndToken(reader))
                            {
                                break;
                            }
                            else if (JsonUtil.IsObjectStartToken(reader))
                            {
                                equipTrainingData = new EquipTrainingData();
                            }
                            else if (JsonUtil.IsObjectEndToken(reader))
                            {
                                equipTrainingDataList.Add(equipTrainingData);
                                equipTrainingData = null;
                            }
                            else if (JsonUtil.IsPropertyToken(reader))
                            {
                                if (JsonUtil.IsPropertyName(reader, "equip_index"))
                                {
                                    equipTrainingData.equip_index = (int)JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
                                {
                                    equipTrainingData.enchant_lv = (int)JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "training_type"))
                                {
                                    equipTrainingData.training_type = (TRAING_EQUIP_TYPE)(int)JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "type1"))
                                {
                                    equipTrainingData.type1 = (int)JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "value1"))
                                {
                                    equipTrainingData.value1 = JsonUtil.GetValueFloat(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "type2"))
                                {
                                    equipTrainingData.type2 = (int)JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "value2"))
                                {
                                    equipTrainingData.value2 = JsonUtil.GetValueFloat(reader);
                                }
                            }
                        }

                    }
                    else if (JsonUtil.IsPropertyName(reader, "Key_5"))
                    {
                        equipTrainingSkillData.key_5 = (int)JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "Key_10"))
                    {
                        equipTrainingSkillData.key_10 = (int)JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "Key_15"))
                    {
                        equipTrainingSkillData.key_15 = (int)JsonUtil.GetValueInt(reader);
                    }
                }
            }
            reader.Close();
        }
		else
        {
			Debug.LogError("file not find. Path : " + DATA_PATH);
        }                
    }
}
