using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The decompose table (text/data/decomposeList.txt): a list of objects {"kind": "equip" or
/// "soulstone", "grade", "theme" (soul stones only), "mat": [[material id, count], ...]}. A count of
/// CHANCE_VALUE means the material comes only by chance, in an amount not known beforehand.
/// </summary>
public class DecomposeDataManager : IDataManager
{
	public const int CHANCE_VALUE = 0;

	private static DecomposeDataManager instance_;
	private readonly List<EquipDecomposeData> equip_ = new List<EquipDecomposeData>();
	private readonly List<EquipDecomposeData> soulStone_ = new List<EquipDecomposeData>();

	public static DecomposeDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new DecomposeDataManager();
				instance_.Load();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		instance_ = null;
	}

	public EquipDecomposeData GetEquipData(int grade)
	{
		return equip_.Find(d => d.grade == grade);
	}

	public EquipDecomposeData GetSoulStoneData(int theme, int grade)
	{
		return soulStone_.Find(d => d.theme == theme && d.grade == grade);
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/decomposeList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			LitJson.JsonData row = rows[i];
			EquipDecomposeData data = new EquipDecomposeData();
			data.grade = (int)row["grade"];
			data.theme = row.ContainsKey("theme") ? (int)row["theme"] : 0;
			LitJson.JsonData mats = row["mat"];
			for (int j = 0; j < mats.Count; j++)
				data.resultList.Add(new DecomposeResultData { matId = (int)mats[j][0], count = (int)mats[j][1] });
			if ((string)row["kind"] == "soulstone")
				soulStone_.Add(data);
			else
				equip_.Add(data);
		}
	}
}
