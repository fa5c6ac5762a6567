/*
 * Static helpers on CommonUtil that turn stage indices, character ids and item sub-categories into
 * icon sprite names, atlas prefabs, localized chapter titles and tooltip types, and that build the
 * request string for starting a battle. SetCharacterIcon joins two of them:
 * GetCharacterIconsPrefab picks the atlas and GetCharacterIconName picks the sprite inside it.
 * ParseNowTime stores the server's "now" value in FriendManager's own data, and
 * SettingTimeLimitCostume later reads that value as a timer's start, so the time should be parsed
 * first. GetStartPacket clears and refills the class's shared builder sb on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CommonUtil
{
	/// <summary>
	/// Picks the theme icon from the stage's game mode. Frontier puts the world theme number into
	/// the name, Orient uses a darker icon for its three Destruction regions, and Chaos decodes the
	/// theme from the index itself. Any mode not listed returns an empty string.
	/// </summary>
	public static string GetWorldThemeIconName(int stageIndex)
	{
		GameMode gameMode = SharedData.GetGameMode (stageIndex);
		switch (gameMode)
		{
		case GameMode.Frontier:
			return string.Format ("icon_land{0}", GetWorldTheme (stageIndex));

		case GameMode.DespairWorld:
			return "ico_destroy2";

		case GameMode.Heaven:
			return "ico_skyroad";

		case GameMode.Crack:
			return "icon_crack2";

		case GameMode.Orient:

			// GetRegion is called again for each comparison, always with the same stageIndex.
			if ( GetRegion( stageIndex ) == StageRegion.Easy_Destruction
				|| GetRegion( stageIndex ) == StageRegion.Normal_Destruction
				|| GetRegion( stageIndex ) == StageRegion.Hard_Destruction )
			{
				return "icon_eastblack";
			}

			return "icon_east";

		case GameMode.Borderline:
			return "icon_borderline2";
		case GameMode.Chaos:
			// Chaos reads the hundreds digit directly instead of calling GetWorldTheme. For
			// example, 1234 / 100 = 12 and 12 % 10 = 2, which gives the lava icon. A digit of 1
			// gives crystal, and every other digit, including 0, falls through to swamp.
			int worldTheme = (stageIndex / 100) % 10;
			if (worldTheme == 1)
				return "icon_CrystalDef2";
			if (worldTheme == 2)
				return "icon_LavaDef2";
			return "icon_SwampDef2";
		}

		return string.Empty;
	}

	/// <summary>
	/// Builds a localization key from a per-mode base plus GetWorldTheme and looks up
	/// "CHAPTER{key}". For example, Heaven with theme 3 gives 100 + 3 = 103, so the key is
	/// "CHAPTER103". For modes not in the switch the key stays 0, and 0 means the result is an
	/// empty string.
	/// </summary>
	public static string GetWorldThemeName(int stageIndex)
	{
		int key = 0;
		GameMode gameMode = SharedData.GetGameMode (stageIndex);

		switch (gameMode)
		{
		case GameMode.Frontier:
			key = 70 + GetWorldTheme (stageIndex);
			break;

		case GameMode.DespairWorld:
			key = 90 + GetWorldTheme (stageIndex);
			break;

		case GameMode.Heaven:
			key = 100 + GetWorldTheme (stageIndex);
			break;

		case GameMode.Orient:
			key = 110 + GetWorldTheme (stageIndex);
			break;

		case GameMode.Borderline:
			key = 120 + GetWorldTheme (stageIndex);
			break;
		case GameMode.Chaos:
			key = 140 + GetWorldTheme (stageIndex);
			break;
		case GameMode.Crack:
			key = 20 + GetWorldTheme (stageIndex);
			break;
		}

		return ( key == 0 ) ? string.Empty : Localization.Localize( string.Format("CHAPTER{0}", key) );
	}

	/// <summary>
	/// Reads JSON tokens in order until the first property named "now" and takes its value as a
	/// long. It stops at that first match, wherever it sits in the document. If no such property
	/// exists, 0 is both stored and returned.
	/// </summary>
	public static long ParseNowTime(string data)
	{
		LitJson.JsonReader reader = new LitJson.JsonReader ( data );

		long now = 0;
		
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken (reader) && JsonUtil.IsPropertyName (reader, "now"))
			{
				now = JsonUtil.GetValueLong (reader);
				break;
			}
		}
		
		reader.Close ();

		// This stored value is the start time that SettingTimeLimitCostume later gives to each
		// costume timer.
		FriendManager.instance.myData.now = now;

		return now;
	}

	/// <summary>
	/// A positive skinIdx is used in place of the base character id, and the enchant level is
	/// passed on either way. Null data leaves the sprite unchanged.
	/// </summary>
	public static void SetCharacterIconWithSkin(UISprite spr, CharacterData data)
	{
		if (data == null)
			return;

		if (data.skinIdx > 0)
		{
			SetCharacterIcon (spr, data.skinIdx, data.enchant_lv);
		}
		else
		{
			SetCharacterIcon (spr, data.character, data.enchant_lv);
		}
	}

	/// <summary>
	/// Chooses which atlas prefab holds the icon for id. The lookup uses the absolute value of id.
	/// Non-costume characters are routed by class. Costume characters are routed by training class,
	/// then by the beyond flag, and otherwise go to the generic skin atlas. An id with no data
	/// falls back to characterIcons. A class that is not listed returns null.
	/// </summary>
	public static GameObject GetCharacterIconsPrefab(int id, UISprite spr = null)
	{
		GameObject prefab = null;

		sCharacterData cd = CharacterDataManager.GetCharacterData(0 > id? id * -1 : id);
		if (cd != null)
		{
			if (CharacterDataManager.IsCostumeCharacter(cd.id) == false)
			{
				switch (cd.characterClass)
				{
				case CHARACTER_CLASS.ADVENTURER:
				case CHARACTER_CLASS.GUARDIAN:
				case CHARACTER_CLASS.IMMORTAL:
				case CHARACTER_CLASS.ORIENTAL:
				case CHARACTER_CLASS.DESTRUCTION:
				case CHARACTER_CLASS.DIMENTIONAL:
				case CHARACTER_CLASS.NATURE:
				{
					// For grades below 7, a prefab is loaded only when a sprite is supplied and
					// its atlas is missing or not named characterIcons, compared
					// case-insensitively. Otherwise null comes back, and SetCharacterIcon keeps
					// the sprite's current atlas. Grade 7 and above load character7Icons.
					if(cd.grade < 7)
					{
						if(null != spr)
						{
							if (null == spr.atlas || 0 != string.Compare(spr.atlas.name.ToLower(), "charactericons")) 
							{
								prefab = Resources.Load("ui/characterIconsAtlas/characterIcons", typeof(GameObject)) as GameObject;
							}
						}
					}
					else
					{
						if (cd.beyond)
						{
							prefab = Resources.Load("ui/characterIconsAtlas/character7Icons", typeof(GameObject)) as GameObject;
						}
						else
						{
							prefab = Resources.Load("ui/characterIconsAtlas/character7Icons", typeof(GameObject)) as GameObject;
						}
					}
				}					
					break;
					
				case CHARACTER_CLASS.LAND_GROWTH:
					
					prefab = Resources.Load("ui/characterIconsAtlas/characterAdventureIcons", typeof(GameObject)) as GameObject;
					break;
					
				case CHARACTER_CLASS.LAND_ADVENTURE:
				case CHARACTER_CLASS.LAND_DESPAIR:
				case CHARACTER_CLASS.LAND_HEAVEN:
				case CHARACTER_CLASS.LAND_EAST:
				case CHARACTER_CLASS.LAND_BORDERLINE:
				case CHARACTER_CLASS.CHANCELAND_BOSS:
					
					prefab = Resources.Load("ui/characterIconsAtlas/characterLandIcons", typeof(GameObject)) as GameObject;
					break;
				case CHARACTER_CLASS.LAND_CHAOS:
					prefab = Resources.Load("ui/characterIconsAtlas/characterLandIcons2", typeof(GameObject)) as GameObject;
					break;
				case CHARACTER_CLASS.ETC:
					// ETC characters are routed by group: EVENT uses the event atlas, DAILY uses
					// the adventure atlas, and any other group uses characterIcons.
					if (cd.characterGroup == CHARACTER_GROUP.EVENT)
					{
						prefab = Resources.Load("ui/characterIconsAtlas/characterEventIcons", typeof(GameObject)) as GameObject;
					}
					else if (cd.characterGroup == CHARACTER_GROUP.DAILY)
					{
						prefab = Resources.Load("ui/characterIconsAtlas/characterAdventureIcons", typeof(GameObject)) as GameObject;
					}
					else
					{
						prefab = Resources.Load("ui/characterIconsAtlas/characterIcons", typeof(GameObject)) as GameObject;
					}
					break;

				case CHARACTER_CLASS.PET:
					prefab = Resources.Load("ui/characterIconsAtlas/characterIcons", typeof(GameObject)) as GameObject;
					break;
				}
			}
			else if (CharacterDataManager.IsTrainingCharacterWithClass(cd.characterClass))
			{
				prefab = Resources.Load("ui/characterIconsAtlas/characterGodSkinIcons", typeof(GameObject)) as GameObject;
			}
			else if (cd.beyond)
			{
				// Beyond skins are spread over several atlases. A remainder of 0 loads the atlas
				// name with no suffix, and any other remainder r loads the name with r appended.
				// The remainder is taken from id as passed, not from the absolute value used in
				// the lookup.
				int mod = id % CommonConst.ATLAS_BEYOND_SKIN_SPLIT_NUM;

				if (mod == 0)
				{
					prefab = Resources.Load	( "ui/characterIconsAtlas/characterBeyondSkinIcons", typeof(GameObject)) as GameObject;
				}
				else
				{
					prefab = Resources.Load	( "ui/characterIconsAtlas/characterBeyondSkinIcons" + mod, typeof(GameObject)) as GameObject;
				}
			}
			else
			{
				prefab = Resources.Load("ui/characterIconsAtlas/characterSkinIcons", typeof(GameObject)) as GameObject;
			}
		}
		else
        {
            prefab = Resources.Load("ui/characterIconsAtlas/characterIcons", typeof(GameObject)) as GameObject;
		}

		return prefab;
	}

	/// <summary>
	/// spr is dereferenced unconditionally, so it must not be null. The atlas is replaced only when
	/// a prefab was found, but the sprite name is always set.
	/// </summary>
	public static void SetCharacterIcon(UISprite spr, int id, int enchant_lv = 0)
	{
		GameObject prefab = GetCharacterIconsPrefab(id, spr);
		if ( prefab != null )
		{
			UIAtlas atlas = prefab.GetComponent<UIAtlas>();
			spr.atlas = atlas;
		}

		spr.spriteName = GetCharacterIconName(id, enchant_lv);
	}

	public static string GetCharacterIconName(int character, int enchant_lv = 0)
	{
		// 하위 3개 구해 캐릭터ID 만들기
		int characterIDWithoutSkin = CharacterDataManager.GetCharacterIDWithoutSkin(character);
		// Training characters are looked up by their id without the skin part. The sprite number
		// grows with dan: every full OrientalChangeModelGap of dan adds one, starting from 1, so a
		// dan below the gap gives sprite 1. Every other character uses its id as a decimal string;
		// for example, 1203 gives "1203".
		if (CharacterDataManager.IsTrainingCharacter(characterIDWithoutSkin))
		{
			int dan = CharTrainingDataManager.GetDan(characterIDWithoutSkin, enchant_lv);
			int spriteNum = dan / CommonData.OrientalChangeModelGap + 1;

			string trainingCharacterName = GetTrainingCharIconName(character, spriteNum);
			return trainingCharacterName;
		}
		else
			return character.ToString();
	}

	/// 일반 캐릭, 스킨 캐릭 이미지네임이 다르기 때문에, 이미지네임을 만들어 내기 위한 함수
	public static string GetTrainingCharIconName(int characterID, int spriteNum)
	{
		// The costume name is id / 100 followed by the last digit padded to two places. For
		// example, 123415 gives 1234 and "05", so the result is "123405"; the tens digit is not
		// used. A non-costume id gets the sprite number appended, so 1203 with sprite 2 gives
		// "1203_02".
		if (CharacterDataManager.IsCostumeCharacter(characterID))
		{
			return string.Format("{0}{1:0#}", characterID / 100, characterID % 10);
		}
		return string.Format("{0}_{1:0#}", characterID, spriteNum);
	}
	
	/// <summary>
	/// Maps an equipment sub-category to its five scroll sprite names. Any other value returns an
	/// empty string.
	/// </summary>
	public static string GetExclusiveItemSpriteName(int id)
	{
		string name = string.Empty;

		E_SUB_CATE type = (E_SUB_CATE)id;
		switch (type) {
		case E_SUB_CATE.eSC_CHAR_WEAPON:
			name = "exclusive_scroll1";
			break;
		case E_SUB_CATE.eSC_CHAR_ARMOR:
			name = "exclusive_scroll2";
			break;
		case E_SUB_CATE.eSC_CHAR_RING:
			name = "exclusive_scroll3";
			break;
		case E_SUB_CATE.eSC_CHAR_NECKLACE:
			name = "exclusive_scroll4";
			break;
		case E_SUB_CATE.eSC_CHAR_ORB:
			name = "exclusive_scroll5";
			break;
		}

		return name;
	}

	/// <summary>
	/// This uses the same mapping as GetExclusiveItemSpriteName, but with the "ico_" prefix.
	/// Unmatched values return an empty string.
	/// </summary>
	public static string GetExclusiveItemIconSpriteName(int id)
	{
		string name = string.Empty;
		E_SUB_CATE type = (E_SUB_CATE)id;
		switch (type) {
		case E_SUB_CATE.eSC_CHAR_WEAPON:
			name = "ico_exclusive_scroll1";
			break;
		case E_SUB_CATE.eSC_CHAR_ARMOR:
			name = "ico_exclusive_scroll2";
			break;
		case E_SUB_CATE.eSC_CHAR_RING:
			name = "ico_exclusive_scroll3";
			break;
		case E_SUB_CATE.eSC_CHAR_NECKLACE:
			name = "ico_exclusive_scroll4";
			break;
		case E_SUB_CATE.eSC_CHAR_ORB:
			name = "ico_exclusive_scroll5";
			break;
		}
		return name;
	}

	/// <summary>
	/// Maps the same five sub-categories to tooltip material types. Anything else returns None.
	/// </summary>
	public static EnchantMaterialTooltip.MaterialType GetMaterialTypeWithMatID(int id)
	{
		E_SUB_CATE type = (E_SUB_CATE)id;
		switch (type) {
		case E_SUB_CATE.eSC_CHAR_WEAPON:
			return EnchantMaterialTooltip.MaterialType.Scroll_Weapon;
		case E_SUB_CATE.eSC_CHAR_ARMOR:
			return EnchantMaterialTooltip.MaterialType.Scroll_Aromor;
		case E_SUB_CATE.eSC_CHAR_RING:
			return EnchantMaterialTooltip.MaterialType.Scroll_Ring;
		case E_SUB_CATE.eSC_CHAR_NECKLACE:
			return EnchantMaterialTooltip.MaterialType.Scroll_Necklace;
		case E_SUB_CATE.eSC_CHAR_ORB:
			return EnchantMaterialTooltip.MaterialType.Scroll_Orb;
		}
		return EnchantMaterialTooltip.MaterialType.None;
	}
	public static string GetEventImagePath()
	{
		// The comparison is exact and case-sensitive. Any route other than "LIVE" uses the ui_qa
		// folder.
		if (ServerInfo.route == "LIVE") {
			return "ui/Event/";
		}
		return "ui_qa/Event/"; 
	}

	/// <summary>
	/// Registers or replaces the countdown for one costume in TimerManager. The dictionary is
	/// created on first use. Each timer starts from the server time last stored by ParseNowTime and
	/// runs to expireAt.
	/// </summary>
	public static void SettingTimeLimitCostume(int costumeID, long expireAt)
	{
		if (TimerManager.instance.timeLimitCostume == null)
		{
			TimerManager.instance.timeLimitCostume = new Dictionary<int, TimerData>();
		}
		
		//이미 데이터가 있다면 삭제후 다시 등록하자.
		if (TimerManager.instance.timeLimitCostume.ContainsKey(costumeID))
		{
			// The removal is required because Dictionary.Add throws on a key that already exists.
			TimerManager.instance.timeLimitCostume.Remove(costumeID);
		}
		
		TimerData timerData = null;
		
		timerData = new TimerData();
		timerData.Setup(FriendManager.instance.myData.now, expireAt);
		
		TimerManager.instance.timeLimitCostume.Add(costumeID, timerData);
	}

	/// <summary>
	/// Builds a relative request path with its query string from the current mode and shared state.
	/// PvP sub-modes, UnderTemple, Crack and Ordeal each use their own endpoint, and every other
	/// mode uses startgame with the stage index. The one-shot item, random item and event entrance
	/// parts at the end are appended in every mode.
	/// </summary>
	public static string GetStartPacket()
	{
		// Resetting Length reuses the shared builder, so any text from an earlier call is dropped
		// here.
		sb.Length = 0;
		sb.EnsureCapacity(200);

		if ( SharedData.GetGameMode(-1) == GameMode.PvP )
		{
			if ( SharedData.pvpMode == PVP_Mode.Ground )
			{
				// A league grade of 0 sends the player to the rookie endpoint, and any other grade
				// uses the regular one.
				if ( FriendManager.instance.myData.pvp_league_grade == 0 )
				{
					sb.Append("pvprookiestart?sid=").Append(FriendManager.instance.myData.sid);
				}
				else
				{
					sb.Append("pvpstart?sid=").Append(FriendManager.instance.myData.sid);
				}
			}
			else if ( SharedData.pvpMode == PVP_Mode.Friend
					  || SharedData.pvpMode == PVP_Mode.Guild_Friend )
			{
                // An event opponent is sent as event_friend_sn on the event endpoint, and a normal
                // friend is sent as fusn.
                if (FriendManager.instance.enemyData.isEventUser)
                {
                    sb.Append("eventfriendbattlestart?sid=").Append(FriendManager.instance.myData.sid);
                    sb.Append("&event_friend_sn=").Append(FriendManager.instance.enemyData.usn);
                }
                else
                {
                    sb.Append("friendbattlestart?sid=").Append(FriendManager.instance.myData.sid);
                    sb.Append("&fusn=").Append(FriendManager.instance.enemyData.usn);
                }
			}
            else if (SharedData.pvpMode == PVP_Mode.SliverStar)
            {
                sb.Append("SilverPVP/Start?sid=").Append(FriendManager.instance.myData.sid);
            }

			// battle_type is 1 for Friend and 2 for Guild_Friend. Other PvP modes send no
			// battle_type.
			if ( SharedData.pvpMode == PVP_Mode.Friend )
			{
				sb.Append("&battle_type=").Append(1);
			}
			else if ( SharedData.pvpMode == PVP_Mode.Guild_Friend )
			{
				sb.Append("&battle_type=").Append(2);
			}

			// Friend battles send the whole three-slot loadout. Each slot's data is read without a
			// null check, so all three slots must be filled before this is called.
			if ( SharedData.pvpMode == PVP_Mode.Friend 
				 || SharedData.pvpMode == PVP_Mode.Guild_Friend )
			{
				CharacterData slot1Data = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
				CharacterData slot2Data = FriendManager.instance.GetMyCharacterDataBySlotIndex(2);
				CharacterData slot3Data = FriendManager.instance.GetMyCharacterDataBySlotIndex(3);

				sb.Append("&s1btype=").Append((int)slot1Data.strategyType);
				sb.Append("&s1ctype=").Append(slot1Data.character);
				sb.Append("&s1lv=").Append(slot1Data.level);
				sb.Append("&s1maxlv=").Append(slot1Data.maxLevel);
				sb.Append("&s1costumeid=").Append(slot1Data.skinIdx);
				sb.Append("&s1costume_grade=").Append(slot1Data.skin_grade);
				sb.Append("&s1elv=").Append(slot1Data.enchant_lv);

				sb.Append("&s2btype=").Append((int)slot2Data.strategyType);
				sb.Append("&s2ctype=").Append(slot2Data.character);
				sb.Append("&s2lv=").Append(slot2Data.level);
				sb.Append("&s2maxlv=").Append(slot2Data.maxLevel);
				sb.Append("&s2costumeid=").Append(slot2Data.skinIdx);
				sb.Append("&s2costume_grade=").Append(slot2Data.skin_grade);
				sb.Append("&s2elv=").Append(slot2Data.enchant_lv);

				sb.Append("&s3btype=").Append((int)slot3Data.strategyType);
				sb.Append("&s3ctype=").Append(slot3Data.character);
				sb.Append("&s3lv=").Append(slot3Data.level);
				sb.Append("&s3maxlv=").Append(slot3Data.maxLevel);
				sb.Append("&s3costumeid=").Append(slot3Data.skinIdx);
				sb.Append("&s3costume_grade=").Append(slot3Data.skin_grade);
				sb.Append("&s3elv=").Append(slot3Data.enchant_lv);

				sb.Append("&s1item1=").Append(slot1Data.weapon_item_id);
				sb.Append("&s1item2=").Append(slot1Data.armor_item_id);
				sb.Append("&s1item3=").Append(slot1Data.necklace_item_id);
				sb.Append("&s1item4=").Append(slot1Data.ring_item_id);
				sb.Append("&s1item5=").Append(slot1Data.orb_item_id);

				sb.Append("&s2item1=").Append(slot2Data.weapon_item_id);
				sb.Append("&s2item2=").Append(slot2Data.armor_item_id);
				sb.Append("&s2item3=").Append(slot2Data.necklace_item_id);
				sb.Append("&s2item4=").Append(slot2Data.ring_item_id);
				sb.Append("&s2item5=").Append(slot2Data.orb_item_id);

				sb.Append("&s3item1=").Append(slot3Data.weapon_item_id);
				sb.Append("&s3item2=").Append(slot3Data.armor_item_id);
				sb.Append("&s3item3=").Append(slot3Data.necklace_item_id);
				sb.Append("&s3item4=").Append(slot3Data.ring_item_id);
				sb.Append("&s3item5=").Append(slot3Data.orb_item_id);

				sb.Append("&s1skill=").Append(slot1Data.skillChange);
				sb.Append("&s2skill=").Append(slot2Data.skillChange);
				sb.Append("&s3skill=").Append(slot3Data.skillChange);

				// Each slot's five equipment enchant levels are packed into one number by
				// Int5ToLong1, in the order weapon, armor, necklace, ring, orb.
				sb.Append("&s1itemelv=").Append(Int5ToLong1(slot1Data.weapon_enchant_lv, slot1Data.armor_enchant_lv, slot1Data.necklace_enchant_lv, slot1Data.ring_enchant_lv, slot1Data.orb_enchant_lv));
				sb.Append("&s2itemelv=").Append(Int5ToLong1(slot2Data.weapon_enchant_lv, slot2Data.armor_enchant_lv, slot2Data.necklace_enchant_lv, slot2Data.ring_enchant_lv, slot2Data.orb_enchant_lv));
				sb.Append("&s3itemelv=").Append(Int5ToLong1(slot3Data.weapon_enchant_lv, slot3Data.armor_enchant_lv, slot3Data.necklace_enchant_lv, slot3Data.ring_enchant_lv, slot3Data.orb_enchant_lv));

                //0724 체인지파트너 추가
                sb.Append("&s1strategy=").Append((int)slot1Data.strategyType);
                sb.Append("&s2strategy=").Append((int)slot2Data.strategyType);
                sb.Append("&s3strategy=").Append((int)slot3Data.strategyType);

                //0803 영혼석
                int[] soulID = new int[5];
                // There are five fixed positions, and equipped stone i goes to index i. The
                // equipped count must therefore be at most five. Positions with no stone, or a
                // null stone, stay 0.
                int[] soulLEV = new int[5];
                int[] soulOptionType = new int[5];
                int[] soulOptionVal = new int[5];

                for (int i = 0; i < slot1Data.GetEpuipedSoulStoneCount(); i++)
                {
                    SoulStone soul = slot1Data.GetEpuipedSoulStone(i);
                    if (soul != null)
                    {
                        soulID[i] = soul.item_id;
                        soulLEV[i] = soul.enchant_lv;
                        soulOptionType[i] = (int)soul.option_type;
                        soulOptionVal[i] = soul.option_value;
                    }
                }

                // Each field is sent as five comma-separated values. A character with no stones
                // sends "0,0,0,0,0".
                sb.Append("&s1soulstone=").Append(string.Format("{0},{1},{2},{3},{4}", soulID[0], soulID[1], soulID[2], soulID[3], soulID[4]));
                sb.Append("&s1soulstoneelv=").Append(string.Format("{0},{1},{2},{3},{4}", soulLEV[0], soulLEV[1], soulLEV[2], soulLEV[3], soulLEV[4]));
                sb.Append("&s1soulstone_option_type=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionType[0], soulOptionType[1], soulOptionType[2], soulOptionType[3], soulOptionType[4]));
                sb.Append("&s1soulstone_option_value=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionVal[0], soulOptionVal[1], soulOptionVal[2], soulOptionVal[3], soulOptionVal[4]));

                // Clearing the arrays stops slot 1's values from carrying into slot 2 when slot 2
                // has fewer stones.
                Array.Clear(soulID, 0, soulID.Length);
                Array.Clear(soulLEV, 0, soulLEV.Length);
                Array.Clear(soulOptionType, 0, soulOptionType.Length);
                Array.Clear(soulOptionVal, 0, soulOptionVal.Length);

                for (int i = 0; i < slot2Data.GetEpuipedSoulStoneCount(); i++)
                {
                    SoulStone soul = slot2Data.GetEpuipedSoulStone(i);
                    if (soul != null)
                    {
                        soulID[i] = soul.item_id;
                        soulLEV[i] = soul.enchant_lv;
                        soulOptionType[i] = (int)soul.option_type;
                        soulOptionVal[i] = soul.option_value;
                    }
                }

                sb.Append("&s2soulstone=").Append(string.Format("{0},{1},{2},{3},{4}", soulID[0], soulID[1], soulID[2], soulID[3], soulID[4]));
                sb.Append("&s2soulstoneelv=").Append(string.Format("{0},{1},{2},{3},{4}", soulLEV[0], soulLEV[1], soulLEV[2], soulLEV[3], soulLEV[4]));
                sb.Append("&s2soulstone_option_type=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionType[0], soulOptionType[1], soulOptionType[2], soulOptionType[3], soulOptionType[4]));
                sb.Append("&s2soulstone_option_value=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionVal[0], soulOptionVal[1], soulOptionVal[2], soulOptionVal[3], soulOptionVal[4]));

                // These arrays are cleared again for the same reason before slot 3 is read.
                Array.Clear(soulID, 0, soulID.Length);
                Array.Clear(soulLEV, 0, soulLEV.Length);
                Array.Clear(soulOptionType, 0, soulOptionType.Length);
                Array.Clear(soulOptionVal, 0, soulOptionVal.Length);

                for (int i = 0; i < slot3Data.GetEpuipedSoulStoneCount(); i++)
                {
                    SoulStone soul = slot3Data.GetEpuipedSoulStone(i);
                    if (soul != null)
                    {
                        soulID[i] = soul.item_id;
                        soulLEV[i] = soul.enchant_lv;
                        soulOptionType[i] = (int)soul.option_type;
                        soulOptionVal[i] = soul.option_value;
                    }
                }

                sb.Append("&s3soulstone=").Append(string.Format("{0},{1},{2},{3},{4}", soulID[0], soulID[1], soulID[2], soulID[3], soulID[4]));
                sb.Append("&s3soulstoneelv=").Append(string.Format("{0},{1},{2},{3},{4}", soulLEV[0], soulLEV[1], soulLEV[2], soulLEV[3], soulLEV[4]));
                sb.Append("&s3soulstone_option_type=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionType[0], soulOptionType[1], soulOptionType[2], soulOptionType[3], soulOptionType[4]));
                sb.Append("&s3soulstone_option_value=").Append(string.Format("{0},{1},{2},{3},{4}", soulOptionVal[0], soulOptionVal[1], soulOptionVal[2], soulOptionVal[3], soulOptionVal[4]));

                // pet_no is appended only when the player has pet data.
                PetData petdata = FriendManager.instance.GetMyPetData();
                if (petdata != null)
                    sb.Append("&pet_no=").Append(petdata.csn.ToString());
			}


		} 
		else if ( SharedData.GetGameMode( -1 ) == GameMode.UnderTemple )
		{
			sb.Append("basementstart?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&stage=").Append(SharedData.stageIndex);
		}
		else if ( SharedData.GetGameMode( -1 ) == GameMode.Crack )
		{
			sb.Append("crackstart?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&stage=").Append(SharedData.stageIndex);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.Ordeal)
		{
			sb.Append("ordealislandstart?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&stage=").Append(SharedData.stageIndex);
		}
		else
		{
			sb.Append("startgame?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&stage=").Append(SharedData.stageIndex);

			// 월드의 어시스트 요청
			if ( SharedData.IsWorldDungeonStage(GameMode.None) && FriendManager.pickupFriendUSN != -1 )
			{
                // An assist request is sent only for a world dungeon stage with a picked friend,
                // where -1 means no friend was picked. An event friend uses event_friend_sn
                // instead of fusn.
                if ( FriendManager.isEventFriendPickuped )
                {
                    sb.Append("&event_friend_sn=").Append(FriendManager.pickupFriendUSN);
                }
                else
                {
				    sb.Append("&fusn=").Append(FriendManager.pickupFriendUSN);
                }
			}
		}

		// 일회용 아이템 정보 전송
		for ( int itemType = 1; itemType < 4; ++itemType )
		{
			// Item types 1 to 3 are checked in order, and each selected one adds its own itemid
			// parameter. For example, types 1 and 3 give "&itemid=1&itemid=3".
			if ( SharedData.CheckItemInfo( (ONESHOT_ITEM_TYPE)itemType ) )
			{
				sb.Append("&itemid=").Append(itemType.ToString());
			}
		}

		// 랜덤 아이템 정보 전송
		int randomItemId = SharedData.GetSelectedRandomItemId();
		// A random item id of 0 means none was selected, so no parameter is added.
		if (randomItemId != 0)
		{
			sb.Append("&randomitemid=").Append(randomItemId.ToString());
		}

		if ( SharedData.IsEventStage(-1) )
		{
			if ( SharedData.bEventDungeonRetry == true )
			{
				sb.Append ("&useentrancecash=1");
			}
			else
			{
				sb.Append ("&useentrancecash=0");
			}

			// The retry flag is cleared after it is sent, so the next event start sends
			// useentrancecash=0 unless the flag is set again.
			SharedData.bEventDungeonRetry = false;
		}

		// The returned string is separate from sb, so it stays valid after sb is cleared by the
		// next call.
		return sb.ToString ();
	}
}
