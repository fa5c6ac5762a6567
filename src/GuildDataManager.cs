/*
 * Loads the guild's static tables from text assets on first access of Instance and answers lookups
 * on them: buildings and their levels, lab abilities, monster exp per level, monster grade buffs
 * and evolve costs, food shop items, monster talk lines and event titles. Each loader streams
 * tokens through a JsonReader, creating a fresh object at each object start and committing it at
 * the matching object end. Nested level or talk arrays are consumed by an inner loop, so the outer
 * loop sees only top-level objects. Lookups return null, 0, -1, a default value or an empty string
 * when a key is absent, except GetGuildEventTitleData. Destructor drops the singleton so that the
 * next Instance access reloads every table. The manager also holds the visited guild's data set by
 * SetVisit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Text;

public class GuildDataManager : IDataManager
{
	public static readonly int MONSTER_NONE_GUILDLOBBY_DEFAULT_GRADE = 1;
	public static readonly int MONSTER_DOUBLE_HEART_ICON = 100;

	public static readonly int MONSTER_GET_CLOVERBOX_SATIETY_POINT = 100;
	public static readonly int MONSTER_EAT_MAX_POINT = 100000;

	public static readonly string[] MONSTER_ANI_NAME_ARRAY =
	{
		"succ",
		"succ02",
		"succ03"
	};

	private static GuildDataManager _instance = null;

	/// <summary>
	/// Created lazily on first access: the new instance runs Load, which reads every table, and is
	/// then registered with DataManagerHelper. After Destructor nulls the instance, the next access
	/// builds and loads a new one.
	/// </summary>
	public static GuildDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuildDataManager();
				_instance.Load();

				DataManagerHelper.Instance.Add(_instance);
			}
			return _instance;
		}
	}

	private int m_nMaxGuildMonsterLevel = 0;
	/// <summary>
	/// One above the highest lv in the exp table. GetMonsterLevel returns this value when an exp is
	/// not below any threshold.
	/// </summary>
	public int MAX_GUILD_MONSTER_LEVEL { get { return m_nMaxGuildMonsterLevel; } }

	private int m_nMaxGuildMonsterGrade = 0;
	/// <summary>
	/// The highest grade in the grade table, not one above it as with the level.
	/// </summary>
	public int MAX_GUILD_MONSTER_GRADE { get { return m_nMaxGuildMonsterGrade; } }

	/// <summary>
	/// Set by SetVisit to a GuildData that holds only the visited gid, or to null.
	/// </summary>
	public GuildData _visitGuildData = null;

	// 배치 관련 데이터.
	private Dictionary<GUILD_BUILDING_TYPE, GuildBuildingData> m_buildings = new Dictionary<GUILD_BUILDING_TYPE, GuildBuildingData>(new GuildBuildingTypeComparer());

	// 길드 연구 관련 데이터 
	private Dictionary<int, GuildLabData> m_labDatas = new Dictionary<int, GuildLabData>();

	// 길드 몬스터 경험치 테이블
	private Dictionary<int, int> m_monsterExpTable = new Dictionary<int, int>();

	// 길드 몬스터 성장 등급 데이터 테이블
	private Dictionary<int, GuildMonsterGradeData> m_monsterGradeTable = new Dictionary<int, GuildMonsterGradeData>();

	// 길드 몬스터 밥 상점 데이터 테이블
	private Dictionary<long, sGuildMonsterEatShopData> m_monsterEatShopTable = new Dictionary<long, sGuildMonsterEatShopData>();

	// 길드 몬스터 말풍선 데이터 테이블
	private Dictionary<GuildMonsterTalkType, GuildMonsterTalkData> m_monsterTalkTable = new Dictionary<GuildMonsterTalkType, GuildMonsterTalkData>(new GuildMonsterTalkTypeComparer());

	// 길드 이벤트 정보 테이블
	private Dictionary<GUILD_EVENT_CATE, GuildEventTitleData> guildEventTitleDic = new Dictionary<GUILD_EVENT_CATE, GuildEventTitleData>();

	/// <summary>
	/// Drops the visited guild and the singleton, so the next Instance access creates a new manager
	/// and reloads all tables.
	/// </summary>
	public void Destructor()
	{
		_visitGuildData = null;

		_instance = null;
	}

	private void Load()
	{
		// Every table is read synchronously here, during the first Instance access.
		LoadBuildingData();
		LoadMonsterExpData();
		LoadMonsterGradeData();
		LoadMonsterEatShopData();
		LoadMonsterTalkData();
		LoadLabData();
		LoadGuildEventTitleData();
	}

	public void SetVisit(int gid)
	{
		// A gid of 0 or below clears the visit instead of creating a guild record.
		if (0 < gid)
		{
			_visitGuildData = new GuildData();
			_visitGuildData.gid = gid;
		}
		else
		{
			_visitGuildData = null;
		}
	}

	public void RequestVisitGuildInfo(int gid)
	{
		// SetVisit runs before the request is sent, so _visitGuildData already carries the gid
		// while the request is pending.
		SetVisit(gid);
		GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendVisitGuildInfo(gid);
	}

	private void LoadGuildEventTitleData()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/guild_event.txt");
		List<GuildEventTitleData> temp = JsonMapper.ToObject<List<GuildEventTitleData>>(asset.text);

		// An empty list logs an error and leaves the table empty after the clear below.
		if (temp.IsNullOrEmpty())
		{
			Debug.LogError("JsonParsing Error");
		}

		if (guildEventTitleDic == null)
		{
			guildEventTitleDic = new Dictionary<GUILD_EVENT_CATE, GuildEventTitleData>();
		}
		else
		{
			guildEventTitleDic.Clear();
		}

		for(int i = 0; i < temp.Count; i++)
		{
			if (temp[i] == null)
			{
				continue;
			}

			// Rows with a repeated category are skipped, so the first row for each category wins.
			if (guildEventTitleDic.ContainsKey(temp[i].cate))
			{
				continue;
			}

			guildEventTitleDic.Add(temp[i].cate, temp[i]);
		}
	}

	public GuildEventTitleData GetGuildEventTitleData(GUILD_EVENT_CATE cate)
	{
		// The indexer throws KeyNotFoundException for a category that was not loaded. Unlike the
		// other getters here, this one has no fallback value.
		return guildEventTitleDic[cate];
	}

	private void LoadBuildingData()
	{
		GuildBuildingData temp = null;

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/guild_building.txt");
		var jsonReader = new JsonReader(textAsset.text);

		while (jsonReader.Read())
		{
			// The closing bracket of the top-level array ends the parse.
			if (JsonUtil.IsArrayEndToken(jsonReader))
			{
				break;
			}

			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				temp = new GuildBuildingData();
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// A building whose type was already added is dropped, so the first object of each
				// type wins. A building with no type property keeps NONE.
				if (!m_buildings.ContainsKey(temp.type))
				{
					m_buildings.Add(temp.type, temp);
				}
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "type"))
				{
					temp.type = (GUILD_BUILDING_TYPE)JsonUtil.GetValueInt(jsonReader); // enum
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "img"))
				{
					temp.img = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "slot_img"))
				{
					temp.slot_img = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "slot_alpha"))
				{
					temp.slot_alpha = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "levels"))
				{
					GuildBuildingData.LevelData tempLevelData = null;

					// This inner loop consumes the whole levels array, including each level
					// object's start and end tokens. The outer loop's object end therefore only
					// ever closes a building.
					while (jsonReader.Read())
					{
						if (JsonUtil.IsArrayEndToken(jsonReader))
						{
							break;
						}

						if (JsonUtil.IsObjectStartToken(jsonReader))
						{
							tempLevelData = new GuildBuildingData.LevelData();
						}
						else if (JsonUtil.IsObjectEndToken(jsonReader))
						{
							temp.levels.Add(tempLevelData);
						}
						else if (JsonUtil.IsPropertyToken(jsonReader))
						{
							if (JsonUtil.IsPropertyName(jsonReader, "level"))
							{
								tempLevelData.level = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "next_point"))
							{
								tempLevelData.next_point = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "img"))
							{
								tempLevelData.img = JsonUtil.GetValue(jsonReader);
							}
						}
					}

					// Rows are sorted ascending by level, whatever their order in the file.
					temp.levels.Sort((GuildBuildingData.LevelData a, GuildBuildingData.LevelData b) =>
					{
						if (a.level < b.level) return -1;
						else if (a.level > b.level) return 1;
						else return 0;
					});

				} // if (JsonUtil.IsPropertyName(jsonReader, "levels"))
			} // else if ( JsonUtil.IsPropertyToken( jsonReader ) )
		} // while (jsonReader.Read())

		jsonReader.Close();
	}

	public GuildBuildingData GetBuildingData(GUILD_BUILDING_TYPE type)
	{
		// Unknown types return null, and GetBuildingLevelData passes that null on.
		if (m_buildings.ContainsKey(type))
		{
			return m_buildings[type];
		}
		return null;
	}

	public GuildBuildingData.LevelData GetBuildingLevelData(GUILD_BUILDING_TYPE type, int level)
	{
		GuildBuildingData building = GetBuildingData(type);
		if (building != null)
		{
			return building.GetLevelData(level);
		}

		return null;
	}

	public string GetBuildingName(GUILD_BUILDING_TYPE type)
	{
		StringBuilder sb = new StringBuilder(64);
		// Type 3, for example, becomes the key GUILD_BUILDING_3.
		sb.AppendFormat("GUILD_BUILDING_{0}", (int)type);
		return Localization.Localize(sb.ToString());
	}

	public string GetBuildingTexturePath(GUILD_BUILDING_TYPE type, int level)
	{
		StringBuilder sb = new StringBuilder(128);

		GuildBuildingData buildingData = GetBuildingData(type);
		// An unknown type returns an empty string. Otherwise the path is ui/bg/guild/ followed by
		// the level row's img. The building's img is used instead when the level has no row or the
		// building has no rows at all.
		if (buildingData != null)
		{
			sb.Append("ui/bg/guild/");

			if (0 < buildingData.levels.Count)
			{
				GuildBuildingData.LevelData levelData = buildingData.GetLevelData(level);
				if (levelData != null)
				{
					sb.Append(levelData.img);
				}
				else
				{
					sb.Append(buildingData.img);
				}
			}
			else
			{
				sb.Append(buildingData.img);
			}
		}

		return sb.ToString();
	}

	public string GetBuildingSlotTexturePath(GUILD_BUILDING_TYPE type)
	{
		StringBuilder sb = new StringBuilder(128);

		// Empty for an unknown type. The slot image path and its alpha path are built the same
		// way, from slot_img and slot_alpha.
		GuildBuildingData buildingData = GetBuildingData(type);
		if (buildingData != null)
		{
			sb.Append("ui/bg/guild/");
			sb.Append(buildingData.slot_img);
		}

		return sb.ToString();
	}

	public string GetBuildingSlotTextureAlphaPath(GUILD_BUILDING_TYPE type)
	{
		StringBuilder sb = new StringBuilder(128);

		GuildBuildingData buildingData = GetBuildingData(type);
		if (buildingData != null)
		{
			sb.Append("ui/bg/guild/");
			sb.Append(buildingData.slot_alpha);
		}

		return sb.ToString();
	}

	private void LoadMonsterExpData()
	{
		// The table and the maximum are reset before parsing, so each load starts from an empty
		// table.
		m_monsterExpTable.Clear();
		m_nMaxGuildMonsterLevel = 0;

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/TB_M_GUILD_MONSTER_LEVEL.txt");
		int level = 0;
		int exp = 0;

		var jsonReader = new JsonReader(textAsset.text);

		while (jsonReader.Read())
		{
			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				level = 0;
				exp = 0;
				continue;
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// Rows with lv 0, or with no lv, are skipped. A repeated lv would make
				// Dictionary.Add throw.
				if (level != 0)
				{
					m_monsterExpTable.Add(level, exp);
				}

				// Tracks one above the highest lv, so rows with lv 1 to 30 leave the maximum at
				// 31. A row with lv 0 raises it to 1 when nothing larger has been seen.
				if (m_nMaxGuildMonsterLevel <= level)
				{
					m_nMaxGuildMonsterLevel = level + 1;
				}

				continue;
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "lv"))
				{
					level = JsonUtil.GetValueInt(jsonReader);
					continue;
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "exp"))
				{
					exp = JsonUtil.GetValueInt(jsonReader);
					continue;
				}
			}
		}

		jsonReader.Close();
	}

	/// <summary>
	/// Returns the key of the first entry, in dictionary enumeration order, whose threshold is
	/// above the given exp. With {1: 100, 2: 250}, an exp of 120 skips level 1 and returns 2. An
	/// exp of 250 or more returns MAX_GUILD_MONSTER_LEVEL, which is 3 here.
	/// </summary>
	public int GetMonsterLevel(int exp)
	{
		Dictionary<int, int>.Enumerator enumerator = m_monsterExpTable.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (exp < enumerator.Current.Value)
			{
				return enumerator.Current.Key;
			}
		}
		return MAX_GUILD_MONSTER_LEVEL;
	}

	public int GetMaxExpByLevel(int level)
	{
		// Returns the threshold stored for the level, or 0 for a level that is not in the table.
		if (m_monsterExpTable.ContainsKey(level))
		{
			return m_monsterExpTable[level];
		}
		return 0;
	}

	private void LoadMonsterGradeData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/guildMonsterGradeTable.txt");
		m_nMaxGuildMonsterGrade = 0;

		m_monsterGradeTable.Clear();

		GuildMonsterGradeData grade = null;

		var jsonReader = new JsonReader(textAsset.text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				grade = new GuildMonsterGradeData();
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// Grade 0 rows are left out of the table, and a repeated grade would make Add
				// throw.
				if (grade.grade != 0)
				{
					m_monsterGradeTable.Add(grade.grade, grade);
				}

				// The maximum ends as the highest grade seen, including grades from rows that were
				// not added.
				if (m_nMaxGuildMonsterGrade < grade.grade)
				{
					m_nMaxGuildMonsterGrade = grade.grade;
				}
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "grade"))
				{
					grade.grade = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "ctype"))
				{
					grade.ctype = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "buff_attack"))
				{
					grade.addRateATK = JsonUtil.GetValueFloat(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "buff_defense"))
				{
					grade.addRateDEF = JsonUtil.GetValueFloat(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "buff_exp"))
				{
					grade.addRateEXP = JsonUtil.GetValueFloat(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "buff_gold"))
				{
					grade.addGOLD = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "required_grade"))
				{
					grade.required_grade = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "required_monster_lv"))
				{
					grade.required_monster_lv = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "required_guild_ruby"))
				{
					grade.required_guild_ruby = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "lv_up_reward_box_grade"))
				{
					grade.lv_up_reward_box_grade = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "satiety_reward_box_grade"))
				{
					grade.satiety_reward_box_grade = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "lv_up_tooltip"))
				{
					grade.lv_up_tooltip = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "lv_up_tooltip_max_level"))
				{
					grade.lv_up_tooltip_max_level = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "satiety_tooltip"))
				{
					grade.satiety_tooltip = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "satiety_tooltip_max_level"))
				{
					grade.satiety_tooltip_max_level = JsonUtil.GetValue(jsonReader);
				}
			}
		}

		jsonReader.Close();
	}

	/// <summary>
	/// Returns null for an unknown grade, while the buff and character getters below return 0
	/// instead.
	/// </summary>
	public GuildMonsterGradeData GetMonsterGradeData(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade];
		}
		return null;
	}

	public GuildMonsterGradeData GetMonsterNextGradeData(int grade)
	{
		// Looks up grade + 1, so the top grade has no next row and yields null.
		return GetMonsterGradeData(grade + 1);
	}

	public int GetCharacterFromGrade(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].ctype;
		}
		return 0;
	}

	public float GetMonsterAddAtk(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].addRateATK;
		}
		return 0f;
	}

	public float GetMonsterAddDef(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].addRateDEF;
		}
		return 0f;
	}

	public float GetMonsterAddExp(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].addRateEXP;
		}
		return 0f;
	}

	public int GetMonsterAddGold(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].addGOLD;
		}
		return 0;
	}

	public int GetMonsterNextEvolveCostRuby(int grade)
	{
		// Grades outside 1 to 5 return -1 before any lookup, and so does a missing next grade.
		// Otherwise the cost is the next grade's required_guild_ruby; for example, grade 2 returns
		// grade 3's cost.
		if (grade <= 0 || grade >= 6)
			return -1;

		GuildMonsterGradeData grade_data = GetMonsterNextGradeData(grade);
		if (grade_data != null)
		{
			return grade_data.required_guild_ruby;
		}

		return -1;
	}

	public bool IsMonsterEvolve()
	{
		// Reads the monster from GuildMain's current guild data.
		GuildMonsterData monsterData = GuildMain.instance.guildData.monster;

		GuildMonsterGradeData grade_data = GetMonsterNextGradeData(monsterData.grade);
		if (grade_data != null)
		{
			// Evolving needs guild_ruby of at least the next grade's required_guild_ruby, a
			// monster level of at least required_monster_lv, and a current grade of at least
			// required_grade. When there is no next grade, the result is always false.
			if (GuildMain.instance.guildData.guild_ruby < grade_data.required_guild_ruby)
				return false;

			if (monsterData.level >= grade_data.required_monster_lv && monsterData.grade >= grade_data.required_grade)
			{
				return true;
			}
		}

		return false;
	}

	public int GetMonsterLevelUpRewardGradeFromGrade(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].lv_up_reward_box_grade;
		}
		return 0;
	}

	public string GetMonsterLevelUpRewardSpriteNameFromGrade(int grade)
	{
		int boxGrade = GetMonsterLevelUpRewardGradeFromGrade(grade);
		if (boxGrade > 0)
		{
			// Box grade 2 gives the sprite name ico_GmobBOXa_2. A box grade of 0 or less gives an
			// empty string.
			return string.Format("ico_GmobBOXa_{0}", boxGrade);
		}
		return string.Empty;
	}

	public int GetMonsterSatietyRewardGradeFromGrade(int grade)
	{
		if (m_monsterGradeTable.ContainsKey(grade))
		{
			return m_monsterGradeTable[grade].satiety_reward_box_grade;
		}
		return 0;
	}

	public string GetMonsterSatietyRewardSpriteNameFromGrade(int grade)
	{
		int boxGrade = GetMonsterSatietyRewardGradeFromGrade(grade);
		if (boxGrade > 0)
		{
			// Unlike the level-up box name, this one has no "a_" part, so box grade 2 gives
			// ico_GmobBOX2.
			return string.Format("ico_GmobBOX{0}", boxGrade);
		}
		return string.Empty;
	}

	public void ShowEvolveErrorPopup(GameObject eventReceiver = null, string okMethodName = "")
	{
		GuildMonsterData monsterData = GuildMain.instance.guildData.monster;

		GuildMonsterGradeData nextGrade = Instance.GetMonsterNextGradeData(monsterData.grade);
		// At the top grade there is no next row, so no popup is shown.
		if (nextGrade == null)
			return;

		string strText = Localization.Localize("GUILD_MONSTER11");

		// The arguments, in order, are the next grade's text, the current grade's text, the
		// required monster level and the required guild ruby, filling {0} to {3} of
		// GUILD_MONSTER11.
		strText = string.Format(strText,
							CommonUtil.GetCommonCharacterGradeText(monsterData.grade + 1, false, true),
							CommonUtil.GetCommonCharacterGradeText(monsterData.grade, false, true),
							nextGrade.required_monster_lv,
							nextGrade.required_guild_ruby);
		PopupUI.instance.ShowOk(strText, eventReceiver, okMethodName);
	}

	#region 밥 그릇(상점) 데이터 로드
	private void LoadMonsterEatShopData()
	{
		m_monsterEatShopTable.Clear();

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/guildMonsterEatTable.txt");
		long sn = 0;
		sGuildMonsterEatShopData data = new sGuildMonsterEatShopData();

		var jsonReader = new JsonReader(textAsset.text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				sn = 0;
				continue;
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// Objects without a non-zero sn are skipped, and a repeated sn would make Add
				// throw.
				if (sn != 0)
				{
					m_monsterEatShopTable.Add(sn, data);
				}
				continue;
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "sn"))
				{
					sn = JsonUtil.GetValueLong(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "type"))
				{
					data.type = (GUILDMONSTER_EAT_TYPE)JsonUtil.GetValueInt(jsonReader);  // Type.
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "addpoint"))
				{
					data.addSatiety = JsonUtil.GetValueInt(jsonReader);                   // 포인트
				}
			}
		}

		jsonReader.Close();
	}

	public sGuildMonsterEatShopData GetEatShopData(long sn)
	{
		if (m_monsterEatShopTable.ContainsKey(sn))
		{
			return m_monsterEatShopTable[sn];
		}
		// An unknown sn returns a newly constructed default value rather than null.
		return new sGuildMonsterEatShopData();
	}
	#endregion

	#region 몬스터 말풍선 데이터 로드
	private void LoadMonsterTalkData()
	{
		m_monsterTalkTable.Clear();

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/guildMonsterTalkList.txt");
		GuildMonsterTalkType type = GuildMonsterTalkType.None;
		GuildMonsterTalkData data = null;

		var jsonReader = new JsonReader(textAsset.text);
		while (jsonReader.Read())
		{
			// Objects inside table never reach this check, because ParseGuildMonsterTalkList
			// consumes them. Each end seen here therefore closes one talk entry, which is kept
			// only when it has a type other than None.
			if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				if (type != GuildMonsterTalkType.None && data != null)
				{
					m_monsterTalkTable.Add(type, data);
				}
			}
			else if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				type = GuildMonsterTalkType.None;
				data = new GuildMonsterTalkData();
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "type"))
				{
					type = (GuildMonsterTalkType)JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "table"))
				{
					// The same reader is passed by ref and is positioned past the closing bracket
					// of the table array when the parse returns.
					data.table = ParseGuildMonsterTalkList(ref jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "ani"))
				{
					data.playAni = JsonUtil.GetValue(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "nextType"))
				{
					data.nextType = (GuildMonsterTalkType)JsonUtil.GetValueInt(jsonReader);
				}
			}
		}

		jsonReader.Close();
	}

	/// <summary>
	/// Builds a map from grade to a list of lines out of the table array. Each object needs a grade
	/// above 0 and a text. The text is split on commas with empty pieces dropped, so "a,,b" gives
	/// ["a", "b"]. A repeated grade would make Add throw.
	/// </summary>
	private Dictionary<int, List<string>> ParseGuildMonsterTalkList(ref JsonReader reader)
	{
		Dictionary<int, List<string>> table = new Dictionary<int, List<string>>();

		int grade = 0;
		List<string> list = null;

		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}

			if (JsonUtil.IsObjectEndToken(reader))
			{
				if (grade > 0 && list != null)
				{
					table.Add(grade, list);
				}
				continue;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				// Each object starts with no grade and no list, so an object missing either field
				// is dropped.
				grade = 0;
				list = null;
				continue;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "grade"))
				{
					grade = JsonUtil.GetValueInt(reader);
					continue;
				}
				else if (JsonUtil.IsPropertyName(reader, "text"))
				{
					string[] arr = JsonUtil.GetValue(reader).Split(new string[] { ",", }, StringSplitOptions.RemoveEmptyEntries);

					if (arr != null)
					{
						list = new List<string>();

						for (int i = 0; i < arr.Length; ++i)
						{
							list.Add(arr[i]);
						}
					}
					continue;
				}
			}
		}

		return table;
	}

	public GuildMonsterTalkData GetGuildMonsterTalkData(GuildMonsterTalkType type)
	{
		// Returns null for a type that has no entry.
		if (m_monsterTalkTable.ContainsKey(type))
		{
			return m_monsterTalkTable[type];
		}
		return null;
	}
	#endregion

	#region 길드 연구 데이터.
	private void LoadLabData()
	{
		GuildLabData temp = null;

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/guild_lab.txt");
		var jsonReader = new JsonReader(textAsset.text);

		while (jsonReader.Read())
		{
			if (JsonUtil.IsArrayEndToken(jsonReader))
			{
				break;
			}

			if (JsonUtil.IsObjectStartToken(jsonReader))
			{
				temp = new GuildLabData();
			}
			else if (JsonUtil.IsObjectEndToken(jsonReader))
			{
				// The first lab with each id wins. A lab without an id property is stored under 0.
				if (!m_labDatas.ContainsKey(temp.id))
				{
					m_labDatas.Add(temp.id, temp);
				}
			}
			else if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "id"))
				{
					temp.id = JsonUtil.GetValueInt(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "levels"))
				{
					GuildLabData.LevelData tempLevelData = null;

					// As with buildings, this inner loop consumes the levels array, so the outer
					// object end always closes a lab.
					while (jsonReader.Read())
					{
						if (JsonUtil.IsArrayEndToken(jsonReader))
						{
							break;
						}

						if (JsonUtil.IsObjectStartToken(jsonReader))
						{
							tempLevelData = new GuildLabData.LevelData();
						}
						else if (JsonUtil.IsObjectEndToken(jsonReader))
						{
							temp.levels.Add(tempLevelData);
						}
						else if (JsonUtil.IsPropertyToken(jsonReader))
						{
							if (JsonUtil.IsPropertyName(jsonReader, "level"))
							{
								tempLevelData.level = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "ability"))
							{
								tempLevelData.ability = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "value_type"))
							{
								tempLevelData.value_type = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "value"))
							{
								tempLevelData.value = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "icon"))
							{
								tempLevelData.icon = JsonUtil.GetValue(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "need_ruby"))
							{
								tempLevelData.need_ruby = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "need_gold"))
							{
								tempLevelData.need_gold = JsonUtil.GetValueInt(jsonReader);
							}
							else if (JsonUtil.IsPropertyName(jsonReader, "need_level"))
							{
								tempLevelData.need_level = JsonUtil.GetValueInt(jsonReader);
							}
						}
					}

					// The ascending sort is what GuildLabData.GetAbleLevelData's backward scan and
					// GetLabFirstLevelData rely on.
					temp.levels.Sort( (GuildLabData.LevelData a, GuildLabData.LevelData b) =>
					{
						if (a.level < b.level) return -1;
						else if (a.level > b.level) return 1;
						else return 0;
					});

				} // if (JsonUtil.IsPropertyName(jsonReader, "levels"))
			} // else if ( JsonUtil.IsPropertyToken( jsonReader ) )
		} // while (jsonReader.Read())

		jsonReader.Close();
	}

	public GuildLabData GetLabData(int id)
	{
		if (m_labDatas.ContainsKey(id))
		{
			return m_labDatas[id];
		}
		return null;
	}

	public GuildLabData.LevelData GetLabFirstLevelData(int id)
	{
		if (m_labDatas.ContainsKey(id) && 0 < m_labDatas[id].levels.Count)
		{
			// After the loader's sort, index 0 is the lowest level row.
			return m_labDatas[id].levels[0];
		}
		return null;
	}

	public GuildLabData.LevelData GetLabLevelData(int id, int level)
	{
		if (m_labDatas.ContainsKey(id))
		{
			return m_labDatas[id].GetLevelData(level);
		}

		return null;
	}

	/// <summary>
	/// Starts from the lowest row and keeps the highest level that is not above level and whose
	/// need_level is within currentLabLevel. With rows at levels 1, 2, 3 needing 1, 2, 4, a level
	/// of 3 and a lab level of 2 give level 2. If no row qualifies, the lowest row is returned even
	/// when its own need_level is not met.
	/// </summary>
	public GuildLabData.LevelData GetLabLevelDataActive(int id, int level, int currentLabLevel)
	{
		GuildLabData data = GetLabData(id);

		if (data != null && 0 < data.levels.Count)
		{
			GuildLabData.LevelData temp = data.levels[0];

			for (int i = 0; i < data.levels.Count; ++i)
			{
				if (data.levels[i].level <= level && data.levels[i].need_level <= currentLabLevel && temp.level < data.levels[i].level)
				{
					temp = data.levels[i];
				}
			}
			return temp;
		}
		return null;
	}

	/// <summary>
	/// Returns a new list on each call, in dictionary enumeration order, so callers can change the
	/// list without touching the table.
	/// </summary>
	public List<GuildLabData> GetLabDataList()
	{
		List<GuildLabData> temp = new List<GuildLabData>();

		Dictionary<int, GuildLabData>.Enumerator enumerator = m_labDatas.GetEnumerator();
		while (enumerator.MoveNext())
		{
			temp.Add(enumerator.Current.Value);
		}

		return temp;
	}
	#endregion
}
