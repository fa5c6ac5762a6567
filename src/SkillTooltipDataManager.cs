/*
 * Holds skill tooltip names and descriptions keyed by id string. SkilltToolTipDataTable fills one
 * Hashtable from two JSON text assets, storing each entry as a (name, desc) pair, and is marked
 * with an export attribute naming a bytes path. SkillToolTipDataManager is a lazy singleton that
 * reads the table back from a bytes file and forwards lookups to it. Equipment tooltips share the
 * same table because their ids are prefixed through GetKeyEquipment, so a plain id and an
 * equipment id with the same number do not collide.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;

[System.Serializable]
[ObjectToBinaryExportAttr("Assets/Bundle/GameResource/table/data/skillTooltip.bytes")]
public class SkilltToolTipDataTable : IObjectToBinaryExport
{
	/// <summary>
	/// Maps an id string to a KeyValuePair whose Key is the name and Value is the description; both
	/// loaders write into this one table.
	/// </summary>
	public Hashtable dataTable_ = new Hashtable();
	
	public SkilltToolTipDataTable()
	{
	}
	
	public Hashtable GetHashTable()
	{
		return dataTable_;
	}
	
	public void LoadAssetTable()
	{
		// Order matters only for repeated keys: plain skill rows are added first, and a later row
		// with an equal key is logged and dropped.
		LoadData_skillTooltip();
		LoadData_SkillTooltip_Equipment();
	}

	public void Dispose()
	{
		dataTable_.Clear();
	}
	
	void LoadData_skillTooltip()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/skillTooltip.txt");
		Debug.CheckJsonRead(textAsset, "skillTooltip.txt 문제가 있습니다.!");
		
		string id = null;
		string nameParam = null;
		string descParam = null;

		JsonReader reader = new JsonReader(textAsset.text);
		// Reads token by token; id, name and desc hold the properties seen so far, and an entry is
		// added at each object end. They are not reset between objects, so an object missing a
		// property carries the previous object's value.
		while(reader.Read()) {
			
			if(JsonUtil.IsObjectEndToken(reader)){
				
				if(dataTable_.ContainsKey(id)){
					Debug.LogError(string.Format("skillTooltip.txt : duplicated key {0}", id));
				}
				else{
					dataTable_.Add(id, new KeyValuePair<string, string>(nameParam, descParam));
				}
			}
			else if(JsonUtil.IsPropertyToken(reader)){
				
				if(JsonUtil.IsPropertyName(reader, "id")){
					id = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "name")){
					nameParam = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "desc")){
					descParam = JsonUtil.GetValue(reader);
				}
			}
		}
		reader.Close();
	}
	
	void LoadData_SkillTooltip_Equipment()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/skillTooltip_Equipment.txt");
		Debug.CheckJsonRead(textAsset, "skillTooltip_Equipment.txt 문제가 있습니다.!");

		string id = null;
		string nameParam = null;
		string descParam = null;

		if(null == textAsset)
		{
			Debug.LogError( "Not found text/data/skillTooltip_Equipment.txt" );
			return;
		}

		JsonReader reader = new JsonReader(textAsset.text);
		while(reader.Read())
		{
			if(JsonUtil.IsObjectEndToken(reader))
			{
				if(dataTable_.ContainsKey(id))
				{
					Debug.LogError(string.Format("skillTooltip.txt : duplicated key {0}", id));
				}
				else
				{
					dataTable_.Add(id, new KeyValuePair<string, string>(nameParam, descParam));
				}
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "id"))
				{
					// The id is stored prefixed, e.g. "101" becomes "E101", to keep equipment rows
					// apart from plain skill rows in the shared table.
					id = SkillToolTipDataManager.GetKeyEquipment( JsonUtil.GetValue(reader) );
				}
				else if(JsonUtil.IsPropertyName(reader, "name"))
				{
					nameParam = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "desc"))
				{
					descParam = JsonUtil.GetValue(reader);
				}
			}
		}

		reader.Close();
	}
	
	public string GetName(string key)
	{
		if(dataTable_.Contains(key)){
			return ((KeyValuePair<string, string>)dataTable_[key]).Key;
		}
		return string.Empty;
	}
	
	public string GetDesc(string key)
	{
		if(dataTable_.Contains(key)){
			return ((KeyValuePair<string, string>)dataTable_[key]).Value;
		}
		return string.Empty;
	}

	public KeyValuePair<string, string> GetData(string key)
	{
		return (KeyValuePair<string, string>) dataTable_[key];
	}

	public bool IsContainsKey(string key)
	{
		return dataTable_.ContainsKey(key);
	}
}

public class SkillToolTipDataManager : IDataManager
{
	private static SkillToolTipDataManager instance_ = null;
	
	public static SkillToolTipDataManager Instance
	{
		get{
			// First access builds the manager, which loads the table, and registers it with
			// DataManagerHelper; Destructor clears instance_ so the next access loads again.
			if(instance_ == null){
				instance_ = new SkillToolTipDataManager();
			
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}
	
	SkilltToolTipDataTable m_table = null;
	
	private SkillToolTipDataManager()
	{
		m_table = null;
		
		// m_table is passed by ref for the loader to fill; if it stays null, the getters below
		// return an empty string, a default pair or false.
		BinaryObject.LoadBinaryData<SkilltToolTipDataTable>(ref m_table, "table/data/skillTooltip.bytes");
	}
	
	public void Destructor()
	{
		if(m_table != null)
			m_table.Dispose();
		
		instance_ = null;
	}
	
	public string GetName(string key)
	{
		if(m_table == null){
			return string.Empty;
		}
		return m_table.GetName(key);
	}
	
	public string GetDesc(string key)
	{
		if(m_table == null){
			return string.Empty;
		}
		return m_table.GetDesc(key);
	}

	public KeyValuePair<string, string> GetData(string key)
	{
		if(m_table == null){
			return new KeyValuePair<string, string>();
		}
		return m_table.GetData(key);
	}


	public bool IsContainsKey(string key)
	{
		if(m_table == null){
			return false;
		}
		return m_table.IsContainsKey(key);
	}

	public static string GetKeyEquipment( string key )
	{
		return string.Format( "E{0}", key );
	}
}
