using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The character table and what the game derives from it: names, classes, grades, prefabs, stats
/// by level and enchant, evolve chains, costumes (rows with original_char_idx) and the collection
/// state (opened, new, max level, ability level) that the history reply fills in.
/// Tables, read on first use: text/data/characterList.txt and text/data/petList.txt (JSON arrays of
/// sCharacterData / sPetData rows), text/data/partyBuffList.txt (sPartyBuffData rows),
/// text/data/skinList.txt (one SkinData row per costume grade, with "grade"), and the boss factors of
/// text/data/levelBalance.txt. Reset (at the title) drops them all.
/// </summary>
public class CharacterDataManager
{
	private static CharacterDataManager s_instance;
	public static CharacterDataManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new CharacterDataManager();
			}
			return s_instance;
		}
	}

	private static Dictionary<int, sCharacterData> s_table;
	private static List<sPartyBuffData> s_partyBuffs;
	private static Dictionary<int, SkinData> s_skins;
	private static LevelBalanceTable s_balance;
	private static readonly HashSet<int> s_historyNew = new HashSet<int>();
	private static readonly HashSet<int> s_historyMaxLv = new HashSet<int>();
	private static readonly Dictionary<int, bool> s_limitedSkins = new Dictionary<int, bool>();

	/// <summary>Cumulative exp per level step: reaching level n+1 takes EXP_STEP * n * (n+1) / 2.</summary>
	private const int EXP_STEP = 100;
	/// <summary>Exp a killed monster gives.</summary>
	private const int MOB_EXP = 10;

	#region tables
	private static Dictionary<int, sCharacterData> table
	{
		get
		{
			if (s_table == null)
			{
				s_table = new Dictionary<int, sCharacterData>();
				LoadRows<sCharacterData>("text/data/characterList.txt");
				LoadRows<sPetData>("text/data/petList.txt");
			}
			return s_table;
		}
	}

	private static void LoadRows<T>(string path) where T : sCharacterData
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>(path);
		if (!Debug.CheckJsonRead(asset, "CharacterDataManager: no table " + path))
		{
			return;
		}
		JsonReader reader = new JsonReader(asset.text);
		reader.Read();
		List<T> rows = (List<T>)Monster.JsonConverter.ParseJson(reader, typeof(List<T>));
		reader.Close();
		for (int i = 0; i < rows.Count; ++i)
		{
			s_table[rows[i].id] = rows[i];
		}
	}

	/// <summary>Drops the tables and the collection state (a new sign-in reads them again).</summary>
	public static void Reset()
	{
		s_table = null;
		s_partyBuffs = null;
		s_skins = null;
		if (s_balance != null)
		{
			s_balance.Dispose();
			s_balance = null;
		}
		s_historyNew.Clear();
		s_historyMaxLv.Clear();
		s_limitedSkins.Clear();
	}

	public static sCharacterData GetCharacterData(int id)
	{
		sCharacterData data;
		return table.TryGetValue(id, out data) ? data : null;
	}

	public static sPetData GetPetData(int id)
	{
		return GetCharacterData(id) as sPetData;
	}

	public static bool IsExistCharacterId(int id)
	{
		return GetCharacterData(id) != null;
	}

	/// <summary>The player's character with that csn.</summary>
	public CharacterData GetMyCharacterData(long csn)
	{
		return FriendManager.instance.GetMyCharacterData(csn);
	}

	/// <summary>The player's character with that csn.</summary>
	public CharacterData GetCharacterData(long csn)
	{
		return FriendManager.instance.GetMyCharacterData(csn);
	}
	#endregion

	#region plain lookups
	/// <summary>The character's name (the enchant level does not change it; screens show it apart).</summary>
	public static string GetCharacterName(int id, int enchant_lv = 0)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.name : string.Empty;
	}

	public static CHARACTER_CLASS GetCharacterClass(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.characterClass : CHARACTER_CLASS.NONE;
	}

	public static CHARACTER_GROUP GetCharacterGroup(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.characterGroup : CHARACTER_GROUP.NONE;
	}

	public static int GetCharacterGrade(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.grade : 0;
	}

	/// <summary>Number of grade stars shown for the character.</summary>
	public static int GetGradeCount(int id)
	{
		return GetCharacterGrade(id);
	}

	/// <summary>True for grades up to 7 (the plain star background).</summary>
	public static bool IsGradeUnderSeventh(int grade)
	{
		return grade <= 7;
	}

	public static CharacterAttackType GetCharacterAttackType(int id)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(id));
		return data != null ? data.attackType : CharacterAttackType.None;
	}

	public static PetAttackType GetPetAttackType(int type)
	{
		if (type < (int)PetAttackType.None || type > (int)PetAttackType.HP)
		{
			return PetAttackType.None;
		}
		return (PetAttackType)type;
	}

	public static bool IsClassById(int id, CHARACTER_CLASS characterClass)
	{
		return GetCharacterClass(id) == characterClass;
	}

	/// <summary>-1 none, 0 male, 1 female.</summary>
	public static int IsCharacterSex(int id)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(id));
		return data != null ? data.sex : -1;
	}

	public static bool IsHidden(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data == null || data.hidden != 0;
	}

	public static int GetCharacterPrice(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.price : 0;
	}

	public static string GetCharacterVoice(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.voice : string.Empty;
	}

	public static int GetCharacterScore(int id, int round = 0)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.score : 0;
	}

	public static int GetCoin(int id, int bossType)
	{
		sCharacterData data = GetCharacterData(id);
		if (data == null)
		{
			return 0;
		}
		return bossType != 0 ? data.boss_coin : data.coin;
	}

	public static int GetExp()
	{
		return MOB_EXP;
	}

	public static bool IsBox(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.box == 1;
	}

	public static bool IsGiftBox(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.box == 2;
	}

	public static bool isEventKillMob(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.event_kill;
	}

	/// <summary>Notes that the stage drops the character (stage scripts).</summary>
	public static void AddCharacterStage(int id, int stage)
	{
		sCharacterData data = GetCharacterData(id);
		if (data != null && !data.stage_list.Contains(stage))
		{
			data.stage_list.Add(stage);
		}
	}

	public static bool CheckRecommendMode(int id, CHARACTER_RECOMMEND mode)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && (data.recommend & (int)mode) != 0;
	}

	/// <summary>Shop gacha: characters of these classes are announced in the chat.</summary>
	public static bool IsBrodcastCharacterClass(CHARACTER_CLASS characterClass)
	{
		return characterClass == CHARACTER_CLASS.IMMORTAL || IsTrainingCharacterWithClass(characterClass);
	}

	/// <summary>The four god classes (oriental, destruction, dimensional, nature) grow by training steps.</summary>
	public static bool IsTrainingCharacterWithClass(CHARACTER_CLASS characterClass)
	{
		return characterClass == CHARACTER_CLASS.ORIENTAL || characterClass == CHARACTER_CLASS.DESTRUCTION
			|| characterClass == CHARACTER_CLASS.DIMENTIONAL || characterClass == CHARACTER_CLASS.NATURE;
	}

	public static bool IsTrainingCharacter(int id)
	{
		return IsTrainingCharacterWithClass(GetCharacterClass(GetCharacterIDWithoutSkin(id)));
	}

	public static int GetMaxEnchentLevel(int id)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(id));
		return data != null ? data.max_enchant : 0;
	}

	/// <summary>Equipment sub category of a slot for the character's class.</summary>
	public static E_SUB_CATE GetSubCategory(CHARACTER_CLASS characterClass, EQUIP_ITEM_TYPE type)
	{
		int baseCate;
		switch (characterClass)
		{
			case CHARACTER_CLASS.ORIENTAL: baseCate = (int)E_SUB_CATE.eSC_ORIENT_WEAPON; break;
			case CHARACTER_CLASS.DESTRUCTION: baseCate = (int)E_SUB_CATE.eSC_DESTRUCTION_WEAPON; break;
			case CHARACTER_CLASS.DIMENTIONAL: baseCate = (int)E_SUB_CATE.eSC_DIMENTIONAL_WEAPON; break;
			case CHARACTER_CLASS.NATURE: baseCate = (int)E_SUB_CATE.eSC_NATURE_WEAPON; break;
			default: baseCate = (int)E_SUB_CATE.eSC_CHAR_WEAPON; break;
		}
		if (type <= EQUIP_ITEM_TYPE.NONE || type >= EQUIP_ITEM_TYPE.MAX)
		{
			return E_SUB_CATE.eSC_NONE;
		}
		return (E_SUB_CATE)(baseCate + (int)type * 10);
	}

	/// <summary>Whether the equipment kind belongs to a set of the loaded set table (setOptionList).</summary>
	public static bool IsActiveSetEquip(long csn, int itemId)
	{
		return EquipDataManager.GetSetData(EquipDataManager.GetSetId(itemId)) != null;
	}

	/// <summary>Whether the soul stone belongs to a set of the loaded set table (setsoulstoneList, by
	/// its land); slot: the stone's slot direction.</summary>
	public static bool IsActiveSetSoulStone(long csn, int itemId, out int slot)
	{
		SoulStoneData data = SoulStoneDataManager.GetData(itemId);
		slot = data != null ? data.slot_direction : 0;
		return data != null && SoulStoneDataManager.Instance.GetSetData(data.theme) != null;
	}

	public static List<sPartyBuffData> GetPartyBuffDataList()
	{
		if (s_partyBuffs == null)
		{
			s_partyBuffs = new List<sPartyBuffData>();
			TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/partyBuffList.txt");
			if (Debug.CheckJsonRead(asset, "CharacterDataManager: no party buff table"))
			{
				s_partyBuffs = JsonMapper.ToObject<List<sPartyBuffData>>(asset.text) ?? s_partyBuffs;
			}
		}
		return s_partyBuffs;
	}

	/// <summary>Characters of a class, optionally narrowed to a group and a category (NONE: any), in id order.</summary>
	public static List<sCharacterData> GetCharacterDataListByCategory(CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup, CHARACTER_CATEGORY characterCategory)
	{
		List<sCharacterData> list = new List<sCharacterData>();
		foreach (sCharacterData data in table.Values)
		{
			if (data.characterClass != characterClass || data.original_char_idx > 0 || data.hidden != 0)
			{
				continue;
			}
			if ((characterGroup == CHARACTER_GROUP.NONE || characterGroup == data.characterGroup)
				&& (characterCategory == CHARACTER_CATEGORY.NONE || characterCategory == data.characterCategory))
			{
				list.Add(data);
			}
		}
		list.Sort((a, b) => a.id.CompareTo(b.id));
		return list;
	}

	public static List<int> GetCharacterListByCategory(CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup, CHARACTER_CATEGORY characterCategory)
	{
		return GetCharacterDataListByCategory(characterClass, characterGroup, characterCategory).ConvertAll(d => d.id);
	}
	#endregion

	#region costumes
	/// <summary>The character a costume dresses; a plain character id comes back as it is.</summary>
	public static int GetCharacterIDWithoutSkin(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.original_char_idx > 0 ? data.original_char_idx : id;
	}

	public static int CharacterSkinToCharacter(int id)
	{
		return GetCharacterIDWithoutSkin(id);
	}

	public static bool IsCostumeCharacter(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.original_char_idx > 0;
	}

	/// <summary>The character's costumes, or null when it has none.</summary>
	public static List<sCharacterData> GetCharacterSkin(int id)
	{
		List<sCharacterData> list = null;
		foreach (sCharacterData data in table.Values)
		{
			if (data.original_char_idx == id && id > 0)
			{
				if (list == null)
				{
					list = new List<sCharacterData>();
				}
				list.Add(data);
			}
		}
		return list;
	}

	/// <summary>True when the costume brings its own model.</summary>
	public static bool GetCharacterController(int skinIdx)
	{
		sCharacterData data = GetCharacterData(skinIdx);
		return data != null && data.controller;
	}

	/// <summary>Prefab of the costume of the character, or an empty string when it is not one of its costumes.</summary>
	public static string GetCharacterSkinPrefabName(int character, int skinIdx)
	{
		sCharacterData skin = GetCharacterData(skinIdx);
		if (skin == null || skin.original_char_idx != GetCharacterIDWithoutSkin(character))
		{
			return string.Empty;
		}
		return skin.prefab;
	}

	/// <summary>Notes whether a costume is sold for a limited time.</summary>
	public static void SetLimitedSkin(int costumeId, bool limited)
	{
		s_limitedSkins[costumeId] = limited;
	}

	private static SkinData GetSkinData(int grade)
	{
		if (s_skins == null)
		{
			s_skins = new Dictionary<int, SkinData>();
			TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/skinList.txt");
			if (Debug.CheckJsonRead(asset, "CharacterDataManager: no skin table"))
			{
				JsonReader reader = new JsonReader(asset.text);
				SkinData row = null;
				while (reader.Read())
				{
					if (JsonUtil.IsObjectStartToken(reader))
					{
						row = new SkinData();
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						if (row != null)
						{
							s_skins[row.grade] = row;
						}
						row = null;
					}
					else if (row != null && JsonUtil.IsPropertyToken(reader))
					{
						row.Parse(row, reader);
					}
				}
				reader.Close();
			}
		}
		SkinData data;
		return s_skins.TryGetValue(grade, out data) ? data : null;
	}

	private static float SkinScale(List<float> scales, CharacterType type)
	{
		int index = (int)type;
		return index >= 0 && index < scales.Count ? scales[index] : 1f;
	}

	public static float GetCharacterSkinAtk(int skinGrade, CharacterType type)
	{
		SkinData data = GetSkinData(skinGrade);
		return data != null ? SkinScale(data.atkScale, type) : 1f;
	}

	public static float GetCharacterSkinDef(int skinGrade, CharacterType type)
	{
		SkinData data = GetSkinData(skinGrade);
		return data != null ? SkinScale(data.defScale, type) : 1f;
	}

	public static float GetCharacterSkinHP(int skinGrade, CharacterType type)
	{
		SkinData data = GetSkinData(skinGrade);
		return data != null ? SkinScale(data.hpScale, type) : 1f;
	}
	#endregion

	#region prefabs
	public static string GetCharacterPrefabName(int id)
	{
		sCharacterData data = GetCharacterData(id);
		if (data == null)
		{
			return id.ToString();
		}
		return string.IsNullOrEmpty(data.prefab) ? id.ToString() : data.prefab;
	}

	/// <summary>Path of the model under "monster/" (without ".prefab").</summary>
	public static string GetCharacterPrefabFilePath(int id)
	{
		return GetCharacterPrefabName(id);
	}

	/// <summary>The character's AI prefab (skills, AI data).</summary>
	public static GameObject GetCharacterPrefab(int id)
	{
		string name = GetCharacterPrefabName(id);
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ai/ai/" + name + "_AI.prefab");
		if (prefab == null)
		{
			prefab = AssetBundleLoader.Load<GameObject>("ai/ai/" + name + "_MobAI.prefab");
		}
		return prefab;
	}

	/// <summary>The AI prefab whose skills unlock at that level ("_AI_" + level), else the plain one.</summary>
	public static GameObject GetSkillUnlockControllerPrefab(int id, int level)
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ai/ai/" + GetCharacterPrefabName(id) + "_AI_" + level + ".prefab");
		return prefab != null ? prefab : GetCharacterPrefab(id);
	}

	/// <summary>
	/// Builds the character's model (the costume's when skinIdx names a costume with its own model).
	/// Without a model asset an empty object of that name stands in, so views still get an object.
	/// </summary>
	public static GameObject CreateCharacterObject(int character, int level, int enchantLv, Vector3 position, Quaternion rotation, int skinIdx, Transform parent = null)
	{
		string path = (skinIdx > 0 && GetCharacterController(skinIdx)) ? GetCharacterSkinPrefabName(character, skinIdx) : string.Empty;
		if (string.IsNullOrEmpty(path))
		{
			path = GetCharacterPrefabFilePath(character);
		}
		GameObject prefab = AssetBundleLoader.Load<GameObject>("monster/" + path + ".prefab");
		GameObject obj = prefab != null ? Object.Instantiate(prefab, position, rotation) : new GameObject(path);
		if (prefab == null)
		{
			obj.transform.position = position;
			obj.transform.rotation = rotation;
		}
		if (parent != null)
		{
			obj.transform.parent = parent;
		}
		return obj;
	}
	#endregion

	#region level and stats
	/// <summary>Total exp at which level+1 is reached (0 for level 0).</summary>
	public static int GetMaxExpByLevel(int level)
	{
		if (level <= 0)
		{
			return 0;
		}
		return EXP_STEP * level * (level + 1) / 2;
	}

	public static int GetLevel(int exp)
	{
		int level = 1;
		while (level < CommonConst.ArousalCharacterMaxLevel && exp >= GetMaxExpByLevel(level))
		{
			++level;
		}
		return level;
	}

	public static bool IsLevelUp(int level, int exp)
	{
		return GetLevel(exp) > level;
	}

	/// <summary>Stats of the character at a level (table values plus growth), with the costume's factors when skinIdx names one
	/// and, for one of the player's characters (csn), its enchant level as it stands (callers set enchant_lv before the
	/// lookup to see another level's stats); the last flag, which callers pass, changes nothing.</summary>
	public static sStatusData GetStatusData(long csn, int characterId, int level, CharacterType type = CharacterType.Player, bool isPvp = false, int skinIdx = 0, bool applySkin = false)
	{
		sStatusData status = new sStatusData();
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(characterId));
		if (data == null)
		{
			return status;
		}
		int step = Mathf.Max(level, 1) - 1;
		status.atk = Mathf.RoundToInt(data.atk + data.atk_up * step);
		status.def = Mathf.RoundToInt(data.def + data.def_up * step);
		status.hp = (long)Mathf.Round(data.hp + data.hp_up * step);
		status.cri = data.cri;
		status.criDamage = data.cri_damage;
		status.dodge = data.dodge;
		status.base_move_speed = data.move_speed;
		status.atk_speed = data.atk_speed;

		sCharacterData skin = skinIdx > 0 ? GetCharacterData(skinIdx) : null;
		if (skin != null && skin.original_char_idx > 0)
		{
			CharacterData mine = csn > 0 ? FriendManager.instance.GetMyCharacterData(csn) : null;
			int skinGrade = mine != null ? mine.skin_grade : CommonConst.SKIN_GRADE_DEFAULT;
			status.atk = Mathf.RoundToInt(status.atk * GetCharacterSkinAtk(skinGrade, type));
			status.def = Mathf.RoundToInt(status.def * GetCharacterSkinDef(skinGrade, type));
			status.hp = (long)(status.hp * GetCharacterSkinHP(skinGrade, type));
		}
		if (csn > 0)
		{
			CharacterData mine = FriendManager.instance.GetMyCharacterData(csn);
			if (mine != null)
			{
				ApplyEnchantStatus(characterId, mine.enchant_lv, ref status);
			}
		}
		return status;
	}

	/// <summary>Fills an AI's stats for the level (hp back to full).</summary>
	public static void GetStatusData(long csn, int characterId, int level, CharacterType type, ref CharacterStatus status)
	{
		if (status == null)
		{
			status = new CharacterStatus();
		}
		CharacterData mine = csn > 0 ? FriendManager.instance.GetMyCharacterData(csn) : null;
		sStatusData data = GetStatusData(csn, characterId, level, type, false, mine != null ? mine.skinIdx : 0);
		status.level = level;
		status.atk = data.atk;
		status.def = data.def;
		status.maxhp = data.hp;
		status.hp = data.hp;
		status.critical = data.cri;
		status.criticalDamage = data.criDamage;
		status.dodge = data.dodge;
		status.base_move_speed = data.base_move_speed;
		status.move_speed = data.base_move_speed;
		status.atk_speed = data.atk_speed;
	}

	/// <summary>Raises attack, defence and hp by enchant_rate percent per enchant step.</summary>
	public static void ApplyEnchantStatus(int characterId, int enchantLv, ref sStatusData status)
	{
		if (status == null || enchantLv <= 0)
		{
			return;
		}
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(characterId));
		float rate = 1f + (data != null ? data.enchant_rate : 0f) * enchantLv / 100f;
		status.atk = Mathf.RoundToInt(status.atk * rate);
		status.def = Mathf.RoundToInt(status.def * rate);
		status.hp = (long)(status.hp * rate);
	}

	/// <summary>Stats of one of the player's characters as the info screens show them: level, enchant and
	/// costume (skinIdx), the pieces it wears and what its guild adds (guildApply).</summary>
	public static sStatusData GetPlayerStatusData(CharacterData data, int skinIdx, GuildApplyData guildApply)
	{
		if (data == null)
		{
			return new sStatusData();
		}
		sStatusData status = GetStatusData(data.csn, data.character, data.level, CharacterType.Player, false, skinIdx);
		ApplyEquipStatus(data, status);
		ApplyGuildStatus(guildApply, status);
		return status;
	}

	/// <summary>Adds the abilities of the worn pieces, each at its enchant level (kept by type in
	/// equipStatusData): attack, defence and hp, then their rates in percent; critical and the beyond
	/// criticals in their equipment fields.</summary>
	private static void ApplyEquipStatus(CharacterData data, sStatusData status)
	{
		int[] ids = { data.weapon_item_id, data.armor_item_id, data.necklace_item_id, data.ring_item_id, data.orb_item_id };
		int[] levels = { data.weapon_enchant_lv, data.armor_enchant_lv, data.necklace_enchant_lv, data.ring_enchant_lv, data.orb_enchant_lv };
		EquipStatusData sum = status.equipStatusData;
		for (int i = 0; i < ids.Length; ++i)
		{
			EquipData equip = ids[i] > 0 ? EquipDataManager.GetEquipData(ids[i]) : null;
			if (equip == null)
			{
				continue;
			}
			EquipAbilityType[] types = { equip.type_1st, equip.type_2nd, equip.type_3rd };
			int[] values = { equip.value_1st, equip.value_2nd, equip.value_3rd };
			for (int j = 0; j < types.Length; ++j)
			{
				if (types[j] != EquipAbilityType.NONE && types[j] != EquipAbilityType.PASSIVE)
				{
					sum[types[j]] += EquipmentEnchantFunc.GetValue(equip.enchant_id, types[j], values[j], levels[i], equip.id, equip.ncCategory);
				}
			}
		}
		status.atk = Mathf.RoundToInt((status.atk + sum[EquipAbilityType.ATK]) * (1f + sum[EquipAbilityType.ATK_RATE] / 100f));
		status.def = Mathf.RoundToInt((status.def + sum[EquipAbilityType.DEF]) * (1f + sum[EquipAbilityType.DEF_RATE] / 100f));
		status.hp = (long)((status.hp + sum[EquipAbilityType.HP]) * (1f + sum[EquipAbilityType.HP_RATE] / 100f));
		status.equipCri = sum[EquipAbilityType.CRI];
		status.equipBeyondCri_special = sum[EquipAbilityType.BEYOND_CRI_SPECIAL];
		status.equipBeyondCriDamage_special = sum[EquipAbilityType.BEYOND_CRIDAMAGE_SPECIAL];
	}

	/// <summary>What the guild adds: its monster's grade raises attack and defence by the grade's rates;
	/// each laboratory skill at its level active for the laboratory's level raises attack, defence or
	/// hp (ALL: the three) by its value, in percent when its value_type is 2.</summary>
	private static void ApplyGuildStatus(GuildApplyData guildApply, sStatusData status)
	{
		if (guildApply == null)
		{
			return;
		}
		GuildMonsterGradeData grade = guildApply.monster_grade > 0 ? GuildDataManager.Instance.GetMonsterGradeData(guildApply.monster_grade) : null;
		if (grade != null)
		{
			status.atk = Mathf.RoundToInt(status.atk * (1f + grade.addRateATK));
			status.def = Mathf.RoundToInt(status.def * (1f + grade.addRateDEF));
		}
		foreach (KeyValuePair<int, int> skill in guildApply.laboratory_skills)
		{
			GuildLabData.LevelData lab = GuildDataManager.Instance.GetLabLevelDataActive(skill.Key, skill.Value, guildApply.laboratory_level);
			if (lab == null || lab.level <= 0)
			{
				continue;
			}
			GUILD_LAB_SKILL ability = (GUILD_LAB_SKILL)lab.ability;
			bool all = ability == GUILD_LAB_SKILL.ALL;
			if (all || ability == GUILD_LAB_SKILL.ATK)
			{
				status.atk = (int)LabRaise(status.atk, lab);
			}
			if (all || ability == GUILD_LAB_SKILL.DEF)
			{
				status.def = (int)LabRaise(status.def, lab);
			}
			if (all || ability == GUILD_LAB_SKILL.HP)
			{
				status.hp = LabRaise(status.hp, lab);
			}
		}
	}

	private static long LabRaise(long stat, GuildLabData.LevelData lab)
	{
		return lab.value_type == 2 ? (long)Mathf.Round(stat * (1f + lab.value / 100f)) : stat + lab.value;
	}

	private static LevelBalanceTable balance
	{
		get
		{
			if (s_balance == null)
			{
				s_balance = new LevelBalanceTable();
				s_balance.LoadAssetTable();
			}
			return s_balance;
		}
	}

	private static sStatusRate GetRate(LEVELBALANCETABLE_TYPE type, int key)
	{
		Hashtable rows;
		if (balance.mTable.TryGetValue(type, out rows) && rows.ContainsKey(key))
		{
			return rows[key] as sStatusRate;
		}
		return null;
	}

	/// <summary>Boss factors for the boss type, mode and difficulty (all 1 when the table has no row).</summary>
	public static sStatusRate GetBossRateData(int bossType, GameMode mode, int difficulty)
	{
		return GetRate(LEVELBALANCETABLE_TYPE.BOSS, bossType + (int)mode * 10000 + difficulty * 1000000) ?? new sStatusRate();
	}

	/// <summary>False when the raid boss factors the server sent differ from the stage's row.</summary>
	public static bool CheckRaidRateStatus(int stageIndex, float atk, float def, float hp)
	{
		sStatusRate rate = GetRate(LEVELBALANCETABLE_TYPE.STAGE, stageIndex);
		if (rate == null)
		{
			return true;
		}
		return Mathf.Approximately(rate.atk, atk) && Mathf.Approximately(rate.def, def) && Mathf.Approximately(rate.hp, hp);
	}
	#endregion

	#region evolve and beyond
	public static int GetCharacterEvolvekey(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null ? data.evolvekey : 0;
	}

	public static int GetEvolveNextCharacter(int id)
	{
		return GetCharacterEvolvekey(id);
	}

	public static bool IsCharacterPossibleEvolve(int id)
	{
		return GetCharacterEvolvekey(id) > 0;
	}

	/// <summary>The evolve chain the character belongs to, from its first form to its last.</summary>
	public static List<int> GetEvolveData(int id)
	{
		List<int> chain = new List<int>();
		if (GetCharacterData(id) == null)
		{
			return chain;
		}
		int first = id;
		for (int guard = 0; guard < 32; ++guard)
		{
			int prev = 0;
			foreach (sCharacterData data in table.Values)
			{
				if (data.evolvekey == first)
				{
					prev = data.id;
					break;
				}
			}
			if (prev == 0)
			{
				break;
			}
			first = prev;
		}
		for (int cur = first; cur > 0 && !chain.Contains(cur); cur = GetCharacterEvolvekey(cur))
		{
			chain.Add(cur);
		}
		return chain;
	}

	public static bool IsSameEvolveTreeCharacter(int a, int b)
	{
		a = GetCharacterIDWithoutSkin(a);
		b = GetCharacterIDWithoutSkin(b);
		return a == b || GetEvolveData(a).Contains(b);
	}

	/// <summary>Same character (costumes count as their character), and with checkEvolve also any form of its evolve chain.</summary>
	public static bool IsSameCharacter(int a, int b, bool checkEvolve = true)
	{
		if (GetCharacterIDWithoutSkin(a) == GetCharacterIDWithoutSkin(b))
		{
			return true;
		}
		return checkEvolve && IsSameEvolveTreeCharacter(a, b);
	}

	/// <summary>PvP decks also treat the two halves of a beyond pair as one character.</summary>
	public static bool IsSameCharacterPvP(int a, int b)
	{
		return IsSameCharacter(a, b) || CheckBeyondPairCharacter(a, b);
	}

	/// <summary>The oriental and destruction forms of a training hero count as one character; other characters
	/// don't (the team takes one in its duplicate's place: CharacterInfoManage's pick).</summary>
	public static bool IsSameCharacter_Oriental_Destruction(int a, int b)
	{
		return IsTrainingCharacter(a) && IsTrainingCharacter(b) && (IsSameCharacter(a, b)
			|| GetCharacterPrefabName(GetCharacterIDWithoutSkin(a)) == GetCharacterPrefabName(GetCharacterIDWithoutSkin(b)));
	}

	public static bool CheckBeyondCharacter(int id)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(id));
		return data != null && data.beyond;
	}

	public static bool IsBeyondCharacter(int id)
	{
		return CheckBeyondCharacter(id);
	}

	public static bool IsImmortalBeyondCharacter(int id)
	{
		return CheckBeyondCharacter(id) && GetCharacterClass(GetCharacterIDWithoutSkin(id)) == CHARACTER_CLASS.IMMORTAL;
	}

	public static bool IsCharacterPossibleBeyond(int id)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(id));
		return data != null && data.possible_beyond;
	}

	public static bool CheckBeyondPairCharacter(int a, int b)
	{
		sCharacterData data = GetCharacterData(GetCharacterIDWithoutSkin(a));
		return data != null && data.beyond_pair > 0 && data.beyond_pair == GetCharacterIDWithoutSkin(b);
	}

	/// <summary>The pets a pet may evolve into: the next grade of its category.</summary>
	public static List<sPetData> GetEvolvePossibleNextPet(int id)
	{
		return FindNextPets(id, true);
	}

	/// <summary>The pets a special evolve may give: the next grade of its group.</summary>
	public static List<sPetData> GetEvolveSpecialPossibleNextPet(int id)
	{
		return FindNextPets(id, false);
	}

	private static List<sPetData> FindNextPets(int id, bool sameCategory)
	{
		List<sPetData> list = new List<sPetData>();
		sPetData pet = GetPetData(id);
		if (pet == null)
		{
			return list;
		}
		foreach (sCharacterData data in table.Values)
		{
			sPetData next = data as sPetData;
			if (next != null && next.grade == pet.grade + 1 && next.hidden == 0
				&& (sameCategory ? next.characterCategory == pet.characterCategory : next.characterGroup == pet.characterGroup))
			{
				list.Add(next);
			}
		}
		list.Sort((x, y) => x.id.CompareTo(y.id));
		return list;
	}

	public static sPetData GetAwakeNextPet(int id)
	{
		return GetPetData(GetCharacterEvolvekey(id));
	}

	public static bool isPetAwakeAbleStatus(int id)
	{
		return GetPetData(id) != null && GetAwakeNextPet(id) != null;
	}
	#endregion

	#region collection (history)
	public static void OpenHistory(int id)
	{
		sCharacterData data = GetCharacterData(id);
		if (data != null)
		{
			data.isOpened = true;
		}
	}

	public static bool IsHistoryOpened(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.isOpened;
	}

	public static void SetHistoryNew(int id, bool isNew = true)
	{
		if (isNew)
		{
			s_historyNew.Add(id);
		}
		else
		{
			s_historyNew.Remove(id);
		}
	}

	public static bool IsHistoryNew(int id)
	{
		return s_historyNew.Contains(id);
	}

	/// <summary>Sets the new mark of every character (pets apart).</summary>
	public static void SetHistoryNewAll(bool isNew)
	{
		SetHistoryNewWhere(isNew, false);
	}

	public static void SetHistoryPetNewAll(bool isNew)
	{
		SetHistoryNewWhere(isNew, true);
	}

	private static void SetHistoryNewWhere(bool isNew, bool pets)
	{
		foreach (sCharacterData data in table.Values)
		{
			if ((data.characterClass == CHARACTER_CLASS.PET) == pets)
			{
				SetHistoryNew(data.id, isNew);
			}
		}
		if (!isNew)
		{
			s_historyNew.RemoveWhere(id => (GetCharacterClass(id) == CHARACTER_CLASS.PET) == pets);
		}
	}

	public static void SetHistoryMaxLv(int id)
	{
		s_historyMaxLv.Add(id);
	}

	public static bool IsHistoryMaxLv(int id)
	{
		return s_historyMaxLv.Contains(id);
	}

	/// <summary>Reads a reply's "maxlv_list": character ids (plain or as {"ctype": id}) that reached their top level.</summary>
	public static void UpdateMaxLvList(JsonReader reader)
	{
		int depth = 0;
		while (reader.Read())
		{
			if (reader.Token == JsonToken.ArrayStart)
			{
				++depth;
			}
			else if (reader.Token == JsonToken.ArrayEnd)
			{
				if (--depth <= 0)
				{
					break;
				}
			}
			else if (reader.Token == JsonToken.Int && depth > 0)
			{
				SetHistoryMaxLv(JsonUtil.GetValueInt(reader));
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				SetHistoryMaxLv(JsonUtil.GetValueInt(reader));
			}
		}
	}

	public static void SetAbliltyLv(int id, int level)
	{
		sCharacterData data = GetCharacterData(id);
		if (data != null)
		{
			data.Abilty_Lv = level;
		}
	}

	public static bool IsHistoryRewardMonster(int id)
	{
		sCharacterData data = GetCharacterData(id);
		return data != null && data.history_reward;
	}

	/// <summary>True when every other entry of the class, group and category has been opened.</summary>
	public static bool IsHistoryRewardReceivable(CHARACTER_CLASS characterClass, CHARACTER_GROUP characterGroup, CHARACTER_CATEGORY characterCategory)
	{
		List<sCharacterData> list = GetCharacterDataListByCategory(characterClass, characterGroup, characterCategory);
		int count = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].history_reward)
			{
				continue;
			}
			if (!list[i].isOpened)
			{
				return false;
			}
			++count;
		}
		return count > 0;
	}
	#endregion
}
