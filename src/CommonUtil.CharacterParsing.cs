/*
 * Static CommonUtil helpers that turn JSON into character and pet data, decide UI gating, and
 * derive training-equipment tiers, labels and icon paths. The parsers walk a LitJson JsonReader
 * token by token, match keys through JsonUtil, and write into a CharacterData or PetData.
 * ParseBattleCharacterInfo buffers soulstone fields as comma-joined text and applies them only
 * when the object ends. AllCameraEnableCollision keeps the cameras it disabled in the shared
 * cameraList_, so a later enable call restores only those. The PvP, popup and training helpers
 * read shared singletons such as FriendManager.instance and SharedData and mostly only return
 * values, though ExceptionShowMissionClearPopup can clear SharedData.missionShortcut_.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

public partial class CommonUtil
{
    /// <summary>
    /// Json파싱 구현부 
    /// </summary>
    public static void ParseBattleCharacterInfo(string a_data, ref CharacterData character, bool isAblityData = false)
    {
        // Receive the five per-slot levels unpacked from item_elv before they are copied into the
        // character one field at a time.
        int weaponEnchantLv = 0;
        int armorEnchantLv = 0;
        int necklaceEnchantLv = 0;
        int ringEnchantLv = 0;
        int orbEnchantLv = 0;

        // Scratch buffer for the five levels unpacked from soulstone_elv, which are then appended
        // to ability_soul_stone_enchant_lv.
        int[] iEnchantLv = new int[5];

        // Soulstone ids and levels arrive under separate keys, possibly in any order, so they are
        // collected as comma-joined text and resolved into slots only at the closing object token.
        string ability_soul_stone_id = string.Empty;
        string ability_soul_stone_enchant_lv = string.Empty;
        string ability_option_type = string.Empty;
        string ability_option_value = string.Empty;

        // Option type and value are stored by slot index (soulstone1 → 0 … soulstone5 → 4); slots
        // whose key never appears stay 0.
        int[] option_type = new int[5];
        int[] option_value = new int[5];

        // Each effect list is replaced wholesale by its key, so a later duplicate key overwrites
        // the earlier list instead of appending to it.
        List<int> effect_key = new List<int>();
        List<int> effect_value = new List<int>();

        try
        {
            JsonReader reader = new JsonReader(a_data);

            // The first object-end token seen ends parsing at whatever depth it appears, so the
            // keys read here come from a single flat object.
            while (reader.Read())
            {
                if (JsonUtil.IsObjectEndToken(reader))
                {
                    // Soulstone slots are applied only when at least one soulstoneN key was read;
                    // otherwise the character's equipped soulstones are left untouched.
                    if (!string.IsNullOrEmpty(ability_soul_stone_id))
                    {
                        // Builds "t0,t1,t2,t3,t4," with a trailing comma, so Split yields six
                        // entries; only the first soulstoneIDList.Length entries are ever read.
                        for (int i = 0; i < 5; i++)
                        {
                            ability_option_type += option_type[i] + ",";
                            ability_option_value += option_value[i] + ",";
                        }

                        // Example: soulstone1..5 = 11,12,13,14,15 builds "11,12,13,14,15", which
                        // gives five ids, and slot i then pairs with level i, option type i and
                        // option value i.
                        string[] soulstoneIDList = ability_soul_stone_id.Split(',');

                        string[] enchantLvList = !string.IsNullOrEmpty(ability_soul_stone_id) ? ability_soul_stone_enchant_lv.Split(',') : null;

                        string[] optionTypeList = !string.IsNullOrEmpty(ability_soul_stone_id) ? ability_option_type.Split(',') : null;

                        string[] optionValueList = !string.IsNullOrEmpty(ability_soul_stone_id) ? ability_option_value.Split(',') : null;

                        // The id list sets how many slots are applied; a missing level, type or
                        // value entry for index i falls back to 0 through the Length checks below.
                        for (int i = 0; i < soulstoneIDList.Length; i++)
                        {
                            // Convert.ToInt32 throws FormatException on text that is not a number;
                            // that exception goes to the catch below and ends the parse.
                            int iSoulStoneID = Convert.ToInt32(soulstoneIDList[i]);
                            int iEnchantLevel = 0;
                            if (enchantLvList != null && enchantLvList.Length > i)
                                iEnchantLevel = Convert.ToInt32(enchantLvList[i]);

                            int type = 0;
                            if (optionTypeList != null && optionTypeList.Length > i)
                                type = Convert.ToInt32(optionTypeList[i]);

                            int value = 0;
                            if (optionValueList != null && optionValueList.Length > i)
                                value = Convert.ToInt32(optionValueList[i]);

                            // Each call passes 0 as the first argument and casts the option type
                            // to EquipAbilityType without a range check.
                            character.SetEquipedSoulStone(0, iSoulStoneID, iEnchantLevel, (EquipAbilityType)type, value);
                        }
                    }

                    // Ability effects are added only for ability data and only when the key and
                    // value lists have equal length, which pairs effect_key[i] with
                    // effect_value[i]. Unequal lists skip the step entirely.
                    if (isAblityData && effect_key.Count == effect_value.Count)
                    {
                        for (int i = 0; i < effect_key.Count; i++)
                        {
                            FriendManager.instance.enemyData.abliltylist.Add(effect_key[i], effect_value[i]);
                        }
                    }
                    // Stops reading immediately; no token after this first closing brace is
                    // examined.
                    break;
                }

                if (JsonUtil.IsPropertyName(reader, "item_elv"))
                {
                    // A single long carries the levels of all five equipment slots; Long1ToInt5
                    // produces them in weapon, armor, necklace, ring, orb order.
                    Long1ToInt5(JsonUtil.GetValueLong(reader), out weaponEnchantLv, out armorEnchantLv, out necklaceEnchantLv, out ringEnchantLv, out orbEnchantLv);
                    character.weapon_enchant_lv = weaponEnchantLv;
                    character.armor_enchant_lv = armorEnchantLv;
                    character.necklace_enchant_lv = necklaceEnchantLv;
                    character.ring_enchant_lv = ringEnchantLv;
                    character.orb_enchant_lv = orbEnchantLv;
                }
                else if (JsonUtil.IsPropertyName(reader, "item1"))
                {
                    character.weapon_item_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "item2"))
                {
                    character.armor_item_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "item3"))
                {
                    character.necklace_item_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "item4"))
                {
                    character.ring_item_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "item5"))
                {
                    character.orb_item_id = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_order"))
                {
                    int skillType = JsonUtil.GetValueInt(reader);
                    // The skill order arrives as an integer but is stored as its decimal text, for
                    // example 213 becomes "213".
                    character.skillChange = skillType.ToString();
                }
                else if (JsonUtil.IsPropertyName(reader, "strategy"))
                {
                    int strategyType = JsonUtil.GetValueInt(reader);
                    // The raw integer is cast to StrategyType with no range check.
                    character.strategyTypeBattleField = (StrategyType)strategyType;
                }
                else if (JsonUtil.IsPropertyName(reader, "lv"))
                {
                    character.level = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "maxLv"))
                {
                    character.maxLevel = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "ctype"))
                {
                    character.character = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "costume_id"))
                {
                    character.skinIdx = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "costume_grade"))
                {
                    character.skin_grade = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant"))
                {
                    character.enchant_lv = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "orb_item_enabled"))
                {
                    // Whether the orb slot is usable comes straight from the boolean value.
                    character.orb_slot_enable = JsonUtil.GetValueBoolean(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone1"))
                {
                    // Each of soulstone1 to soulstone4 appends its id followed by a comma; the
                    // separator is what Split relies on at the closing token.
                    ability_soul_stone_id += JsonUtil.GetValueInt(reader) + ",";
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone2"))
                {
                    ability_soul_stone_id += JsonUtil.GetValueInt(reader) + ",";
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone3"))
                {
                    ability_soul_stone_id += JsonUtil.GetValueInt(reader) + ",";
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone4"))
                {
                    ability_soul_stone_id += JsonUtil.GetValueInt(reader) + ",";
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone5"))
                {
                    // soulstone5 appends with no comma, so a full set of five keys leaves no empty
                    // trailing entry after Split.
                    ability_soul_stone_id += JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone_elv"))
                {
                    // One int carries all five soulstone enchant levels; they are unpacked and
                    // written as "a,b,c,d,e", lined up with the id list by position.
                    Int1ToInt5(JsonUtil.GetValueInt(reader),
                        out iEnchantLv[0], out iEnchantLv[1], out iEnchantLv[2], out iEnchantLv[3], out iEnchantLv[4]);
                    ability_soul_stone_enchant_lv += iEnchantLv[0] + ",";
                    ability_soul_stone_enchant_lv += iEnchantLv[1] + ",";
                    ability_soul_stone_enchant_lv += iEnchantLv[2] + ",";
                    ability_soul_stone_enchant_lv += iEnchantLv[3] + ",";
                    ability_soul_stone_enchant_lv += iEnchantLv[4];
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_type"))
                {
                    // option_type and option_value entries are joined only at the closing token,
                    // so these keys may appear before or after the soulstone ids.
                    option_type[0] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_type"))
                {
                    option_type[1] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_type"))
                {
                    option_type[2] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_type"))
                {
                    option_type[3] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_type"))
                {
                    option_type[4] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_value"))
                {
                    option_value[0] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_value"))
                {
                    option_value[1] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_value"))
                {
                    option_value[2] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_value"))
                {
                    option_value[3] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_value"))
                {
                    option_value[4] = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "csn"))
                {
                    // The character's serial number is read as a long.
                    character.csn = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "effect_key"))
                {
                    // The value is a comma-separated list of ints, split by ParseStrToIntList;
                    // effect_value below is read the same way and must have the same count to be
                    // used.
                    effect_key = ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "effect_value"))
                {
                    effect_value = ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }
            }

            // Close is reached only when no exception was thrown; after an exception the character
            // keeps whatever fields were assigned up to that point.
            reader.Close();
        }
        catch (System.Exception e)
        {
            // Any parse or conversion error is logged and swallowed, so callers get no error
            // signal beyond the log.
            Debug.LogError(e.ToString());
        }

        // This check runs even after a failed parse. If the skin belongs to a different character
        // than ctype (skin maps to 1203 while ctype is 1204), skinIdx is reset to 0.
        int GetCharacterID = CharacterDataManager.GetCharacterIDWithoutSkin(character.skinIdx);
        if (GetCharacterID != character.character)
            character.skinIdx = 0;
    }


    /// <summary>
    /// json으로 파싱한 데이터를 PetData 클래스형식으로 파싱
    /// </summary>
    /// <param name="reader">json reader</param>
    /// <param name="data">Pet Data</param>
    public static void ParsePetData(JsonReader reader, ref PetData data)
    {
        // Starts at null, so the caller gets null unless an object start token is read and creates
        // the instance.
        data = null;
        while (reader.Read())
        {
            if (reader.Token == JsonToken.ObjectStart)
            {
                // A fresh PetData is created at each object start; a second start inside the same
                // loop discards the one being filled.
                data = new PetData();
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                // A pet whose pet_no is absent or 0 is reported to the caller as null rather than
                // as an empty PetData.
                if (data.csn == 0)
                {
                    data = null;
                }
                break;
            }
            else if (reader.Token == JsonToken.PropertyName)
            {
                if (JsonUtil.IsPropertyName(reader, "pet_id"))
                {
                    // pet_id goes into character and pet_no into csn, the same fields
                    // CharacterData-style code reads for id and serial.
                    data.character = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "pet_no"))
                {
                    data.csn = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "attribute_type"))
                {
                    data.normal_skill_type = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_1"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    // TryParse writes directly into the field; empty or non-numeric text such as
                    // "" or "abc" leaves the skill type at 0.
                    if ( string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.rare_skill_type) )
                    {
                        data.rare_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_2"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    if (string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.rare_unique_skill_type))
                    {
                        data.rare_unique_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_3"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    if (string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.awake_skill_type))
                    {
                        data.awake_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_exp"))
                {
                    // enchant_exp is stored as enchant_pnt.
                    data.enchant_pnt = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
                {
                    data.enchant_lv = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
                {
                    // lock_yn is read as a boolean and stored as locked.
                    data.locked = JsonUtil.GetValueBoolean(reader);
                }
            }
        }
    }

    public static void AllCameraEnableCollision(bool enable, UICamera targetCamera)
    {
        // Disabling scans every UICamera in the scene, skips targetCamera so it stays usable, and
        // records only cameras whose collision was on, so re-enabling restores exactly those.
        if (false == enable)
        {
            // Starting from an empty list means only this call's cameras are remembered. Pair each
            // false call with a true call: a second false call empties the list, and cameras
            // already disabled no longer report collision enabled, so they are not recorded again.
            cameraList_.Clear();
            UICamera[] cameras = (UnityEngine.Object.FindObjectsOfType(typeof(UICamera)) as UICamera[]);
            foreach (UICamera camera in cameras)
            {
                if (null != camera)
                {
                    if (camera == targetCamera)
                    {
                        continue;
                    }
                    if (camera.IsCollisionEnabled())
                    {
                        camera.EnableCollision(false);
                        cameraList_.Add(camera);
                    }
                }
            }
        }
        else
        {
            // Re-enabling walks the remembered list without clearing it; cameras destroyed in the
            // meantime compare equal to null and are skipped.
            for (int i = 0; i < cameraList_.Count; ++i)
            {
                UICamera camera = cameraList_[i];
                if (null != camera)
                {
                    camera.EnableCollision(true);
                }
            }
        }
    }

    /// <summary>
    /// PvP League 랭크에 따른 캐릭터 제한정보가 1인지 확인하여 1이면 해당 캐릭터는 제한 리스트에 포함됨
    /// </summary>
    /// <param name="grade">-1이면 공식전목록</param>
    /// <returns></returns>
    public static bool IsBanCharacterPvPMinLeague(int grade = -1)
    {
        // A grade of -1 means the player's own league grade is used.
        if (grade == -1)
        {
            grade = FriendManager.instance.myData.pvp_league_grade;
        }

        // Only the first ban entry is compared, so the list's first league_no acts as the lowest
        // league at which bans apply. Example: list[0].league_no = 2 and grade 3 gives true; an
        // empty list gives false.
        if (FriendManager.instance.pvpBanCharacterList.Count > 0)
        {
            if ((int)FriendManager.instance.pvpBanCharacterList[0].league_no <= grade)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// PvP League 캐릭터가 밴되었는지 검사
    /// </summary>
    /// <param name="ctype">캐릭터 ID</param>
    /// <param name="grade">-1이면 공식전목록</param>
    /// <returns></returns>
    public static bool IsBanCharacterPvPCharacter(int ctype, int grade = -1)
    {
        // Returns false early when bans do not apply at this grade at all, then scans for an entry
        // matching both the character and a league at or below the grade.
        if (!IsBanCharacterPvPMinLeague(grade))
        {
            return false;
        }

        if (grade == -1)
        {
            grade = FriendManager.instance.myData.pvp_league_grade;
        }

        for (int i = 0; i < FriendManager.instance.pvpBanCharacterList.Count; ++i)
        {
            sBanCharacterPvP charInfo = FriendManager.instance.pvpBanCharacterList[i];
            // Example: an entry with ctype 1203 and league_no 1 bans 1203 at grade 1 or higher,
            // but not at grade 0.
            if (charInfo.ctype == ctype && (int)charInfo.league_no <= grade)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// pvp league 필드에 따라 아레나 상태를 결정하고 결과를 리턴
    /// </summary>
    /// <returns></returns>
    public static bool CheckArenaLeagueOpenByPvPLeague()
    {
        // Grades 0, 1 and 2 give true; 3 and above give false.
        return FriendManager.instance.myData.pvp_league_grade < 3;
    }

    public static string GetPetRareString(PET_RARE_GRADE rare)
    {
        // Only positive grades have text; grade 2 looks up the localization key "PET_GRADE_TEXT2",
        // while 0 or below gives an empty string.
        if ((int)rare > 0)
        {
            return Localization.Localize(string.Format("PET_GRADE_TEXT{0}", (int)rare));
        }
        return string.Empty;
    }

    public static PetData MakePetData(JsonReader reader)
    {
        // Unlike ParsePetData, this never returns null: a pet with no data keeps the invalid id
        // and csn constants, which callers can test for.
        PetData data = new PetData();

        data.character = CommonConst.InvalidCharacterId;
        data.csn = CommonConst.InvalidCSNId;

        bool new_pet = false;

        while (reader.Read())
        {
            // A JSON null where the pet object is expected ends reading at once, returning the
            // invalid-id PetData.
            if (JsonUtil.IsValueNull(reader))
                break;

            // The object start token matches none of these checks and is skipped, so the first
            // object end finishes the pet.
            if (JsonUtil.IsObjectEndToken(reader))
            {
                // History is opened only for a new pet whose history is not already open; because
                // this runs at the closing token, is_new_pet and pet_id may come in either order.
                if ((false == CharacterDataManager.IsHistoryOpened(data.character)) && new_pet)
                {
                    CharacterDataManager.OpenHistory(data.character);
                    CharacterDataManager.SetHistoryNew(data.character, new_pet);
                }
                break;
            }

            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "pet_id"))
                {
                    data.character = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "pet_no"))
                {
                    data.csn = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "attribute_type"))
                {
                    data.normal_skill_type = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_1"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    // Empty or non-numeric skill text falls back to 0, the same rule ParsePetData
                    // uses.
                    if (string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.rare_skill_type))
                    {
                        data.rare_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_2"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    if (string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.rare_unique_skill_type))
                    {
                        data.rare_unique_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "skill_info_3"))
                {
                    string buf = JsonUtil.GetValue(reader);
                    if (string.IsNullOrEmpty(buf) || !int.TryParse(buf, out data.awake_skill_type))
                    {
                        data.awake_skill_type = 0;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_exp"))
                {
                    data.enchant_pnt = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
                {
                    data.enchant_lv = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
                {
                    data.locked = JsonUtil.GetValueBoolean(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "is_new_pet"))
                {
                    // is_new_pet is kept only in a local flag and is not stored on the returned
                    // PetData.
                    new_pet = JsonUtil.GetValueBoolean(reader);
                }
            }
        }

        return data;
    }

    public static int GetStepUpCount(int itotal)
    {
        // Returns how many more counts are needed to reach the next reward threshold in
        // CommonConst.StepUpRewardCount.
        int offset = 0;
        // The last table entry is never compared. Example with a table {10, 30, 50}: itotal 12
        // checks 10 and 30, and 30 > 12 gives 18.
        for (int i = 0; i < CommonConst.StepUpRewardCount.Length - 1; ++i)
        {
            if (CommonConst.StepUpRewardCount[i] > itotal)
            {
                offset = CommonConst.StepUpRewardCount[i] - itotal;
                return offset;
            }
        }

        // 이후에는 20으로 나누어서 계산
        return 20 - (itotal % 20);
    }

    public static int GetStepUpTotalCount(int itotal)
    {
        // Uses the same threshold scan as GetStepUpCount but returns the threshold itself; past
        // the compared entries the cycle size 20 is returned.
        for (int i = 0; i < CommonConst.StepUpRewardCount.Length - 1; ++i)
        {
            if (CommonConst.StepUpRewardCount[i] > itotal)
            {
                return CommonConst.StepUpRewardCount[i];
            }
        }

        // 이후에는 20으로 나누어서 계산
        return 20;
    }

    public static void ParseCharTrainingData(ref CharacterData data, JsonReader reader)
    {
        // A null reader returns before the list is cleared, so the existing training_info is kept.
        if (reader == null)
            return;

        TrainingMaterialCharData trainingData = null;
        // Old entries are dropped before reading, so the list holds only what this array contains.
        data.training_info.Clear();

        while (reader.Read())
        {
            // Each closing brace adds the entry built since the matching opening brace; the next
            // opening brace creates a new instance, so entries are not shared.
            if (JsonUtil.IsObjectEndToken(reader))
            {
                // { } 끝 토큰
                if (trainingData != null)
                    data.training_info.Add(trainingData);
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                // { } 시작 토큰
                trainingData = new TrainingMaterialCharData();
            }
            else if (JsonUtil.IsArrayEndToken(reader))
            {
                // [ ] 끝 토큰
                break;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                // key
                if (JsonUtil.IsPropertyName(reader, "ctype"))
                {
                    // ctype is the material character id, qty the count, and mlv its enchant
                    // level.
                    trainingData.characterId = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "qty"))
                {
                    trainingData.qty = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "mlv"))
                {
                    trainingData.enchantLv = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }

    public static void ParseEquipTrainingData(ref CharacterData data, JsonReader reader)
    {
        // Same array walk as ParseCharTrainingData, but it fills trainingEquip_info and reads
        // itemid and lv instead of ctype and mlv.
        if (reader == null)
            return;

        TrainingMaterialCharData trainingData = null;
        data.trainingEquip_info.Clear();

        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
            {
                // { } 끝 토큰
                if (trainingData != null)
                    data.trainingEquip_info.Add(trainingData);
            }
            else if (JsonUtil.IsObjectStartToken(reader))
            {
                // { } 시작 토큰
                trainingData = new TrainingMaterialCharData();
            }
            else if (JsonUtil.IsArrayEndToken(reader))
            {
                // [ ] 끝 토큰
                break;
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                // key
                if (JsonUtil.IsPropertyName(reader, "itemid"))
                {
                    // The equipment item id is stored in the characterId field of the shared
                    // TrainingMaterialCharData type.
                    trainingData.characterId = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "qty"))
                {
                    trainingData.qty = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "lv"))
                {
                    trainingData.enchantLv = JsonUtil.GetValueInt(reader);
                }
            }
        }
    }

    public static string GetCharSkillToolTipKey(int character, int skillIndex, int enchantLv)
    {
        string key = string.Empty;

        // Only a positive enchant level adds a third part: character 101, skill 2, level 3 gives
        // "101-2-3", while level 0 gives "101-2".
        if (enchantLv > 0)
        {
            key = string.Format("{0}-{1}-{2}", character, skillIndex, enchantLv);
        }
        else
        {
            key = string.Format("{0}-{1}", character, skillIndex);
        }

        return key;
    }

    public static void SetCharacterEnchantLabel(UILabel label, CharacterData data)
    {
        // A null data leaves the label unchanged; otherwise the character's own class is passed so
        // no lookup is needed.
        if (data != null)
        {
            SetCharacterEnchantLabel(label, data.character, data.enchant_lv, data.characterClass);
        }
    }

    public static void SetCharacterEnchantLabel(UILabel label, int character, int enchant_lv, CHARACTER_CLASS characterClass = CHARACTER_CLASS.NONE)
    {
        if (label != null)
        {
            // NONE means the caller does not know the class, so it is looked up from the character
            // id.
            if (characterClass == CHARACTER_CLASS.NONE)
            {
                characterClass = CharacterDataManager.GetCharacterClass(character);
            }

            // Training-class characters show a rank string from CharTrainingDataManager; others
            // show "+5" for level 5. A level of 0 or below clears the text.
            if (enchant_lv > 0)
            {
                if (CharacterDataManager.IsTrainingCharacterWithClass(characterClass))
                {
                    label.text = CharTrainingDataManager.GetDanString(character, enchant_lv);
                }
                else
                {
                    label.text = "+" + enchant_lv;
                }
            }
            else
            {
                label.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 스킬 레벨 업을 위한 data를 스킬 Field에 맞게 setValue 해주는 함수
    /// </summary>
    public static void SetObjectFieldData(FieldInfo fieldInfo, object data, SkillLevelElement element)
    {
        // Dispatches on the field's type name; fields of other types are left unchanged with no
        // error.
        switch (fieldInfo.FieldType.ToString())
        {
            case "System.Int32":
                try
                {
                    // Text that is not a number logs a FormatException and leaves the field
                    // unchanged; an out-of-range number raises OverflowException, which is not
                    // caught here.
                    fieldInfo.SetValue(data, Convert.ToInt32(element.value));
                }
                catch (FormatException e)
                {
                    Debug.LogError(e);
                }
                break;
            case "System.Single":
                try
                {
                    // The invariant culture makes "1.5" parse as 1.5 whatever the device locale,
                    // where a comma-decimal locale would otherwise misread it.
                    fieldInfo.SetValue(data, Convert.ToSingle(element.value, System.Globalization.CultureInfo.InvariantCulture));
                }
                catch (FormatException e)
                {
                    Debug.LogError(e);
                }
                break;
            case "System.String":
                // Strings are assigned as they are, with no conversion.
                fieldInfo.SetValue(data, element.value);
                break;
        }
    }

    /// <summary>
    /// 튜터리얼 재생 중 or 메인 퀘스트/미션 바로가기가 없을 때 or 길드 알람이 모두 제거되지 않았을 때
    /// or 로비에서 Unlock 팝업 + 구매 진행 중 + 특정 화면 + 정보창 + costume 팝업창 중 체크
    /// </summary>
    public static bool ExceptionShowMissionClearPopup()
    {
        // Each check below returns false as soon as one blocker is found; true is returned only
        // when none apply. The first three checks apply everywhere, the rest only in the lobby.
        if (TutorialUI.IsPlaying() == true ||
          !FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NONE))
        {
            return false;
        }

        // No main quest mission and no mission shortcuts means there is nothing to show.
        if (SharedData.mainQuestMissionId == 0 && SharedData.missionShortcut_.Count < 1)
        {
            return false;
        }

        // Any pending guild alarm blocks the popup.
        if (UserDataUpdateUtil.guildAlarmList.Count > 0)
        {
            return false;
        }

        if (IsInLobby())
        {
            if (SharedData.unlockPopupList.Count > 0)
            {
                return false;
            }

            // A shop purchase not yet back in WAIT status blocks the popup.
            if (Monster.TManager<ShopBuyClient>.Instance.status != Monster.TClientStatus.WAIT)
            {
                return false;
            }

            // Blocking depends on the current lobby scene; scenes not listed fall through to the
            // info and costume checks below.
            switch (LobbySceneBase.GetCurrentScene())
            {
                case LobbyScene.Main:
                    if (LobbyMainNew.instance.GetState() != LobbyMainNew.Lobby.Idle)
                    {
                        return false;
                    }
                    break;

                case LobbyScene.Manage:
                    if (beyondDecompose.IsShow())
                    {
                        return false;
                    }
                    break;

                case LobbyScene.GuildMonster:
                case LobbyScene.EventExchange:
                case LobbyScene.PetEnchant:
                case LobbyScene.Enchant:
                case LobbyScene.Mission:
                case LobbyScene.EventExchange2:
                case LobbyScene.ExchangeShop:
                case LobbyScene.BossRaid:
                case LobbyScene.GuildManage:
                case LobbyScene.GrowingHelp:
                    // These scenes always block the popup.
                    return false;

                case LobbyScene.EventLuckyBag:
                case LobbyScene.EventLikability:
                case LobbyScene.EventPuzzle2:
                case LobbyScene.MissionSpecial:
                case LobbyScene.Quest:
                    // 이벤트 종류 재화를 갱신해야할 미션이 있는 경우
                    for (int i = 0, cnt = SharedData.missionShortcut_.Count; i < cnt; ++i)
                    {
                        MissionData md = MissionManager.GetMissionData(SharedData.missionShortcut_[i]);
                        // Missions with no data are skipped rather than treated as matches.
                        if (md == null)
                            continue;
                        if (md.category == 18
                            || md.category == 19
                            || md.category == 32
                            || md.category == 27
                            || md.category == 26
                            || md.category == 28)
                        {
                            SharedData.missionShortcut_.Clear();
                            break;
                        }
                    }
                    return false;

                case LobbyScene.Games:
                    // Blocked only while NEWROOKIEPVP is cleared, PVPNORMALGRADE is not, and the
                    // league grade is above 0.
                    if (FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.NEWROOKIEPVP)
                    && !FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.PVPNORMALGRADE)
                    && 0 < FriendManager.instance.myData.pvp_league_grade)
                    {
                        return false;
                    }
                    break;
            }

            if (ManageMain.instance.isInfoOpen)
            {
                return false;
            }

            // A pending direct-open request for the costume popup, or a catalogue index of 0 or
            // more, blocks the popup.
            if (SharedData.bDirectOpenToCostumePopup || SharedData.snDirectOpenToCataloguePopup > -1)
            {
                return false;
            }
        }

        return true;
    }
    #region ::::::::::: 훈련 강화
    /// <summary>
    /// 캐릭터 ID를 통해 훈련 강화 캐릭터 여부 확인
    /// </summary>
    /// <param name="characterID">캐릭터 ID</param>
    public static bool IsTrainingEquip(int characterID)
    {
        // Training status is decided by the character id alone, through CharacterDataManager.
        return CharacterDataManager.IsTrainingCharacter(characterID);
    }
    public static int GetTrainingEquipAll(CharacterData charData, int lv)
    {
        // Only the three tier constants are accepted; any other lv returns 0. The five item-id
        // fields are compared as levels against the tier constant.
        if (lv == CommonConst.T_E_LV_1 || lv == CommonConst.T_E_LV_2 || lv == CommonConst.T_E_LV_3)
        {
            int wepon = charData.weapon_item_id;
            int armor = charData.armor_item_id;
            int nece = charData.necklace_item_id;
            int ring = charData.ring_item_id;
            int orb = charData.orb_item_id;
            // Only the requested tier is tested, with no fall-back to a lower one: tier 3 needs
            // every slot exactly equal, while tiers 2 and 1 need every slot at or above the
            // constant.
            if (lv == CommonConst.T_E_LV_3)
            {
                if (CommonConst.T_E_LV_3 == wepon && CommonConst.T_E_LV_3 == armor &&
                    CommonConst.T_E_LV_3 == nece && CommonConst.T_E_LV_3 == ring &&
                    CommonConst.T_E_LV_3 == orb)
                {
                    return CommonConst.T_E_SKILL_3;
                }
            }
            else if (lv == CommonConst.T_E_LV_2)
            {
                if (CommonConst.T_E_LV_2 <= wepon && CommonConst.T_E_LV_2 <= armor &&
                   CommonConst.T_E_LV_2 <= nece && CommonConst.T_E_LV_2 <= ring &&
                   CommonConst.T_E_LV_2 <= orb)
                {
                    return CommonConst.T_E_SKILL_2;
                }
            }
            else
            {
                if (CommonConst.T_E_LV_1 <= wepon && CommonConst.T_E_LV_1 <= armor &&
                   CommonConst.T_E_LV_1 <= nece && CommonConst.T_E_LV_1 <= ring &&
                   CommonConst.T_E_LV_1 <= orb)
                {
                    return CommonConst.T_E_SKILL_1;
                }
            }
        }
        // 0 means the requested tier is not met or lv was not a tier constant.
        return 0;
    }
    /// <summary>
    /// 장비 강화 레벨에 따라 해당 스킬 반환
    /// </summary>
    /// <param name="charData">캐릭터 데이터</param>
    /// <returns></returns>

    public static int GetTrainingEquipToolTip(CharacterData charData)
    {
        // Unlike GetTrainingEquipAll, tiers are tested from highest to lowest and the first one
        // met is returned, so the result is the best tier reached.
        int wepon = charData.weapon_item_id;
        int armor = charData.armor_item_id;
        int nece = charData.necklace_item_id;
        int ring = charData.ring_item_id;
        int orb = charData.orb_item_id;

        // The top tier needs exact equality on all five slots; the two lower tiers accept any
        // value at or above their constant.
        if (CommonConst.T_E_LV_3 == wepon && CommonConst.T_E_LV_3 == armor &&
            CommonConst.T_E_LV_3 == nece && CommonConst.T_E_LV_3 == ring &&
            CommonConst.T_E_LV_3 == orb)
        {
            return CommonConst.T_E_SKILL_3;
        }
        else if (CommonConst.T_E_LV_2 <= wepon && CommonConst.T_E_LV_2 <= armor &&
            CommonConst.T_E_LV_2 <= nece && CommonConst.T_E_LV_2 <= ring &&
            CommonConst.T_E_LV_2 <= orb)
        {
            return CommonConst.T_E_SKILL_2;
        }
        else if (CommonConst.T_E_LV_1 <= wepon && CommonConst.T_E_LV_1 <= armor &&
            CommonConst.T_E_LV_1 <= nece && CommonConst.T_E_LV_1 <= ring &&
            CommonConst.T_E_LV_1 <= orb)
        {
            return CommonConst.T_E_SKILL_1;
        }
        return 0;
    }
    /// <summary>
    /// 훈련에 해당하는 스킬 키 리스트 반환
    /// </summary>
    /// <param name="charData">캐릭터 데이터</param>
    public static List<int> GetTrainingEquipSkillKey(CharacterData charData)
    {
       

        // Uses the same top-down tier test as GetTrainingEquipToolTip; the list holds at most one
        // skill key and is empty when no tier is met.
        List<int> skillKey = new List<int>();

        if (CommonConst.T_E_LV_3 == charData.weapon_item_id && CommonConst.T_E_LV_3 == charData.armor_item_id &&
            CommonConst.T_E_LV_3 == charData.necklace_item_id && CommonConst.T_E_LV_3 == charData.ring_item_id &&
            CommonConst.T_E_LV_3 == charData.orb_item_id)
        {
            // The key comes from EquipTrainingDataManager for this character and the reached
            // tier's skill constant.
            skillKey.Add(EquipTrainingDataManager.Instance.GetSkillKey(charData.character, CommonConst.T_E_SKILL_3));
        }
        else if (CommonConst.T_E_LV_2 <= charData.weapon_item_id && CommonConst.T_E_LV_2 <= charData.armor_item_id &&
            CommonConst.T_E_LV_2 <= charData.necklace_item_id && CommonConst.T_E_LV_2 <= charData.ring_item_id &&
            CommonConst.T_E_LV_2 <= charData.orb_item_id)
        {
            skillKey.Add(EquipTrainingDataManager.Instance.GetSkillKey(charData.character, CommonConst.T_E_SKILL_2));
        }
        else if (CommonConst.T_E_LV_1 <= charData.weapon_item_id && CommonConst.T_E_LV_1 <= charData.armor_item_id &&
            CommonConst.T_E_LV_1 <= charData.necklace_item_id && CommonConst.T_E_LV_1 <= charData.ring_item_id &&
            CommonConst.T_E_LV_1 <= charData.orb_item_id)
        {
            skillKey.Add(EquipTrainingDataManager.Instance.GetSkillKey(charData.character, CommonConst.T_E_SKILL_1));
        }
        return skillKey;
    }
    /// <summary>
    /// 슬롯 타입과 캐릭터 정보에 따라 강화 레벨 반환
    /// </summary>
    /// <param name="charData">캐릭터 데이터</param>
    /// <param name="slot">슬롯 타입</param>
    /// <returns></returns>
    public static int GetTrainingEquipEnchantLv(CharacterData charData, E_SUB_CATE slot)
    {
        // Each slot has four variants (orient, destruction, dimensional, nature) that map to the
        // same field; a slot outside these gives 0.
        int enchantLv = 0;
        switch (slot)
        {
            case E_SUB_CATE.eSC_ORIENT_WEAPON:
            case E_SUB_CATE.eSC_DESTRUCTION_WEAPON:
            case E_SUB_CATE.eSC_DIMENTIONAL_WEAPON:
            case E_SUB_CATE.eSC_NATURE_WEAPON:
                enchantLv = charData.weapon_item_id;
                break;
            case E_SUB_CATE.eSC_ORIENT_ARMOR:
            case E_SUB_CATE.eSC_DESTRUCTION_ARMOR:
            case E_SUB_CATE.eSC_DIMENTIONAL_ARMOR:
            case E_SUB_CATE.eSC_NATURE_ARMOR:
                enchantLv = charData.armor_item_id;
                break;
            case E_SUB_CATE.eSC_ORIENT_NECKLACE:
            case E_SUB_CATE.eSC_DESTRUCTION_NECKLACE:
            case E_SUB_CATE.eSC_DIMENTIONAL_NECKLACE:
            case E_SUB_CATE.eSC_NATURE_NECKLACE:
                enchantLv = charData.necklace_item_id;
                break;
            case E_SUB_CATE.eSC_ORIENT_RING:
            case E_SUB_CATE.eSC_DESTRUCTION_RING:
            case E_SUB_CATE.eSC_DIMENTIONAL_RING:
            case E_SUB_CATE.eSC_NATURE_RING:
                enchantLv = charData.ring_item_id;
                break;
            case E_SUB_CATE.eSC_ORIENT_ORB:
            case E_SUB_CATE.eSC_DESTRUCTION_ORB:
            case E_SUB_CATE.eSC_DIMENTIONAL_ORB:
            case E_SUB_CATE.eSC_NATURE_ORB:
                enchantLv = charData.orb_item_id;
                break;
        }

        return enchantLv;
    }
    /// <summary>
    /// 장비 강화 레벨에 따라 해당 이미지 경로 반환
    /// </summary>
    /// <param name="characterID">캐릭터 ID</param>
    /// <param name="slot">슬롯 번호</param>
    /// <param name="Dan">강화 레벨</param>
    /// <returns></returns>
    public static string GetTraingingEquipImg(int characterID, int slot, int Dan)
    {
        string path = string.Empty;
        // Levels of 5 or more add a letter suffix: 5–9 give "b", 15 gives "d", and 10–14 or above
        // 15 give "c".
        if (Dan >= 5)
        {
            // Slot is shifted to 1-based and joined with no separator: character 1203, slot 0,
            // level 12 gives "ui/equipIcons/mooshin_12031c.png".
            path = string.Format("ui/equipIcons/mooshin_{0}{1}{2}.png",characterID, slot+1, (Dan < 10 ? "b" : (Dan == 15 ? "d" : "c")));
        }
        else
        {
            // Below level 5 the path has no suffix, for example "ui/equipIcons/mooshin_12031.png".
            path = string.Format("ui/equipIcons/mooshin_{0}{1}.png", characterID, slot+1);
        }
        return path;
    }
    /// <summary>
    /// 슬롯 타입에 따라 슬롯 인덱스 반환
    /// </summary>
    /// <param name="slot">슬롯 타입</param>
    /// <returns></returns>
    public static int GetTrainingEquipSlotIndex(E_SUB_CATE slot)
    {
        // Weapon 0, armor 1, necklace 2, ring 3, orb 4; a slot not listed also gives 0, the same
        // as weapon.
        int slotNum = 0;
        switch (slot)
        {
            case E_SUB_CATE.eSC_ORIENT_WEAPON:
            case E_SUB_CATE.eSC_DESTRUCTION_WEAPON:
            case E_SUB_CATE.eSC_DIMENTIONAL_WEAPON:
            case E_SUB_CATE.eSC_NATURE_WEAPON:
                slotNum = 0;
                break;
            case E_SUB_CATE.eSC_ORIENT_ARMOR:
            case E_SUB_CATE.eSC_DESTRUCTION_ARMOR:
            case E_SUB_CATE.eSC_DIMENTIONAL_ARMOR:
            case E_SUB_CATE.eSC_NATURE_ARMOR:
                slotNum = 1;
                break;
            case E_SUB_CATE.eSC_ORIENT_NECKLACE:
            case E_SUB_CATE.eSC_DESTRUCTION_NECKLACE:
            case E_SUB_CATE.eSC_DIMENTIONAL_NECKLACE:
            case E_SUB_CATE.eSC_NATURE_NECKLACE:
                slotNum = 2;
                break;
            case E_SUB_CATE.eSC_ORIENT_RING:
            case E_SUB_CATE.eSC_DESTRUCTION_RING:
            case E_SUB_CATE.eSC_DIMENTIONAL_RING:
            case E_SUB_CATE.eSC_NATURE_RING:
                slotNum = 3;
                break;
            case E_SUB_CATE.eSC_ORIENT_ORB:
            case E_SUB_CATE.eSC_DESTRUCTION_ORB:
            case E_SUB_CATE.eSC_DIMENTIONAL_ORB:
            case E_SUB_CATE.eSC_NATURE_ORB:
                slotNum = 4;
                break;
        }
        return slotNum;
    }
    #endregion

    /// <summary>
    /// default idle/walk/wait 인지 검사
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool IsContainIgnoreAnim(string name)
    {
        // Matching is a case-sensitive substring test, so "walk_fast" matches but "Idle" does not;
        // a null name throws NullReferenceException.
        string[] ignoreAnimNames = { "idle", "walk", "wait" };

        for (int i = 0; i < ignoreAnimNames.Length; ++i)
        {
            if (name.Contains(ignoreAnimNames[i]))
            {
                return true;
            }
        }
        return false;
    }
}
