using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Texts that belong to game contents (hints, monster descriptions, NPC speech), grouped by a
/// CONTENTS_ROOT_TYPE root and numbered within it. The table text/data/contentsLocalize.txt is a
/// JSON array of roots: {"root_id": 100, "subs": [{"id": 3, "desc": "LOCALIZATION_KEY"}, ...]};
/// each desc is a Localization key.
/// </summary>
public static class ContentsLocalizeManager
{
	public class Sub
	{
		public int id;
		public string desc;
	}

	public class Root
	{
		public int root_id;
		public List<Sub> subs;
	}

	private static Dictionary<int, List<Sub>> s_table;

	private static Dictionary<int, List<Sub>> table
	{
		get
		{
			if (s_table == null)
			{
				s_table = new Dictionary<int, List<Sub>>();
				TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/contentsLocalize.txt");
				if (asset == null || string.IsNullOrEmpty(asset.text))
				{
					Debug.LogError("ContentsLocalizeManager: no text/data/contentsLocalize.txt");
				}
				else
				{
					List<Root> roots = JsonMapper.ToObject<List<Root>>(asset.text);
					for (int i = 0; roots != null && i < roots.Count; i++)
					{
						if (roots[i].subs != null)
						{
							s_table[roots[i].root_id] = roots[i].subs;
						}
					}
				}
			}
			return s_table;
		}
	}

	/// <summary>The localized text of entry id under the root; "" when the table lacks it.</summary>
	public static string GetText(CONTENTS_ROOT_TYPE root, int id)
	{
		List<Sub> subs;
		if (table.TryGetValue((int)root, out subs))
		{
			Sub sub = subs.Find(s => s.id == id);
			if (sub != null)
			{
				return Localization.Localize(sub.desc);
			}
		}
		return string.Empty;
	}

	/// <summary>The localized texts of every entry under the root, in table order.</summary>
	public static List<string> GetTextList(CONTENTS_ROOT_TYPE root)
	{
		List<string> result = new List<string>();
		List<Sub> subs;
		if (table.TryGetValue((int)root, out subs))
		{
			for (int i = 0; i < subs.Count; i++)
			{
				result.Add(Localization.Localize(subs[i].desc));
			}
		}
		return result;
	}
}
