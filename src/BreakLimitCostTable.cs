/*
 * Holds the break-limit cost table, loaded from a JSON text asset and keyed by the max level a
 * character reaches after the break. Each row carries a price and per-class material items. A
 * lazily created singleton loads the table in its constructor and registers with
 * DataManagerHelper. Destructor clears the table and drops the instance, so the next access
 * reloads the file. Callers pass the current max level; GetNextLevel turns it into the row key,
 * and material entries within a row are looked up by GetKey(class).
 */
using System.Collections.Generic;
using RTNetworkCharacter;
using UnityEngine;

public class BreakLimitCostTable : IDataManager
{
    // 限界突破費用リスト
    private Dictionary<int, EnchantMain.EnchantPrice> _tableBreakLimitCost = new Dictionary<int, EnchantMain.EnchantPrice>();

	private BreakLimitCostTable()
    {
        LoadPriceTable();
    }

    private static BreakLimitCostTable _instance = null;
    public static BreakLimitCostTable instance
    {
        get
        {
            if (_instance == null)
            {
                // If LoadPriceTable throws inside the constructor, the assignment and the Add call
                // never run, so _instance stays null and the next access tries the load again.
                _instance = new BreakLimitCostTable();
                DataManagerHelper.Instance.Add(_instance);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Price of the next break for the character's current maxLevel, or -1 when the table has no
    /// row for that next level.
    /// </summary>
    public int GetBreakLimitCost( ref CharacterData characterData )
    {
        int nextLevel = GetNextLevel( characterData.maxLevel );

        return GetBreakLimitCost( nextLevel );
    }

    public int GetBreakLimitCost( int nextMaxLevel )
    {
        // -1 is the "no row" result, returned whenever the computed next max level is not a key in
        // the table.
        int cost = -1;

        if( _tableBreakLimitCost.ContainsKey( nextMaxLevel ) )
        {
            cost = _tableBreakLimitCost[ nextMaxLevel ]._price;
        }

        return cost;
    }

    /// <summary>
    /// Picks the row by next max level, then the entry by the character's class key. If either the
    /// row or the class entry is absent, a default-constructed item is returned.
    /// </summary>
    public EnchantMain.sPriceMaterialItem GetBreakLimitMaterialItem( CharacterData characterData )
    {
        int nextLevel = GetNextLevel( characterData.maxLevel );

        if( _tableBreakLimitCost.ContainsKey( nextLevel ) )
        {
            int charClass = (int)CharacterDataManager.GetCharacterClass( characterData.character );
            int key = GetKey( charClass );

            if( _tableBreakLimitCost[ nextLevel ]._table.ContainsKey( key ) )
            {
                return _tableBreakLimitCost[ nextLevel ]._table[ key ];
            }
        }

        return new EnchantMain.sPriceMaterialItem();
    }

    public int GetBreakLimitBeyondCharacterCount( int curMaxLevel, int charClass )
    {
        int nextLevel = GetNextLevel(curMaxLevel);
        if(_tableBreakLimitCost.ContainsKey(nextLevel))
        {
            int key = GetKey(charClass);
            // Requires an entry for this class under the row; the dictionary indexer throws
            // KeyNotFoundException if it is missing. The -1 result covers only a missing level
            // row.
            return _tableBreakLimitCost[nextLevel]._table[key]._materialCharCnt;
        }
        else
        {
            return -1;
        }
    }

    // 次の最大レベルを取得（上限で打ち止め）
    public int GetNextLevel( int curMaxLevel )
    {
        // There are three bands. Above BreakLimitBeyondCharacterLevel, the beyond step is capped
        // at ArousalCharacterMaxLevel. Exactly at that level, the same step is capped at
        // BreakLimitBeyondCharacterMaxLevel. Below it, BreakLimitLevelStep is capped at
        // BreakLimitMaxLevel. Once a cap is reached, the result equals curMaxLevel.
        if (curMaxLevel > CommonConst.BreakLimitBeyondCharacterLevel)
        {
            return Mathf.Min(curMaxLevel + CommonConst.BreakLimitBeyondLevelStep, CommonConst.ArousalCharacterMaxLevel);
        }
        else if (curMaxLevel >= CommonConst.BreakLimitBeyondCharacterLevel)
        {
            return Mathf.Min(curMaxLevel + CommonConst.BreakLimitBeyondLevelStep, CommonConst.BreakLimitBeyondCharacterMaxLevel);
        }
        else
        {
            return Mathf.Min(curMaxLevel + CommonConst.BreakLimitLevelStep, CommonConst.BreakLimitMaxLevel);
        }
    }

	public void Destructor()
    {
        _tableBreakLimitCost.Clear();

        // Nulling the static reference makes the next instance access build a new object and
        // reload the file.
        _instance = null;
    }

    private void LoadPriceTable()
    {
        var assetText = AssetBundleLoader.Load<TextAsset>("text/data/breakLimitCostTable.txt");
        if ( assetText == null )
        {
            // Thrown during construction, so a missing asset leaves the singleton unset rather
            // than empty.
            throw new UnityException("BreakLimitCostTable is null.");
        }

        int curLevel = 0;
        EnchantMain.EnchantPrice enchantPrice = null;

        LitJson.JsonReader reader = new LitJson.JsonReader(assetText.text);
        while ( reader.Read() )
        {
            if ( JsonUtil.IsArrayStartToken(reader) )
            { 
                // Only the top-level array start reaches this check; the nested data array is read
                // inside ParseTableMaterialPrice.
                _tableBreakLimitCost.Clear();
                continue; 
            }

            if ( JsonUtil.IsArrayEndToken(reader) )
            {
                break;
            }

            if ( JsonUtil.IsObjectStartToken(reader) ) 
            {
                // Each top-level object is one level row. curLevel is reset here, so a row without
                // max_level would be stored under key 0.
                curLevel = 0;
                enchantPrice = new EnchantMain.EnchantPrice();
                continue;
            }

            if ( JsonUtil.IsObjectEndToken(reader) ) 
            { 
                // Dictionary.Add throws ArgumentException if two rows carry the same max_level.
                _tableBreakLimitCost.Add( curLevel, enchantPrice );
                continue; 
            }

            if ( JsonUtil.IsPropertyToken(reader) )
            {
                if ( JsonUtil.IsPropertyName(reader, "max_level") )
                {
                    curLevel = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "price") )
                {
                    enchantPrice._price = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "data") )
                {
                    // Hands the reader over to consume the whole data array. Control returns here
                    // after its closing token, so the outer loop never sees that array's end.
                    ParseTableMaterialPrice(reader, ref enchantPrice);
                }
            }
        }
       reader.Close();
    }

    private void ParseTableMaterialPrice(  LitJson.JsonReader reader, ref EnchantMain.EnchantPrice data )
    {
        int charClass = 0;
        EnchantMain.sPriceMaterialItem item;
        item = new EnchantMain.sPriceMaterialItem();

        while ( reader.Read() )
        {
            if ( JsonUtil.IsArrayEndToken(reader) )
            { 
                break;
            }

            if ( JsonUtil.IsObjectEndToken(reader) )
            { 
                // Material entries are stored under class times 100000. A later entry whose class
                // gives an existing key is not added.
                int key = GetKey( charClass );                

                if ( !data._table.ContainsKey( key ) )
                {
                    data._table.Add( key, item );
                }
                continue;
            }

            if ( JsonUtil.IsPropertyToken(reader) ) 
            {
                if ( JsonUtil.IsPropertyName(reader, "class") )
                {
                    charClass = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "materialCharCnt") )
                {
                    item._materialCharCnt = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "id") )
                {
                    item._id = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "cnt") )
                {
                    item._cnt = JsonUtil.GetValueInt(reader);
                    continue;
                }
                
                if ( JsonUtil.IsPropertyName(reader, "id_2") )
                {
                    item._id_2 = JsonUtil.GetValueInt(reader);
                    continue;
                }

                if ( JsonUtil.IsPropertyName(reader, "cnt_2") )
                {
                    item._cnt_2 = JsonUtil.GetValueInt(reader);
                    continue;
                }
            }
        }
    }

    private int GetKey( int _class )
    {
        // For example, class 3 gives key 300000 and class 0 gives key 0.
        return (_class * 100000);
    }
}
