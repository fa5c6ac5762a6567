using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

/// <summary>
/// The store of the player's data and of the other players the game knows. It keeps what the login
/// reply and the later update replies hand it: the player's own data (myData: counters, characters,
/// pets, equipment, soul stones, summon pieces, teams), the opponent of the current battle
/// (enemyData), the friends and platform friends, the tutorials done and playing, the team decks
/// and the best dungeon times; and it answers the lookups on them.
///
/// Login reply: every property whose name is a field or property of MyData (number, text or flag)
/// sets it; "characters", "pets", "items", "soulstones", "summons", "materials", "team_deck_list", "tutorial",
/// "president", "dungeon_list", "raidPlayInfo" and "weekday_dungeon_list" are read as described at their parsers; a property named after
/// a TimerData field of TimerManager holds that timer's end time (server seconds). Partial: a part
/// keeps its own data of the player (guild battle season, pvp bans, shop discounts) in a
/// FriendManager file of its own and reads its login properties in ParsePartData.
/// </summary>
public partial class FriendManager
{
	private static FriendManager s_instance;

	public static FriendManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new FriendManager();
			}
			return s_instance;
		}
	}

	/// <summary>usn of the friend picked to fight along in the next stage; -1 for none.</summary>
	public static long pickupFriendUSN = -1;
	/// <summary>True when the picked friend is an event user.</summary>
	public static bool isEventFriendPickuped;

	/// <summary>Kinds of news that mark the mail box as unread.</summary>
	public enum UnReadType
	{
		/// <summary>A currency (coin, cash, ...) was sent to the mail box.</summary>
		CURRENCY = 0,
	}

	public MyData myData = new MyData();
	/// <summary>The opponent of the current battle.</summary>
	public UserData enemyData = new UserData();
	/// <summary>The guild occupation war's season.</summary>
	public OccupySeasonData occupySeasonData = new OccupySeasonData();
	/// <summary>The discounts of the month's sales that the lobby offers on entry.</summary>
	public MonthlyGrossDiscountDataTable monthlyGrossDiscountData = new MonthlyGrossDiscountDataTable();

	/// <summary>Number of the team deck in use (1-based) and number of decks the player has.</summary>
	public int teamDeckSelect = 1;
	public int teamDeck_max = 1;

	/// <summary>1 while a friendly duel with a guild mate is being set up; -1 otherwise.</summary>
	public int curFriendDuel = -1;
	public SHOP_TAB curShopTab = SHOP_TAB.NONE;
	/// <summary>Stages started since the login.</summary>
	public int stagePlayCount;

	/// <summary>Platform friends.</summary>
	public List<KakaoUserData> kakaoFriendList = new List<KakaoUserData>();

	/// <summary>This week's PvP ban list (login "pvp_ban_char_list": [{"ctype", "league_no"}]).</summary>
	public List<sBanCharacterPvP> pvpBanCharacterList = new List<sBanCharacterPvP>();

	/// <summary>Shared scratch characters: the costume being previewed, and the friend fighting along.</summary>
	public CharacterData CostumeCharacterData = new CharacterData();
	public CharacterData FriendCharacterData = new CharacterData();

	private readonly Dictionary<long, UserData> m_users = new Dictionary<long, UserData>();
	/// <summary>usns refreshed by the current friend list update (see DeleteFriendList).</summary>
	private readonly HashSet<long> m_updatedFriends = new HashSet<long>();
	private readonly List<CharacterData> m_storageCharacters = new List<CharacterData>();
	private readonly HashSet<int> m_tutorialCleared = new HashSet<int>();
	private TUTORIAL_STEP m_tutorialPlaying = TUTORIAL_STEP.NONE;
	private readonly Dictionary<int, int> m_dungeonClearTime = new Dictionary<int, int>();
	private bool m_dungeonInfoLoaded;
	private bool m_friendTapNewIcon;
	private readonly HashSet<UnReadType> m_unreadTypes = new HashSet<UnReadType>();

	/// <summary>Forgets everything, as before a new login.</summary>
	public void Clear()
	{
		// The player id that sign-in set outlives the clear: the login that follows sends it.
		string pid = myData.pid;
		myData = new MyData();
		myData.pid = pid;
		enemyData = new UserData();
		teamDeckSelect = 1;
		teamDeck_max = 1;
		curFriendDuel = -1;
		curShopTab = SHOP_TAB.NONE;
		stagePlayCount = 0;
		kakaoFriendList.Clear();
		CostumeCharacterData = new CharacterData();
		FriendCharacterData = new CharacterData();
		m_users.Clear();
		m_updatedFriends.Clear();
		m_storageCharacters.Clear();
		m_tutorialCleared.Clear();
		m_tutorialPlaying = TUTORIAL_STEP.NONE;
		m_dungeonClearTime.Clear();
		m_dungeonInfoLoaded = false;
		m_friendTapNewIcon = false;
		m_unreadTypes.Clear();
		pickupFriendUSN = -1;
		isEventFriendPickuped = false;
	}

	#region login and updates

	/// <summary>Takes over the player's data from the login reply.</summary>
	public void Login(string text)
	{
		// The stage life sales and free passes running now: none unless the reply lists some.
		SharedData.life_sale_event_lists = new Dictionary<int, SharedData.life_sale_event_data>();
		JsonReader reader = new JsonReader(text);
		ParseUserData(reader);
		reader.Close();
		// The login's server time is the shared one (SharedData.ServerNow) that the screens read
		// as "now" until a later reply sets it.
		SharedData.ServerNow = myData.now;
	}

	/// <summary>
	/// Reads the properties of a reply on the player's data up to the end of the object the reader
	/// is in (the whole text for a fresh reader).
	/// </summary>
	private void ParseUserData(JsonReader reader)
	{
		int depth = 0;
		while (reader.Read())
		{
			if (reader.Token == JsonToken.ObjectStart || reader.Token == JsonToken.ArrayStart)
			{
				depth++;
				continue;
			}
			if (reader.Token == JsonToken.ObjectEnd || reader.Token == JsonToken.ArrayEnd)
			{
				if (--depth < 0)
				{
					return;
				}
				continue;
			}
			if (reader.Token != JsonToken.PropertyName)
			{
				continue;
			}

			string name = (string)reader.Value;
			switch (name)
			{
				case "characters":
					ParseCharacterList(reader, myData.character_list, true);
					break;
				case "pets":
					ParsePetList(reader, myData.pet_list);
					break;
				case "items":
					ParseInventoryList(reader);
					break;
				case "soulstones":
					ParseSoulStoneList(reader);
					break;
				case "summons":
					ParseSummonsList(reader);
					break;
				case "materials":
					ParseMaterialList(reader);
					break;
				case "team_deck_list":
					ParseTeamDeckList(reader);
					break;
				case "tutorial":
					ParseTutorialList(reader);
					break;
				case "president":
					ParsePresidentData(reader, true);
					break;
				case "dungeon_list":
					ParseDungeonTimes(reader);
					break;
				case "raidPlayInfo":
					reader.Read();
					myData.SetRaidPlayInfo((WWWBossRaidPacket.Status.RaidPlayInfo)JsonConverter.ParseJson(reader, typeof(WWWBossRaidPacket.Status.RaidPlayInfo)));
					break;
				case "unread_msg_cnt":
					SetUnreadMessage(JsonUtil.GetValueInt(reader));
					break;
				case "deck_cnt":
					teamDeck_max = JsonUtil.GetValueInt(reader);
					break;
				case "last_deck_no":
					teamDeckSelect = JsonUtil.GetValueInt(reader);
					break;
				case "life_sale_event_list":
					ParseLifeSaleEventList(reader);
					break;
				case "weekday_dungeon_list":
					// The week days whose daily dungeon is open today (1 to 7).
					myData.dailyData.dungeon_list.Clear();
					reader.Read();
					while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
						myData.dailyData.dungeon_list.Add(JsonUtil.GetValueInt(reader));
					break;
				case "pvp_ban_char_list":
					pvpBanCharacterList.Clear();
					JsonUtil.ParseArray<sBanCharacterPvP>(ref reader, ban => pvpBanCharacterList.Add(ban));
					break;
				default:
					bool handled = false;
					ParsePartData(name, reader, ref handled);
					if (!handled && !SetTimer(name, reader) && !SetMyDataValue(name, reader))
					{
						SkipValue(reader);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Lets a part read a login property of its own (the reader sits on the property name); it sets
	/// handled when it read the value.
	/// </summary>
	partial void ParsePartData(string name, JsonReader reader, ref bool handled);

	/// <summary>Sets the MyData field or property of that name from the value after the reader; false when none fits.</summary>
	private bool SetMyDataValue(string name, JsonReader reader)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
		FieldInfo field = typeof(MyData).GetField(name, flags);
		PropertyInfo property = field == null ? typeof(MyData).GetProperty(name, flags) : null;
		System.Type type = field != null ? field.FieldType : (property != null && property.CanWrite ? property.PropertyType : null);
		if (type == null)
		{
			return false;
		}

		reader.Read();
		object value;
		if (type == typeof(int)) value = JsonUtil.GetValueInt(reader);
		else if (type == typeof(long)) value = JsonUtil.GetValueLong(reader);
		else if (type == typeof(float)) value = JsonUtil.GetValueFloat(reader);
		else if (type == typeof(bool)) value = JsonUtil.GetValueBoolean(reader);
		else if (type == typeof(string)) value = JsonUtil.GetValue(reader);
		else if (type.IsEnum) value = System.Enum.ToObject(type, JsonUtil.GetValueInt(reader));
		else
		{
			SkipCurrent(reader);
			return true;
		}

		if (field != null) field.SetValue(myData, value);
		else property.SetValue(myData, value, null);
		return true;
	}

	/// <summary>Sets the TimerManager timer of that name to end at the value (server seconds, from myData.now).</summary>
	private bool SetTimer(string name, JsonReader reader)
	{
		FieldInfo field = typeof(TimerManager).GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (field == null || field.FieldType != typeof(TimerData))
		{
			return false;
		}
		TimerData timer = new TimerData();
		timer.Setup(myData.now, JsonUtil.GetValueLong(reader));
		field.SetValue(TimerManager.instance, timer);
		return true;
	}

	private static void SkipValue(JsonReader reader)
	{
		reader.Read();
		SkipCurrent(reader);
	}

	/// <summary>Steps over an array or object that starts at the reader.</summary>
	private static void SkipCurrent(JsonReader reader)
	{
		if (reader.Token != JsonToken.ArrayStart && reader.Token != JsonToken.ObjectStart)
		{
			return;
		}
		int depth = 1;
		while (depth > 0 && reader.Read())
		{
			if (reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart) depth++;
			else if (reader.Token == JsonToken.ArrayEnd || reader.Token == JsonToken.ObjectEnd) depth--;
		}
	}

	/// <summary>
	/// Reads an array of objects from its property name, handing each property of each object to
	/// onProperty, and onObjectEnd at each object's end. Nested values the handler leaves are skipped.
	/// </summary>
	private static void ReadObjectArray(JsonReader reader, System.Action onObjectStart, System.Action<string> onProperty, System.Action onObjectEnd)
	{
		reader.Read();
		if (reader.Token != JsonToken.ArrayStart)
		{
			SkipCurrent(reader);
			return;
		}
		while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
		{
			if (reader.Token != JsonToken.ObjectStart)
			{
				SkipCurrent(reader);
				continue;
			}
			onObjectStart();
			while (reader.Read() && reader.Token != JsonToken.ObjectEnd)
			{
				if (reader.Token == JsonToken.PropertyName)
				{
					onProperty((string)reader.Value);
				}
				else
				{
					SkipCurrent(reader);
				}
			}
			onObjectEnd();
		}
	}

	/// <summary>
	/// Stage life sales (need_life 0: a free pass), keyed by dungeon_id (0 every chapter stage, a
	/// stage theme, a hundreds bucket or one stage), open from start_dt to end_dt.
	/// </summary>
	private void ParseLifeSaleEventList(JsonReader reader)
	{
		SharedData.life_sale_event_data current = null;
		ReadObjectArray(reader,
			() => current = new SharedData.life_sale_event_data(),
			name =>
			{
				switch (name)
				{
					case "dungeon_id": current.dungeon_id = JsonUtil.GetValueInt(reader); break;
					case "need_life": current.need_life = JsonUtil.GetValueInt(reader); break;
					case "start_dt": current.start_dt = JsonUtil.GetValueLong(reader); break;
					case "end_dt": current.end_dt = JsonUtil.GetValueLong(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() =>
			{
				current.startTimer.Setup(myData.now, current.start_dt);
				current.endTimer.Setup(myData.now, current.end_dt);
				SharedData.life_sale_event_lists[current.dungeon_id] = current;
			});
	}

	/// <summary>
	/// Characters: csn, ctype, exp, max_exp, enchant_lv, enchant_pnt, costume_id, costume_grade,
	/// lock_yn, is_new, skill_order, the worn equipment (weapon_isn, armor_isn, necklace_isn,
	/// ring_isn, orb_isn, orb_item_enabled) and the socketed soul stones (s1ssn..s5ssn).
	/// </summary>
	private void ParseCharacterList(JsonReader reader, List<CharacterData> list, bool clear)
	{
		if (clear)
		{
			list.Clear();
		}
		CharacterData current = null;
		long[] stones = new long[5];
		ReadObjectArray(reader,
			() => { current = new CharacterData(); System.Array.Clear(stones, 0, stones.Length); },
			name =>
			{
				switch (name)
				{
					case "csn": current.csn = JsonUtil.GetValueLong(reader); break;
					case "ctype": current.character = JsonUtil.GetValueInt(reader); break;
					case "exp": current.exp = JsonUtil.GetValueInt(reader); break;
					case "max_exp": current.maxExp = JsonUtil.GetValueInt(reader); break;
					case "enchant_lv": current.enchant_lv = JsonUtil.GetValueInt(reader); break;
					case "enchant_pnt": current.enchant_pnt = JsonUtil.GetValueInt(reader); break;
					case "costume_id": current.skinIdx = JsonUtil.GetValueInt(reader); break;
					case "costume_grade": current.skin_grade = JsonUtil.GetValueInt(reader); break;
					case "lock_yn": current.locked = JsonUtil.GetValueBoolean(reader); break;
					case "is_new": current.isNew = JsonUtil.GetValueBoolean(reader); break;
					case "skill_order": current.skillChange = JsonUtil.GetValue(reader); break;
					case "weapon_isn": current.weapon_isn = JsonUtil.GetValueLong(reader); break;
					case "armor_isn": current.armor_isn = JsonUtil.GetValueLong(reader); break;
					case "necklace_isn": current.necklace_isn = JsonUtil.GetValueLong(reader); break;
					case "ring_isn": current.ring_isn = JsonUtil.GetValueLong(reader); break;
					case "orb_isn": current.orb_isn = JsonUtil.GetValueLong(reader); break;
					case "orb_item_enabled": current.orb_slot_enable = JsonUtil.GetValueBoolean(reader); break;
					case "s1ssn": stones[0] = JsonUtil.GetValueLong(reader); break;
					case "s2ssn": stones[1] = JsonUtil.GetValueLong(reader); break;
					case "s3ssn": stones[2] = JsonUtil.GetValueLong(reader); break;
					case "s4ssn": stones[3] = JsonUtil.GetValueLong(reader); break;
					case "s5ssn": stones[4] = JsonUtil.GetValueLong(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() =>
			{
				for (int i = 0; i < stones.Length; i++)
				{
					SoulStoneItem stone = stones[i] != 0 ? FindSoulStoneItem(stones[i]) : null;
					if (stone != null)
					{
						current.SetEquipedSoulStone(stone.ssn, stone.item_id, stone.enchant_lv, stone.option_type, stone.option_value);
					}
				}
				list.Add(current);
			});
	}

	/// <summary>Pets: pet_no, pet_id, attribute_type, skill_info_1..3, enchant_exp, enchant_lv, lock_yn, is_new.</summary>
	private void ParsePetList(JsonReader reader, List<PetData> list)
	{
		list.Clear();
		PetData current = null;
		ReadObjectArray(reader,
			() => current = new PetData(),
			name =>
			{
				switch (name)
				{
					case "pet_no": current.csn = JsonUtil.GetValueLong(reader); break;
					case "pet_id": current.character = JsonUtil.GetValueInt(reader); break;
					case "attribute_type": current.normal_skill_type = JsonUtil.GetValueInt(reader); break;
					case "skill_info_1": current.rare_skill_type = JsonUtil.GetValueInt(reader); break;
					case "skill_info_2": current.rare_unique_skill_type = JsonUtil.GetValueInt(reader); break;
					case "skill_info_3": current.awake_skill_type = JsonUtil.GetValueInt(reader); break;
					case "enchant_exp": current.enchant_pnt = JsonUtil.GetValueInt(reader); break;
					case "enchant_lv": current.enchant_lv = JsonUtil.GetValueInt(reader); break;
					case "lock_yn": current.locked = JsonUtil.GetValueBoolean(reader); break;
					case "is_new": current.isNew = JsonUtil.GetValueBoolean(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() => list.Add(current));
	}

	/// <summary>Equipment: isn, item_id, enchant_lv, enchant_exp, lock_yn, is_new, csn (the wearer, 0 for none).</summary>
	private void ParseInventoryList(JsonReader reader)
	{
		myData.inventory_list.Clear();
		InventoryData current = null;
		ReadObjectArray(reader,
			() => current = new InventoryData(),
			name =>
			{
				switch (name)
				{
					case "isn": current.isn = JsonUtil.GetValueLong(reader); break;
					case "item_id": current.item_id = JsonUtil.GetValueInt(reader); break;
					case "enchant_lv": current.enchant_lv = JsonUtil.GetValueInt(reader); break;
					case "enchant_exp": current.enchant_exp = JsonUtil.GetValueInt(reader); break;
					case "lock_yn": current.locked = JsonUtil.GetValueBoolean(reader); break;
					case "is_new": current.isNew = JsonUtil.GetValueBoolean(reader); break;
					case "csn": current.csn = JsonUtil.GetValueLong(reader); current.equipped = current.csn != 0; break;
					default: SkipValue(reader); break;
				}
			},
			() => myData.inventory_list.Add(current));
	}

	/// <summary>Soul stones: ssn, item_id, enchant_lv, option_type, option_value, retry_option_type, retry_option_value, lock_yn, csn.</summary>
	private void ParseSoulStoneList(JsonReader reader)
	{
		myData.soulStoneItemList.Clear();
		SoulStoneItem current = null;
		ReadObjectArray(reader,
			() => current = new SoulStoneItem(),
			name =>
			{
				switch (name)
				{
					case "ssn": current.ssn = JsonUtil.GetValueLong(reader); break;
					case "item_id": current.item_id = JsonUtil.GetValueInt(reader); break;
					case "enchant_lv": current.enchant_lv = JsonUtil.GetValueInt(reader); break;
					case "option_type": current.option_type = (EquipAbilityType)JsonUtil.GetValueInt(reader); break;
					case "option_value": current.option_value = JsonUtil.GetValueInt(reader); break;
					case "retry_option_type": current.retry_option_type = JsonUtil.GetValueInt(reader); break;
					case "retry_option_value": current.retry_option_value = JsonUtil.GetValueInt(reader); break;
					case "lock_yn": current.isLock = JsonUtil.GetValueBoolean(reader); break;
					case "csn": current.csn = JsonUtil.GetValueLong(reader); current.equipped = current.csn != 0; break;
					default: SkipValue(reader); break;
				}
			},
			() => myData.soulStoneItemList.Add(current));
	}

	/// <summary>Enchant materials held: id (item), qty.</summary>
	private void ParseMaterialList(JsonReader reader)
	{
		int id = 0, qty = 0;
		ReadObjectArray(reader,
			() => id = qty = 0,
			name =>
			{
				switch (name)
				{
					case "id": id = JsonUtil.GetValueInt(reader); break;
					case "qty": qty = JsonUtil.GetValueInt(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() => myData.SetMaterialList(id, qty));
	}

	/// <summary>Summon pieces: type (REWARD_TYPE number), id, cnt (held), need.</summary>
	private void ParseSummonsList(JsonReader reader)
	{
		myData.summons_Character_list.Clear();
		myData.summons_Equipment_list.Clear();
		myData.summons_ExclusiveItem_list.Clear();
		SummonsData current = null;
		ReadObjectArray(reader,
			() => current = new SummonsData(),
			name =>
			{
				switch (name)
				{
					case "type": current.rewardType = (REWARD_TYPE)JsonUtil.GetValueInt(reader); break;
					case "id": current.id = JsonUtil.GetValueInt(reader); break;
					case "cnt": current.haveCount = JsonUtil.GetValueInt(reader); break;
					case "need": current.needCount = JsonUtil.GetValueInt(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() =>
			{
				List<SummonsData> list = SummonsList(current.rewardType);
				if (list != null)
				{
					list.Add(current);
				}
			});
	}

	private List<SummonsData> SummonsList(REWARD_TYPE type)
	{
		switch (type)
		{
			case REWARD_TYPE.SUMMON_CHARACTER: return myData.summons_Character_list;
			case REWARD_TYPE.SUMMON_EQUIPMENT: return myData.summons_Equipment_list;
			case REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM: return myData.summons_ExclusiveItem_list;
		}
		return null;
	}

	/// <summary>Team decks, in deck number order: deck_name, csn_1, csn_2, csn_3.</summary>
	private void ParseTeamDeckList(JsonReader reader)
	{
		myData.teamDeck_list.Clear();
		TeamDeckData current = null;
		ReadObjectArray(reader,
			() => current = new TeamDeckData(),
			name =>
			{
				switch (name)
				{
					case "deck_name": current.teamNameStr = JsonUtil.GetValue(reader); break;
					case "csn_1": current.csn = JsonUtil.GetValueLong(reader); break;
					case "csn_2": current.csn2 = JsonUtil.GetValueLong(reader); break;
					case "csn_3": current.csn3 = JsonUtil.GetValueLong(reader); break;
					default: SkipValue(reader); break;
				}
			},
			() => myData.teamDeck_list.Add(current));
		teamDeck_max = Mathf.Max(1, myData.teamDeck_list.Count);
	}

	/// <summary>The numbers of the tutorials done.</summary>
	private void ParseTutorialList(JsonReader reader)
	{
		reader.Read();
		if (reader.Token != JsonToken.ArrayStart)
		{
			SkipCurrent(reader);
			return;
		}
		while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
		{
			m_tutorialCleared.Add(JsonUtil.GetValueInt(reader));
		}
	}

	/// <summary>
	/// The "president" object of a reply (the player's limits and life counters), from its property
	/// name. With updateNow the reply's server time also becomes myData.now.
	/// </summary>
	public void ParsePresidentData(JsonReader reader, bool updateNow = false)
	{
		WWWPacket.President president = new WWWPacket.President();
		if (reader.Token == JsonToken.PropertyName)
		{
			reader.Read();
		}
		if (reader.Token != JsonToken.ObjectStart)
		{
			return;
		}
		president = (WWWPacket.President)JsonConverter.ParseJson(reader, typeof(WWWPacket.President));
		ParsePresidentData(president, updateNow);
	}

	public void ParsePresidentData(WWWPacket.President president, bool updateNow = false)
	{
		if (president == null)
		{
			return;
		}
		if (updateNow && president.now > 0)
		{
			myData.now = president.now;
		}
		myData.pvp_life = president.pvp_life;
		myData.max_pvp_life = president.max_pvp_life;
		myData.char_slot_max = president.char_slot;
		myData.vip_char_bonus_slot = president.vip_char_bonus_slot;
		myData.total_inventory_soulstone = president.soulstone_slot;
		myData.inventory_equipment_info.max_count = president.equip_slot + president.vip_equip_bonus_slot;
		myData.inventory_pet_info.max_count = president.pet_slot + president.vip_pet_bonus_slot;
		myData.max_friendship_point = president.max_friendship_point;
		myData.max_today_friendship_pnt = president.max_today_friendship_pnt;
		myData.bossraid_play_limit = president.raid_play_limit;
		myData.dailyData.maxcnt = president.weekday_daily_playcnt;
		myData.dailyData.playcnt = president.weekday_today_playcnt;
		if (president.pvp_charge_dt > 0)
		{
			TimerManager.instance.pvpChargeData.Setup(myData.now, president.pvp_charge_dt);
		}
	}

	/// <summary>Takes over the player's data sent back when the stage tutorial ends.</summary>
	public void StartTutorialEnd(string text)
	{
		RemoveMyCharacter(ConstTutorialStep.TS_STAGE_START_VERNA_CSN);
		RemoveMyCharacter(ConstTutorialStep.TS_STAGE_START_CLOUD_CSN);
		SetTutorialCleared(TUTORIAL_STEP.STAGE);
		if (!string.IsNullOrEmpty(text))
		{
			JsonReader reader = new JsonReader(text);
			ParseUserData(reader);
			reader.Close();
		}
	}

	/// <summary>Characters kept in the storage (reply of the storage screen), from the "characters" property on.</summary>
	public void ParseCharStorageData(JsonReader reader, bool clear)
	{
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "characters"))
			{
				ParseCharacterList(reader, m_storageCharacters, clear);
				return;
			}
		}
	}

	/// <summary>The characters kept in the storage, as the last storage reply gave them.</summary>
	public List<CharacterData> storageCharacters { get { return m_storageCharacters; } }

	public CharacterData GetStorageCharacterData(long csn)
	{
		return m_storageCharacters.Find(c => c.csn == csn);
	}

	/// <summary>Laboratory skill levels ([{skill_type, lv}, ...]) into the given table, from the property name.</summary>
	public void ParseGuildLabSkillList(JsonReader reader, ref Dictionary<int, int> skills)
	{
		if (skills == null)
		{
			skills = new Dictionary<int, int>();
		}
		skills.Clear();
		Dictionary<int, int> table = skills;
		int type = 0;
		int level = 0;
		ReadObjectArray(reader,
			() => { type = 0; level = 0; },
			name =>
			{
				if (name == "skill_type") type = JsonUtil.GetValueInt(reader);
				else if (name == "lv") level = JsonUtil.GetValueInt(reader);
				else SkipValue(reader);
			},
			() => table[type] = level);
	}

	/// <summary>The laboratory skill levels of the player's own guild.</summary>
	public void ParseGuildLabSkillList(JsonReader reader)
	{
		ParseGuildLabSkillList(reader, ref myData.guildData.laboratory_skills);
	}

	public void SetOptionFlagFromServer(int flag)
	{
		TManager<GameConfig>.Instance.alarmNoticeGuildMaster = flag;
	}

	public void ChangeNickname(string nick)
	{
		myData.nick = nick;
	}

	#endregion

	#region characters

	public CharacterData GetMyCharacterData()
	{
		return GetMyCharacterData(myData.csn);
	}

	public CharacterData GetMyCharacterData(long csn)
	{
		// The character of a costume or skill preview plays under the preview csn.
		if (csn == Monster.CommonConst.CostumePreviewCsn)
			return CostumeCharacterData;
		return myData.character_list.Find(c => c.csn == csn);
	}

	/// <summary>The same as GetMyCharacterData: the player's character with that csn.</summary>
	public CharacterData GetMyCharListData(long csn)
	{
		return GetMyCharacterData(csn);
	}

	public bool IsExistCharacter(long csn)
	{
		return GetMyCharacterData(csn) != null;
	}

	/// <summary>Adds the character (replacing one with the same csn); with isNotify it is marked new.</summary>
	public void AddMyCharacter(CharacterData data, bool isNotify = false)
	{
		if (data == null)
		{
			return;
		}
		if (isNotify)
		{
			data.isNew = true;
		}
		myData.character_list.RemoveAll(c => c.csn == data.csn);
		myData.character_list.Add(data);
	}

	/// <summary>Removes the character, takes it out of the team slots and takes off what it wore.</summary>
	public void RemoveMyCharacter(long csn)
	{
		myData.character_list.RemoveAll(c => c.csn == csn);
		if (myData.csn == csn) myData.csn = 0;
		if (myData.slot2csn == csn) myData.slot2csn = 0;
		if (myData.slot3csn == csn) myData.slot3csn = 0;
		for (int i = 0; i < myData.inventory_list.Count; i++)
		{
			if (myData.inventory_list[i].csn == csn)
			{
				myData.inventory_list[i].csn = 0;
				myData.inventory_list[i].equipped = false;
			}
		}
		for (int i = 0; i < myData.soulStoneItemList.Count; i++)
		{
			if (myData.soulStoneItemList[i].csn == csn)
			{
				myData.soulStoneItemList[i].csn = 0;
				myData.soulStoneItemList[i].equipped = false;
			}
		}
	}

	public void SetCharacterExp(long csn, int exp)
	{
		CharacterData data = GetMyCharacterData(csn);
		if (data != null)
		{
			data.exp = exp;
		}
	}

	/// <summary>
	/// Puts the two characters of the stage tutorial (built in memory, negative csns) in the
	/// character list and the first two team slots.
	/// </summary>
	public void SetStartTutorialCharacter()
	{
		CharacterData verna = new CharacterData();
		verna.csn = ConstTutorialStep.TS_STAGE_START_VERNA_CSN;
		verna.character = ConstTutorialStep.TS_STAGE_START_VERNA_CHARACTER;
		AddMyCharacter(verna);

		CharacterData cloud = new CharacterData();
		cloud.csn = ConstTutorialStep.TS_STAGE_START_CLOUD_CSN;
		cloud.character = ConstTutorialStep.TS_STAGE_START_CLOUD_CHARACTER;
		AddMyCharacter(cloud);

		myData.csn = verna.csn;
		myData.slot2csn = cloud.csn;
		myData.slot3csn = 0;
	}

	/// <summary>How many characters may be added before the character slots are full (negative when over).</summary>
	public int GetCharacterSlotExpandSlot()
	{
		return myData.max_inventory_character - myData.character_list.Count;
	}

	#endregion

	#region team slots and decks

	/// <summary>The csn in team slot 1, 2 or 3.</summary>
	private long SlotCsn(int slot)
	{
		switch (slot)
		{
			case 1: return myData.csn;
			case 2: return myData.slot2csn;
			case 3: return myData.slot3csn;
		}
		return 0;
	}

	public CharacterData GetMyCharacterDataBySlotIndex(int slot)
	{
		long csn = SlotCsn(slot);
		return csn != 0 ? GetMyCharacterData(csn) : null;
	}

	/// <summary>The character kind in team slot 1, 2 or 3; 0 for an empty slot.</summary>
	public int GetMyCharacterBySlotIndex(int slot)
	{
		CharacterData data = GetMyCharacterDataBySlotIndex(slot);
		return data != null ? data.character : 0;
	}

	/// <summary>The team slot (1 to 3) holding the csn; 0 when none does.</summary>
	public int GetSlotIndex(long csn)
	{
		if (csn == 0) return 0;
		for (int slot = 1; slot <= 3; slot++)
		{
			if (SlotCsn(slot) == csn) return slot;
		}
		return 0;
	}

	public bool IsUsingCharacter(long csn)
	{
		return GetSlotIndex(csn) != 0;
	}

	/// <summary>The team slot holding another character of the same kind as csn; 0 when none does.</summary>
	public int GetDuplicateSlotIndex(long csn)
	{
		CharacterData data = GetMyCharacterData(csn);
		if (data == null) return 0;
		for (int slot = 1; slot <= 3; slot++)
		{
			CharacterData other = GetMyCharacterDataBySlotIndex(slot);
			if (other != null && other.csn != csn && CharacterDataManager.IsSameCharacter(other.character, data.character))
			{
				return slot;
			}
		}
		return 0;
	}

	public bool IsDuplicateSlot(long csn)
	{
		return GetDuplicateSlotIndex(csn) != 0;
	}

	/// <summary>True when two of the given characters are of the same kind (empty slots are 0).</summary>
	public bool ScanDuplicateDeck(long csn1, long csn2, long csn3)
	{
		CharacterData[] deck = { GetMyCharacterData(csn1), GetMyCharacterData(csn2), GetMyCharacterData(csn3) };
		for (int i = 0; i < deck.Length; i++)
		{
			for (int j = i + 1; j < deck.Length; j++)
			{
				if (deck[i] != null && deck[j] != null && deck[i].csn != deck[j].csn
					&& CharacterDataManager.IsSameCharacter(deck[i].character, deck[j].character))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool ScanDuplicateMyDeck()
	{
		return ScanDuplicateDeck(myData.csn, myData.slot2csn, myData.slot3csn);
	}

	/// <summary>How many characters of the team are of the class.</summary>
	public int GetDeckClassCnt(CHARACTER_CLASS characterClass)
	{
		int count = 0;
		for (int slot = 1; slot <= 3; slot++)
		{
			CharacterData data = GetMyCharacterDataBySlotIndex(slot);
			if (data != null && CharacterDataManager.GetCharacterClass(data.character) == characterClass)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>Adds a deck holding the current team, named MANAGE4 and its number.</summary>
	public void AddMyTeam()
	{
		TeamDeckData deck = new TeamDeckData();
		deck.teamNameStr = Localization.Localize("MANAGE4") + (myData.teamDeck_list.Count + 1);
		deck.csn = myData.csn;
		deck.csn2 = myData.slot2csn;
		deck.csn3 = myData.slot3csn;
		myData.teamDeck_list.Add(deck);
	}

	/// <summary>Stores the current team in deck deckNo (1-based).</summary>
	public void RewriteMyTeam(int deckNo)
	{
		if (deckNo < 1 || deckNo > myData.teamDeck_list.Count) return;
		TeamDeckData deck = myData.teamDeck_list[deckNo - 1];
		bool changed = deck.csn != myData.csn || deck.csn2 != myData.slot2csn || deck.csn3 != myData.slot3csn;
		deck.csn = myData.csn;
		deck.csn2 = myData.slot2csn;
		deck.csn3 = myData.slot3csn;
		// A new team in the deck: the team's screens (the character list, an open character screen) hear of it.
		if (changed) Monster.EventManager.SendEvent(GlobalEvents.UI_PARTY_CHANGED);
	}

	/// <summary>
	/// Selects deck deckNo (1-based) and puts its characters in the team slots. Returns true when a
	/// character of the deck is no longer owned (sold, used up or evolved into a new csn); with
	/// clearMissing such slots are emptied, else they keep the stored csn.
	/// </summary>
	public bool SetMyTeam(int deckNo, bool clearMissing)
	{
		if (deckNo < 1 || deckNo > myData.teamDeck_list.Count) return false;
		teamDeckSelect = deckNo;
		TeamDeckData deck = myData.teamDeck_list[deckNo - 1];
		long[] csns = { deck.csn, deck.csn2, deck.csn3 };
		bool missing = false;
		for (int i = 0; i < csns.Length; i++)
		{
			if (csns[i] != 0 && !IsExistCharacter(csns[i]))
			{
				missing = true;
				if (clearMissing) csns[i] = 0;
			}
		}
		myData.csn = csns[0];
		myData.slot2csn = csns[1];
		myData.slot3csn = csns[2];
		return missing;
	}

	#endregion

	#region pets

	/// <summary>The pet in the team's pet slot.</summary>
	public PetData GetMyPetData()
	{
		return GetMyPetData(myData.slotPetcsn);
	}

	public PetData GetMyPetData(long csn)
	{
		return myData.pet_list.Find(p => p.csn == csn);
	}

	public void AddMyPet(PetData data)
	{
		if (data == null) return;
		myData.pet_list.RemoveAll(p => p.csn == data.csn);
		myData.pet_list.Add(data);
	}

	public void RemoveMyPet(long csn)
	{
		myData.pet_list.RemoveAll(p => p.csn == csn);
		if (myData.slotPetcsn == csn) myData.slotPetcsn = 0;
	}

	/// <summary>True when the pet is in the team's pet slot.</summary>
	public bool IsUsingDeckPet(long csn)
	{
		return csn != 0 && myData.slotPetcsn == csn;
	}

	public bool IsArenaDefenceDeckPet(long csn)
	{
		return csn != 0 && myData.arenaPetcsnList.Contains(csn);
	}

	/// <summary>True when the pet is the one set for the guild battle field.</summary>
	public bool IsBattleFieldDeckPet(long csn)
	{
		return csn != 0 && SharedData.m_BattleFieldMyPet != null && SharedData.m_BattleFieldMyPet.csn == csn;
	}

	#endregion

	#region equipment and soul stones

	public InventoryData FindInventoryItem(long isn)
	{
		return isn != 0 ? myData.inventory_list.Find(i => i.isn == isn) : null;
	}

	/// <summary>The kind of the piece of equipment; 0 when it is not in the inventory.</summary>
	public int FindInventoryItemId(long isn)
	{
		InventoryData data = FindInventoryItem(isn);
		return data != null ? data.item_id : 0;
	}

	/// <summary>Every piece of equipment of the kind.</summary>
	public List<InventoryData> FindInventoryItemByIs(int itemId)
	{
		return myData.inventory_list.FindAll(i => i.item_id == itemId);
	}

	public int GetInventoryCount()
	{
		return myData.inventory_list.Count;
	}

	public void AddInventory(long isn, int itemId, bool isNew, bool locked)
	{
		myData.inventory_list.RemoveAll(i => i.isn == isn);
		InventoryData data = new InventoryData();
		data.isn = isn;
		data.item_id = itemId;
		data.isNew = isNew;
		data.locked = locked;
		myData.inventory_list.Add(data);
	}

	/// <summary>Removes the piece of equipment and takes it off whoever wore it.</summary>
	public void RemoveInventory(long isn)
	{
		InventoryData data = FindInventoryItem(isn);
		if (data == null) return;
		if (data.csn != 0)
		{
			EquipOffInventory(data.csn, isn);
		}
		myData.inventory_list.Remove(data);
	}

	/// <summary>Dresses the character in the five pieces (0 leaves a slot empty).</summary>
	public void EquipInventory(long csn, long weaponIsn, long armorIsn, long necklaceIsn, long ringIsn, long orbIsn)
	{
		CharacterData character = GetMyCharacterData(csn);
		if (character == null) return;

		long[] previous = { character.weapon_isn, character.armor_isn, character.necklace_isn, character.ring_isn, character.orb_isn };
		for (int i = 0; i < previous.Length; i++)
		{
			SetWorn(previous[i], 0);
		}

		character.weapon_isn = weaponIsn;
		character.armor_isn = armorIsn;
		character.necklace_isn = necklaceIsn;
		character.ring_isn = ringIsn;
		character.orb_isn = orbIsn;

		SetWorn(weaponIsn, csn);
		SetWorn(armorIsn, csn);
		SetWorn(necklaceIsn, csn);
		SetWorn(ringIsn, csn);
		SetWorn(orbIsn, csn);
	}

	private void SetWorn(long isn, long csn)
	{
		InventoryData data = FindInventoryItem(isn);
		if (data != null)
		{
			data.csn = csn;
			data.equipped = csn != 0;
		}
	}

	/// <summary>Takes the piece off the character.</summary>
	public void EquipOffInventory(long csn, long isn)
	{
		if (isn == 0) return;
		CharacterData character = GetMyCharacterData(csn);
		if (character != null)
		{
			if (character.weapon_isn == isn) character.weapon_isn = 0;
			if (character.armor_isn == isn) character.armor_isn = 0;
			if (character.necklace_isn == isn) character.necklace_isn = 0;
			if (character.ring_isn == isn) character.ring_isn = 0;
			if (character.orb_isn == isn) character.orb_isn = 0;
		}
		SetWorn(isn, 0);
	}

	/// <summary>True when any piece of equipment is worn.</summary>
	public bool CheckEquipped()
	{
		return myData.inventory_list.Exists(i => i.equipped);
	}

	/// <summary>Clears the new marks of the equipment (after the equipment history was seen).</summary>
	public void ClearEquipmentHistoryNewMark()
	{
		for (int i = 0; i < myData.inventory_list.Count; i++)
		{
			myData.inventory_list[i].isNew = false;
		}
	}

	public SoulStoneItem FindSoulStoneItem(long ssn)
	{
		return ssn != 0 ? myData.soulStoneItemList.Find(s => s.ssn == ssn) : null;
	}

	public void AddSoulStone(SoulStoneItem item)
	{
		if (item == null) return;
		myData.soulStoneItemList.RemoveAll(s => s.ssn == item.ssn);
		myData.soulStoneItemList.Add(item);
	}

	public void RemoveSoulStone(long ssn)
	{
		myData.soulStoneItemList.RemoveAll(s => s.ssn == ssn);
	}

	/// <summary>How many soul stones are held outside characters.</summary>
	public int GetSoulStoneInvenCnt()
	{
		return myData.soulStoneItemList.FindAll(s => !s.equipped).Count;
	}

	/// <summary>Sockets the five soul stones (0 leaves a socket empty) in the character; the others it had come out.</summary>
	public void EquipSoulStone(long csn, long ssn1, long ssn2, long ssn3, long ssn4, long ssn5)
	{
		CharacterData character = GetMyCharacterData(csn);
		for (int i = 0; i < myData.soulStoneItemList.Count; i++)
		{
			SoulStoneItem stone = myData.soulStoneItemList[i];
			if (stone.csn == csn)
			{
				stone.csn = 0;
				stone.equipped = false;
			}
		}
		if (character != null)
		{
			character.ClearEquipedSoulStone();
		}

		long[] ssns = { ssn1, ssn2, ssn3, ssn4, ssn5 };
		for (int i = 0; i < ssns.Length; i++)
		{
			SoulStoneItem stone = FindSoulStoneItem(ssns[i]);
			if (stone == null) continue;
			stone.csn = csn;
			stone.equipped = true;
			if (character != null)
			{
				character.SetEquipedSoulStone(stone.ssn, stone.item_id, stone.enchant_lv, stone.option_type, stone.option_value);
			}
		}
	}

	#endregion

	#region selling and automatic enchant choices (bit masks kept in myData)

	public bool CheckDecomposeEquipmentGrades(SELECT_GRADE grade)
	{
		return (myData.decompose_equip_grades & (int)grade) != 0;
	}

	public bool CheckDecomposeSoulStoneGrades(SELECT_GRADE grade)
	{
		return (myData.decompose_soulstone_grades & (int)grade) != 0;
	}

	public bool CheckPackageSoulstoneSellGrades(SELECT_GRADE grade)
	{
		return (myData.sell_soulstone_grades & (int)grade) != 0;
	}

	private int m_autoEnchantTargetMask;
	private int m_autoEnchantMaterialMask;

	public bool CheckAutoEnchantTargetMask(AUTO_ENCHANT_TARGET_OPTION option)
	{
		return (m_autoEnchantTargetMask & (1 << (int)option)) != 0;
	}

	public bool CheckAutoEnchantMaterialMask(AUTO_ENCHANT_MAT_OPTION option)
	{
		return (m_autoEnchantMaterialMask & (1 << (int)option)) != 0;
	}

	/// <summary>1 when the material option is chosen, else 0.</summary>
	public int GetAutoEnchantMaterialMask(AUTO_ENCHANT_MAT_OPTION option)
	{
		return CheckAutoEnchantMaterialMask(option) ? 1 : 0;
	}

	#endregion

	#region summon pieces

	private void AddSummons(List<SummonsData> list, REWARD_TYPE type, int id, int count, bool add)
	{
		SummonsData data = list.Find(s => s.id == id);
		if (data == null)
		{
			data = new SummonsData(type, id, 0, 0);
			list.Add(data);
		}
		data.haveCount = add ? data.haveCount + count : count;
	}

	/// <summary>Sets (or with add, raises) the pieces held of the character.</summary>
	public void AddCharacterSummons(int id, int count, bool add)
	{
		AddSummons(myData.summons_Character_list, REWARD_TYPE.SUMMON_CHARACTER, id, count, add);
	}

	public void AddEquipmentSummons(int id, int count, bool add)
	{
		AddSummons(myData.summons_Equipment_list, REWARD_TYPE.SUMMON_EQUIPMENT, id, count, add);
	}

	public void AddExclusiveItemSummons(int id, int count, bool add)
	{
		AddSummons(myData.summons_ExclusiveItem_list, REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM, id, count, add);
	}

	public SummonsData GetExclusiveItemSummonsData(int id)
	{
		return myData.summons_ExclusiveItem_list.Find(s => s.id == id);
	}

	#endregion

	#region opponent

	public void AddEnemyCharacter(CharacterData data)
	{
		if (data != null)
		{
			enemyData.character_list.Add(data);
		}
	}

	public void AddEnemyPet(PetData data, int index)
	{
		if (index >= 0 && index < enemyData.pet_list.Length)
		{
			enemyData.pet_list[index] = data;
		}
	}

	public CharacterData GetEnemyCharacterData(long csn)
	{
		return enemyData.character_list.Find(c => c.csn == csn);
	}

	public CharacterData GetEnemyPetData(long csn)
	{
		for (int i = 0; i < enemyData.pet_list.Length; i++)
		{
			if (enemyData.pet_list[i] != null && enemyData.pet_list[i].csn == csn)
			{
				return enemyData.pet_list[i];
			}
		}
		return null;
	}

	#endregion

	#region friends and other players

	public bool IsMyUsn(long usn)
	{
		return usn != 0 && usn == myData.usn;
	}

	public UserData FindUserData(long usn)
	{
		UserData user;
		m_users.TryGetValue(usn, out user);
		return user;
	}

	/// <summary>Adds or replaces a player of the friend list (a friend, or one asked to be).</summary>
	public void AddFriend(UserData user)
	{
		if (user != null)
		{
			user.isFriend = true;
			m_users[user.usn] = user;
		}
	}

	public void RemoveFriend(UserData user)
	{
		if (user != null)
		{
			m_users.Remove(user.usn);
		}
	}

	public bool IsMyFriend(long usn)
	{
		UserData user = FindUserData(usn);
		return user != null && user.isFriend;
	}

	public UserData[] GetFriendList()
	{
		List<UserData> list = new List<UserData>();
		foreach (UserData user in m_users.Values)
		{
			if (user.isFriend) list.Add(user);
		}
		return list.ToArray();
	}

	public UserData[] GetEventFriendList()
	{
		List<UserData> list = new List<UserData>();
		foreach (UserData user in m_users.Values)
		{
			if (user.isEventUser) list.Add(user);
		}
		return list.ToArray();
	}

	/// <summary>True when a friend request waits for the player's answer.</summary>
	public bool IsRequested()
	{
		foreach (UserData user in m_users.Values)
		{
			if (user.buddystate == FRIEND_STATE.REQUESTED) return true;
		}
		return false;
	}

	/// <summary>
	/// A page of the game's friend list: objects with usn, nick, ctype, enchant_lv, costume_id, lv,
	/// rating, pvp_league_grade, login_dt and send_dt (server seconds), state (FRIEND_STATE),
	/// is_event_user, userid, img_url, basement_clear_dt and basement_hard_clear_dt.
	/// </summary>
	public void FriendList(string text)
	{
		JsonReader reader = new JsonReader(text);
		long now = myData.now;
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader)) continue;
			string name = (string)reader.Value;
			if (name == "now")
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (name == "friends" || name == "friend_list")
			{
				UserData current = null;
				long loginDt = 0;
				long sendDt = 0;
				ReadObjectArray(reader,
					() => { current = new UserData(); current.isFriend = true; loginDt = 0; sendDt = 0; },
					property => ReadUserProperty(reader, current, property, ref loginDt, ref sendDt),
					() =>
					{
						current.login_timer.Setup(loginDt, now);
						current.recv_timer.Setup(sendDt, now);
						UserData known = FindUserData(current.usn);
						if (known != null)
						{
							current.kakaoUserData = known.kakaoUserData;
							current.isKakaoFriend = known.isKakaoFriend;
						}
						m_users[current.usn] = current;
						m_updatedFriends.Add(current.usn);
					});
			}
		}
		reader.Close();
	}

	private static void ReadUserProperty(JsonReader reader, UserData user, string name, ref long loginDt, ref long sendDt)
	{
		switch (name)
		{
			case "usn": user.usn = JsonUtil.GetValueLong(reader); break;
			case "nick": user.nick = JsonUtil.GetValue(reader); break;
			case "ctype": user.character = JsonUtil.GetValueInt(reader); break;
			case "enchant_lv": user.enchant_lv = JsonUtil.GetValueInt(reader); break;
			case "costume_id": user.skinIdx = JsonUtil.GetValueInt(reader); break;
			case "lv": user.level = JsonUtil.GetValueInt(reader); break;
			case "rating": user.rating = JsonUtil.GetValueInt(reader); break;
			case "pvp_league_grade": user.pvp_league_grade = JsonUtil.GetValueInt(reader); break;
			case "state": user.buddystate = (FRIEND_STATE)JsonUtil.GetValueInt(reader); break;
			case "is_event_user": user.isEventUser = JsonUtil.GetValueBoolean(reader); break;
			case "userid": user.userid = JsonUtil.GetValue(reader); break;
			case "img_url": user.profile_image_url = JsonUtil.GetValue(reader); break;
			case "login_dt": loginDt = JsonUtil.GetValueLong(reader); break;
			case "send_dt": sendDt = JsonUtil.GetValueLong(reader); break;
			case "basement_clear_dt": user.basement_clear_dt = JsonUtil.GetValueLong(reader); break;
			case "basement_hard_clear_dt": user.basement_hard_clear_dt = JsonUtil.GetValueLong(reader); break;
			default: SkipValue(reader); break;
		}
	}

	/// <summary>
	/// Ends a friend list update: with removeMissing, the friends that no page of this update named
	/// are dropped.
	/// </summary>
	public void DeleteFriendList(bool removeMissing)
	{
		if (removeMissing)
		{
			List<long> gone = new List<long>();
			foreach (UserData user in m_users.Values)
			{
				if (user.isFriend && !m_updatedFriends.Contains(user.usn)) gone.Add(user.usn);
			}
			for (int i = 0; i < gone.Count; i++)
			{
				m_users.Remove(gone[i]);
			}
		}
		m_updatedFriends.Clear();
	}

	/// <summary>Reads a platform user object (userid, playerID, name, profile_image_url, message_blocked).</summary>
	private static KakaoUserData ReadKakaoUser(JsonReader reader)
	{
		KakaoUserData user = new KakaoUserData();
		while (reader.Read() && reader.Token != JsonToken.ObjectEnd)
		{
			if (reader.Token != JsonToken.PropertyName)
			{
				SkipCurrent(reader);
				continue;
			}
			switch ((string)reader.Value)
			{
				case "userid": user.userid = JsonUtil.GetValue(reader); break;
				case "playerID": user.playerID = JsonUtil.GetValue(reader); break;
				case "name": user.name = JsonUtil.GetValue(reader); break;
				case "profile_image_url": user.profile_image_url = JsonUtil.GetValue(reader); break;
				case "message_blocked": user.message_blocked = JsonUtil.GetValueBoolean(reader); break;
				default: SkipValue(reader); break;
			}
		}
		return user;
	}

	/// <summary>The platform's answer on the player (one user object); false when it names no user.</summary>
	public bool AddUser(JsonReader reader, bool isMe)
	{
		while (reader.Read())
		{
			if (reader.Token == JsonToken.ObjectStart)
			{
				KakaoUserData user = ReadKakaoUser(reader);
				if (string.IsNullOrEmpty(user.userid))
				{
					return false;
				}
				if (isMe)
				{
					myData.kakaoUserData = user;
				}
				else
				{
					kakaoFriendList.Add(user);
				}
				return true;
			}
		}
		return false;
	}

	public void UpdateLocalUser(string text)
	{
		JsonReader reader = new JsonReader(text);
		AddUser(reader, true);
		reader.Close();
	}

	/// <summary>The platform's friend list (user objects, in an array or under any property).</summary>
	public void AddFriends(string text)
	{
		kakaoFriendList.Clear();
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (reader.Token == JsonToken.ObjectStart)
			{
				KakaoUserData user = ReadKakaoUser(reader);
				if (!string.IsNullOrEmpty(user.userid))
				{
					kakaoFriendList.Add(user);
				}
			}
		}
		reader.Close();

		foreach (UserData known in m_users.Values)
		{
			KakaoUserData kakao = kakaoFriendList.Find(k => k.userid == known.userid);
			known.isKakaoFriend = kakao != null;
			if (kakao != null) known.kakaoUserData = kakao;
		}
	}

	public void UpdateFriends(string text)
	{
		AddFriends(text);
	}

	public bool IsKakaoFriend(string userid)
	{
		return !string.IsNullOrEmpty(userid) && kakaoFriendList.Exists(k => k.userid == userid);
	}

	/// <summary>The platform friends already invited (reply naming their ids in "invite_list").</summary>
	public void InvitedKakaoFriendsList(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyName(reader, "invite_list")) continue;
			reader.Read();
			while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
			{
				string id = JsonUtil.GetValue(reader);
				KakaoUserData user = kakaoFriendList.Find(k => k.userid == id);
				if (user != null) user.invited = true;
			}
		}
		reader.Close();
	}

	public void SetFriendTapNewIcon(bool on)
	{
		m_friendTapNewIcon = on;
	}

	public bool GetFriendTapNewIcon()
	{
		return m_friendTapNewIcon;
	}

	#endregion

	#region mail box

	public void SetUnreadMessage(int count)
	{
		myData.unread_msg = count;
		if (count == 0)
		{
			m_unreadTypes.Clear();
		}
	}

	/// <summary>Marks the mail box unread because news of the kind arrived.</summary>
	public void SetUnreadMessage(UnReadType type)
	{
		m_unreadTypes.Add(type);
		if (myData.unread_msg <= 0)
		{
			myData.unread_msg = 1;
		}
	}

	public int GetUnreadMessage()
	{
		return myData.unread_msg;
	}

	#endregion

	#region tutorials

	public bool CheckTutorialCleared(TUTORIAL_STEP step)
	{
		return m_tutorialCleared.Contains((int)step);
	}

	/// <summary>True while the tutorial plays (for NONE: while none plays).</summary>
	public bool IsTutorialPlaying(TUTORIAL_STEP step)
	{
		return m_tutorialPlaying == step;
	}

	/// <summary>True when the tutorial should start now: it is not done and no other one plays.</summary>
	public bool CheckTutorialStart(TUTORIAL_STEP step)
	{
		return !CheckTutorialCleared(step) && (m_tutorialPlaying == TUTORIAL_STEP.NONE || m_tutorialPlaying == step);
	}

	public void SetTutorialPlay(TUTORIAL_STEP step)
	{
		m_tutorialPlaying = step;
	}

	public void SetTutorialCleared(TUTORIAL_STEP step)
	{
		m_tutorialCleared.Add((int)step);
		if (m_tutorialPlaying == step)
		{
			m_tutorialPlaying = TUTORIAL_STEP.NONE;
		}
	}

	/// <summary>
	/// Tells the server the tutorial is done (extra holds more query values); on success it is
	/// marked done here and listener gets successMethod with the reply text, on failure failMethod.
	/// </summary>
	public void SendTutorialEnd(TUTORIAL_STEP step, GameObject listener = null, string successMethod = null, Hashtable extra = null, string failMethod = null)
	{
		StringBuilder query = new StringBuilder("tutorialend?sid=");
		query.Append(myData.sid).Append("&step=").Append((int)step);
		if (extra != null)
		{
			foreach (DictionaryEntry entry in extra)
			{
				query.Append('&').Append(entry.Key).Append('=').Append(entry.Value);
			}
		}

		WWWEventDelivery delivery = WWWEventDelivery.CreateObject(
			data =>
			{
				SetTutorialCleared(step);
				if (listener != null && !string.IsNullOrEmpty(successMethod))
				{
					listener.SendMessage(successMethod, data, SendMessageOptions.DontRequireReceiver);
				}
			},
			reason =>
			{
				if (listener != null && !string.IsNullOrEmpty(failMethod))
				{
					listener.SendMessage(failMethod, reason, SendMessageOptions.DontRequireReceiver);
				}
			});
		WWWUtil.instance.Get(query.ToString(), delivery);
	}

	#endregion

	#region dungeon times

	/// <summary>Asks for the best dungeon clear times; listener gets the reply and hands it to ParseMyDungeonInfo.</summary>
	public void SendMyDungeonInfo(GameObject listener, string successMethod, string failMethod)
	{
		WWWUtil.instance.Get("getmydungeoninfo?sid=" + myData.sid, listener, successMethod, failMethod);
	}

	/// <summary>The best clear times: a "dungeon_list" of {stage, time} (seconds).</summary>
	public void ParseMyDungeonInfo(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "dungeon_list"))
			{
				ParseDungeonTimes(reader);
			}
		}
		reader.Close();
		m_dungeonInfoLoaded = true;
	}

	private void ParseDungeonTimes(JsonReader reader)
	{
		int stage = 0;
		int time = 0;
		ReadObjectArray(reader,
			() => { stage = 0; time = 0; },
			name =>
			{
				if (name == "stage") stage = JsonUtil.GetValueInt(reader);
				else if (name == "time") time = JsonUtil.GetValueInt(reader);
				else SkipValue(reader);
			},
			() => { if (stage != 0) m_dungeonClearTime[stage] = time; });
	}

	public bool ExistMyDungeonInfo()
	{
		return m_dungeonInfoLoaded;
	}

	/// <summary>Read for a stage with no time: the panels show it as "-" and any clear's time beats it.</summary>
	private const int NoDungeonClearTime = 99999;

	/// <summary>The best clear time of the stage in seconds; NoDungeonClearTime when it has none.</summary>
	public int GetDungeonClearTime(int stage)
	{
		int time;
		return m_dungeonClearTime.TryGetValue(stage, out time) ? time : NoDungeonClearTime;
	}

	public bool IsDungeonClearTime(int stage)
	{
		int time = GetDungeonClearTime(stage);
		return time > 0 && time < NoDungeonClearTime;
	}

	/// <summary>Keeps the time when it beats the stage's best.</summary>
	public void AddDungeontimeTable(int stage, int time)
	{
		int best = GetDungeonClearTime(stage);
		if (time > 0 && (best <= 0 || time < best))
		{
			m_dungeonClearTime[stage] = time;
		}
	}

	#endregion

	#region shop and rewards

	/// <summary>
	/// Rewards the lobby should pop up (the event reward reply): a "reward_list" of {type, id, qty}
	/// queued in myData.packageBonusQueue.
	/// </summary>
	public void UpdateEventRewardList(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyName(reader, "reward_list")) continue;
			RewardData current = null;
			ReadObjectArray(reader,
				() => current = new RewardData(),
				name =>
				{
					if (name == "type") current.type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
					else if (name == "id") current.id = JsonUtil.GetValueInt(reader);
					else if (name == "qty") current.qty = JsonUtil.GetValueInt(reader);
					else SkipValue(reader);
				},
				() => myData.packageBonusQueue.Enqueue(current));
		}
		reader.Close();
	}

	/// <summary>True when the shop item is one of the once-a-day boxes.</summary>
	public bool IsDailyBox(int itemSn)
	{
		return itemSn != 0 && (itemSn == CommonData.DailyBuyPackageSn || itemSn == CommonData.DailyBuyFeatherSn);
	}

	public void AddDailyBoxData(int itemSn, ShopBuyUserInfo info)
	{
		myData.dailyBoxInfo[itemSn] = info;
	}

	#endregion
}
