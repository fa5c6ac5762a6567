using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The character training table (text/data/trainingStepUpList.txt): a list of objects, one per step
/// of a character kind. CHAR_ID_0n, CHAR_QTY_0n and CHAR_DAN_0n (n = 1..4) fill the step's material
/// characters; every other property is read by the row itself.
/// </summary>
public class TrainingStepUpDataManager : IDataManager
{
	private static TrainingStepUpDataManager instance_;
	private readonly Dictionary<int, List<TrainingStepUpData>> table_ = new Dictionary<int, List<TrainingStepUpData>>();

	public static TrainingStepUpDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new TrainingStepUpDataManager();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		table_.Clear();
		instance_ = null;
	}

	/// <summary>The row of the given step of a character kind; null when there is none.</summary>
	public TrainingStepUpData GetData(int character, int step)
	{
		List<TrainingStepUpData> list;
		if (!table_.TryGetValue(character, out list))
			return null;
		return list.Find(d => d.ENCHANT_LV == step);
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/trainingStepUpList.txt");
		if (asset == null)
			return;
		TrainingStepUpData row = null;
		JsonReader reader = new JsonReader(asset.text);
		while (reader.Read())
		{
			if (JsonUtil.IsObjectStartToken(reader))
			{
				row = new TrainingStepUpData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				List<TrainingStepUpData> list;
				if (!table_.TryGetValue(row.TARGET_ID, out list))
					table_[row.TARGET_ID] = list = new List<TrainingStepUpData>();
				list.Add(row);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				string name = reader.Value.ToString();
				int n = name.StartsWith("CHAR_") ? name[name.Length - 1] - '1' : -1;
				if (n < 0 || n >= row.charMatList.Length)
					row.Parse(row, reader);
				else if (name.StartsWith("CHAR_ID_0"))
					row.charMatList[n].id = JsonUtil.GetValueInt(reader);
				else if (name.StartsWith("CHAR_QTY_0"))
					row.charMatList[n].qty = JsonUtil.GetValueInt(reader);
				else if (name.StartsWith("CHAR_DAN_0"))
					row.charMatList[n].dan_lv = JsonUtil.GetValueInt(reader);
				else
					row.Parse(row, reader);
			}
		}
		reader.Close();
	}
}
