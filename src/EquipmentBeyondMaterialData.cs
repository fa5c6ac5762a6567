/*
 * Loads the beyond-material table into a list of entries, each with a target ID, beyond ID, price
 * and a list of material IDs with counts, and looks entries up by target ID. The private
 * constructor does the load, so the lazily created singleton is filled on first Instance access
 * and registered with DataManagerHelper; Destructor empties the lists and drops the instance so
 * the next access loads again. ParseMaterialList is called from the main loop on a matlist
 * property and reads that nested array to its end.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class EquipBeyondMaterialData
{
    public List<EnchantMaterialProp> matList = new List<EnchantMaterialProp>();
    public int targetId;
    public int beyondId;
    public int price;
}

/// <summary>
/// 궁극기 상승에 필요한 강화 재료  
/// </summary>
public class EquipmentBeyondtMaterialDataMgr : IDataManager
{
    /// <summary>
    /// Entries in file order with unique targetId values, which the load enforces.
    /// </summary>
    private List<EquipBeyondMaterialData> dataList_ = new List<EquipBeyondMaterialData>();

    #region SingleTone

    private EquipmentBeyondtMaterialDataMgr()
    {
        LoadBeyondMaterialData();
    }

    static EquipmentBeyondtMaterialDataMgr instance_ = null;
    public static EquipmentBeyondtMaterialDataMgr Instance
    {
        get 
        {
            if (instance_ == null)
            {
                instance_ = new EquipmentBeyondtMaterialDataMgr();
                DataManagerHelper.Instance.Add(instance_);
            }

            return instance_;
        }
    }

    #endregion

    public EquipBeyondMaterialData GetData(int id)
    {
        // Linear search returning the first entry with that targetId, or null.
        return dataList_.Find((EquipBeyondMaterialData arg) => arg.targetId == id);
    }

    public void Destructor()
    {
        for (int i = 0; i < dataList_.Count; ++i)
        {
            dataList_[i].matList.Clear();
        }

        dataList_.Clear();

        instance_ = null;
    }

    /// <summary>
    /// 강화에 사용되는 방어구 아이디와 강화 레벨 별 필요한 강화 재료, 골드 리소스 데이터를 로드 합니다.
    /// </summary>
    void LoadBeyondMaterialData()
    {
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>("text/data/equipmentBeyondMaterialTable.txt");
        EquipBeyondMaterialData dataObj = null;
        JsonReader reader = new JsonReader(jsonAsset.text);

        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader)) break;
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                dataObj = new EquipBeyondMaterialData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // A repeated targetId is logged and the later entry dropped; continue skips only
                // the add, so reading goes on.
                if (GetData(dataObj.targetId) != null)
                {
                    Debug.LogError("equipmentBeyondMaterialTable.txt already exist id " + dataObj.targetId);
                    continue;
                }
                dataList_.Add(dataObj);
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                // Property tokens are detected by the text of the token's enum name, here and in
                // ParseMaterialList.
                if(JsonUtil.IsPropertyName(reader, "id"))
                {
                    dataObj.targetId = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "price"))
                {
                    dataObj.price = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "matlist"))
                {
                    // Hands the reader over to consume the whole matlist array, including its
                    // object ends, so the object-end branch above only sees entry objects.
                    ParseMaterialList(ref reader, ref dataObj);
                }
                else if(JsonUtil.IsPropertyName(reader, "beyond_id"))
                {
                    dataObj.beyondId = JsonUtil.GetValueInt(reader);
                }
            }
        }
        reader.Close();
    }

    /// <summary>
    /// 강화에 필요한 재료를 파싱합니다.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="data"></param>
    void ParseMaterialList(ref JsonReader reader, ref EquipBeyondMaterialData data)
    {
        EnchantMaterialProp matProp = null;
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader)) break;
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                matProp = new EnchantMaterialProp();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // Within one entry a repeated matid is logged and that material dropped; the first
                // one is kept.
                if (data.matList.Find(arg => arg.matId == matProp.matId) != null)
                {
                    Debug.LogError("ParseMaterialList already exist mat id  " + matProp.matId);

                    continue;
                }
                data.matList.Add(matProp);
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if(JsonUtil.IsPropertyName(reader, "matid"))
                {
                    matProp.matId = JsonUtil.GetValueInt(reader);
                }
                else if(JsonUtil.IsPropertyName(reader, "qty"))
                {
                    // qty is stored in the count field.
                    matProp.count = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }
}
