using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the mission shortcut popup shows for a fixed shortcut (a world's first stage, an event, the
/// mileage shop ...): the guide character, its texts, an extra prefab and the reward pictures. Rows come
/// from text/data/missionControlShortcut.txt (a JSON array of ShortcutData, texts as localisation
/// keys); a type with no row shows texts named after it.
/// </summary>
public class MissionControlShortcutData
{
	public enum SHORTCUT_TYPE
	{
		NONE = 0,
		STAGE_DESPAIR,
		STAGE_HEAVEN,
		STAGE_ORIENT,
		STAGE_BORDERLINE,
		STAGE_CHAOS,
		EVENT_CRACK,
		EVENT_LIPPIN,
		MILEAGE_POINT,
		BEYOND_DECOMPOSE,
	}

	public class TextureInfo
	{
		public string path = string.Empty;
		public string title = string.Empty;
		public string desc = string.Empty;

		public string titleText { get { return Localization.Localize(title); } }
		public string descText { get { return Localization.Localize(desc); } }
	}

	public class ShortcutData
	{
		public int type;
		public int charidx;
		public string name = string.Empty;
		public string desc = string.Empty;
		/// <summary>Extra prefab shown in the popup (under ui/shortcut/), empty for none.</summary>
		public string prefab = string.Empty;
		public string quest_title = string.Empty;
		public string quest_desc = string.Empty;
		public List<TextureInfo> textureInfo = new List<TextureInfo>();

		public string nameText { get { return Localization.Localize(name); } }
		public string descText { get { return Localization.Localize(desc); } }
		public string questTitleText { get { return Localization.Localize(quest_title); } }
		public string questDescText { get { return Localization.Localize(quest_desc); } }
		public string prefabFileName { get { return "ui/shortcut/" + prefab + ".prefab"; } }
	}

	private static Dictionary<int, ShortcutData> s_rows;

	public static ShortcutData GetData(SHORTCUT_TYPE type)
	{
		if (s_rows == null)
		{
			s_rows = new Dictionary<int, ShortcutData>();
			TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/missionControlShortcut.txt");
			if (Debug.CheckJsonRead(asset, "MissionControlShortcutData: no table"))
			{
				List<ShortcutData> rows = LitJson.JsonMapper.ToObject<List<ShortcutData>>(asset.text);
				for (int i = 0; rows != null && i < rows.Count; ++i)
				{
					s_rows[rows[i].type] = rows[i];
				}
			}
		}
		ShortcutData data;
		if (!s_rows.TryGetValue((int)type, out data))
		{
			data = new ShortcutData();
			data.type = (int)type;
			data.name = "MISSION_CONTROL_SHORTCUT_" + type + "_NAME";
			data.desc = "MISSION_CONTROL_SHORTCUT_" + type + "_DESC";
			s_rows[(int)type] = data;
		}
		return data;
	}
}
