/*
 * Counts total and cleared dungeons per world from the enabled stage limits in CommonConst and the
 * progress in FriendManager.instance.myData, and works out each world-map stage button's state
 * from the furthest stage reached. Around these sit helpers that add [c] markers to NGUI color
 * tags, map PvP league grades to character counts, effect prefabs and the grade sent to the
 * server, and turn reward types into names, counts, icons and sub-data. ParserStageAnimation and
 * ParserStageAniPartData share one LitJson reader: the inner method consumes each part's list up
 * to its array end, and then the outer loop stores that list. The remaining methods check lock and
 * deck use of characters and pets, pick material sprites, compute equipment exp spans and size
 * colliders, reading shared singletons and holding no state of their own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public partial class CommonUtil
{
    /// <summary>
    /// Counts heaven dungeons up to the enabled limit as six per earlier region plus the stage
    /// number inside the limit's region. If the limit stage is stage 4 of the third local region,
    /// the count is (3 - 1) * 6 + 4 = 16.
    /// </summary>
    public static int GetHeavenDungeonCount()
    {
        return (GetRegionLocalNum(GetRegion(CommonConst.EnabledHeavenStageIndex)) - 1) * 6 + GetStageNum(CommonConst.EnabledHeavenStageIndex);
    }

    /// <summary>
    /// Same formula as the heaven count, applied to the enabled orient limit: full regions before
    /// it at six stages each, plus its stage number.
    /// </summary>
    public static int GetOrientDungeonCount()
    {
        return (GetRegionLocalNum(GetRegion(CommonConst.EnabledOrientStageIndex)) - 1) * 6 + GetStageNum(CommonConst.EnabledOrientStageIndex);
    }
    /// <summary>
    /// Borderline counts as a single dungeon, present as soon as any borderline stage index above
    /// zero is enabled.
    /// </summary>
    public static int GetBorderlineDungeonCount()
    {
        return (0 < CommonConst.EnabledBorderlineStageIndex) ? 1 : 0;
    }

    /// <summary>
    /// Mineral and despair are counted as whole regions, the local number of the hard region times
    /// six. The other worlds add their partial counts up to their enabled limits, so the total
    /// grows only when CommonConst limits change.
    /// </summary>
    public static int GetTotalDungeonCount()
    {
        return GetRegionLocalNum(StageRegion.Hard_Mineral) * 6
            + GetRegionLocalNum(StageRegion.Hard_Despair) * 6
            + GetHeavenDungeonCount()
            + GetOrientDungeonCount()
            + GetBorderlineDungeonCount()
            + GetChaosDungeonCount();
    }

    /// <summary>
    /// Sums the stages cleared in each world, each as six per region before the last reached region
    /// plus a stage number. Each world is added only when its own gate passes, so a player who has
    /// never started frontier adds nothing for it.
    /// </summary>
    public static int GetClearedDungeonCount()
    {
        int result = 0;

        if (FriendManager.instance.myData.level1_stage != 0)
        {
            // For frontier, both the region and the stage number come from the last stage index.
            // The later worlds take the stage number from the stage stored in myData instead.
            int lastStageIndex_first = GetLastStageIndex(GameMode.Frontier);
            int last_localNum_first = GetRegionLocalNum(GetRegion(lastStageIndex_first)) - 1;

            // Example: a last frontier stage that is stage 5 of local region 2 adds (2 - 1) * 6 +
            // 5 = 11.
            result += (last_localNum_first * 6) + GetStageNum(lastStageIndex_first);
        }

        if (IsClearSecondWorld())
        {
            int lastStageIndex_second = GetLastStageIndex(GameMode.DespairWorld);
            int last_localNum_second = GetRegionLocalNum(GetRegion(lastStageIndex_second)) - 1;

            result += (last_localNum_second * 6) + GetStageNum(FriendManager.instance.myData.despair_stage);
        }

        if (IsClearThridWorld())
        {
            int laststageIndex_third = GetLastStageIndex(GameMode.Heaven);
            int last_localNum_third = GetRegionLocalNum(GetRegion(laststageIndex_third)) - 1;

            result += (last_localNum_third * 6) + GetStageNum(FriendManager.instance.myData.heaven_stage);
        }

        if (IsClearOrientWorld())
        {
            int laststageIndex_Orient = GetLastStageIndex(GameMode.Orient);
            int last_localNum_Orient = GetRegionLocalNum(GetRegion(laststageIndex_Orient)) - 1;

            result += (last_localNum_Orient * 6) + GetStageNum(FriendManager.instance.myData.orient_stage);
        }

        if (IsClearChaosWorld())
        {
            int laststageIndex_chaos = GetLastStageIndex(GameMode.Chaos);
            int last_localNum_chaos = GetRegionLocalNum(GetRegion(laststageIndex_chaos)) - 1;

            // Chaos regions before the last one add three each here, while GetChaosDungeonCount
            // weights them by six.
            result += (last_localNum_chaos * 3) + GetStageNum(FriendManager.instance.myData.chaos_stage);
        }

        if (IsClearBorderlineWorld())
        {
            // Borderline adds at most one, and only once a borderline stage above zero is
            // recorded.
            if (0 < FriendManager.instance.myData.borderline_stage)
                result += (0 < FriendManager.instance.myData.borderline_stage) ? 1 : 0;
        }

        return result;
    }

    /// <summary>The states GetStageBtnState answers, as the world map names them.</summary>
    public static class StageBtnState
    {
        public const RegionStageBtn.STATE Lock = RegionStageBtn.STATE.Lock;
        public const RegionStageBtn.STATE Unlock = RegionStageBtn.STATE.Unlock;
        public const RegionStageBtn.STATE Open = RegionStageBtn.STATE.Open;
        public const RegionStageBtn.STATE Fighting = RegionStageBtn.STATE.Fighting;
    }

    /// <summary>
    /// Decides how a world-map stage button looks from the last stage reached in that stage's
    /// region's mode. The check order is: no progress at all, then stages beyond the enabled
    /// limits, then whether that last stage finishes its region. Region comparisons with &lt; and
    /// &lt;= rely on the StageRegion enum being declared in play order.
    /// </summary>
    public static RegionStageBtn.STATE GetStageBtnState(int stageIndex)
    {
        // Every branch that returns Open can return Fighting instead, whenever FriendManager
        // reports a dungeon clear time for this stage.
        bool isFightTime = FriendManager.instance.IsDungeonClearTime(stageIndex);
        StageRegion _Region = CommonUtil.GetRegion(stageIndex);
        int last_stageIndex = CommonUtil.GetLastStageIndex(_Region);
        StageRegion last_Region = CommonUtil.GetRegion(last_stageIndex);
        bool last_stageCleared = CommonUtil.IsClearedStage(last_stageIndex);
        // The last decimal digit of a stage index is its number inside the region: stage index 23
        // gives 3.
        int stageNum = stageIndex % 10;
        bool bUnopen = IsUnopenStageIndex(stageIndex);

        // With no progress recorded, only the first Easy_Frontier stage can be entered. Every
        // other button is locked.
        if (last_stageIndex == 0)
        {
            if (stageIndex == GetFirstStageInRegion(StageRegion.Easy_Frontier))
                return RegionStageBtn.STATE.Unlock;
            else
                return RegionStageBtn.STATE.Lock;
        }
        else if (bUnopen)
        {
            // Stages past the CommonConst limit of their mode stay locked whatever the progress.
            return RegionStageBtn.STATE.Lock;
        }
        else
        {
            // The last stage reached is the final one of its region. That region and all earlier
            // ones are open, and only the first stage of the next region unlocks. The cleared flag
            // of the last stage is not consulted on this path.
            if (last_stageIndex % 10 == CommonUtil.GetNumOfStagePerStageRegion(last_Region))
            {
                if (_Region <= last_Region)
                    return isFightTime ? RegionStageBtn.STATE.Fighting : RegionStageBtn.STATE.Open;
                else if (_Region == CommonUtil.GetNextRegion(last_Region))
                {
                    if (stageNum == 1)
                        return RegionStageBtn.STATE.Unlock;
                    else
                        return RegionStageBtn.STATE.Lock;
                }
                else
                    return RegionStageBtn.STATE.Lock;
            }
            else
            {
                // The last stage reached is in the middle of its region. Example with last stage
                // ...23: if it is uncleared, ...22 is Open, ...23 Unlock and ...24 Lock; once
                // ...23 is cleared, it is Open and ...24 becomes Unlock.
                if (_Region < last_Region)
                    return isFightTime ? RegionStageBtn.STATE.Fighting : RegionStageBtn.STATE.Open;

                if (_Region == last_Region)
                {
                    var last_stageNum = last_stageIndex % 10;
                    if (stageNum == last_stageNum && last_stageCleared == false)
                        return RegionStageBtn.STATE.Unlock;
                    else if (stageNum <= last_stageNum)
                        return isFightTime ? RegionStageBtn.STATE.Fighting : RegionStageBtn.STATE.Open;
                    else if (stageNum == last_stageNum + 1 && last_stageCleared == true)
                        return RegionStageBtn.STATE.Unlock;
                    else
                        return RegionStageBtn.STATE.Lock;
                }
                else
                    return RegionStageBtn.STATE.Lock;
            }
        }
    }

    /// <summary>
    /// Tells whether a stage lies beyond the enabled limit of its game mode. Modes not listed here,
    /// frontier among them, are never treated as unopened.
    /// </summary>
    public static bool IsUnopenStageIndex(int stageIndex = -1)
    {
        // The default of -1 means the current stage from SharedData.stageIndex is checked.
        if (stageIndex == -1)
            stageIndex = SharedData.stageIndex;

        if (SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
            return stageIndex > CommonConst.EnabledDespairStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Heaven)
            return stageIndex > CommonConst.EnabledHeavenStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Crack)
            return stageIndex > CommonConst.EnabledCrackStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Orient)
            return stageIndex > CommonConst.EnabledOrientStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.EventDungeon)
            return stageIndex > CommonConst.EnabledEventStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Borderline)
            return stageIndex > CommonConst.EnabledBorderlineStageIndex;
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Chaos)
            return stageIndex > CommonConst.EnabledChaosStageIndex;
        return false;
    }

    /// <summary>
    /// Puts "[c]" in front of each valid [RRGGBB] or [RRGGBBAA] color tag and "[/c]" after each
    /// "[-]" closing tag. Text between tags is copied in slices from cacheStartIndex. Example:
    /// "ab[ff0000]x[-]" becomes "ab[c][ff0000]x[-][/c]". Empty text gives an empty string.
    /// </summary>
    public static string ApplyEncodeIgnoreColor(string text)
    {
        StringBuilder result = new StringBuilder();
        // Once set, by a "[c]" already in the text, no further tags on that line are rewritten. A
        // line break clears it again.
        bool ignoreColorStart = false;

        // cacheStartIndex marks the first character not yet copied to result. Each rewrite copies
        // up to its own position and moves this mark past the tag.
        int cacheStartIndex = 0;
        int cacheEndIndex = text.Length;

        for (int i = 0, imax = text.Length; i < imax; ++i)
        {
            if (text[i] == '\n' || text[i] == '\r')
            {
                ignoreColorStart = false;
                continue;
            }

            if (ignoreColorStart == false)
            {
                if (text[i] == '[')
                {
                    // A ']' two characters after '[' marks a three-character tag, of which only
                    // "[c]" and "[-]" are handled.
                    if (i + 2 < cacheEndIndex && ']' == text[i + 2])
                    {
                        var _replaceStr = text.Substring(i, 3);
                        if (_replaceStr.Equals("[c]"))
                        {
                            ignoreColorStart = true;
                            continue;
                        }
                        else if (_replaceStr.Equals("[-]"))
                        {
                            if (i + 6 < cacheEndIndex && "[/c]" == text.Substring(i + 2, 4))
                            {
                                i += 6;
                                ignoreColorStart = true;
                                continue;
                            }
                            else
                            {
                                // Copies everything up to and including "[-]", then adds "[/c]".
                                i += 3;
                                result.Append(text.Substring(cacheStartIndex, i - cacheStartIndex));
                                result.Append("[/c]");
                                cacheStartIndex = i;
                                // Stepping back one compensates for the loop's ++i, so scanning
                                // resumes at the first character after "[-]".
                                --i;
                                continue;
                            }
                        }
                    }
                    else if (i + 7 < cacheEndIndex && ']' == text[i + 7])
                    {
                        Color c = NGUIText.ParseColor24(text, i + 1);
                        if (NGUIText.EncodeColor24(c) == (text.Substring(i + 1, 6).ToUpper()))
                        {
                            result.Append(text.Substring(cacheStartIndex, i - cacheStartIndex));
                            cacheStartIndex = i;
                            // Moves i past the eight-character tag, so the slice appended after
                            // "[c]" is the tag itself, copied unchanged.
                            i = i + 8;
                            result.Append("[c]");
                            result.Append(text.Substring(cacheStartIndex, i - cacheStartIndex));
                            cacheStartIndex = i;
                            --i;
                            continue;
                        }
                    }
                    else if (i + 9 < cacheEndIndex && ']' == text[i + 9])
                    {
                        Color c = NGUIText.ParseColor32(text, i + 1);
                        if (NGUIText.EncodeColor32(c) == (text.Substring(i + 1, 8).ToUpper()))
                        {
                            result.Append(text.Substring(cacheStartIndex, i - cacheStartIndex));
                            cacheStartIndex = i;
                            i = i + 10;
                            result.Append("[c]");
                            result.Append(text.Substring(cacheStartIndex, i - cacheStartIndex));
                            cacheStartIndex = i;
                            --i;
                            continue;
                        }
                    }
                }
            }
        }
        // Copies whatever follows the last rewrite, or the whole text if no tag was found.
        result.Append(text.Substring(cacheStartIndex, cacheEndIndex - cacheStartIndex));

        return result.ToString();
    }

    /// <summary>The player's own league.</summary>
    public static int ConvertLeagueGradeToUsedCharNum()
    {
        return ConvertLeagueGradeToUsedCharNum(false);
    }

    /// <summary>
    /// Bands the league grade of the player or the enemy: 0 to 4 gives 3, 5 to 10 gives 6, 11 to 18
    /// gives 9, and anything else gives -1. Example: grade 7 gives 6.
    /// </summary>
    public static int ConvertLeagueGradeToUsedCharNum(bool a_isEnenmy)
    {
        int league_grade = a_isEnenmy ? FriendManager.instance.enemyData.pvp_league_grade : FriendManager.instance.myData.pvp_league_grade;
        if (0 <= league_grade && 5 > league_grade)
        {
            return 3;
        }
        else if (5 <= league_grade && 11 > league_grade)
        {
            return 6;
        }
        else if (11 <= league_grade && 18 >= league_grade)
        {
            return 9;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Undoes SyncPvPLeagueGradeClient before sending: from grade 16 up, ranks 2 to 50 subtract one
    /// and rank 1 subtracts two. Example: a client grade of 18 at rank 1 is sent as 16, and 17 at
    /// rank 10 as 16.
    /// </summary>
    public static int SyncPvPLeagueGradeToServer()
    {
        if (FriendManager.instance.myData.pvp_league_grade >= 16)
        {
            if (SharedData.myPvpRank >= 2 &&
                SharedData.myPvpRank <= 50)
            {
                return FriendManager.instance.myData.pvp_league_grade - 1;
            }
            else if (SharedData.myPvpRank == 1)
            {
                return FriendManager.instance.myData.pvp_league_grade - 2;
            }
        }
        return FriendManager.instance.myData.pvp_league_grade;
    }

    /// <summary>
    /// Raises a grade of 16 or more by the player's rank: ranks 2 to 50 become 17, rank 1 becomes
    /// 18, and other ranks keep their value. A stored 16 at rank 1 thus shows as 18 and is sent
    /// back as 16.
    /// </summary>
    public static void SyncPvPLeagueGradeClient(int a_rank, ref int a_pvpLeagueGrade)
    {
        if (a_pvpLeagueGrade >= 16)
        {
            if (a_rank >= 2 &&
                a_rank <= 50)
            {
                a_pvpLeagueGrade = 17;
            }
            else if (a_rank == 1)
            {
                a_pvpLeagueGrade = 18;
            }
        }
    }

    /// <summary>
    /// Builds the grade-up emblem prefab path: grade 0 is lv1, 1 to 13 lv2, 14 to 17 lv3, 18 and up
    /// lv4. Example: grade 15, small, gives "..._pvp_grade_up_lv3_small_emblem.prefab". A negative
    /// grade leaves the level part empty.
    /// </summary>
    public static string PvPGradeEffectName(E_PVPGRADE a_curGrade, bool a_isSmall = false)
    {
        string path = "effect_new/1 Project/Prefab09/ui_effect/event_effect/ui_effect_event_pvp_grade_up_{0}{1}_emblem.prefab";
        string gradeName = string.Empty;
        string smallName = string.Empty;
        string fileName = string.Empty;

        if (a_isSmall)
            smallName = "_small";

        if (a_curGrade == 0)
        {
            gradeName = "lv1";
        }
        else if ((0 < (int)a_curGrade) &&
                (14 > (int)a_curGrade))
        {
            gradeName = "lv2";
        }
        else if ((14 <= (int)a_curGrade) &&
                (18 > (int)a_curGrade))
        {
            gradeName = "lv3";
        }
        else if (18 <= (int)a_curGrade)
        {
            gradeName = "lv4";
        }

        fileName = string.Format(path, gradeName, smallName);

        return fileName;
    }

    /// <summary>
    /// Reads the held amount straight from myData. KEY maps to myData.life, and id matters only for
    /// enchant materials. Any other type returns 0.
    /// </summary>
    public static int GetHaveCountWithRewardType(REWARD_TYPE type, int id)
    {
        int cnt = 0;
        if (type == REWARD_TYPE.COIN)
        {
            cnt = FriendManager.instance.myData.coin;
        }
        else if (type == REWARD_TYPE.CASH)
        {
            cnt = FriendManager.instance.myData.cash;
        }
        else if (type == REWARD_TYPE.KEY)
        {
            cnt = FriendManager.instance.myData.life;
        }
        else if (type == REWARD_TYPE.FRIENDPOINT)
        {
            cnt = FriendManager.instance.myData.friendship;
        }
        else if (type == REWARD_TYPE.ENCHANT_MATERIAL)
        {
            cnt = FriendManager.instance.myData.GetMaterialQty(id);
        }

        return cnt;
    }

    /// <summary>
    /// Both overloads prefix the file under text/levelAnimaton/, and the parser appends ".txt".
    /// Index 12 loads "text/levelAnimaton/12.txt".
    /// </summary>
    public static bool LoadStageAnimation(int index, ref Dictionary<int, List<LevelAnimationData>> a_data)
    {
        string fileName = "text/levelAnimaton/" + index;
        return ParserStageAnimation(fileName, ref a_data);
    }

    public static bool LoadStageAnimation(string a_filename, ref Dictionary<int, List<LevelAnimationData>> a_data)
    {
        string fileName = "text/levelAnimaton/" + a_filename;
        return ParserStageAnimation(fileName, ref a_data);
    }

    /// <summary>
    /// Fills a_data with one list of animation entries per part number. The dictionary is cleared
    /// first, so a missing asset leaves it empty and returns false.
    /// </summary>
    static bool ParserStageAnimation(string a_fileName, ref Dictionary<int, List<LevelAnimationData>> a_data)
    {
        var jsonTextData = AssetBundleLoader.Load<TextAsset>(a_fileName + ".txt");
        a_data.Clear();
        if (null == jsonTextData)
        {
            return false;
        }

        List<LevelAnimationData> dataList = null;
        int key = 0;
        {
            JsonReader reader = new JsonReader(jsonTextData.text);
            while (reader.Read())
            {
                switch (reader.Token)
                {
                    case JsonToken.ObjectStart:
                        break;
                    case JsonToken.ObjectEnd:
                        // Each ObjectEnd seen at this level closes a part and stores the last key
                        // and list read. Dictionary.Add throws on a repeated key, so part numbers
                        // in a file must be unique.
                        a_data.Add(key, dataList);
                        break;
                    case JsonToken.PropertyName:
                        switch (reader.Value.ToString())
                        {
                            case "part":
                                key = JsonUtil.GetValueInt(reader);
                                break;
                            case "list":
                                // The nested call advances the shared reader through the whole
                                // list array, so the entries' inner ObjectEnd tokens never reach
                                // this loop.
                                dataList = ParserStageAniPartData(reader);
                                break;
                        }
                        break;
                }
            }
        }

        Debug.Log("LoadStageAnimation");

        return true;
    }


    /// <summary>
    /// Finds a clip by name on the Animation, or on its AnimationLinker. A clip found only on the
    /// linker is added to the Animation under that name, so later calls succeed at the first check.
    /// When aiCtrl has signal data for that name, its signals are attached to the clip. A null anim
    /// gives false.
    /// </summary>
    public static bool HasClip(ref Animation anim, string name, AnimationController aiCtrl = null)
    {
        if (null != anim)
        {
            if (null != anim[name])
            {
                return true;
            }

            var linker = anim.gameObject.GetComponent<AnimationLinker>();
            if (null != linker && linker.IsContain(name))
            {
                var clip = linker.GetClip(name);
                if (null != clip)
                {
                    anim.AddClip(clip, name);
                    if (null != aiCtrl)
                    {
                        var signalData = aiCtrl.SignalDataList.Find(data => data.aniName == name);
                        if (null != signalData)
                        {
                            AnimationSignalUtil.instance.AddSignals(clip, signalData);
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Collects one LevelAnimationData per object until the list's ArrayEnd. Each property is
    /// handed to data.Parse with the reader, which reads that property's value. If the stream ends
    /// before an ArrayEnd, null is returned.
    /// </summary>
    static List<LevelAnimationData> ParserStageAniPartData(JsonReader reader)
    {
        LevelAnimationData data = null;
        List<LevelAnimationData> dataList = new List<LevelAnimationData>();
        while (reader.Read())
        {
            switch (reader.Token)
            {
                case JsonToken.ArrayEnd:
                    return dataList;
                case JsonToken.ObjectStart:
                    data = new LevelAnimationData();
                    break;
                case JsonToken.ObjectEnd:
                    dataList.Add(data);
                    break;
                case JsonToken.PropertyName:
                    data.Parse(data, reader);
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// True while a level fade or a stage animation is running.
    /// </summary>
    public static bool IsTimeGoesOn()
    {
        return LevelUIManager.IsFading() || StageAnimationUI.IsPlaying();
    }

    /// <summary>
    /// None and any unlisted value compare as false. Example: GreaterOrEqual with 5 and 5 is true.
    /// </summary>
    public static bool Compare(COMPARE_FUNC func, int lhs, int rhs)
    {
        switch (func)
        {
            case COMPARE_FUNC.None: return false;
            case COMPARE_FUNC.Equal: return (lhs == rhs);
            case COMPARE_FUNC.Greater: return (lhs > rhs);
            case COMPARE_FUNC.GreaterOrEqual: return (lhs >= rhs);
            case COMPARE_FUNC.Less: return (lhs < rhs);
            case COMPARE_FUNC.LessOrEqaul: return (lhs <= rhs);
            default: return false;
        }
    }

    /// <summary>
    /// Matches case-insensitively against exactly five strings, including "less_or_eqaul" as
    /// written. Anything else gives None, which Compare always answers false.
    /// </summary>
    public static COMPARE_FUNC GetCompareEnumByString(string func)
    {
        var _func = func.ToLower();
        if (string.Compare("equal", _func) == 0)
            return COMPARE_FUNC.Equal;
        else if (string.Compare("less", _func) == 0)
            return COMPARE_FUNC.Less;
        else if (string.Compare("greater", _func) == 0)
            return COMPARE_FUNC.Greater;
        else if (string.Compare("greater_or_equal", _func) == 0)
            return COMPARE_FUNC.GreaterOrEqual;
        else if (string.Compare("less_or_eqaul", _func) == 0)
            return COMPARE_FUNC.LessOrEqaul;
        else
            return COMPARE_FUNC.None;
    }

    /// <summary>
    /// Parses subData only when it is non-empty and the type has a sub-data class. Types without
    /// one return null whatever subData holds.
    /// </summary>
    public static IRewardSubData GetRewardSubDataWithType(int type, string subData)
    {
        IRewardSubData result = null;

        result = GetRewardSubDataWithType(type);
        if (!string.IsNullOrEmpty(subData))
        {
            if (result != null)
            {
                result.Parse(subData);
            }
        }

        return result;
    }

    public static IRewardSubData GetRewardSubDataWithType(int type)
    {
        IRewardSubData result = null;
        // Both costume reward types share RewardSubDataCostume. Every other type gives null.
        switch ((REWARD_TYPE)type)
        {
            case REWARD_TYPE.SOUL_STONE:
                result = new RewardSubDataSoulStone();
                break;
            case REWARD_TYPE.CHARACTER_COSTUME:
                result = new RewardSubDataCostume();
                break;
            case REWARD_TYPE.TIME_LIMIT_COSTUME:
                result = new RewardSubDataCostume();
                break;
            case REWARD_TYPE.EQUIPMENT:
                result = new RewardSubDataEquipment();
                break;
        }
        return result;
    }



    // 리스트 분할 기능
    public static List<T>[] DivideList<T>(int count, List<T> sourceList)
    {
        // Returns null when there are fewer items than parts, so no part is ever empty. A count of
        // zero reaches the division and throws DivideByZeroException.
        if (sourceList.Count < count)
        {
            return null;
        }

        List<T>[] result = new List<T>[count];
        int devide = sourceList.Count / count;
        // The first count - 1 parts get Count / count items each, and the last takes the rest.
        // Example: 10 items in 3 parts gives sizes 3, 3 and 4.
        int lastDevide = sourceList.Count - devide * (count - 1);
        for (int i = 0; i < result.Length; ++i)
        {
            result[i] = new List<T>(sourceList.GetRange(devide * i, (i < result.Length - 1) ? devide : lastDevide));
        }

        return result;
    }

    // 리스트 형변환
    public static List<object> GetObjectList<T>(List<T> sourceList)
    {
        // Always returns a list: a null source logs an error and yields an empty one. Value types
        // are boxed as they are added.
        List<object> result = new List<object>();
        if (null != sourceList)
        {
            for (int i = 0; i < sourceList.Count; ++i)
            {
                result.Add(sourceList[i]);
            }
        }
        else
        {
            Debug.LogError("souceList has null.");
        }
        return result;
    }

    /// <summary>
    /// The flag checks run in order, so a user with both flags gets 3 rather than 1. Users with
    /// neither get 0.
    /// </summary>
    public static int GetFriendShipSendType(ref UserData user)
    {
        if (user.isKakaoFriend)
        {
            return 3;
        }
        if (user.buddystate == FRIEND_STATE.ISFRIEND)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// True when the character itself, any equipped soul stone in the CommonConst slots, or any
    /// equipped item is locked. It stops at the first lock found. Empty soul stone slots and a null
    /// equipment list are skipped.
    /// </summary>
    public static bool CheckLockStateAll(CharacterData data)
    {
        if (data.locked)
        {
            return true;
        }

        for (int i = 0; i < CommonConst.SoulStoneSlotCount; ++i)
        {
            var item = data.GetEpuipedSoulStoneItem(i);
            if (null != item)
            {
                if (item.isLock)
                {
                    return true;
                }
            }
        }

        var datas = data.GetAllEquipedData();
        if (null != datas)
        {
            for (int index = 0; index < datas.Count; ++index)
            {
                if (datas[index].locked == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same checks as CheckUsingCharacter plus IsUsingCharacter, for the storage screen. A null
    /// character is never in use.
    /// </summary>
    public static bool CheckUsingCharacterInStorage(CharacterData data)
    {
        if (null != data)
        {
            if (IsUsingCharacter(data) || IsUsingDeckCharacter(data) || IsUsingArenaCharacter(data) || SharedData.IsInTeamPvP(data.csn) || SharedData.IsInBattleFieldDeck(data.csn) || GuildBattle.GuildBattleData.instance.IsUsingCharacter(data) || 
                SharedData.IsContainsBossRaidDeckCSN(data.csn))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the deck, arena, team PvP, battle field, guild battle and boss raid deck. A null
    /// character returns false.
    /// </summary>
    public static bool CheckUsingCharacter(CharacterData data)
    {
        if (null != data)
        {
            if (IsUsingDeckCharacter(data) || IsUsingArenaCharacter(data) || SharedData.IsInTeamPvP(data.csn) || SharedData.IsInBattleFieldDeck(data.csn) || GuildBattle.GuildBattleData.instance.IsUsingCharacter(data) ||
                SharedData.IsContainsBossRaidDeckCSN(data.csn))
            {
                return true;
            }
        }

        return false;
    }

    public static bool CheckUsingPet(PetData data)
    {
        if (null != data)
        {
            // A PvP storage index above -1 means the pet sits in a PvP storage slot. Null pets
            // return false.
            if (FriendManager.instance.IsUsingDeckPet(data.csn) || SharedData.GetMyPetPvPStorageIndex(data.csn) > -1 || FriendManager.instance.IsArenaDefenceDeckPet(data.csn) || GuildBattle.GuildBattleData.instance.IsUsingPet(data)
                || FriendManager.instance.IsBattleFieldDeckPet(data.csn) || SharedData.IsContainsBossRaidDeckPetCSN(data.csn))
            {
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Only adventurer, guardian and immortal classes can be aroused.
    /// </summary>
    public static bool IsAvailableArousal(CHARACTER_CLASS charClass)
    {
        switch (charClass)
        {
            case CHARACTER_CLASS.ADVENTURER:
            case CHARACTER_CLASS.GUARDIAN:
            case CHARACTER_CLASS.IMMORTAL:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sizes a 2D collider to the widget bounds under a_transform, at least 16 units each way. The
    /// center is half the unclamped size with y negated, which places it right and down from the
    /// transform. Example: bounds of 10 by 40 give size 16 by 40 and center (5, -20).
    /// </summary>
    public static void RecomputeCollider(ref BoxCollider2D a_collider, Transform a_transform)
    {
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(a_transform);
        Vector2 size = new Vector2(bound.size.x < 16f ? 16f : bound.size.x, bound.size.y < 16f ? 16f : bound.size.y);
        a_collider.size = size;
        a_collider.center = new Vector2(bound.size.x / 2, bound.size.y / 2 * -1);
    }

    /// <summary>
    /// Maps a material main type to its sprite in the common atlas. Unmapped types return an empty
    /// string.
    /// </summary>
    public static string GetSpriteName(EnchantMaterialMainType matMainType)
    {
        if (matMainType == EnchantMaterialMainType.eMMT_GOLD)
        {
            return "ico_send_gold";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_ENCHANT_DUST)
        {
            return "ico_material7";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_ENCHANT_ESSENCE)
        {
            return "ico_legendmaterial";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_CHARACTER_IMMORTAL_ESSENCE)
        {
            return "ico_essence";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_SOUL_STONE_PIECE)
        {
            return "ico_soulsplinter";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_CRACK_STONE)
        {
            return "ico_crackstone";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_ENCHANT_ORIENTAL)
        {
            return "ico_Dongbangpae";
        }
        else if (matMainType == EnchantMaterialMainType.eMMT_ENCHANT_DIMENTION)
        {
            return "ico_EEEC_material";
        }

        return string.Empty;
    }

    /// <summary>
    /// Sub types are finer than main types: dark and holy immortal essence get separate icons here.
    /// Unmapped types return an empty string.
    /// </summary>
    public static string GetSpriteName(EnchantMaterialSubType subType)
    {
        if (subType == EnchantMaterialSubType.EMST_GOLD)
        {
            return "ico_send_gold";
        }
        else if (subType == EnchantMaterialSubType.eMST_BEYOND_FEATHER_NORMAL)
        {
            return "ico_feather";
        }
        else if (subType == EnchantMaterialSubType.eMST_BEYOND_FEATHER_IMMORTAL)
        {
            return "ico_featherImmortal";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_DUST)
        {
            return "ico_material7";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_ESSENCE)
        {
            return "ico_legendmaterial";
        }
        else if (subType == EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_DARK)
        {
            return "ico_essence";
        }
        else if (subType == EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_HOLY)
        {
            return "ico_essence2";
        }
        else if (subType == EnchantMaterialSubType.eMST_SOUL_STONE_PIECE)
        {
            return "ico_soulsplinter";
        }
        else if (subType == EnchantMaterialSubType.eMST_CRACK_STONE)
        {
            return "ico_crackstone";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_ORIENTAL_TILE)
        {
            return "ico_Dongbangpae";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_RAID_ESSENCE)
        {
            return "ico_RaidEssence";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_GOLD_DUST)
        {
            return "ico_goldpowder";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_GROW_TICKET)
        {
            return "ico_GrowthTicket";
        }
        else if (subType == EnchantMaterialSubType.eMST_ENCHANT_DIMETION_EYE)
        {
            return "ico_EEEC_material";
        }
        else if (subType == EnchantMaterialSubType.eMST_AROUSAL_FRUIT)
        {
            return "ico_lifefruit";
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the exp span of the current enchant level as the cumulative exp of the next level
    /// minus that of the current one. At or above the maximum level, the span of the last level is
    /// returned instead of 0. A level of -1 compares level 0 with itself and gives 0.
    /// </summary>
    public static int GetEquipCurMaxExp(int grade, int enchantLv, int limitLv)
    {
        int tmpEnchantLv = enchantLv <= 0 ? 0 : enchantLv;
        if (tmpEnchantLv >= CommonConst.MaxEquipmentEnchantLevel)
            tmpEnchantLv = CommonConst.MaxEquipmentEnchantLevel - 1;

        int curMinExp = EquipmentEnchantExpDataManager.instance.GetExp(grade, limitLv, tmpEnchantLv);
        int nextMaxLevel = enchantLv >= CommonConst.MaxEquipmentEnchantLevel ? CommonConst.MaxEquipmentEnchantLevel : enchantLv + 1;
        int nextMinExp = EquipmentEnchantExpDataManager.instance.GetExp(grade, limitLv, nextMaxLevel);

        return nextMinExp - curMinExp;
    }

    public static int GetSelectGrade(InventoryData data_, bool enchantOver = false)
    {
        // An enchanted item returns -1 unless enchantOver is set.
        if (data_.enchant_lv > 0 && false == enchantOver)
        {
            return -1;
        }

        // The results are distinct powers of two (1, 2, 4, 8, 16, 32). The checks run in order, so
        // the grade tests win over the legendary, beyond and character flags.
        if (data_.data.grade == EquipGrade.E_EG_NORMAL)
        {
            return 1;
        }
        else if (data_.data.grade == EquipGrade.E_EG_HIGH)
        {
            return 2;
        }
        else if (data_.data.grade == EquipGrade.E_EG_RARE)
        {
            return 4;
        }
        else if (true == data_.data.isLegendary)
        {
            return 8;
        }
        else if(true == data_.data.isBeyond)
        {
            return 16;
        }
        else if( true == data_.data.isCharacterEquipment || true == data_.data.isRaidCharacterEquipment)
        {
            return 32;
        }
        return -1;
    }

    /// <summary>
    /// True while the free or the monthly auto-enchant timer is still running.
    /// </summary>
    public static bool IsApplyAutoEnchant()
    {
        //기간제, 월정액이 있을 시.
        return !TimerManager.instance.FreeAutoEnchantTimer.IsTimeEnd() || !TimerManager.instance.MonthlyAutoEnchantTimer.IsTimeEnd();
    }

    /// <summary>
    /// Colors the sprite from the first "[RRGGBB]" in the text, each hex pair divided by 255 with
    /// alpha left at 1. Example: "[ff8000]" gives r 1, g about 0.502, b 0. Text without exactly six
    /// characters between the brackets leaves the sprite unchanged.
    /// </summary>
    public static void ConvertHexToDec(string a_hex, ref UISprite a_sprite)
    {
        int first = a_hex.IndexOf("[");
        int second = a_hex.IndexOf("]");
        if (first >= 0 && second > 0)
        {
            ++first;
            --second;
            if (first != second)
            {
                string hex = a_hex.Substring(first, second - first + 1);
                if (false == string.IsNullOrEmpty(hex) && 6 == hex.Length)
                {
                    float r = (float)System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255.0f;
                    float g = (float)System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255.0f;
                    float b = (float)System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255.0f;
                    a_sprite.color = new Color(r, g, b);
                }
            }
        }
    }

    /// <summary>
    /// Sets the small atlas icon and the localized book label for the three book groups. Any other
    /// group leaves both unchanged.
    /// </summary>
    public static void GuildMagicBookAttackType_SmallIcon(E_MAGICBOOK_GROUP a_type, string a_bookName, ref UISprite a_sprite, ref UILabel a_bookNameLabel)
    {
        switch (a_type)
        {
            case E_MAGICBOOK_GROUP.eMG_ATTACK:
                a_sprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_ATTACK;
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_05"), a_bookName);
                break;
            case E_MAGICBOOK_GROUP.eMG_DEFENCE:
                a_sprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_DEFENCE;
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_06"), a_bookName);
                break;
            case E_MAGICBOOK_GROUP.eMG_SPECIAL:
                a_sprite.spriteName = SpriteDefine._SPRITE_MAGICBOOK_SPECIAL;
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_07"), a_bookName);
                break;
        }
    }

    /// <summary>
    /// Same label text as the small icon, but returns a texture path for the large icon. Any other
    /// group leaves a_path as passed.
    /// </summary>
    public static void GuildMagicBookAttackType_LargeIcon(E_MAGICBOOK_GROUP a_type, string a_bookName, ref string a_path, ref UILabel a_bookNameLabel)
    {
        switch (a_type)
        {
            case E_MAGICBOOK_GROUP.eMG_ATTACK:
                a_path = "ui/GuildOccupy/ico_Goccupy_book_1.png";
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_05"), a_bookName);
                break;
            case E_MAGICBOOK_GROUP.eMG_DEFENCE:
                a_path = "ui/GuildOccupy/ico_Goccupy_book_2.png";
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_06"), a_bookName);
                break;
            case E_MAGICBOOK_GROUP.eMG_SPECIAL:
                a_path = "ui/GuildOccupy/ico_Goccupy_book_3.png";
                a_bookNameLabel.text = string.Format(Localization.Localize("GUILD_OCCUPY_07"), a_bookName);
                break;
        }
    }

    /// <summary>
    /// Adds a new component on every call, so calling it twice on one object stacks tiles. Only
    /// START and MAGIC get their subclasses, and every other type gets the base tile.
    /// </summary>
    public static GuildBattleFieldTile AttachTile(GameObject obj, GUILD_BF_TILE type)
    {
        GuildBattleFieldTile tile = null;
        if (GUILD_BF_TILE.START == type)
        {
            tile = obj.AddComponent<GuildBattleFieldStartTile>();
        }
        else if (GUILD_BF_TILE.MAGIC == type)
        {
            tile = obj.AddComponent<GuildBattleFieldMagicTile>();
        }
        else
        {
            tile = obj.AddComponent<GuildBattleFieldTile>();
        }
        return tile;
    }

    public static bool IsUserUsn(long usn)
    {
        // True for any usn of 1000 or more.
        return 1000L <= usn;
    }

    public static bool IsStrikeCharBySlot(int slot)
    {
        // Only slots 4 and 5 count.
        return 4 == slot || 5 == slot;
    }

    #region reward texts and icons
    /// <summary>Name of a reward: the character, equipment or material it names, else the REWARDNAMEn text of its type.</summary>
    public static string GetRewardName(REWARD_TYPE type, int id = 0)
    {
        switch (type)
        {
            case REWARD_TYPE.CHARACTER:
                return CharacterDataManager.GetCharacterName(id);
            case REWARD_TYPE.EQUIPMENT:
                return EquipDataManager.GetEquipName(id);
            case REWARD_TYPE.ENCHANT_MATERIAL:
                return EnchantMaterialDataManager.instance.GetName(id);
        }
        // Other types fall back to a localization key built from the numeric type. An enum value
        // of 3 looks up "REWARDNAME3".
        return Localization.Localize("REWARDNAME" + (int)type);
    }

    /// <summary>The reward's name alone.</summary>
    public static string GetRewardText(REWARD_TYPE type, int id)
    {
        return GetRewardName(type, id);
    }

    /// <summary>"name xN" (name alone for a count of 0 or 1 of a character or an equipment piece).</summary>
    public static string GetRewardText(REWARD_TYPE type, int id, int count, IRewardSubData subData = null)
    {
        string name = GetRewardName(type, id);
        if (count <= 1 && (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.EQUIPMENT))
        {
            return name;
        }
        // The format groups thousands and keeps a zero: 1500 becomes "x1,500" and 0 becomes "x0".
        return string.Format("{0} x{1:#,###0}", name, count);
    }

    /// <summary>A mission or shop reward as text; without withCount only the name.</summary>
    public static string GetMissionRewardText(REWARD_TYPE type, int id, int qty, bool withCount = true)
    {
        return withCount ? GetRewardText(type, id, qty) : GetRewardName(type, id);
    }

    public static string GetMissionRewardText(MissionData mission, bool withCount)
    {
        if (mission == null)
        {
            return string.Empty;
        }
        return GetMissionRewardText((REWARD_TYPE)mission.reward_type, mission.reward_value, mission.reward_qty, withCount);
    }

    /// <summary>A shop bonus line, e.g. "+ Coin x100".</summary>
    public static string GetBonusRewardText(REWARD_TYPE type, int id, int qty, bool withCount)
    {
        return "+ " + GetMissionRewardText(type, id, qty, withCount);
    }

    /// <summary>Icon sprite of a reward type in the common atlas (small: the list-size icon).</summary>
    public static string GetRewardSpriteName(REWARD_TYPE type, int id = 0, bool big = true)
    {
        // Built from the numeric type alone: a type value of 5 gives "ico_reward_5", or
        // "ico_reward_5_s" when big is false.
        return big ? "ico_reward_" + (int)type : "ico_reward_" + (int)type + "_s";
    }

    /// <summary>Texture of a reward type for the reward popups.</summary>
    public static string GetRewardImgName(REWARD_TYPE type)
    {
        return "reward_" + (int)type + ".png";
    }

    /// <summary>Writes the count of a reward into the label ("xN"; hidden for a single character or equipment piece unless always).</summary>
    public static void SetRewardCntText(REWARD_TYPE type, int count, ref UILabel label, bool always = false)
    {
        if (label == null)
        {
            return;
        }
        bool hide = !always && count <= 1 && (type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.EQUIPMENT);
        // Uses the same rule and number format as GetRewardText, so the label and the text agree.
        label.text = hide ? string.Empty : string.Format("x{0:#,###0}", count);
    }

    public static void SetRewardCntTextWithMission(MissionData mission, ref UILabel label)
    {
        if (mission != null)
        {
            // Mission rewards always show their count, even "x1" for a single character.
            SetRewardCntText((REWARD_TYPE)mission.reward_type, mission.reward_qty, ref label, true);
        }
    }
    #endregion

    #region experience items
    /// <summary>How many exp-up items of the kind the player holds.</summary>
    public static int GetExpUpCountWithRewardType(REWARD_TYPE type)
    {
        MyData myData = FriendManager.instance.myData;
        switch (type)
        {
            case REWARD_TYPE.EXPUP_LOW: return myData.expUpLow;
            case REWARD_TYPE.EXPUP_MIDDLE: return myData.expUpMiddle;
            case REWARD_TYPE.EXPUP_HIGH: return myData.expUpHigh;
        }
        // Types other than the three exp-up kinds hold none.
        return 0;
    }

    /// <summary>
    /// Writes the count into the shared myData. Types other than the three exp-up kinds are
    /// ignored.
    /// </summary>
    public static void SetExpUpCountWithRewardType(REWARD_TYPE type, int count)
    {
        MyData myData = FriendManager.instance.myData;
        switch (type)
        {
            case REWARD_TYPE.EXPUP_LOW: myData.expUpLow = count; break;
            case REWARD_TYPE.EXPUP_MIDDLE: myData.expUpMiddle = count; break;
            case REWARD_TYPE.EXPUP_HIGH: myData.expUpHigh = count; break;
        }
    }

    /// <summary>Exp one item of the kind gives (chosen: 100, 1000, 10000).</summary>
    public static int GetExpValueWithExpUpType(REWARD_TYPE type)
    {
        switch (type)
        {
            case REWARD_TYPE.EXPUP_LOW: return 100;
            case REWARD_TYPE.EXPUP_MIDDLE: return 1000;
            case REWARD_TYPE.EXPUP_HIGH: return 10000;
        }
        return 0;
    }
    #endregion

    #region stages
    /// <summary>
    /// Zero when no chaos stage is enabled. Otherwise the same six-per-region formula as the heaven
    /// and orient counts.
    /// </summary>
    public static int GetChaosDungeonCount()
    {
        if (CommonConst.EnabledChaosStageIndex <= 0)
        {
            return 0;
        }
        return (GetRegionLocalNum(GetRegion(CommonConst.EnabledChaosStageIndex)) - 1) * 6 + GetStageNum(CommonConst.EnabledChaosStageIndex);
    }

    /// <summary>Number of the region shown with a stage ("Region 3-2").</summary>
    public static int GetRegionNumber(StageRegion region)
    {
        return GetRegionLocalNum(region);
    }

    /// <summary>Hard undertemple floors are numbered from 601001 (the floor is index % 600000 - 1000).</summary>
    public static bool IsUndertempleHardStage(int stageIndex)
    {
        // Example: 601003 % 600000 is 1003, which is above 1000, so it is a hard floor. 600005
        // leaves 5, which is a normal floor.
        return SharedData.GetGameMode(stageIndex) == GameMode.UnderTemple && stageIndex % 600000 > 1000;
    }

    /// <summary>True when a failed event dungeon run is not counted, so only clears use up an entry.</summary>
    public static bool GetEventDungeonFailNoCount()
    {
        // Fixed to true: no state is read.
        return true;
    }
    #endregion
}
