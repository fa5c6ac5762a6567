/*
 * Keeps the summon rows in three dictionaries keyed by id, one for each summon kind, behind a
 * singleton that is created on first access. ParseSummonsData scans the reply for summon_list and
 * builds one row per object. It then sorts the rows by id, clears the tables and files each row
 * under its type. isDataSet is true from then on until Reset.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The summon table, read once from the getsummonlist reply ("summon_list": objects with type,
/// id and need) into one table a kind, each in ascending id order (the summon lists merge it with
/// the player's sorted pieces). Reset forgets it (a new sign-in).
/// </summary>
public class SummonsDataManager
{
	private static SummonsDataManager instance_;

	public static SummonsDataManager instance
	{
		get
		{
			if (null == instance_)
				instance_ = new SummonsDataManager();
			return instance_;
		}
	}

	public static bool isDataSet { get; private set; }

	public Dictionary<int, sSummonsData> characterTable_ = new Dictionary<int, sSummonsData>();
	public Dictionary<int, sSummonsData> EquipmentTable_ = new Dictionary<int, sSummonsData>();
	public Dictionary<int, sSummonsData> ExclusiveItemTable_ = new Dictionary<int, sSummonsData>();

	/// <summary>
	/// After dropping the instance, the next access makes empty tables, and isDataSet stays false
	/// until parsing runs again.
	/// </summary>
	public static void Reset()
	{
		instance_ = null;
		isDataSet = false;
	}

	public static void ParseSummonsData(string text)
	{
		List<sSummonsData> rows = new List<sSummonsData>();
		JsonReader reader = new JsonReader(text);
		sSummonsData current = null;
		bool inList = false;
		while (reader.Read())
		{
			if (!inList)
			{
				// Tokens before the summon_list property are skipped. The array start after it is
				// also ignored, since it is neither an object start, an object end nor a property.
				inList = JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "summon_list");
				continue;
			}
			// An array end outside any row ends the scan. Inside a row (current set) it is passed
			// over.
			if (JsonUtil.IsArrayEndToken(reader) && null == current)
				break;
			if (JsonUtil.IsObjectStartToken(reader))
				current = new sSummonsData();
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				rows.Add(current);
				current = null;
			}
			else if (null != current && JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "type"))
					current.type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "id"))
					current.id = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "need"))
					current.needCount = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();

		// Rows are sorted by id before filing; for example, ids 7, 3 and 5 are added as 3, 5, 7.
		rows.Sort((l, r) => l.id.CompareTo(r.id));
		SummonsDataManager manager = instance;
		manager.characterTable_.Clear();
		manager.EquipmentTable_.Clear();
		manager.ExclusiveItemTable_.Clear();
		foreach (sSummonsData row in rows)
		{
			Dictionary<int, sSummonsData> table = manager.Table(row.type);
			// Rows of any other type are dropped. A repeated id within one type keeps only one of
			// its rows.
			if (null != table)
				table[row.id] = row;
		}
		isDataSet = true;
	}

	private Dictionary<int, sSummonsData> Table(REWARD_TYPE type)
	{
		switch (type)
		{
		case REWARD_TYPE.SUMMON_CHARACTER: return characterTable_;
		case REWARD_TYPE.SUMMON_EQUIPMENT: return EquipmentTable_;
		case REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM: return ExclusiveItemTable_;
		}
		return null;
	}
}
