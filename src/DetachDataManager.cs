using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The soul stone detach cost table (text/data/soulStoneDetachList.txt): a list of objects
/// {"grade", "reward_type", "reward_value", "reward_qty"}, one a stone grade.
/// </summary>
public class DetachDataManager : IDataManager
{
	private static DetachDataManager instance_;
	private readonly List<DetachData> soulStone_ = new List<DetachData>();

	public static DetachDataManager instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new DetachDataManager();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		soulStone_.Clear();
		instance_ = null;
	}

	/// <summary>Null when the table has no row for the grade.</summary>
	public DetachData GetSoulStoneDetachData(int grade)
	{
		return soulStone_.Find(d => d.grade == grade);
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/soulStoneDetachList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			LitJson.JsonData row = rows[i];
			DetachData data = new DetachData();
			data.grade = (int)row["grade"];
			data.reward_type = (int)row["reward_type"];
			data.reward_value = (int)row["reward_value"];
			data.reward_qty = (int)row["reward_qty"];
			soulStone_.Add(data);
		}
	}
}
