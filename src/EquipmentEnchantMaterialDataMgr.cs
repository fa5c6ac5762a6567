using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The equipment upgrade material table (text/data/equipmentEnchantMaterialTable.txt): a list of
/// objects {"grade", "limitLv", "matid", "price"}, one a grade and limit level.
/// </summary>
public class EquipmentEnchantMaterialDataMgr : IDataManager
{
	private static EquipmentEnchantMaterialDataMgr instance_;
	private readonly List<EquipEnchantMaterialData> dataList_ = new List<EquipEnchantMaterialData>();

	public static EquipmentEnchantMaterialDataMgr Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new EquipmentEnchantMaterialDataMgr();
				instance_.Load();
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

	/// <summary>The row of the grade and limit level; an empty row (no material, price 0) when the table has none.</summary>
	public EquipEnchantMaterialData GetEnchantData(int grade, int limitLv)
	{
		EquipEnchantMaterialData data = dataList_.Find(d => d.grade == grade && d.limitLv == limitLv);
		if (data == null)
		{
			data = new EquipEnchantMaterialData();
			data.grade = grade;
			data.limitLv = limitLv;
		}
		return data;
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/equipmentEnchantMaterialTable.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			LitJson.JsonData row = rows[i];
			EquipEnchantMaterialData data = new EquipEnchantMaterialData();
			data.grade = (int)row["grade"];
			data.limitLv = row.ContainsKey("limitLv") ? (int)row["limitLv"] : 0;
			data.matid = (int)row["matid"];
			data.price = (int)row["price"];
			dataList_.Add(data);
		}
	}
}
