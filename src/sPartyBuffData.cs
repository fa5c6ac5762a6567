/*
 * Decides whether a party buff entry applies to a three-character team. The id alone selects the
 * rule kind: below 1000 it matches named characters, 1100 and above it matches attack types, and
 * 1000 to 1099 matches character grades. count, grade and atkType are also derived only from the
 * id. IsValidPartyBuff and IsValidPartyBuffEnemy pick the three CharacterData objects that form
 * the relevant team from the current scene, game mode and open popups. Both then hand them to
 * IsApplied, where an unset team position stays null and counts as character 0, grade 0 or attack
 * type None.
 */
using UnityEngine;
/// <summary>
/// One buff definition held as plain fields; char1 to char3 are the character ids a character-kind
/// buff asks for, and the type/value pairs are carried alongside.
/// </summary>
public class sPartyBuffData
{
    public int      id;
    public string   name;
    public int      char1;
    public int      char2;
    public int      char3;
    public int      type1;
    public int      value1;
    public int      type2;
    public int      value2;
    public int      type3;
    public int      value3;
    public int      type4;
    public int      value4;


    /// <summary>
    /// Number of matching members the buff needs. Character-kind always needs 3; for the other
    /// kinds even ids need 3 and odd ids need 2, e.g. id 1104 gives 3 and 1105 gives 2.
    /// </summary>
    public int count {
        get {
            if (IsCharacterType())
                return 3;
            return (id % 2 == 0 ? 3 : 2);
        }
    }

    /// <summary>
    /// Grade-kind target grade, dropping by one for every two ids with integer division: ids 1000
    /// and 1001 give 7, and 1002 and 1003 give 6. Each grade therefore has a three-member and a
    /// two-member variant through count. Character-kind returns 6 and attack-kind returns 0.
    /// </summary>
    public int grade {
        get {
            if (IsCharacterType()) return 6;
            if (IsGradeType()) return 7 - (id - 1000) / 2;
            return 0;
        }
    }

    /// <summary>
    /// Maps the eight ids 1100 to 1107 in pairs to four attack types, with the even id of each pair
    /// being the three-member variant; every other id, grade- and character-kind included, gives
    /// None.
    /// </summary>
    public CharacterAttackType atkType { get {
                switch (id) {
                    case 1100:
                    case 1101:
                        return CharacterAttackType.Attack;
                    case 1102:
                    case 1103:
                        return CharacterAttackType.Defense;
                    case 1104:
                    case 1105:
                        return CharacterAttackType.Complex;
                    case 1106:
                    case 1107:
                        return CharacterAttackType.Support;
                    default:
                        return CharacterAttackType.None;
                }
            }
    }

    /// <summary>
    /// The three kind tests split all ints without overlap: below 1000 is character, 1100 or more
    /// is attack, and whatever is left (1000 to 1099) is grade through IsGradeType.
    /// </summary>
    public bool IsCharacterType() {
        return id < 1000;
    }
    public bool IsAttackType() {
        return id >= 1100;
    }
    public bool IsGradeType() {
        return !IsCharacterType() && !IsAttackType();
    }

