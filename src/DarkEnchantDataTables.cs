using System.Collections.Generic;
using UnityEngine;

/// <summary>The dark stone items (text/data/darkStoneItem.txt, a JSON array of DarkStoneItemData rows), by id.</summary>
public class DarkEnchantDataTables
{
	private static DarkEnchantDataTables _instance;
	public static DarkEnchantDataTables Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DarkEnchantDataTables();
				_instance.Load();
			}
			return _instance;
		}
	}

	private readonly Dictionary<int, DarkStoneItemData> m_items = new Dictionary<int, DarkStoneItemData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/darkStoneItem.txt");
		if (asset == null)
			return;
		List<DarkStoneItemData> list = LitJson.JsonMapper.ToObject<List<DarkStoneItemData>>(asset.text);
		if (list == null)
			return;
		foreach (DarkStoneItemData item in list)
			m_items[item.id] = item;
	}

	/// <summary>Null for an unknown id.</summary>
	public DarkStoneItemData GetItemData(int id)
	{
		DarkStoneItemData item;
		return m_items.TryGetValue(id, out item) ? item : null;
	}

	/// <summary>The icons a draw of the item rolls through: the item's own first, then the others
	/// of its grade.</summary>
	public static Texture[] GetRandomIconTextures(int id)
	{
		List<Texture> textures = new List<Texture>();
		DarkStoneItemData item = Instance.GetItemData(id);
		if (item == null)
			return textures.ToArray();
		Texture own = AssetBundleLoader.Load<Texture>(item.iconpath);
		if (own != null)
			textures.Add(own);
		foreach (DarkStoneItemData other in Instance.m_items.Values)
		{
			if (other == item || other.grade != item.grade)
				continue;
			Texture texture = AssetBundleLoader.Load<Texture>(other.iconpath);
			if (texture != null)
				textures.Add(texture);
		}
		return textures.ToArray();
	}
}
