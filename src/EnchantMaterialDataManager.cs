/*
 * Loads the enchant material table from a JSON text asset into a dictionary keyed by item ID and
 * answers lookups on it. The first read of instance builds the object, whose constructor parses
 * the whole file, and registers it with DataManagerHelper. Destructor empties the dictionary and
 * drops the instance, so the next access loads the file again. Unknown IDs give null from the
 * lookup, which the name and sprite helpers turn into empty strings, while the list and icon
 * queries scan every entry in dictionary order.
 */
using System.Collections.Generic;

using LitJson;

using UnityEngine;

public class EnchantMaterialDataManager: IDataManager
{
    /// <summary>
    /// Filled once by LoadEnchantMaterialData from the constructor; emptied by Destructor.
    /// </summary>
    Dictionary<int, MaterialData> m_materialList = null;

    private static EnchantMaterialDataManager _instance = null;
    public static EnchantMaterialDataManager instance
    {
        get
        {
            // Later accesses reuse this object until Destructor sets the field back to null.
            if (_instance == null)
    		{
    			_instance = new EnchantMaterialDataManager();
                DataManagerHelper.Instance.Add(_instance);
    		}
    		return _instance;
        }
    }

    private EnchantMaterialDataManager()
    {
        LoadEnchantMaterialData();
    }

    /// <summary>
    /// Anyone still holding the old reference after this sees an empty table; the next instance
    /// access rereads the file.
    /// </summary>
    public void Destructor()
    {
        m_materialList.Clear();
        EnchantMaterialDataManager._instance = null;
    }

    /// <summary>
    /// TryGetValue leaves ret null for a missing ID, so callers must check for null.
    /// </summary>
    public MaterialData GetEnchantMaterialData(int a_itemID)
    {
        MaterialData ret;
        m_materialList.TryGetValue(a_itemID, out ret);
        return ret;
    }

    public string GetName(int a_itemID)
    {
        MaterialData data = GetEnchantMaterialData(a_itemID);
        return (data != null) ? data.ItemName : string.Empty;
    }

    /// <summary>
    /// Uses the main type's sprite, falling back to the sub type's sprite when that one is null or
    /// empty; an unknown ID gives an empty string.
    /// </summary>
    public string GetSpriteName(int a_itemID)
    {
        string sprName = string.Empty;
        MaterialData itemInfo = GetEnchantMaterialData(a_itemID);
		if(itemInfo != null) {
			sprName = CommonUtil.GetSpriteName(itemInfo.MainType);
			if ( string.IsNullOrEmpty(sprName) )
			{
				sprName = CommonUtil.GetSpriteName(itemInfo.SubType);
			}
		}

        return sprName;
    }

    /// <summary>
    /// Returns an empty list, not null, when nothing matches.
    /// </summary>
    public List<MaterialData> GetDataListWithMainType(EnchantMaterialMainType mainType)
    {
        List<MaterialData> ret = new List<MaterialData>();
        Dictionary<int, MaterialData>.Enumerator pair = m_materialList.GetEnumerator();
        while(pair.MoveNext())
        {
            MaterialData i = pair.Current.Value;
            if(i != null)
            {
                if(mainType == i.MainType)
                {
                    ret.Add(i);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the reward's own icon first, then the icon of every entry with the same GetGradeIdx
    /// value, which includes the reward again when it passes the filter. For
    /// LINEAGE_BLESS_SCROLL_GACHA only bless scrolls are collected. Example: a halidom reward
    /// yields its icon and then every halidom icon, since all halidoms share index 99. An unknown
    /// id yields an empty array.
    /// </summary>
    public Texture[] GetIconTextures(int id, REWARD_TYPE rewardType)
    {
        MaterialData rewardMatData = GetEnchantMaterialData(id);
        List<MaterialData> matList = new List<MaterialData>();
        if(rewardMatData != null)
        {
            Dictionary<int, MaterialData>.Enumerator pair = m_materialList.GetEnumerator();
            while(pair.MoveNext())
            {
                MaterialData i = pair.Current.Value;
                if(i != null)
                {
                    if(rewardType != REWARD_TYPE.LINEAGE_BLESS_SCROLL_GACHA || i.isBlessScroll())
                    {
                        if(rewardMatData.GetGradeIdx() == i.GetGradeIdx())
                        {
                            matList.Add(i);
                        }    
                    }
                }
            }
        }  

        List<Texture> textures = new List<Texture>(matList.Count);
        if(rewardMatData != null)
        {
            textures.Add(rewardMatData.iconTexture);
        }
        for(int i = 0;i<matList.Count;i++)
        {
            textures.Add(matList[i].iconTexture);
        }

        return textures.ToArray();
    }

    /// <summary>
    /// Streams JSON tokens: ObjectStart starts a new entry, each known PropertyName sets one field
    /// from its value, and ObjectEnd stores the entry under its id. Unknown property names and
    /// other tokens, such as array starts, are skipped, and a repeated id makes Dictionary.Add
    /// throw.
    /// </summary>
    void LoadEnchantMaterialData()
    {
        m_materialList = new Dictionary<int, MaterialData>();
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/enchantMaterialList.txt");
        MaterialData pEnchantMaterialData = null;
        JsonReader reader = new JsonReader(textAsset.text);

        while( reader.Read() )
        {
            if( "ObjectStart" == reader.Token.ToString() )
            {
                pEnchantMaterialData = new MaterialData();
            }
            else if( "ObjectEnd" == reader.Token.ToString() )
            {
                m_materialList.Add(pEnchantMaterialData.ItemID, pEnchantMaterialData);
            }
            else if( "PropertyName" == reader.Token.ToString() )
            {
                if( JsonUtil.IsPropertyName(reader, "id") )
                {
                    pEnchantMaterialData.ItemID = JsonUtil.GetValueInt(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "name") )
                {
                    pEnchantMaterialData.ItemName = JsonUtil.GetValue(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "icon") )
                {
                    // The setter stores the bare icon name; the ItemIconPath getter adds the
                    // folder and extension.
                    pEnchantMaterialData.ItemIconPath = JsonUtil.GetValue(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "price") )
                {
                    pEnchantMaterialData.ItemPrice = JsonUtil.GetValueInt(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "desc") )
                {
                    pEnchantMaterialData.ItemDesc = JsonUtil.GetValue(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "maintype") )
                {
                    // The integer code is cast straight to the enum.
                    pEnchantMaterialData.MainType = (EnchantMaterialMainType)JsonUtil.GetValueInt(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "subtype") )
                {
                    pEnchantMaterialData.SubType = (EnchantMaterialSubType)JsonUtil.GetValueInt(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "shopicon") )
                {
                    // Like icon, this stores the bare shop icon name through the path property's
                    // setter.
                    pEnchantMaterialData.ShpoIconPath = JsonUtil.GetValue(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "exp") )
                {
                    pEnchantMaterialData.Exp = JsonUtil.GetValueInt(reader);
                    continue;
                }
                else if( JsonUtil.IsPropertyName(reader, "grade") )
                {
                    pEnchantMaterialData.Grade = JsonUtil.GetValueInt(reader);
                    continue;
                }
            }
        }
        reader.Close();
    }
}
