/*
 * Loads the decompose table from a JSON text asset and looks up rows by character class. Every
 * read of instance calls loadTable, which parses only while the list is empty. OnDisable drops the
 * list, which forces a reload on the next access. Awake sets the static instance, so instance
 * works only after this component has awoken.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/beyondDecompose/beyondDecomposeTable")]
public class beyondDecomposeTable : MonoBehaviour
{
	private List<beyondDecomposeData> _dataTable;

	private static beyondDecomposeTable _instance = null;
	public static beyondDecomposeTable instance
	{
		get
		{
			_instance.loadTable();
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDisable()
	{
		if (_dataTable != null)
		{
			_dataTable.Clear();
			_dataTable = null;
		}
	}

	public beyondDecomposeData GetData(int a_charType)
	{
		// A linear search that returns the first row whose charType matches, or null. It relies on
		// loadTable having run through instance.
		for (int i = 0; i < _dataTable.Count; ++i)
		{
			beyondDecomposeData raw = _dataTable[i];
			if (raw != null && raw.charType == a_charType)
				return raw;
		}

		return null;
	}

	public void loadTable()
	{
		if (_dataTable == null)
			_dataTable = new List<beyondDecomposeData>();

		// A filled list means the table is already loaded; an asset with no rows leaves it empty,
		// so the asset is read again on each access.
		if (_dataTable.Count > 0)
			return;

		TextAsset ta = AssetBundleLoader.Load<TextAsset>("text/data/beyondDecomposeTable.txt");
		JsonReader reader = new JsonReader(ta.text);

		_dataTable.Clear();
		beyondDecomposeData data = null;
		// An object start creates a row, the three known properties fill it, and an object end
		// adds it to the list; any other token changes nothing.
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				continue;
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				continue;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new beyondDecomposeData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				_dataTable.Add(data);
			}
			else if (JsonUtil.IsPropertyName(reader, "chartype"))
			{
				data.charType = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "price"))
			{
				data.price = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "returnvalue"))
			{
				data.returnvalue = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
	}
}
