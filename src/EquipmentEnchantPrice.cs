/*
 * Loads gold prices for equipment enchanting into a list of grade, level and price rows and looks
 * a price up by target grade and enchant level. The private constructor loads the table, so the
 * singleton is filled on first Instance access and registered with DataManagerHelper; Destructor
 * clears the list and drops the instance.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EquipmentEnchantPriceData
{
	public int targetGrade;
	public int enchantLevel;
	public int price;
}

/// <summary>
/// 방어구 강화시 소모되는 골드 관리
/// </summary>
public class EquipmentEnchantDataTables : IDataManager
{
    /// <summary>
    /// Initial capacity only; the list grows past 70 rows as needed.
    /// </summary>
    private List<EquipmentEnchantPriceData> _priceTable = new List<EquipmentEnchantPriceData>(70);

    #region SingleTone
    
    private EquipmentEnchantDataTables()
    {
        LoadPriceTable();
    }
    
    static EquipmentEnchantDataTables _instance = null;
    public static EquipmentEnchantDataTables Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EquipmentEnchantDataTables();
                DataManagerHelper.Instance.Add(_instance);
            }

            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// 자신의 강화 수치를 통해 방어구 강화시 필요한 골드량 획득
    /// </summary>
	public int GetEnchantPrice(int targetGrade, int enchantLevel)
	{
        // The first row matching both grade and level wins, since the load does not check for
        // duplicates; no match returns -1 rather than 0.
        EquipmentEnchantPriceData priceData = _priceTable.Find((EquipmentEnchantPriceData data) => data.targetGrade == targetGrade && data.enchantLevel == enchantLevel);
        if (priceData != null)
        {
            return priceData.price;
        }

        return -1;
	}
    
	public void Destructor()
	{
        _priceTable.Clear();

        _instance = null;
	}

    /// <summary>
    /// 방어구 강화에 필요한 골드량 데이터를 로드 합니다.
    /// </summary>
    void LoadPriceTable()
    {
        TextAsset jsonAsset = AssetBundleLoader.Load<TextAsset>("text/data/equipmentEnchantPricebTable.txt");
        if (jsonAsset == null)
        {
            // Unlike the other loaders here, a missing asset throws instead of only logging.
            throw new UnityException("EquipmentEnchantPricebTable is null.");
        }
        
        JsonReader reader = new JsonReader(jsonAsset.text);
        // Pre-allocated so a property read before any object start writes into an object that is
        // never added, not into null.
        EquipmentEnchantPriceData priceData = new EquipmentEnchantPriceData();
        while (reader.Read())
        {
            if (JsonUtil.IsArrayStartToken(reader))
            {
                _priceTable.Clear();
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                priceData = new EquipmentEnchantPriceData();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                _priceTable.Add(priceData);
            }
            else if (JsonUtil.IsArrayEndToken(reader))
            {
                // Does not end the loop; reading continues until Read returns false at the end of
                // the text.
                continue;
            }
            else if ( JsonUtil.IsPropertyName(reader, "target"))
            {
                priceData.targetGrade = JsonUtil.GetValueInt(reader);
            }
            else if ( JsonUtil.IsPropertyName(reader, "level"))
            {
                priceData.enchantLevel = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "price"))
            {
                priceData.price = JsonUtil.GetValueInt(reader);
            }
        }
        reader.Close();
    }

}
