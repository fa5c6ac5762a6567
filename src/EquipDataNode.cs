using System.Collections.Generic;

/// <summary>The equipment kinds of one main category, by sub category, in table order.</summary>
public class EquipDataNode
{
	private readonly Dictionary<E_SUB_CATE, List<EquipData>> storage_ = new Dictionary<E_SUB_CATE, List<EquipData>>();

	public void Add(EquipData data)
	{
		List<EquipData> list;
		if (!storage_.TryGetValue(data.subCate, out list))
			storage_[data.subCate] = list = new List<EquipData>();
		list.Add(data);
	}

	public Dictionary<E_SUB_CATE, List<EquipData>> GetStorage()
	{
		return storage_;
	}

	/// <summary>The kinds of a sub category; an empty list for none.</summary>
	public List<EquipData> GetEquipData(E_SUB_CATE subCate)
	{
		List<EquipData> list;
		return storage_.TryGetValue(subCate, out list) ? list : new List<EquipData>();
	}
}
