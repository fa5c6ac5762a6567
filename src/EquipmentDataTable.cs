/*
 * Builds a flat list of EquipData records from two JSON tables loaded through AssetBundleLoader,
 * default equipment first and exclusive equipment second. LoadEquipmentData walks the JSON token
 * by token. An object start creates a record with defaults, property tokens fill its fields, and
 * an object end completes the record and appends it to m_list. LoadAssetTable appends without
 * clearing, so calling it again before Dispose duplicates every record. The class attribute names
 * the binary file path used for export.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using BestHTTP;
using System;
using BestHTTP.Examples;


[System.Serializable]
[ObjectToBinaryExportAttr("Assets/Bundle/GameResource/table/data/equipmentList.bytes")]
public class EquipmentDataTable : IObjectToBinaryExport
{
    /// <summary>
    /// Records in file order, default table first; only LoadEquipmentData adds to this list.
    /// </summary>
    public List<EquipData> m_list = new List<EquipData>();

    public void LoadAssetTable()
    {
        // Default equipment is loaded before exclusive equipment, so its records come first in
        // m_list.
        LoadEquipmentData(EquipDataManager.EquipmentCase.EquipmentDefault);
        LoadEquipmentData(EquipDataManager.EquipmentCase.EquipmentExlusive);
    }

    public void Dispose()
    {
        // Empties the list so that LoadAssetTable can fill it again without duplicates.
        m_list.Clear();
    }
    
    private void LoadEquipmentData(EquipDataManager.EquipmentCase equipmentCase)
    {
        // The path array is indexed by the enum's integer value, so the enum's order must match
        // the order of EquipmentDataPath.
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>(EquipDataManager.EquipmentDataPath[(int)equipmentCase]);
        Debug.CheckJsonRead(jsonAsset, "equipmentList 문제가 있습니다!");

        EquipData equip = null;

        JsonReader reader = new JsonReader(jsonAsset.text);

        // Reading stops at the first array-end token or when the tokens run out.
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                equip = new EquipData();

                // Defaults for keys a record may omit: no ability types, gacha enabled, and the
                // invalid enchant id.
                equip.type_1st = equip.type_2nd = equip.type_3rd = EquipAbilityType.None;
                equip.gacha = true;
                equip.enchant_id = CommonConst.INVALID_EQUIP_ENCHANT_ID;
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // Packs the three categories into one number: main 2, sub 3 and subEvent 1 give
                // 2000 + 30 + 1 = 2031. The parts stay separable only while subEventCate is below
                // 10 and subCate is below 100.
                equip.ncCategory = (int)equip.mainCate * 1000 + (int)equip.subCate * 10 + (int)equip.subEventCate;
                // Runs only after every field of the record has been read.
                equip.SetupNmssVar();
                m_list.Add(equip);
                equip = null;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                // Each key is compared by exact name, and its value is read into the matching
                // field; a key that matches none of these names sets nothing.
                if (JsonUtil.IsPropertyName(reader, "id"))
                {
                    equip.id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "name"))
                {
                    equip.name = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "icon"))
                {
                    equip.icon = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "grade"))
                {
                    equip.grade = (EquipGrade)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "price"))
                {
                    equip.price = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "type1"))
                {
                    equip.type_1st = (EquipAbilityType)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "value1"))
                {
                    equip.value_1st_var = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "type2"))
                {
                    equip.type_2nd = (EquipAbilityType)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "value2"))
                {
                    equip.value_2nd_var = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "type3"))
                {
                    equip.type_3rd = (EquipAbilityType)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "value3"))
                {
                    equip.value_3rd_var = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "desc"))
                {
                    equip.desc = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "optionDesc"))
                {
                    equip.optionDesc = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "tooltip"))
                {
                    equip.tooltip = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "gacha"))
                {
                    equip.gacha = JsonUtil.GetValueBoolean(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_type_id"))
                {
                    equip.enchant_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "maincate"))
                {
                    equip.mainCate = (E_MAIN_CATE)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "subcate"))
                {
                    equip.subCate = (E_SUB_CATE)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "subeventcate"))
                {
                    equip.subEventCate = (E_SUB_EVENT_CATE)JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "visible"))
                {
                    // The JSON key visible fills historyVisible.
                    equip.historyVisible = JsonUtil.GetValueBoolean(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "evolvekey"))
                {
                    equip.evolveKey = JsonUtil.GetValueInt(reader);
                }

                else if (JsonUtil.IsPropertyName(reader, "parentid"))
                {
                    equip.parentID = JsonUtil.GetValueInt(reader);
                }

                else if (JsonUtil.IsPropertyName(reader, "exclusivePrefab"))
                {
                    equip.exclusivePrefab = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "limitLv"))
                {
                    equip.limitLv = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "setOption"))
                {
                    equip.setOptionIndex = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "limitCharID"))
                {
                    equip.limitCharID = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "collection_id"))
                {
                    // The JSON key collection_id fills colletctionid.
                    equip.colletctionid = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "childEqip"))
                {
                    // The comma-separated values under childEqip, linkmatid and quicklinktype
                    // become int arrays through CommonUtil.ParseStrToIntArray; the key childEqip
                    // fills childEquip.
                    equip.childEquip = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "linkmatid"))
                {
                    equip.m_linkMatID = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "quicklinktype"))
                {
                    equip.quicklinktype = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
                }
            }
        }


        // The reader is closed once the table's array ends or its tokens run out.
        reader.Close();
    }
}
