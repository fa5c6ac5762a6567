/*
 * Reads the equipment step-up text asset into a map from TARGET_ID to that target's step-up rows,
 * as a serializable table also marked for binary export. LoadAssetTable fills it and Dispose
 * empties it; rows of one target keep file order.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
[ObjectToBinaryExportAttr("Assets/Bundle/GameResource/table/data/trainingEquipStepUpList.bytes")]
public class EquipTrainingStepUpTable : IObjectToBinaryExport
{
    /// <summary>
    /// Public dictionary keyed by TARGET_ID; nothing sorts the lists.
    /// </summary>
    public Dictionary<int, List<TrainingEquipStepUpData>> equipStepUpDataList_ = new Dictionary<int, List<TrainingEquipStepUpData>>();

    private readonly string trainingEquipStepUpPath = "text/data/trainingEquipStepUpList.txt";
    public EquipTrainingStepUpTable() { }

    /// <summary>
    /// Call Dispose before loading again: a second load without it appends every row a second time,
    /// each reported as a duplicate.
    /// </summary>
    public void LoadAssetTable()
    {
        LoadEquipStepUpData();
    }

    public void Dispose()
    {
        equipStepUpDataList_.Clear();
    }

    void LoadEquipStepUpData()
    {
        TextAsset jsonAsset    = AssetBundleLoader.Load<TextAsset>(trainingEquipStepUpPath);
        TrainingEquipStepUpData newData = null;

        //스트링을 파서에 넘김
        JsonReader reader = new JsonReader(jsonAsset.text);
        // Stops at the first array end token.
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader)) break;
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                newData = new TrainingEquipStepUpData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                List<TrainingEquipStepUpData> targetIdDataList = null;
                // A target's list is created the first time its TARGET_ID is seen, so rows are
                // grouped by whatever TARGET_ID holds when the object closes.
                if (!equipStepUpDataList_.TryGetValue(newData.TARGET_ID, out targetIdDataList))
                {
                    targetIdDataList = new List<TrainingEquipStepUpData>();
                    equipStepUpDataList_.Add(newData.TARGET_ID, targetIdDataList);
                }

                // A row repeating SUBCATEGORY and ENCHANT_LV for the same target is logged but
                // still appended, so the list then holds both.
                for (int i = 0; i < targetIdDataList.Count; ++i)
                {
                    if(targetIdDataList[i].SUBCATEGORY == newData.SUBCATEGORY && 
                       targetIdDataList[i].ENCHANT_LV == newData.ENCHANT_LV)
                    {
                        Debug.LogError("trainingEquipStepList.txt already exist targetId : " + newData.TARGET_ID + ", step : " + newData.ENCHANT_LV);
                        break;
                    }
                }
                targetIdDataList.Add(newData);
                newData = null;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                // ITEM_ID, ITEM_QTY and ITEM_LV with suffix 01 to 04 fill charMatList slots 0 to
                // 3; every other property goes to newData.Parse.
                if(JsonUtil.IsPropertyName(reader, "ITEM_ID_01"))         newData.charMatList[0].id  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_QTY_01"))  newData.charMatList[0].qty = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_LV_01"))   newData.charMatList[0].lv  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_ID_02"))   newData.charMatList[1].id  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_QTY_02"))  newData.charMatList[1].qty = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_LV_02"))   newData.charMatList[1].lv  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_ID_03"))   newData.charMatList[2].id  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_QTY_03"))  newData.charMatList[2].qty = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_LV_03"))   newData.charMatList[2].lv  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_ID_04"))   newData.charMatList[3].id  = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_QTY_04"))  newData.charMatList[3].qty = JsonUtil.GetValueInt(reader);
                else if (JsonUtil.IsPropertyName(reader, "ITEM_LV_04"))   newData.charMatList[3].lv  = JsonUtil.GetValueInt(reader);
                else newData.Parse(newData, reader);
            }
        }
        reader.Close();
    }
}
