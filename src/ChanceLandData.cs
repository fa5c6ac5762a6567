using System.Collections.Generic;

/// <summary>
/// The board spots of the chance-land event (text/data/chanceLandStage.txt, a JSON array of
/// ChanceLandStageData rows): a spot's name, hint, dungeon, the monsters it shows, its ban rules and
/// how many steps a warp moves. A spot of the server's point list is found by its id.
/// </summary>
public class ChanceLandData : Monster.GenericData<ChanceLandData>
{
	/// <summary>One ban rule of a spot: a CHARACTER_BAN_CONDITION, its value and a compare word
	/// ("==", "<" ...).</summary>
	public class BanRule
	{
		public int condition;
		public int value;
		public string func = string.Empty;
	}

	public class ChanceLandStageData
	{
		public int id;
		public string name = string.Empty;
		public string bonus_text = string.Empty;
		public int dungeonidx;
		public int move_point;
		/// <summary>The monsters shown for the spot, and beside each the text key of its hint.</summary>
		public List<int> mob_list = new List<int>();
		public List<string> mob_info = new List<string>();
		public List<BanRule> ban = new List<BanRule>();

		private CharacterBanContainer banContainer;

		public List<int> GetStageMobList()
		{
			return mob_list;
		}

		/// <summary>The hint of a monster of the spot, or "" for a monster that has none.</summary>
		public string GetStageMobInfo(int mobIndex)
		{
			int idx = mob_list == null ? -1 : mob_list.IndexOf(mobIndex);
			if (idx < 0 || mob_info == null || idx >= mob_info.Count)
			{
				return string.Empty;
			}
			return Localization.Localize(mob_info[idx]);
		}

		public CharacterBanContainer GetBanContainer()
		{
			if (banContainer == null)
			{
				banContainer = new CharacterBanContainer();
				if (ban != null)
				{
					foreach (BanRule rule in ban)
					{
						banContainer.AddBanType((CHARACTER_BAN_CONDITION)rule.condition, rule.value, CommonUtil.GetCompareEnumByString(rule.func));
					}
				}
			}
			return banContainer;
		}
	}

	private Dictionary<int, ChanceLandStageData> mDataDic = new Dictionary<int, ChanceLandStageData>();

	protected override string mDataFileName
	{
		get { return "text/data/chanceLandStage.txt"; }
	}

	protected override bool ParseData(string data)
	{
		mDataDic.Clear();
		List<ChanceLandStageData> list = LitJson.JsonMapper.ToObject<List<ChanceLandStageData>>(data);
		if (list == null || list.Count == 0)
		{
			Debug.LogError("ChanceLandData: empty table");
			return false;
		}
		foreach (ChanceLandStageData row in list)
		{
			mDataDic[row.id] = row;
		}
		return true;
	}

	protected override void Destroy()
	{
		mDataDic.Clear();
		base.Destroy();
	}

	/// <summary>Null when no spot has that id.</summary>
	public ChanceLandStageData GetStageDataWithID(int id)
	{
		ChanceLandStageData data;
		return mDataDic.TryGetValue(id, out data) ? data : null;
	}
}
