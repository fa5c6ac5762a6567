using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// A game table read from text/data/FILE.txt (a JSON array of TData rows), made and loaded the
/// first time instance is read. TTable is the table's own class, which names the file and
/// answers the table's questions.
/// </summary>
public abstract class TableData<TTable, TData> : ITableData where TTable : TableData<TTable, TData>, new()
{
	private static TTable instance_;

	public static TTable instance
	{
		get
		{
			if (null == instance_)
			{
				instance_ = new TTable();
				instance_.Load();
			}
			return instance_;
		}
	}

	protected List<TData> rows_ = new List<TData>();

	/// <summary>The file name under text/data/, without ".txt".</summary>
	protected abstract string FileName { get; }

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/" + FileName + ".txt");
		if (null != asset && !string.IsNullOrEmpty(asset.text))
			rows_.AddRange(JsonMapper.ToObject<List<TData>>(asset.text));
	}

	public void DestroyInstance()
	{
		instance_ = null;
	}

	public string GetDataClassName()
	{
		return typeof(TData).Name;
	}
}
