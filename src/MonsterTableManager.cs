/*
 * Loads a table of monster lists keyed by stage index from a JSON text asset the first time
 * Instance is read, then answers lookups by stage. Destructor empties the table and clears the
 * instance so the next access loads it again.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using SaveData;
using LitJson;

public class MonsterData
{
    public int stageIndex;
    public List<int> mob_list;
}

public class MonsterTableManager : IDataManager
{
    private Dictionary<int, MonsterData> monsterDic = new Dictionary<int, MonsterData>();

    private readonly StringBuilder Path_monsterList = new StringBuilder("text/data/MonsterList.txt");

    private static MonsterTableManager _instance = null;
    public static MonsterTableManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MonsterTableManager();
                _instance.LoadMonsterListTable();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }

    public void Destructor()
    {
        monsterDic.Clear();
        _instance = null;
    }

    public MonsterData GetMonsterData(int id)
    {
        if (monsterDic.ContainsKey(id) == true)
            return monsterDic[id];

        // An unknown stage id is logged and returns null.
        Debug.LogError("MonsterData not data!!");
        return null;
    }

    private void LoadMonsterListTable()
    {
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>(Path_monsterList.ToString());
        // A missing file leaves the table empty; the instance is still created and registered.
        if (null == jsonAsset)
        {
            Debug.LogError("monsterList file not find. path:" + Path_monsterList.ToString());
            return;
        }

        MonsterData data = null;

        monsterDic.Clear();

        JsonReader reader = new JsonReader(jsonAsset.text);
        while (reader.Read())
        {
            if (JsonUtil.IsObjectStartToken(reader))
            {
                data = new MonsterData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // Records are keyed by stageidx, and Dictionary.Add throws on a repeated stage
                // index.
                monsterDic.Add(data.stageIndex, data);
                data = null;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "stageidx"))
                {
                    data.stageIndex = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "mob_list"))
                {
                    // mob_list arrives as one string and is passed to ParseStrToIntList with a
                    // comma separator to build the int list.
                    string tmp = JsonUtil.GetValue(reader);
                    data.mob_list = CommonUtil.ParseStrToIntList(",", tmp);
                }
            }
        }

        reader.Close();
    }
}
