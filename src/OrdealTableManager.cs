/*
 * Loads the ordeal table from a JSON text asset into a dictionary keyed by id. It also turns the
 * ordeal ids held in SharedData.ordealData into records for the UI. The singleton loads the table
 * the first time Instance is read and registers itself with DataManagerHelper. Destructor empties
 * the table and drops the instance, so the next Instance read loads it again. SetOrdealText walks
 * every shared slot through GetData and fills the sprite and label at the same position.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class OrdealTableManager : IDataManager
{
	private readonly StringBuilder Path = new StringBuilder("text/data/OrdealList.txt");
	private Dictionary<int, OrdealData> m_dic = new Dictionary<int, OrdealData>();
	/// <summary>
	/// Key list cached by GetIDList and rebuilt only while the stored list is null or empty.
	/// </summary>
	private List<int> mIDList = null;
	
	//
	public OrdealTableManager() { }
	private static OrdealTableManager _instance = null;
	public static OrdealTableManager Instance
	{
		get
		{
			if( _instance == null)
			{
				_instance = new OrdealTableManager();
				_instance.LoadTable();
				DataManagerHelper.Instance.Add(_instance);
			}
			return _instance;
		}
	}
	public void Destructor()
    {
		m_dic.Clear();
		_instance = null;
    }

	/// <summary>
	/// index is a position in SharedData.ordealData, not an ordeal id; the id read there is then
	/// looked up in the table. Returns null when the shared list is empty, when the id is 0 or
	/// negative, or when the id is not in the table, the last case also logging an error.
	/// </summary>
	public OrdealData GetData(int index)
    {
		if (SharedData.ordealData.Count > 0)
		{
			int id = SharedData.ordealData[index].get();

			if (id > 0)
			{
				if (m_dic.ContainsKey(id))
				{
					return m_dic[id];
				}
				else
				{
					Debug.LogError("OrdealData not data!!");
				}
			}
		}

		return null;
	}

    /// <summary>
    /// Streams the JSON tokens: each object start begins a new record, property tokens fill its
    /// fields by name, and each object end stores the record under its id. Properties with other
    /// names are ignored.
    /// </summary>
    private void LoadTable()
    {
		TextAsset asset = AssetBundleLoader.Load<TextAsset>(Path.ToString());
		
		if( null == asset)
		{
			Debug.LogError("file not find. path:"+Path.ToString());
			// A missing asset leaves the table as it was, after logging.
			return ;
		}
		
		OrdealData data=null;
		m_dic.Clear();
		
		LitJson.JsonReader reader = new LitJson.JsonReader(asset.text);
		while (reader.Read()) 
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new OrdealData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// Dictionary.Add throws on a repeated id, so ids in the file must be unique.
				m_dic.Add(data.id, data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
                if (JsonUtil.IsPropertyName(reader, "id"))
                {
					data.id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "type"))
				{
					// type and category arrive as raw ints cast to the enums: 0 is PLAYER or BUFF,
					// 1 is ENEMY or PASSIVE.
					data.type = (OrdealData.TYPE)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "category"))
				{
					data.category = (OrdealData.CATEGORY)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "index"))
				{
					data.index = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "title"))
                {
					data.title = JsonUtil.GetValue(reader);
				}
            }
		}
		reader.Close();
    }

	/// <summary>
	/// Copies the table's ids into a list and returns that same cached list on later calls.
	/// </summary>
	public List<int> GetIDList()
	{
		if (m_dic.IsNullOrEmpty() == false && mIDList.IsNullOrEmpty() == true)
		{
			mIDList = new List<int>(m_dic.Keys);
		}
		return mIDList;
	}

	/// <summary>
	/// Unknown ids give an empty string rather than null.
	/// </summary>
	public string GetTitle(int id)
	{
		if (m_dic.ContainsKey(id))
			return m_dic[id].title;
		return string.Empty;
	}

	/// <summary>
	/// Both arrays must be at least as long as SharedData.ordealData. Returns true when any slot
	/// resolved to a record.
	/// </summary>
	public bool SetOrdealText(UISprite[] _title, UILabel[] _labelName)
	{
		bool bOrdeal = false;

		int index = 0;

		for (int i = 0; i < SharedData.ordealData.Count; i++)
		{
			OrdealData data = GetData(i);

			if (data != null)
			{
				_title[index].gameObject.SetActive(true);
				_labelName[index].gameObject.SetActive(true);

				// Player buff, player passive and every other record, which covers all enemy ones,
				// each get their own sprite tint and NGUI colour tag around the title.
				if (data.type == OrdealData.TYPE.PLAYER && data.category == OrdealData.CATEGORY.BUFF)
				{
					_title[index].color = new Color(0.78f, 0.35f, 0.28f);
					_labelName[index].text = string.Format("[ff7059]{0}[-]", data.title);
				}
				else if (data.type == OrdealData.TYPE.PLAYER && data.category == OrdealData.CATEGORY.PASSIVE)
				{
					_title[index].color = new Color(1f, 1f, 1f);
					_labelName[index].text = string.Format("[ffffff]{0}[-]", data.title);
				}
				else
				{
					_title[index].color = new Color(0.65f, 0.51f, 0.87f);
					_labelName[index].text = string.Format("[bc94ff]{0}[-]", data.title);
				}

				bOrdeal = true;
			}

			// index advances even for empty slots, so UI element i always matches shared slot i.
			// Elements for empty slots are left as they were.
			index += 1;
		}

		return bOrdeal;
	}
}
