/*
 * Loads enchant experience tables, each a list of level and maxExp pairs grouped under a key pair
 * of target grade and limit level, and answers how much experience an enchant level needs. The
 * private constructor loads the file, so the singleton is filled on first instance access and
 * registered with DataManagerHelper; Destructor clears every list and drops the instance. LoadData
 * reads each entry's target and limitLv and hands its enchant array to ParseEnchantList, which
 * builds the pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class EquipExpData : JsonParser<EquipExpData>
{
    public int level;
    public int maxExp;
    
    public EquipExpData()
    {
        level = 0;
        maxExp = 0;
    }

    public EquipExpData(int level, int maxExp)
    {
        this.level = level;
        this.maxExp = maxExp;
    }


}

/// <summary>
/// 방어구 강화에 필요한 경험치 및 그에 따른 강화 수치 관리 데이터
/// </summary>
public class EquipmentEnchantExpDataManager : IDataManager
{
    /// <summary>
    /// Key pair is (target, limitLv) from the file; each value holds level rows in file order.
    /// </summary>
    private Dictionary<KeyValuePair<int, int> ,List<EquipExpData>> _dataList = new Dictionary<KeyValuePair<int, int>, List<EquipExpData>>();


    #region SingleTone

    private EquipmentEnchantExpDataManager()
    {
        LoadData();
    }

    static EquipmentEnchantExpDataManager instance_ = null;
    public static EquipmentEnchantExpDataManager instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new EquipmentEnchantExpDataManager();
                DataManagerHelper.Instance.Add(instance_);
            }

            return instance_;
        }
    }

    #endregion

    public void Destructor()
    {
        var enumerator = _dataList.GetEnumerator();
        while(enumerator.MoveNext())
        {
            enumerator.Current.Value.Clear();
        }

        _dataList.Clear();

        instance_ = null;
    }

    /// <summary>
    /// 자신의 최종 강화수치, 강화 제한 수치로 몇 경험치 만큼 쌓여야 현재의 강화수치인지 획득
    /// </summary>
    public int GetExp(int grade, int limitLv, int enchantLv)
    {
        // Scans all entries, matching grade to the pair's Key and limitLv to its Value. Example:
        // grade 3, limitLv 10, enchantLv 4 returns the maxExp of the first row with level 4 in
        // that table; a missing table or level yields 0.
        var enumerator = _dataList.GetEnumerator();
        while(enumerator.MoveNext())
        {
            if(grade == enumerator.Current.Key.Key)
            {
                if(limitLv == enumerator.Current.Key.Value)
                {
                    int indexOf = enumerator.Current.Value.FindIndex((EquipExpData arg) =>
                                                    {
                                                        return arg.level == enchantLv;
                                                    });
                    return CommonConst.InvalidFindIndex != indexOf ?  
                        enumerator.Current.Value[indexOf].maxExp : 0;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 방어구 강화에 필요한 경험치 데이터를 로드 합니다. 
    /// </summary>
    void LoadData()
    {
        _dataList.Clear();
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>("text/data/equipmentEnchantExp.txt");
        List<EquipExpData> enchantExpList = null;
        // Not reset between objects, so an entry missing target or limitLv inherits the previous
        // entry's value.
        int key = 0, valueKey = 0;
        JsonReader reader = new JsonReader(jsonAsset.text);
        while (reader.Read())
        {
            if (JsonUtil.IsArrayStartToken(reader))
            {
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                enchantExpList = new List<EquipExpData>();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // Dictionary.Add throws ArgumentException when two entries share both target and
                // limitLv.
                _dataList.Add(new KeyValuePair<int, int>(key, valueKey), enchantExpList);
            }
            else if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }
            else if (JsonUtil.IsPropertyName(reader, "target"))
            {
                key = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "limitLv"))
            {
                valueKey = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "enchant"))
            {
                ParseEnchantList(reader, ref enchantExpList);
            }
        }
        reader.Close();
    }

    /// <summary>
    /// 강화 수치 리스트를 파싱 합니다
    /// </summary>
    void ParseEnchantList(JsonReader reader, ref List<EquipExpData> expList)
    {
        EquipExpData data = null;
        while (reader.Read())
        {
            // A null enchant value ends parsing at once, leaving that entry's list empty.
            if (JsonUtil.IsValueNull(reader)) break;
            else if (JsonUtil.IsArrayEndToken(reader)) break;
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                data = new EquipExpData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                expList.Add(data);
                data = null;
            }
            else if(JsonUtil.IsPropertyToken(reader))
            {
                // Each property of a row object is passed to Parse on the row itself.
                data.Parse(data, reader);
            }
        }
    }
}
