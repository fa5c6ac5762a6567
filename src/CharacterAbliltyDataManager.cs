using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The possession abilities (text/data/abliltyList.txt: a list of AbliltyData objects). An ability
/// lists characters; each character the player has collected gives, at its ability level (the
/// server's have_effect, kept in the character table by CharacterDataManager.SetAbliltyLv), the
/// bonus value[level - 1][its column] of the ability type type[level - 1][its column]. The SPECIAL
/// abilities (category) sum per sub type (subtype) into discounts and extra counts.
/// </summary>
public class CharacterAbliltyDataManager : IDataManager
{
	private static CharacterAbliltyDataManager instance_;
	private readonly List<AbliltyData> list_ = new List<AbliltyData>();
	private readonly Dictionary<int, int> special_ = new Dictionary<int, int>();
	private readonly HashSet<long> newIconCsn_ = new HashSet<long>();

	/// <summary>The pets' own passive skills (PET_POSSESS abilities pick theirs by subtype).</summary>
	public List<PassiveSkillData> m_petPassive = new List<PassiveSkillData>();

	public static CharacterAbliltyDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new CharacterAbliltyDataManager();
				instance_.Load();
				instance_.SetAbliltyRefresh();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Destructor()
	{
		list_.Clear();
		instance_ = null;
	}

	/// <summary>The summed bonus of a SPECIAL sub type; false when no collected character gives one.</summary>
	public bool GetAblilty(E_ABLILTY_MAIN_TAB mainTab, E_ABLILTY_SUB_TAB subTab, out int value)
	{
		value = 0;
		if (mainTab != E_ABLILTY_MAIN_TAB.SPECIAL)
			return false;
		return special_.TryGetValue((int)subTab, out value) && value != 0;
	}

	/// <summary>Sums the SPECIAL bonuses again from the characters' ability levels.</summary>
	public void SetAbliltyRefresh()
	{
		special_.Clear();
		foreach (AbliltyData data in list_)
		{
			if (data.category != (int)E_ABLILTY_MAIN_TAB.SPECIAL)
				continue;
			int sum = 0;
			for (int i = 0; i < data.characterList.Count; i++)
				sum += Bonus(data.value, data.characterList[i], i);
			int before;
			special_.TryGetValue(data.subtype, out before);
			special_[data.subtype] = before + sum;
		}
	}

	/// <summary>The abilities of one tab of the ability screen (by category).</summary>
	public List<AbliltyData> GetAbliltyList(E_ABLILTY_MAIN_TAB mainTab)
	{
		return list_.FindAll(d => d.category == (int)mainTab);
	}

	/// <summary>The first ability that lists the character; null when none does.</summary>
	public AbliltyData GetAbliltyCharacterData(int characterID)
	{
		return list_.Find(d => d.characterList.Contains(characterID));
	}

	/// <summary>True when an ability lists the character (its info screen offers the ability button).</summary>
	public bool IsButtonActive(int characterID)
	{
		return GetAbliltyCharacterData(CharacterDataManager.GetCharacterIDWithoutSkin(characterID)) != null;
	}

	/// <summary>The ability types and values a character gives at an ability level.</summary>
	public void GetCharacterTypeValue(int characterID, int level, out List<int> types, out List<int> values)
	{
		types = new List<int>();
		values = new List<int>();
		if (level <= 0)
			return;
		foreach (AbliltyData data in list_)
		{
			int column = data.characterList.IndexOf(characterID);
			if (column < 0 || level > data.type.Length || data.type[level - 1] == null || data.value[level - 1] == null
				|| column >= data.type[level - 1].Count || column >= data.value[level - 1].Count)
				continue;
			types.Add(data.type[level - 1][column]);
			values.Add(data.value[level - 1][column]);
		}
	}

	/// <summary>The passive skill a collected pet gives (PET_POSSESS ability); null for none.</summary>
	public PassiveSkillData GetPetPassiveSkillData(int character, List<PassiveSkillData> passives)
	{
		AbliltyData data = list_.Find(d => d.category == (int)E_ABLILTY_MAIN_TAB.PET_POSSESS && d.characterList.Contains(character));
		if (data == null || passives == null || data.subtype < 0 || data.subtype >= passives.Count || AbliltyLv(character) <= 0)
			return null;
		return passives[data.subtype];
	}

	/// <summary>
	/// Finds the player's characters whose ability is listed but not yet in effect, for the new
	/// marks; true when there is one.
	/// </summary>
	public bool IsNewIcon_Havetheability()
	{
		newIconCsn_.Clear();
		foreach (CharacterData c in FriendManager.instance.myData.character_list)
		{
			int id = CharacterDataManager.GetCharacterIDWithoutSkin(c.character);
			if (AbliltyLv(id) <= 0 && GetAbliltyCharacterData(id) != null)
				newIconCsn_.Add(c.csn);
		}
		return newIconCsn_.Count > 0;
	}

	public bool IsNewIcon_Havetheability(long csn)
	{
		return newIconCsn_.Contains(csn);
	}

	public bool IsNewIconCharacterCsn(long csn)
	{
		return newIconCsn_.Contains(csn);
	}

	private static int AbliltyLv(int characterID)
	{
		sCharacterData c = CharacterDataManager.GetCharacterData(characterID);
		return c != null ? c.Abilty_Lv : 0;
	}

	private static int Bonus(List<int>[] values, int characterID, int column)
	{
		int level = AbliltyLv(characterID);
		if (level <= 0 || level > values.Length || values[level - 1] == null || column >= values[level - 1].Count)
			return 0;
		return values[level - 1][column];
	}

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/abliltyList.txt");
		if (asset == null)
			return;
		LitJson.JsonData rows = JsonMapper.ToObject(asset.text);
		for (int i = 0; i < rows.Count; i++)
		{
			LitJson.JsonData row = rows[i];
			AbliltyData data = new AbliltyData();
			data.id = (int)row["id"];
			data.category = (int)row["category"];
			data.maintype = row.ContainsKey("maintype") ? (int)row["maintype"] : 0;
			data.subtype = row.ContainsKey("subtype") ? (int)row["subtype"] : 0;
			data.gmaemode = row.ContainsKey("gamemode") ? (E_ABLILTY_MODE)(int)row["gamemode"] : E_ABLILTY_MODE.ALL;
			data.strtitle = row.ContainsKey("title") ? (string)row["title"] : string.Empty;
			data.strdec = row.ContainsKey("desc") ? (string)row["desc"] : string.Empty;
			data.headChar = row.ContainsKey("head") ? (string)row["head"] : string.Empty;
			data.tailChar = row.ContainsKey("tail") ? (string)row["tail"] : string.Empty;
			for (int j = 0; j < row["characters"].Count; j++)
				data.characterList.Add((int)row["characters"][j]);
			for (int level = 0; level < 3; level++)
			{
				data.type[level] = IntList(row, "type", level);
				data.value[level] = IntList(row, "value", level);
			}
			list_.Add(data);
		}
	}

	private static List<int> IntList(LitJson.JsonData row, string key, int level)
	{
		if (!row.ContainsKey(key) || row[key].Count <= level)
			return null;
		List<int> list = new List<int>();
		for (int i = 0; i < row[key][level].Count; i++)
			list.Add((int)row[key][level][i]);
		return list;
	}
}
