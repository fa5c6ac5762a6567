/*
 * Loads auto-enchant option rows from a JSON text asset once and serves them as a list. A lazily
 * created singleton runs LoadData in its constructor and registers itself with DataManagerHelper.
 * Destructor empties the list and drops the instance, so the next Instance access builds a new one
 * and reloads the file. Each top-level JSON object becomes one AutoEnchantOptionData, and its
 * Material array becomes AutoEnchantOptionProb entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class AutoEnchantOptionProb
{
	public AUTO_ENCHANT_MAT_OPTION		mask;
	public int							grade;
}

public class AutoEnchantOptionData
{
	public AUTO_ENCHANT_TARGET_OPTION				mask;
	public int										grade;
	public List<AutoEnchantOptionProb>				materialList = new List<AutoEnchantOptionProb>();
}

public class AutoEnchantOptionDataMgr : IDataManager
{
	private AutoEnchantOptionDataMgr()
	{
		LoadData();
	}
	
	private List<AutoEnchantOptionData> dataList_ = new List<AutoEnchantOptionData>();
	
	private static AutoEnchantOptionDataMgr instance_ = null;
	
	public static AutoEnchantOptionDataMgr Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new AutoEnchantOptionDataMgr();
				
				DataManagerHelper.Instance.Add(instance_);
			}
			
			return instance_;
		}
	}
	
	public void Destructor()
	{
		dataList_.Clear();
		
		instance_ = null;
	}
	
	private void LoadData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/autoEnchantOptionData.txt");
		
		AutoEnchantOptionData data = null;
		
		// The parse is token driven: an object start opens a new record, an object end stores it,
		// and property tokens fill whichever record is open.
		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new AutoEnchantOptionData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				dataList_.Add(data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{				
				if (JsonUtil.IsPropertyName(reader, "Mask"))
				{
					data.mask = (AUTO_ENCHANT_TARGET_OPTION)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "Grade"))
				{
					data.grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "Material"))
				{
					// ParseMaterialList consumes tokens through the array end, so the material
					// objects' start and end tokens never reach this loop and cannot open or add
					// an extra record.
					ParseMaterialList(reader, ref data);
				}
			}
		}
		
		reader.Close();
	}
	
	private void ParseMaterialList(JsonReader reader, ref AutoEnchantOptionData data)
	{		
		AutoEnchantOptionProb prob = null;
		
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			
			if (JsonUtil.IsObjectStartToken(reader))
			{
				prob = new AutoEnchantOptionProb();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				data.materialList.Add(prob);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "Mask"))
				{
					prob.mask = (AUTO_ENCHANT_MAT_OPTION)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "Grade"))
				{
					prob.grade = JsonUtil.GetValueInt(reader);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the stored list itself, so callers see and share the same instance that Destructor
	/// clears.
	/// </summary>
	public List<AutoEnchantOptionData> GetList()
	{
		return dataList_;
	}
}
