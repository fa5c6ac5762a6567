/*
 * Keeps one shared, lazily created store of guild battle state: season and day numbers, the phase
 * flags and timers, both guilds' member lists with their decks, and the fortress summaries built
 * from those lists. Static parsers read server JSON into the store. ParseAllyPosts and
 * ParseEnemyPosts refill the member lists in place, and ParseGuildBattleBattleStart returns the
 * two PvP decks and registers buffs. After the lists are filled, FortressInfoSettingAlly and
 * FortressInfoSettingEnemy turn them into life and attack-count totals.
 * GetCurrentGuildBattleTimeState combines the flags and timers into a single phase, and the deck
 * queries look up the local player's own entry by the usn from FriendManager.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using GuildBattle;
using ServerCommonSettings;

namespace GuildBattle
{
    public class GuildBattleData
    {
        /// <summary>
        /// Season number; GetBattleCodeForPushAlarm combines it with battleDayOfSeason.
        /// </summary>
        public int battleSeasonID;
        public int battleDayOfSeason;

        /// <summary>
        /// Guild name and level for each side; FortressInfoSettingAlly and FortressInfoSettingEnemy
        /// copy them into the fortress summaries, so they must be assigned before those calls.
        /// </summary>
        public GuildInfo allyGuildInfo;
        public GuildInfo enemyGuildInfo;

        public TimerData NextReadyStartTime;
        public TimerData CurrentSeasonStartTime;
        public TimerData NextSeasonStartTime;

        /// <summary>
        /// Gate for the ready window; IsReadyBattleTime returns false while this is off, whatever
        /// the timers say.
        /// </summary>
        private bool _readyEnable = false;
        public TimerData ReadyStartTime;
        public TimerData ReadyEndTime;

        /// <summary>
        /// Gate for the open window; IsOpenBattleTime returns false while this is off, whatever the
        /// timers say.
        /// </summary>
        private bool _openEnable = false;
        public TimerData OpenStartTime;
        public TimerData OpenEndTime;

        private bool _isMatchingBattle;
        private bool _isCalculating;
        private bool _isOffSeason;

        /// <summary>
        /// Summaries rebuilt by the FortressInfoSetting methods; each rebuild starts with Reset, so
        /// no value carries over between calls.
        /// </summary>
        public GuildBattleFortressInfo allyGuildFortressInfo = new GuildBattleFortressInfo();
        public GuildBattleFortressInfo enemyGuildFortressInfo = new GuildBattleFortressInfo();

        /// <summary>
        /// Chooses the fortress branch: while false both summaries get their ready-phase defaults,
        /// and while true they are counted from the member lists.
        /// </summary>
        private bool _isMatchedBattle;
        private bool _enableReward;

        // -- Fields
        List<GuildBattleMemberInfo> _allyGuildMemberDeckInfo = new List<GuildBattleMemberInfo>(50);
        /// <summary>
        /// Both member lists are created once with room for 50 and then refilled in place by
        /// ParsePostsArray, so a reference taken from the public getters stays current after a
        /// reparse.
        /// </summary>
        List<GuildBattleMemberInfo> _enemyGuildMemberDeckInfo = new List<GuildBattleMemberInfo>(50);

        /// <summary>
        /// PvP decks for a single fight; callers replace them through the AllyPvPDeckInfo and
        /// EnemyPvPDeckInfo setters.
        /// </summary>
        GuildBattleMemberInfo _allyPvPDeckInfo = new GuildBattleMemberInfo();
        GuildBattleMemberInfo _enemyPvPDeckInfo = new GuildBattleMemberInfo();
        // --

        // -- constructor
        private GuildBattleData() { }

        /// <summary>
        /// Single shared instance; it stays null until instance is first read, and again after
        /// ClearAllGuildBattleData.
        /// </summary>
        static GuildBattleData _instance = null;

        public static GuildBattleData instance
        {
            get
            {
                // Lazy creation: the first read builds an object with every field at its default,
                // and later reads return that same object.
                if (_instance == null)
                {
                    _instance = new GuildBattleData();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Drops the shared object so the next read of instance builds a fresh, empty one;
        /// references already held elsewhere keep pointing at the old object.
        /// </summary>
        public static void ClearAllGuildBattleData()
        {
            _instance = null;
        }

        /// <summary>
        /// 0이면 경기중이 아님.
        /// </summary>
        public bool ReadyEnable
        {
            // Returns the flag as stored; the timers are not consulted here.
            get
            {
                return _readyEnable;
            }
            set
            {
                _readyEnable = value;
            }
        }

        /// <summary>
        /// 길드배틀 준비시간.
        /// </summary>
        public bool IsReadyBattleTime
        {
            get
            {
                // Elapse runs on both timers first so that remainTime reflects the current moment
                // and not the last time the timers were read.
                ReadyStartTime.Elapse();
                ReadyEndTime.Elapse();

                // True only inside the window: the flag is set, the start timer has counted down
                // to 0 and the end timer still has time left, for example start remainTime 0 and
                // end remainTime 120 gives true.
                return _readyEnable && (ReadyStartTime.remainTime == 0 && ReadyEndTime.remainTime > 0);
            }
        }

        /// <summary>
        /// 0이면 경기중이 아님.
        /// </summary>
        public bool OpenEnable
        {
            // Returns the flag as stored; the open timers are not consulted here.
            get
            {
                return _openEnable;
            }
            set
            {
                _openEnable = value;
            }
        }

        /// <summary>
        /// 길드배틀 오픈시간.
        /// </summary>
        public bool IsOpenBattleTime
        {
            get
            {
                // Refreshes both open timers before their remainTime values are compared, as in
                // IsReadyBattleTime.
                OpenStartTime.Elapse();
                OpenEndTime.Elapse();

                // True while the flag is set, the open start has passed (remainTime 0) and the
                // open end has time left.
                return _openEnable && (OpenStartTime.remainTime == 0 && OpenEndTime.remainTime > 0);
            }
        }

        /// <summary>
        /// 매칭중이면 true.
        /// </summary>
        public bool IsMatchingBattle
        {
            get
            {
                // Plain flag that callers set; it outranks the open and ready windows in
                // GetCurrentGuildBattleTimeState.
                return _isMatchingBattle;
            }
            set
            {
                _isMatchingBattle = value;
            }
        }

        /// <summary>
        /// 계산중이면 true.
        /// </summary>
        public bool IsCalculating
        {
            get
            {
                // Plain flag that callers set; in GetCurrentGuildBattleTimeState only IsOffSeason
                // outranks it.
                return _isCalculating;
            }
            set
            {
                _isCalculating = value;
            }
        }

        /// <summary>
        /// off 시즌이면 true.
        /// </summary>
        public bool IsOffSeason
        {
            get
            {
                // Plain flag that callers set; GetCurrentGuildBattleTimeState checks it first.
                return _isOffSeason;
            }
            set
            {
                _isOffSeason = value;
            }
        }

        public bool IsMatchedBattle
        {
            // Read by both FortressInfoSetting methods to decide between ready-phase defaults and
            // counted values.
            get { return _isMatchedBattle; }
            set { _isMatchedBattle = value; }
        }

        public bool EnableReward
        {
            get
            {
                // Plain flag with no logic attached in this class.
                return _enableReward;
            }
            set
            {
                _enableReward = value;
            }
        }

        /// <summary>
        /// 현재 진행해야하는 길드배틀 상태.
        /// </summary>
        public GuildBattleTimeState GetCurrentGuildBattleTimeState()
        {
            // The checks run in priority order and the first match wins: off-season, then
            // calculating, then matching, then open, then ready. If the flags say both off-season
            // and matching, the result is OffSeason.
            if (IsOffSeason)
                return GuildBattleTimeState.OffSeason;

            if (IsCalculating)
                return GuildBattleTimeState.Calculate;

            if (IsMatchingBattle)
                return GuildBattleTimeState.Matching;

            // Open is tested before ready, so when the two windows overlap the state is Open; both
            // checks also refresh their timers as a side effect.
            if (IsOpenBattleTime)
                return GuildBattleTimeState.Open;

            if (IsReadyBattleTime)
                return GuildBattleTimeState.Ready;

            // None is returned when no flag is set and neither time window is active.
            return GuildBattleTimeState.None;
        }


        public int GetBattleCodeForPushAlarm()
        {
            // The season fills the thousands and the day fills the lower three digits, so season
            // 12, day 3 gives 12003; codes stay distinct only while the day is below 1000.
            return battleSeasonID * 1000 + battleDayOfSeason * 1;
        }

        // --

        public List<GuildBattleMemberInfo> allyGuildmemberDeckInfo { get { return _allyGuildMemberDeckInfo; } }
        /// <summary>
        /// Exposes the live list itself, not a copy, so changes made through it act on the stored
        /// members.
        /// </summary>
        public List<GuildBattleMemberInfo> enemyGuildMemberDeckInfo { get { return _enemyGuildMemberDeckInfo; } }

        public GuildBattleMemberInfo FindMyInfo()
        {
            // Looks up the local player's own entry by the usn held in FriendManager; returns null
            // if the ally list has no such member.
            return FindAllyDeckInfo(FriendManager.instance.myData.usn);
        }

        public List<GuildBattleMemberInfo> FindAllOtherMemberInfoInMyGuild()
        {
            // Builds a new list of every ally except the local player; the stored list is not
            // changed.
            return _allyGuildMemberDeckInfo.FindAll(data => (data.usn != FriendManager.instance.myData.usn));
        }

        public GuildBattleMemberInfo FindAllyDeckInfo(long usn)
        {
            // Returns the first ally whose usn matches, or null when none does.
            return _allyGuildMemberDeckInfo.Find(data => data.usn == usn);
        }

        public GuildBattleMemberInfo FindEnemyDeckInfo(long usn)
        {
            // Returns the first enemy whose usn matches, or null when none does.
            return _enemyGuildMemberDeckInfo.Find(data => data.usn == usn);
        }

        public int GetCountAllyGuildMember()
        {
            // Counts every listed ally, whether or not it is ready.
            return _allyGuildMemberDeckInfo.Count;
        }

        public int GetCountReadyAllyGuildMember()
        {
            // Counts only allies whose ready flag (ready_tag) was true.
            return _allyGuildMemberDeckInfo.FindAll(data => data.isBattlePossible)?.Count ?? 0;
        }

        public int GetCountEnemyGuildMember()
        {
            return _enemyGuildMemberDeckInfo.Count;
        }

        public int GetCountReadyEnemyGuildMember()
        {
            // Counts only enemies whose ready flag was true.
            return _enemyGuildMemberDeckInfo.FindAll(data => data.isBattlePossible)?.Count ?? 0;
        }

        /// <summary>
        /// Adds up the attacks that ally members have left. For example, ready members with 2, 1
        /// and 3 remaining, plus a member who has left the guild, total 6.
        /// </summary>
        int GetAttackCountAlly()
        {
            int res = 0;

            for (int i = 0; i < _allyGuildMemberDeckInfo.Count; ++i)
            {
                // Members that are not ready, or that have left the guild, add nothing even if
                // they still have attack counts.
                if (_allyGuildMemberDeckInfo[i].isBattlePossible == false
                    || _allyGuildMemberDeckInfo[i].state == GuildBattleMemberState.GuildOut)
                {
                    continue;
                }

                res += _allyGuildMemberDeckInfo[i].remainAttackCount;
            }

            return res;
        }

        /// <summary>
        /// Enemy version of the same sum, with the same rule for skipping members.
        /// </summary>
        int GetAttackCountEnemy()
        {
            int res = 0;

            for (int i = 0; i < _enemyGuildMemberDeckInfo.Count; ++i)
            {
                if (_enemyGuildMemberDeckInfo[i].isBattlePossible == false
                    || _enemyGuildMemberDeckInfo[i].state == GuildBattleMemberState.GuildOut)
                {
                    continue;
                }

                res += _enemyGuildMemberDeckInfo[i].remainAttackCount;
            }

            return res;
        }

        /// <summary>
        /// index is a fortress number; FortressInfoSettingAlly passes i + 1 for array slot i, so
        /// fortress 1 matches slot 0. Only ready members are returned, in list order.
        /// </summary>
        public List<GuildBattleMemberInfo> GetFortressAllyList(int index)
        {
            var list = _allyGuildMemberDeckInfo.FindAll(
                       data => (data.fortressNumber == index && data.isBattlePossible));

            return list;
        }

        /// <summary>
        /// Enemy version of the lookup: members whose fortress number equals index and whose ready
        /// flag is set.
        /// </summary>
        public List<GuildBattleMemberInfo> GetFortressEnemyList(int index)
        {
            var list = _enemyGuildMemberDeckInfo.FindAll(
                      data => (data.fortressNumber == index && data.isBattlePossible));

            return list;
        }

        public void RemoveAll_AllyGuildDeckInfo()
        {
            // Empties the list without replacing it, so references taken earlier see it empty.
            _allyGuildMemberDeckInfo.Clear();
        }

        public void RemoveAll_EnemyGuildDeckInfo()
        {
            _enemyGuildMemberDeckInfo.Clear();
        }

        public DeckInfo myBattleDeck
        {
            get
            {
                // Returns the stored deck of the local player's own entry, or null when the ally
                // list has no entry for that player.
                var data = FindMyInfo();
                if (data == null)
                    return null;

                return data.deckInfo;
            }
        }

        public DeckInfo CloneMyBattleDeckInfo()
        {
            // Returns deckInfo.Clone() cast with as, or null when the ally list has no entry for
            // the local player.
            var data = FindMyInfo();
            if (data != null)
                return data.deckInfo.Clone() as DeckInfo;

            return null;
        }

        /// <summary>
        /// Returns whether data may go into slotIndex, counting slots from 1. If the deck already
        /// holds the same character or its paired character at position i, only slot i + 1 is
        /// allowed; if neither is in the deck, every slot is allowed.
        /// </summary>
        public bool IsUsableSlot(CharacterData data, int slotIndex)
        {
            var deck = myBattleDeck;
            if (deck == null)
                return false;

            // Only deck 0 is scanned; the loop bound comes from the nullable slot count, so that
            // count must have a value here.
            var deckCount = deck.GetDeckCharacterSlotCount();
            for (var i = 0; i < deckCount.Value; i++)
            {
                var deckCharacterData = deck.GetCharacterData(0, i);
                if (deckCharacterData == null)
                    continue;

                // Matches on the character type and its pair, not on the exact unit, so a second
                // copy of a character is limited to the slot its match already holds. Example: a
                // match at i = 1 allows only slotIndex 2.
                if (deckCharacterData.character == data.character ||
                    CharacterDataManager.CheckBeyondPairCharacter(deckCharacterData.character, data.character))
                {
                    return (i + 1) == slotIndex;
                }
            }

            // No match in any slot means the character can go anywhere.
            return true;
        }

        /// <summary>
        /// Tells whether this exact unit sits in the local player's deck. A unit counts as the same
        /// only when both csn and dbid match.
        /// </summary>
        public bool IsUsingCharacter(CharacterData data)
        {
            if (data == null)
                return false;

            DeckInfo deck;

            // While the team editor popup exists, its working deck is checked instead of the
            // stored one, so changes not yet saved already count as in use.
            if (AbstractPopupUI<GuildBattleTeamEditor>.IsCreated())
                deck = AbstractPopupUI<GuildBattleTeamEditor>.instance.deckInfo;
            else
                deck = myBattleDeck;

            if (deck == null)
                return false;

            var deckCount = deck.GetDeckCharacterSlotCount();
            for (var i = 0; i < deckCount.Value; i++)
            {
                var deckCharacterData = deck.GetCharacterData(0, i);
                if (deckCharacterData == null)
                    continue;

                if (deckCharacterData.csn == data.csn &&
                    deckCharacterData.dbid == data.dbid)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A pet counts as in use when any deck's pet_csn equals its csn. Otherwise the method
        /// falls back to asking the deck for pet data with that csn.
        /// </summary>
        public bool IsUsingPet(PetData data)
        {
            if (data == null)
                return false;

            var deck = myBattleDeck;
            if (deck == null)
                return false;

            for (var i = 0; i < deck.decks.Length; ++i)
            {
                if (deck.decks[i].pet_csn.get() == data.csn)
                    return true;
            }

            return deck.GetPetData(data.csn) != null;
        }

        /// <summary>
        /// Returns the 1-based slot that holds this exact unit, matched on both csn and dbid. It
        /// returns -1 for null data, for no deck, or when the unit is not found; a match at i = 2
        /// returns 3.
        /// </summary>
        public int GetSlotIndex(CharacterData data)
        {
            if (data == null)
                return -1;

            var deck = myBattleDeck;
            if (deck == null)
                return -1;

            var deckCount = deck.GetDeckCharacterSlotCount();
            for (var i = 0; i < deckCount.Value; i++)
            {
                var deckCharacterData = deck.GetCharacterData(0, i);
                if (deckCharacterData == null)
                    continue;

                if (deckCharacterData.csn == data.csn &&
                    deckCharacterData.dbid == data.dbid)
                {
                    return (i + 1);
                }
            }

            return -1;
        }

        public GuildBattleMemberInfo AllyPvPDeckInfo
        {
            get { return _allyPvPDeckInfo; }
            set { _allyPvPDeckInfo = value; }
        }

        public GuildBattleMemberInfo EnemyPvPDeckInfo
        {
            get { return _enemyPvPDeckInfo; }
            set { _enemyPvPDeckInfo = value; }
        }

        //----
        public static void ParseAllyPosts(JsonReader reader)
        {
            // Fills the shared ally list in place from the reader's current position; reading
            // instance also creates the shared object if it does not exist yet.
            ParsePostsArray(reader, ref instance._allyGuildMemberDeckInfo);
        }

        public static void ParseEnemyPosts(JsonReader reader)
        {
            // Same as ParseAllyPosts, but fills the shared enemy list.
            ParsePostsArray(reader, ref instance._enemyGuildMemberDeckInfo);
        }

        /// <summary>
        /// Reads a single member object and returns it. The reader is expected to sit just before
        /// that object, and reading stops at the first end-object token. If no object appears, an
        /// empty member is returned.
        /// </summary>
        public static GuildBattleMemberInfo ParsePostsAlone(JsonReader reader)
        {
            GuildBattleMemberInfo guildBattleBattleStart = new GuildBattleMemberInfo();
            while (reader.Read())
            {
                if (JsonUtil.IsObjectStartToken(reader))
                {
                    // A start-object token discards anything read so far and starts a fresh
                    // member.
                    guildBattleBattleStart = new GuildBattleMemberInfo();
                }
                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    break;
                }
                else if (JsonUtil.IsPropertyToken(reader))
                {
                    ParseMemberInfo(reader, ref guildBattleBattleStart);
                }
            }

            return guildBattleBattleStart;
        }

        //---
        static void ParsePostsArray(JsonReader reader, ref List<GuildBattleMemberInfo> list)
        {
            // Holds the member currently being built. It is null between objects, so a closing
            // brace with nothing open adds nothing.
            GuildBattleMemberInfo GuildBattleMemberInfo = null;

            while (reader.Read())
            {
                if (JsonUtil.IsArrayStartToken(reader))
                {
                    // An opening array bracket clears the target list, so each parse replaces all
                    // previous members instead of adding to them.
                    list.Clear();
                }
                else if (JsonUtil.IsArrayEndToken(reader))
                {
                    break;
                }
                else if (JsonUtil.IsObjectStartToken(reader))
                {
                    GuildBattleMemberInfo = new GuildBattleMemberInfo();
                }

                else if (JsonUtil.IsObjectEndToken(reader))
                {
                    // Each closing brace adds the finished member, keeping the server's order; a
                    // closing bracket ends the parse.
                    if (GuildBattleMemberInfo != null)
                        list.Add(GuildBattleMemberInfo);

                    GuildBattleMemberInfo = null;
                }

                else if (JsonUtil.IsPropertyToken(reader))
                {
                    // Each property inside the current object is sent to ParseMemberInfo to set
                    // one field.
                    ParseMemberInfo(reader, ref GuildBattleMemberInfo);
                }
            }
        }

        static void ParseMemberInfo(JsonReader reader, ref GuildBattleMemberInfo memberInfo)
        {
            // Sets a single member field from the current property name. Unknown names leave the
            // member unchanged.
            if (JsonUtil.IsPropertyName(reader, "ready_tag"))
            {
                memberInfo.isBattlePossible = JsonUtil.GetValueBoolean(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "member_grade"))
            {
                memberInfo.memberGrade = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "fortress_no"))
            {
                memberInfo.fortressNumber = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "status"))
            {
                // The status number is cast straight to GuildBattleMemberState; when it is
                // GuildOut, SetGuildOutMember is also called on the member.
                memberInfo.state = (GuildBattleMemberState)JsonUtil.GetValueInt(reader);
                if (memberInfo.state == GuildBattleMemberState.GuildOut)
                {
                    memberInfo.SetGuildOutMember();
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "attack_count"))
            {
                memberInfo.SetAttackCount(JsonUtil.GetValueInt(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "nick"))
            {
                // The nickname arrives URL-escaped and is unescaped before it is stored.
                memberInfo.nick = WWW.UnEscapeURL(JsonUtil.GetValue(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "usn"))
            {
                memberInfo.usn = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "total_attack_count"))
            {
                memberInfo.totalAttackCount = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "deck_1"))
            {
                // The reader is moved onto the value first, so that a JSON null can be detected
                // before any parsing happens.
                reader.Read();

                if (JsonUtil.IsValueNull(reader))
                {
                    // A null deck_N clears slot N-1 of deck 0: deck_1 maps to slot 0, deck_2 to
                    // slot 1 and deck_3 to slot 2.
                    memberInfo.deckInfo.RemoveCharacterData(0, 0);
                }
                else
                {
                    var data = new CharacterData();
                    // Otherwise the value is text that ParseCharacterDeck reads with its own
                    // reader into a new CharacterData, which is then placed in slot 0 of deck 0.
                    ParseCharacterDeck(JsonUtil.GetValue(reader), ref data);
                    memberInfo.deckInfo.SetCharacterData(0, 0, data);
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "deck_2"))
            {
                // Same handling as deck_1, for slot 1 of deck 0.
                reader.Read();

                if (JsonUtil.IsValueNull(reader))
                {
                    memberInfo.deckInfo.RemoveCharacterData(0, 1);
                }
                else
                {
                    var data = new CharacterData();
                    ParseCharacterDeck(JsonUtil.GetValue(reader), ref data);
                    memberInfo.deckInfo.SetCharacterData(0, 1, data);
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "deck_3"))
            {
                // Same handling as deck_1, for slot 2 of deck 0.
                reader.Read();

                if (JsonUtil.IsValueNull(reader))
                {
                    memberInfo.deckInfo.RemoveCharacterData(0, 2);
                }
                else
                {
                    var data = new CharacterData();
                    ParseCharacterDeck(JsonUtil.GetValue(reader), ref data);
                    memberInfo.deckInfo.SetCharacterData(0, 2, data);
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "pet_info"))
            {
                reader.Read();

                if (JsonUtil.IsValueNull(reader))
                {
                    memberInfo.deckInfo.RemovePetData(0);
                }
                else
                {
                    PetData petData = null;
                    // ParsePetDeck may leave petData null; in that case the pet slot is cleared,
                    // just as for an explicit JSON null.
                    ParsePetDeck(JsonUtil.GetValue(reader), ref petData);

                    if (petData != null)
                        memberInfo.deckInfo.SetPetData(0, petData);
                    else
                        memberInfo.deckInfo.RemovePetData(0);
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "monster_grade"))
            {
                // The three guild lab fields go into guildApplyData; the skill list is parsed by
                // FriendManager straight into the member's list.
                memberInfo.guildApplyData.monster_grade = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "laboratory_level"))
            {
                memberInfo.guildApplyData.laboratory_level = JsonUtil.GetValueInt(reader);
            }
            else if(JsonUtil.IsPropertyName(reader, "laboratory_skills"))
            {
                FriendManager.instance.ParseGuildLabSkillList(reader, ref memberInfo.guildApplyData.laboratory_skills);
            }
        }

        /// <summary>
        /// Reads one character from JSON text into characterData, which the caller must supply.
        /// Fields whose keys are missing keep their current values.
        /// </summary>
        public static void ParseCharacterDeck(string text, ref CharacterData characterData)
        {
            {
                LitJson.JsonReader reader = new LitJson.JsonReader(text);
                // Holding arrays for the soulstone slots; keys soulstone1 to soulstone5 write to
                // indices 0 to 4, so SoulStoneSlotCount must be at least 5.
                int[] itemIndexs = new int[CommonConst.SoulStoneSlotCount];
                int[] enchants = new int[CommonConst.SoulStoneSlotCount];
                int[] itemOptionTypes = new int[CommonConst.SoulStoneSlotCount];
                int[] itemOpionValues = new int[CommonConst.SoulStoneSlotCount];

                while (reader.Read())
                {
                    if (JsonUtil.IsPropertyName(reader, "csn"))
                        characterData.csn = JsonUtil.GetValueLong(reader);
                    else if (JsonUtil.IsPropertyName(reader, "ctype"))
                        characterData.character = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "lv"))
                        characterData.level = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "maxLv"))
                        characterData.maxLevel = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "enchant_lv") || JsonUtil.IsPropertyName(reader, "enchant"))
                        characterData.enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "skill_order"))
                        characterData.skillChange = JsonUtil.GetValue(reader);
                    else if (JsonUtil.IsPropertyName(reader, "costume_id"))
                        characterData.skinIdx = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "costume_grade"))
                        characterData.skin_grade = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "btype"))
                        characterData.strategyTypeGuildBattle = characterData.strategyType = (StrategyType)JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "strategy"))
                        characterData.strategyTypeBattleField = (StrategyType)JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "weapon_item_id"))
                        characterData.weapon_item_id = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "weapon_enchant_lv"))
                        characterData.weapon_enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "armor_item_id"))
                        characterData.armor_item_id = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "armor_enchant_lv"))
                        characterData.armor_enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "necklace_item_id"))
                        characterData.necklace_item_id = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "necklace_enchant_lv"))
                        characterData.necklace_enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "ring_item_id"))
                        characterData.ring_item_id = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "ring_enchant_lv"))
                        characterData.ring_enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "orb_item_id"))
                        characterData.orb_item_id = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "orb_enchant_lv"))
                        characterData.orb_enchant_lv = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "orb_item_enabled"))
                        characterData.orb_slot_enable = JsonUtil.GetValueBoolean(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone1_id"))
                        itemIndexs[0] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone1_enchant_lv"))
                        enchants[0] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone2_id"))
                        itemIndexs[1] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone2_enchant_lv"))
                        enchants[1] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone3_id"))
                        itemIndexs[2] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone3_enchant_lv"))
                        enchants[2] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone4_id"))
                        itemIndexs[3] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone4_enchant_lv"))
                        enchants[3] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone5_id"))
                        itemIndexs[4] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone5_enchant_lv"))
                        enchants[4] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_type"))
                        itemOptionTypes[0] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_type"))
                        itemOptionTypes[1] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_type"))
                        itemOptionTypes[2] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_type"))
                        itemOptionTypes[3] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_type"))
                        itemOptionTypes[4] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone1_option_value"))
                        itemOpionValues[0] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone2_option_value"))
                        itemOpionValues[1] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone3_option_value"))
                        itemOpionValues[2] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone4_option_value"))
                        itemOpionValues[3] = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "soulstone5_option_value"))
                        itemOpionValues[4] = JsonUtil.GetValueInt(reader);
                }

                // Soulstones are applied only after the whole object has been read, so each slot
                // gets its id, enchant, option type and option value together. Slots missing from
                // the JSON are applied with zeros.
                for (var i = 0; i < CommonConst.SoulStoneSlotCount; i++)
                {
                    characterData.SetEquipedSoulStone(0, itemIndexs[i], enchants[i], (EquipAbilityType)itemOptionTypes[i], itemOpionValues[i]);
                }

                // This check runs after every field is read, so the order of ctype and costume_id
                // in the JSON does not matter. A skin whose base character differs from the
                // character is reset to 0.
                if (CharacterDataManager.GetCharacterIDWithoutSkin(characterData.skinIdx) != characterData.character)
                {
                    characterData.skinIdx = 0;
                }
            }
        }

        public static void ParsePetDeck(string text, ref PetData petData)
        {
            // Parses with a separate reader over the text and closes that reader afterwards;
            // CommonUtil decides whether petData gets filled.
            var reader1 = new JsonReader(text);
            CommonUtil.ParsePetData(reader1, ref petData);
            reader1.Close();
        }

        /// <summary>
        /// PvP를 시작함
        /// gamekey, mission, deck 정보등을 리턴할 수 있음(RES)
        /// 풀결과 아님
        /// </summary>
        public static void ParseGuildBattleBattleStart(string result, out GuildBattleMemberInfo ally,
            out GuildBattleMemberInfo enemy)
        {
            // Both outputs start as empty members, so callers get non-null values even when
            // my_deck or enemy_deck is missing.
            ally = new GuildBattleMemberInfo();
            enemy = new GuildBattleMemberInfo();

            // Buff values are only collected while reading; they are applied after the reader is
            // closed.
            int GUILD_BUFF_ID = 0;                      //버프 ID
            long GUILD_BUFF_START_TIME = 0;             //버프 적용 시작 시간
            long GUILD_BUFF_END_TIME = 0;               //버프 적용 종료 시간

            int GuildMemberBuffID = 0;                  //멤버 버프 ID
            long GuildMemberStartTime = 0;              //멤버 버프 적용 시작 시간
            long GuildMemberEndTime = 0;                //멤버 버프 적용 종료 시간
            float GuildMemberBuffOption = 0;            //멤버 버프 옵션

            JsonReader reader = new JsonReader(result);
            while (reader.Read())
            {
                // Opening braces are skipped, and the first closing brace reached at this level
                // ends the parse. Nested objects are consumed by ParsePostsAlone and by the member
                // buff loop before the outer loop can see their closing braces.
                if (JsonUtil.IsObjectStartToken(reader))
                { }
                else if (JsonUtil.IsObjectEndToken(reader))
                    break;
                else if (JsonUtil.IsPropertyToken(reader))
                {
                    // gamekey is written straight into SharedData, and mission_list is handed to
                    // MissionManager while reading is still under way.
                    if (JsonUtil.IsPropertyName(reader, "gamekey"))
                        SharedData.gameKey = JsonUtil.GetValue(reader);
                    else if (JsonUtil.IsPropertyName(reader, "mission_list"))
                        MissionManager.UpdateMissionList(reader, true);
                    else if (JsonUtil.IsPropertyName(reader, "my_deck"))
                        ally = ParsePostsAlone(reader);
                    else if (JsonUtil.IsPropertyName(reader, "enemy_deck"))
                        enemy = ParsePostsAlone(reader);

                    //길드버프
                    else if (JsonUtil.IsPropertyName(reader, "guild_buff_id"))
                        GUILD_BUFF_ID = JsonUtil.GetValueInt(reader);
                    else if (JsonUtil.IsPropertyName(reader, "guild_buff_start_time"))
                        GUILD_BUFF_START_TIME = JsonUtil.GetValueLong(reader);
                    else if (JsonUtil.IsPropertyName(reader, "guild_buff_end_time"))
                        GUILD_BUFF_END_TIME = JsonUtil.GetValueLong(reader);

                    //멤버버프
                    else if (JsonUtil.IsPropertyName(reader, "guild_member_buff"))
                    {
                        // Reads the fields of the member buff object until its closing brace.
                        while (reader.Read())
                        {
                            if (JsonUtil.IsObjectEndToken(reader))
                                break;
                            else if (JsonUtil.IsPropertyToken(reader))
                            {
                                if (JsonUtil.IsPropertyName(reader, "buffID"))
                                    GuildMemberBuffID = JsonUtil.GetValueInt(reader);
                                else if (JsonUtil.IsPropertyName(reader, "startTime"))
                                    GuildMemberStartTime = JsonUtil.GetValueLong(reader);
                                else if (JsonUtil.IsPropertyName(reader, "endTime"))
                                    GuildMemberEndTime = JsonUtil.GetValueLong(reader);
                                else if (JsonUtil.IsPropertyName(reader, "buffOption"))
                                    float.TryParse(JsonUtil.GetValue(reader), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out GuildMemberBuffOption);
                            }
                        }

                    }
                }
            }
            reader.Close();

            // A buff is registered only when its id is above 0 and GuildBuffDataManager has data
            // for it; the guild buff is passed an option of 0.
            if (GUILD_BUFF_ID > 0)
            {
                GuildBuffData guildbuffdata = GuildBuffDataManager.Instance.GetData(GUILD_BUFF_ID);
                if(guildbuffdata != null)
                    GuildBuffManager.Instance.Add(GUILD_BUFF_ID, guildbuffdata.buff_group, guildbuffdata.buff_sub_group, 0, FriendManager.instance.myData.now, GUILD_BUFF_END_TIME, guildbuffdata.shop_sn);
            }

            if (GuildMemberBuffID > 0)
            {
                GuildBuffData memberbuffdata = GuildBuffDataManager.Instance.GetData(GuildMemberBuffID);
                if(memberbuffdata != null)
                    GuildBuffManager.Instance.Add(GuildMemberBuffID, memberbuffdata.buff_group, memberbuffdata.buff_sub_group, GuildMemberBuffOption, FriendManager.instance.myData.now, GuildMemberEndTime, memberbuffdata.shop_sn);
            }
        }

        public void FortressInfoSettingAlly()
        {
            // Rebuilds the ally summary from scratch. The guild id is taken from the local
            // player's guild data, and the name and level from allyGuildInfo.
            allyGuildFortressInfo.Reset();

            allyGuildFortressInfo.GID = FriendManager.instance.myData.guildData.gid;
            allyGuildFortressInfo.name = allyGuildInfo.guildName;
            allyGuildFortressInfo.level = allyGuildInfo.guildLevel;
            // totalLife counts ready members. The attack maximum is that count times
            // Common.MaxAttackCount; for example, 20 ready members and a MaxAttackCount of 3 give
            // 60.
            allyGuildFortressInfo.totalLife
                = _allyGuildMemberDeckInfo.FindAll(data => data.isBattlePossible).Count;
            allyGuildFortressInfo.totalAtkCnt = GetAttackCountAlly();
            allyGuildFortressInfo.totalAtkMaxCnt = allyGuildFortressInfo.totalLife * Common.MaxAttackCount;

            // Before a match, ReadyLifeSetting fills the life values. After a match they are
            // counted from member states, so the ally list must be parsed first.
            if (IsMatchedBattle == false)
            {
                allyGuildFortressInfo.ReadyLifeSetting();
            }
            else
            {
                // Life counts ready members whose state is Living or UnderAttack.
                allyGuildFortressInfo.life = _allyGuildMemberDeckInfo.FindAll(
                    data => (data.isBattlePossible &&
                    (data.state == GuildBattleMemberState.Living || data.state == GuildBattleMemberState.UnderAttack)))
                    .Count;

                // Slot i of the fortress array holds fortress number i + 1; its totalLife is the
                // number of ready members assigned there, and its life is those still alive.
                for (int i = 0; i < allyGuildFortressInfo.fortress.Length; i++)
                {
                    List<GuildBattleMemberInfo> list = instance.GetFortressAllyList(i + 1);

                    allyGuildFortressInfo.fortress[i].life = list.FindAll(data => (data.isBattlePossible &&
                    (data.state == GuildBattleMemberState.Living || data.state == GuildBattleMemberState.UnderAttack)))
                        .Count;

                    allyGuildFortressInfo.fortress[i].totalLife = list.Count;
                }

            }
        }

        public void FortressInfoSettingEnemy()
        {
            // Unlike the ally summary, before a match only ReadySetting runs, so the enemy id,
            // name, level and attack totals are not set.
            enemyGuildFortressInfo.Reset();

            if (IsMatchedBattle == false)
            {
                enemyGuildFortressInfo.ReadySetting();
            }
            else
            {
                // After a match, these values come from enemyGuildInfo, which must be assigned
                // before this call.
                enemyGuildFortressInfo.GID = enemyGuildInfo.GID;
                enemyGuildFortressInfo.name = enemyGuildInfo.guildName;
                enemyGuildFortressInfo.level = enemyGuildInfo.guildLevel;

                enemyGuildFortressInfo.life = _enemyGuildMemberDeckInfo.FindAll(
                    data => (data.isBattlePossible &&
                    (data.state == GuildBattleMemberState.Living || data.state == GuildBattleMemberState.UnderAttack)))
                    .Count;
                // Same counting rules as the ally side: ready members make up totalLife, and those
                // Living or UnderAttack make up life.
                enemyGuildFortressInfo.totalLife
                        = _enemyGuildMemberDeckInfo.FindAll(data => data.isBattlePossible).Count;

                enemyGuildFortressInfo.totalAtkCnt = GetAttackCountEnemy();
                enemyGuildFortressInfo.totalAtkMaxCnt = enemyGuildFortressInfo.totalLife * Common.MaxAttackCount;

                // Each fortress slot i counts the enemies assigned to fortress i + 1, using the
                // same rules as the ally loop.
                for (int i = 0; i < enemyGuildFortressInfo.fortress.Length; i++)
                {
                    List<GuildBattleMemberInfo> list = instance.GetFortressEnemyList(i + 1);

                    enemyGuildFortressInfo.fortress[i].life = list.FindAll(data => (data.isBattlePossible &&
                    (data.state == GuildBattleMemberState.Living || data.state == GuildBattleMemberState.UnderAttack)))
                        .Count;

                    enemyGuildFortressInfo.fortress[i].totalLife = list.Count;
                }

            }
        }
    }

}