    /// <summary>
    /// Collects the player's current three team members and tests the buff against them. slot
    /// chooses one of several stored teams in arena and team PvP modes, and the default -1 skips
    /// that branch so later branches read the currently loaded team. Branches are tried top to
    /// bottom and the first match wins, so a scene test above takes precedence over a game-mode
    /// test below it. A position no branch fills stays null.
    /// </summary>
    public bool IsValidPartyBuff(int slot = -1)
    {
        CharacterData d1 = null;
        CharacterData d2 = null;
        CharacterData d3 = null;

        if (!GuildBattle.Common.IsGuildBattleScene()) {
            if (LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo)) {
                d1 = UserInfoMain.instance.GetCharacterDataBySlotIndex(1);
                d2 = UserInfoMain.instance.GetCharacterDataBySlotIndex(2);
                d3 = UserInfoMain.instance.GetCharacterDataBySlotIndex(3);
            }
            else if (LobbySceneBase.IsCurrentScene(LobbyScene.HallOfFrame)) {
                d1 = HallOfFrameMain.instance.GetCharacterDataBySlotIndex(1);
                d2 = HallOfFrameMain.instance.GetCharacterDataBySlotIndex(2);
                d3 = HallOfFrameMain.instance.GetCharacterDataBySlotIndex(3);
            }
            else if (LobbySceneBase.IsCurrentScene(LobbyScene.BossRaid) || (CommonUtil.IsInGame() && (SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid))) {
                long csn1 = 0, csn2 = 0, csn3 = 0;
                if (AbstractPopupUI<TeamEditorPopup>.IsShow()) {
                    csn1 = AbstractPopupUI<TeamEditorPopup>.instance.GetDeckSlotCSN(0);
                    csn2 = AbstractPopupUI<TeamEditorPopup>.instance.GetDeckSlotCSN(1);
                    csn3 = AbstractPopupUI<TeamEditorPopup>.instance.GetDeckSlotCSN(2);
                }
                else if (AbstractPopupUI<AwakeRaidTeamEditorPopup>.IsShow()) {
                    csn1 = AbstractPopupUI<AwakeRaidTeamEditorPopup>.instance.GetDeckSlotCSN(0);
                    csn2 = AbstractPopupUI<AwakeRaidTeamEditorPopup>.instance.GetDeckSlotCSN(1);
                    csn3 = AbstractPopupUI<AwakeRaidTeamEditorPopup>.instance.GetDeckSlotCSN(2);
                }
                else {
                    csn1 = SharedData.GetBossRaidDeckCSN(0);
                    csn2 = SharedData.GetBossRaidDeckCSN(1);
                    csn3 = SharedData.GetBossRaidDeckCSN(2);
                }

                d1 = FriendManager.instance.GetMyCharacterData(csn1);
                d2 = FriendManager.instance.GetMyCharacterData(csn2);
                d3 = FriendManager.instance.GetMyCharacterData(csn3);
            }
            else if (slot != -1) {
                if (LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena)) {
                    // Defence pages read the defence deck and every other arena page reads the
                    // attack deck; slot picks the team inside the deck and the second argument the
                    // position.
                    if (ArenaMain.instance._state == ArenaMain.ArenaPage.DefenceList || ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage) {
                        DeckInfo    _deck = ArenaMain.myArenaData._defenceDeck;
                        d1 = _deck.GetCharacterData(slot, 0);
                        d2 = _deck.GetCharacterData(slot, 1);
                        d3 = _deck.GetCharacterData(slot, 2);
                    }
                    else {
                        DeckInfo _deck = ArenaMain.myArenaData._attackDeck;
                        d1 = _deck.GetCharacterData(slot, 0);
                        d2 = _deck.GetCharacterData(slot, 1);
                        d3 = _deck.GetCharacterData(slot, 2);
                    }
                }
                else if (SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.GrandArena) {
                    // myArenaSlot is a flat list with three entries per team, so slot 2 reads
                    // indices 6, 7 and 8.
                    int idx = slot * 3;
                    d1 = SharedData.GetInGameCharacter(SharedData.myArenaSlot[idx].get());
                    d2 = SharedData.GetInGameCharacter(SharedData.myArenaSlot[idx + 1].get());
                    d3 = SharedData.GetInGameCharacter(SharedData.myArenaSlot[idx + 2].get());
                }
                else if(SharedData.GetGameMode() == GameMode.UnderTemple || SharedData.GetGameMode() == GameMode.EventDescent || SharedData.GetGameMode() == GameMode.LiPin){
                    d1 = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
                    d2 = FriendManager.instance.GetMyCharacterDataBySlotIndex(2);
                    d3 = FriendManager.instance.GetMyCharacterDataBySlotIndex(3);
                }
                else if(CommonUtil.IsTeamPvP()){
                    long csn1 = -1, csn2 = -1, csn3 = -1;
                    if (AbstractPopupUI<PVPTeamManager>.IsCreated()) {
                        csn1 = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetCharacterCSN( slot, 0 );
                        csn2 = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetCharacterCSN( slot, 1 );
                        csn3 = AbstractPopupUI<PVPTeamManager>.instance.deckInfo.GetCharacterCSN( slot, 2 );
                    }
                    else {
                        int idx = slot * 3;
                        csn1 = SharedData.GetMyPvPInfoStorage_ByIndex(idx + 0);
                        csn2 = SharedData.GetMyPvPInfoStorage_ByIndex(idx + 1);
                        csn3 = SharedData.GetMyPvPInfoStorage_ByIndex(idx + 2);
                    }
                    d1 = FriendManager.instance.GetMyCharacterData(csn1);
                    d2 = FriendManager.instance.GetMyCharacterData(csn2);
                    d3 = FriendManager.instance.GetMyCharacterData(csn3);
                }
            }
            else if (SharedData.GetMyPvPSlotList().Count > 0) {
                long csn1 = SharedData.GetMyPvPSlot(0 + SharedData.MyLoadingPoint);
                long csn2 = SharedData.GetMyPvPSlot(1 + SharedData.MyLoadingPoint);
                long csn3 = SharedData.GetMyPvPSlot(2 + SharedData.MyLoadingPoint);
                d1 = SharedData.GetInGameCharacter(csn1);
                d2 = SharedData.GetInGameCharacter(csn2);
                d3 = SharedData.GetInGameCharacter(csn3);
            }
            else {
                // Guild battlefield screens outside a match read the team deck keyed 1 to 3; each
                // ContainsKey guard leaves a missing position null instead of throwing.
                if (CommonUtil.IsInGame() == false && (LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleField) || LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleFieldLobby))){
                    if(SharedData.m_BattleFieldTeamDeck.ContainsKey(1)){
                        d1 = SharedData.m_BattleFieldTeamDeck[1];
                    }
                    if(SharedData.m_BattleFieldTeamDeck.ContainsKey(2)){
                        d2 = SharedData.m_BattleFieldTeamDeck[2];
                    }
                    if(SharedData.m_BattleFieldTeamDeck.ContainsKey(3)){
                        d3 = SharedData.m_BattleFieldTeamDeck[3];
                    }                    
                }
				else if (SharedData.GetGameMode () == GameMode.CHANCELAND) {
					d1 = ChanceLandDataManager.instance.GetBattleDeckCharacterData (0);
					d2 = ChanceLandDataManager.instance.GetBattleDeckCharacterData (1);
					d3 = ChanceLandDataManager.instance.GetBattleDeckCharacterData (2);
				}
                else {
                    // Fallback for every remaining case: the player's default 1-based team
                    // positions.
                    d1 = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
                    d2 = FriendManager.instance.GetMyCharacterDataBySlotIndex(2);
                    d3 = FriendManager.instance.GetMyCharacterDataBySlotIndex(3);
                }
            }
        }
        else {
            // Guild battle scenes: a guild PvP match reads the loaded in-game team as in the PvP
            // branch above; otherwise the first team (slot 0) of the guild battle deck is used,
            // taken from an existing team editor when there is one.
            if (CommonUtil.IsInGame() && SharedData.GetGameMode() == GameMode.PvP) {
                if (SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1) {
                    long csn1 = SharedData.GetMyPvPSlot(0 + SharedData.MyLoadingPoint);
                    long csn2 = SharedData.GetMyPvPSlot(1 + SharedData.MyLoadingPoint);
                    long csn3 = SharedData.GetMyPvPSlot(2 + SharedData.MyLoadingPoint);
                    d1 = SharedData.GetInGameCharacter(csn1);
                    d2 = SharedData.GetInGameCharacter(csn2);
                    d3 = SharedData.GetInGameCharacter(csn3);
                }
                else {
                    // A created editor with a null deckInfo leaves all three members null instead
                    // of falling back to the saved guild deck.
                    if (AbstractPopupUI<GuildBattle.GuildBattleTeamEditor>.IsCreated()) {
                        var deck = AbstractPopupUI<GuildBattle.GuildBattleTeamEditor>.instance.deckInfo;
                        if (deck != null) {
                            d1 = deck.GetCharacterData(0, 0);
                            d2 = deck.GetCharacterData(0, 1);
                            d3 = deck.GetCharacterData(0, 2);
                        }
                    }
                    else {
                        d1 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 0);
                        d2 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 1);
                        d3 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 2);
                    }
                }
            }
            else {
                if (AbstractPopupUI<GuildBattle.GuildBattleTeamEditor>.IsCreated()) {
                    var deck = AbstractPopupUI<GuildBattle.GuildBattleTeamEditor>.instance.deckInfo;
                    if (deck != null) {
                        d1 = deck.GetCharacterData(0, 0);
                        d2 = deck.GetCharacterData(0, 1);
                        d3 = deck.GetCharacterData(0, 2);
                    }
                }
                else {
                    d1 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 0);
                    d2 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 1);
                    d3 = GuildBattle.GuildBattleData.instance.myBattleDeck.GetCharacterData(0, 2);
                }
            }
        }
        return IsApplied(d1, d2, d3);
    }

    /// <summary>
    /// Same test for the opposing team, but only in PvP; other game modes and the Guild_3vs1 PvP
    /// mode return false before any check runs.
    /// </summary>
    public bool IsValidPartyBuffEnemy(int slot)
    {
        CharacterData d1 = null;
        CharacterData d2 = null;
        CharacterData d3 = null;

        if (SharedData.GetGameMode() == GameMode.PvP) {
            if (SharedData.pvpMode == PVP_Mode.Guild) {
                long csn1 = SharedData.GetEnemyPvPSlot(0 + SharedData.EnemyLoadingPoint);
                long csn2 = SharedData.GetEnemyPvPSlot(1 + SharedData.EnemyLoadingPoint);
                long csn3 = SharedData.GetEnemyPvPSlot(2 + SharedData.EnemyLoadingPoint);
                d1 = SharedData.GetInGameEnemy(csn1);
                d2 = SharedData.GetInGameEnemy(csn2);
                d3 = SharedData.GetInGameEnemy(csn3);
            }
            else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1) {
                return false;
            }
            else {
                if (slot != -1) {
                    // With a slot, the enemy list must hold exactly nine characters, three per
                    // team, or the result is false. For slots 0 to 2, slot * 3 + 2 then stays
                    // inside the list; e.g. slot 1 reads entries 3 to 5.
                    if (FriendManager.instance.enemyData.character_list.Count != 9)
                        return false;
                    int idx = slot * 3;
                    d1 = FriendManager.instance.enemyData.character_list[idx];
                    d2 = FriendManager.instance.enemyData.character_list[idx + 1];
                    d3 = FriendManager.instance.enemyData.character_list[idx + 2];
                }
                else {
                    // Without a slot, fewer than three enemy characters gives false; otherwise the
                    // loaded enemy team is read at EnemyLoadingPoint plus 0, 1 and 2.
                    if (FriendManager.instance.enemyData.character_list.Count < 3) {
                        return false;
                    }
                    long csn1 = SharedData.GetEnemyPvPSlot(0 + SharedData.EnemyLoadingPoint);
                    long csn2 = SharedData.GetEnemyPvPSlot(1 + SharedData.EnemyLoadingPoint);
                    long csn3 = SharedData.GetEnemyPvPSlot(2 + SharedData.EnemyLoadingPoint);
                    d1 = SharedData.GetInGameEnemy(csn1);
                    d2 = SharedData.GetInGameEnemy(csn2);
                    d3 = SharedData.GetInGameEnemy(csn3);
                }
            }
        }
        else {
            return false;
        }
        return IsApplied(d1, d2, d3);
    }

    /// <summary>
    /// Each check returns false unless the buff is its own kind, so at most one of the three can
    /// decide the result and the order of the OR does not change it.
    /// </summary>
    bool IsApplied(CharacterData d1, CharacterData d2, CharacterData d3)
    {
        return (CheckCharacterTypeBuff(d1, d2, d3) || CheckGradeTypeBuff(d1, d2, d3) || CheckAttackTypeBuff(d1, d2, d3));
    }

    /// <summary>
    /// Every member's character id must be one of char1 to char3. Order is free and repeats are
    /// allowed: with 5, 7, 9 the teams 9, 5, 7 and 5, 5, 9 both pass while 5, 7, 8 fails. A null
    /// member counts as character 0.
    /// </summary>
    public bool CheckCharacterTypeBuff(CharacterData d1, CharacterData d2, CharacterData d3) {
        if (!IsCharacterType())
            return false;

        int c1 = d1 != null ? d1.character : 0;
        int c2 = d2 != null ? d2.character : 0;
        int c3 = d3 != null ? d3.character : 0;
        if( ( c1 == char1 || c1 == char2 || c1 == char3 ) &&
            ( c2 == char1 || c2 == char2 || c2 == char3 ) &&
            ( c3 == char1 || c3 == char2 || c3 == char3 ) )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Three equal grades need the buff's grade and a count of 3. Otherwise the grade shared by a
    /// pair (0 if all three differ) needs the buff's grade and a count of 2. For grades 6, 6, 5, id
    /// 1003 applies but 1002 does not; for 6, 6, 6 it is the other way round.
    /// </summary>
    public bool CheckGradeTypeBuff(CharacterData c1, CharacterData c2, CharacterData c3) {
        if (!IsGradeType())
            return false;

        int g1 = c1 != null ? c1.grade : 0;
        int g2 = c2 != null ? c2.grade : 0;
        int g3 = c3 != null ? c3.grade : 0;
        if (g1 == g2 && g2 == g3) {
            return grade == g1 && count == 3;
        }
        else {
            int validGrade = 0;
            if (g1 == g2) validGrade = g1;
            else if (g1 == g3) validGrade = g3;
            else if (g2 == g3) validGrade = g2;
            return grade == validGrade && count == 2;
        }
    }

    /// <summary>
    /// Same triple-or-pair rule as CheckGradeTypeBuff, applied to attack types looked up from each
    /// member's character id. A null member counts as None, and validType stays None when all three
    /// differ. E.g. Attack, Attack, Support applies id 1101 (count 2) but not 1100 (count 3).
    /// </summary>
    public bool CheckAttackTypeBuff(CharacterData c1, CharacterData c2, CharacterData c3) {
        if (!IsAttackType())
            return false;

        CharacterAttackType t1 = c1 != null ? CharacterDataManager.GetCharacterAttackType(c1.character) : CharacterAttackType.None;
        CharacterAttackType t2 = c2 != null ? CharacterDataManager.GetCharacterAttackType(c2.character) : CharacterAttackType.None;
        CharacterAttackType t3 = c3 != null ? CharacterDataManager.GetCharacterAttackType(c3.character) : CharacterAttackType.None;
        if (t1 == t2 && t2 == t3) {
            return atkType == t1 && count == 3;
        }
        else {
            CharacterAttackType validType = CharacterAttackType.None;
            if (t1 == t2) validType = t1;
            else if (t1 == t3) validType = t3;
            else if (t2 == t3) validType = t2;
            return atkType == validType && count == 2;
        }
    }
}
