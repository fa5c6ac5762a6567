/*
 * Drives the two-sided battle HUD: three portrait slots for the local side, three for the
 * opponent, and name or guild bars above them. Awake packs the serialized slot fields into two
 * arrays that every other method indexes by slot, so it must run before any of them.
 * SetPlayerImages reads SharedData.pvpMode and draws characters from SharedData, FriendManager or
 * GuildBattleData. ResetMyHUD and ResetEnemyHUD redraw one side in the Normal and Friend modes.
 * Per-frame calls for HP, cooldowns, skill locks, buffs and beyond state each go to one
 * PlayerImage, picked by slot index.
 */
using System.Collections.Generic;
using UnityEngine;
using TORRALOR;
using NS_ITEM;
using GuildBattle;

public class HUDManager_pvp : HUDManager
{
    /// <summary>
    /// Second and third portraits of the local side; the first is the inherited player field,
    /// joined to these two in Awake.
    /// </summary>
    public PlayerImage player2;
	public PlayerImage player3;
    /// <summary>
    /// Opponent portraits, which become slots 0, 1 and 2 of enemyImage in that order.
    /// </summary>
    public PlayerImage enemy;
    public PlayerImage enemy2;
    public PlayerImage enemy3;

    /// <summary>
    /// Profile and name written by SetMyPVPBar; the guild bar below takes its place in the Guild
    /// and Guild_3vs1 modes.
    /// </summary>
    public GameObject myNameBar;
    public UITexture myProfile;
    public UILabel myName;

    /// <summary>
    /// Guild battle bar, filled by SetGuildBattleAllyBar with the member name, the guild name and a
    /// small level icon.
    /// </summary>
    public GameObject myGuildBar;
    public UIGuildLevelIcon myGuildLevelIcon;
    public UILabel myGuildMemberName;
    public UILabel myGuildName;

    public GameObject enemyNameBar;
    public UITexture enemyProfile;
    public UILabel enemyName;

    public GameObject enemyGuildBar;
    public UIGuildLevelIcon enemyGuildLevelIcon;
    public UILabel enemyGuildMemberName;
    public UILabel enemyGuildName;

    // PVP variables
    PlayerImage[] pvpImage = null;
    /// <summary>
    /// Both arrays hold exactly three entries, built in Awake. The array index is the HUD slot, not
    /// a position in a server slot list.
    /// </summary>
    PlayerImage[] enemyImage = null;

    protected override void Awake()
    {
        // Sets the shared instance field to this HUD before the slot arrays are built; the arrays
        // stay null until Awake has run.
        instance = this;
        pvpImage = new PlayerImage[] {player, player2, player3};
        enemyImage = new PlayerImage[] {enemy, enemy2, enemy3};
    }

    public override void ResetMyHUD()
    {
        // Only the Normal mode and the two Friend modes are redrawn here; every other mode leaves
        // the local side as it is.
        if (SharedData.pvpMode == PVP_Mode.Normal || SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend )
        {
            myNameBar.SetActive(true);
            myGuildBar.SetActive(false);

            // pvpImage
            int i = 0;
            List<TorraLorLong> myOrgArr = SharedData.GetMyPvPSlotList();
            if (myOrgArr != null)
            {
                // Only the three entries starting at MyLoadingStartPoint are shown, and i % 3
                // folds them onto the three portraits. With a start of 3, entries 3, 4 and 5 land
                // in portraits 0, 1 and 2. An entry past the end of the list, or one whose serial
                // is zero or negative, is skipped and leaves its portrait unchanged.
                i = SharedData.MyLoadingStartPoint;
                for (; i < SharedData.MyLoadingStartPoint + 3; i++)
                {
                    if(myOrgArr.Count > i)
                    {
                        long csn = myOrgArr[i].get();
                        if (csn > 0)
                        {
                            CharacterData character = FriendManager.instance.GetMyCharacterData(csn);	// User
                            SetCharacterImage(csn, character, pvpImage[i % 3]);
                        }
                    }
                }
            }

            // Friend and Guild_Friend matches pass an empty guild name, so SetMyPVPBar shows the
            // nickname alone with no guild line.
            string user_guildName = SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend ? string.Empty : FriendManager.instance.myData.guildData.name;

            SetMyPVPBar(
                FriendManager.instance.myData.nick,
                FriendManager.instance.myData.kakaoUserData.profile_image_url,
                FriendManager.instance.myData.kakaoUserData.userid,
                user_guildName);
        }
    }

    public override void ResetEnemyHUD()
    {
        if (SharedData.pvpMode == PVP_Mode.Normal || SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend)
        {
            enemyNameBar.SetActive(true);
            enemyGuildBar.SetActive(false);

            // enemyImage
            int i = 0;
            List<TorraLorLong> enemyList = SharedData.GetEnemyPvPSlotList();
            if (enemyList != null)
            {
                // Uses the same three-entry window as the local side, starting at
                // EnemyLoadingStartPoint. Unlike the local side, an enemy serial with no character
                // data is skipped rather than passed on.
                i = SharedData.EnemyLoadingStartPoint;
                for (; i < SharedData.EnemyLoadingStartPoint + 3; i++)
                {
                    if(enemyList.Count > i)
                    {
                        long csn = enemyList[i].get();
                        if (csn > 0)
                        {
                            CharacterData character = FriendManager.instance.GetEnemyCharacterData(csn);
                            if (character != null)
                            {
                                SetCharacterImage(csn, character, enemyImage[i % 3]);
                            }
                        }
                    }
                }
            }

            string enemy_guildName = SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend ? string.Empty : FriendManager.instance.enemyData.guildName;

            SetEnemyPVPBar(
                FriendManager.instance.enemyData.nick,
                FriendManager.instance.enemyData.profile_image_url,
                FriendManager.instance.enemyData.userid,
                enemy_guildName);
        }
    }

    public override void SetPlayerImages()
    {
        // SliverStar shares this branch with the Normal and Friend modes, so it gets name bars and
        // the same slot windows; the Reset methods above do not handle it.
        if (SharedData.pvpMode == PVP_Mode.Normal
            || SharedData.pvpMode == PVP_Mode.Friend
            || SharedData.pvpMode == PVP_Mode.Guild_Friend
            || SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            myNameBar.SetActive(true);
            enemyNameBar.SetActive(true);
            myGuildBar.SetActive(false);
            enemyGuildBar.SetActive(false);

            // pvpImage
            int i = 0;
            List<TorraLorLong> myOrgArr = SharedData.GetMyPvPSlotList();
            if (myOrgArr != null)
            {
                i = SharedData.MyLoadingStartPoint;
                for (; i < SharedData.MyLoadingStartPoint + 3; i++)
                {
                    if(myOrgArr.Count > i)
                    {
                        long csn = myOrgArr[i].get();
                        if (csn > 0)
                        {
                            CharacterData character = FriendManager.instance.GetMyCharacterData(csn);	// User
                            SetCharacterImage(csn, character, pvpImage[i % 3]);
                        }
                    }
                }
            }

            // enemyImage
            List<TorraLorLong> enemyList = SharedData.GetEnemyPvPSlotList();
            if (enemyList != null)
            {
                i = SharedData.EnemyLoadingStartPoint;
                for (; i < SharedData.EnemyLoadingStartPoint + 3; i++)
                {
                    if (enemyList.Count > i)
                    {
                        long csn = enemyList[i].get();
                        if (csn > 0)
                        {
                            CharacterData character = FriendManager.instance.GetEnemyCharacterData(csn);
                            if (character != null)
                            {
                                SetCharacterImage(csn, character, enemyImage[i % 3]);
                            }
                        }
                    }
                }
            }

            string user_guildName = SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend ? string.Empty : FriendManager.instance.myData.guildData.name;
            string enemy_guildName = SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend ? string.Empty : FriendManager.instance.enemyData.guildName;

            SetMyPVPBar(
                FriendManager.instance.myData.nick,
                FriendManager.instance.myData.kakaoUserData.profile_image_url,
                FriendManager.instance.myData.kakaoUserData.userid,
                user_guildName);

            SetEnemyPVPBar(
                FriendManager.instance.enemyData.nick,
                FriendManager.instance.enemyData.profile_image_url,
                FriendManager.instance.enemyData.userid,
                enemy_guildName);
        }


        else if (SharedData.pvpMode == PVP_Mode.Guild)
        {
            myGuildBar.SetActive(true);
            enemyGuildBar.SetActive(true);
            myNameBar.SetActive(false);
            enemyNameBar.SetActive(false);

            // Guild battles take both decks from GuildBattleData rather than SharedData and fill
            // slots 0 to 2 directly, with no start-point window.
            GuildBattleMemberInfo allyData = GuildBattleData.instance.AllyPvPDeckInfo;
            GuildBattleMemberInfo enemyData = GuildBattleData.instance.EnemyPvPDeckInfo;
            for (int slotIndex = 0; slotIndex < 3; ++slotIndex)
            {
                
                // The serial comes from the deck with a first argument of 0, and the same deck
                // supplies the matching character data.
                long allyCSN = allyData.deckInfo.GetCharacterCSN(0, slotIndex);
                CharacterData allyCharacterData = allyData.deckInfo.GetCharacterData(allyCSN);

                SetCharacterImage(allyCSN, allyCharacterData, pvpImage[slotIndex]);

                long enemyCSN = enemyData.deckInfo.GetCharacterCSN(0, slotIndex);
                CharacterData enemyCharacterData = enemyData.deckInfo.GetCharacterData(enemyCSN);

                SetCharacterImage(enemyCSN, enemyCharacterData, enemyImage[slotIndex]);                
            }

            SetGuildBattleAllyBar(allyData.nick, allyData.guildName, allyData.guildLevel);
            SetGuildBattleEnemyBar(enemyData.nick, enemyData.guildName, enemyData.guildLevel);
        }

        else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            // In the three-versus-one mode only the ally guild bar is visible, though both guild
            // bars still get their text below.
            myGuildBar.SetActive(true);
            enemyGuildBar.SetActive(false);
            myNameBar.SetActive(false);
            enemyNameBar.SetActive(false);

            GuildBattleMemberInfo allyData = GuildBattleData.instance.AllyPvPDeckInfo;
            GuildBattleMemberInfo enemyData = GuildBattleData.instance.EnemyPvPDeckInfo;
            for (int slotIndex = 0; slotIndex < 3; ++slotIndex)
            {

                long allyCSN = allyData.deckInfo.GetCharacterCSN(0, slotIndex);
                CharacterData allyCharacterData = allyData.deckInfo.GetCharacterData(allyCSN);
                SetCharacterImage(allyCSN, allyCharacterData, pvpImage[slotIndex]);

                // Enemy portraits are blanked with zero ids, a zero serial and an empty skill
                // string rather than drawn from a deck.
                enemyImage[slotIndex].SetPlayerImage(0, 0, string.Empty, 0);
            }

            SetGuildBattleAllyBar(allyData.nick, allyData.guildName, allyData.guildLevel);
            SetGuildBattleEnemyBar(enemyData.nick, enemyData.guildName, enemyData.guildLevel);
        }

        else if (SharedData.pvpMode == PVP_Mode.GrandArena)
        {
            // GrandArena passes both sides' guild names as they are, without the blanking used in
            // the Friend modes.
            myGuildBar.SetActive(false);
            enemyGuildBar.SetActive(false);

            SetMyPVPBar(FriendManager.instance.myData.nick, FriendManager.instance.myData.kakaoUserData.profile_image_url, FriendManager.instance.myData.kakaoUserData.userid, FriendManager.instance.myData.guildData.name);
            SetEnemyPVPBar(FriendManager.instance.enemyData.nick, FriendManager.instance.enemyData.profile_image_url, FriendManager.instance.enemyData.userid, FriendManager.instance.enemyData.guildName);

            for (int i = 0; i < 3; ++i)
            {
                // pvpImage
                int index = i + SharedData.arenaRound * 3;
                
                long csn = SharedData.myArenaSlot[index].get();
                CharacterData character = FriendManager.instance.GetMyCharacterData(csn);
                SetCharacterImage(csn, character, pvpImage[i]);
                
                // enemyImage
                CharacterData enemyCharacter = (CharacterData)FriendManager.instance.enemyData.character_list[index].Clone();
                SetCharacterImage(enemyCharacter.csn, enemyCharacter, enemyImage[i]);
            }
        }
    }

    /// <summary>
    /// Tower battles take characters from the live AI lists instead of slot lists. AI index i maps
    /// straight to portrait i, so each list must hold at most three AIs.
    /// </summary>
    public override void SetPlayerImagesForTower()
    {
        List<AI> playerAIList = LevelManager.instance.GetPlayerAIList();
        for (int i = 0; i < playerAIList.Count; ++i)
        {
            AI ai = playerAIList[i];
            CharacterData character = FriendManager.instance.GetMyCharacterData(ai.csn);
            SetCharacterImage(ai.csn, character, pvpImage[i]);
        }

        List<AI> enemyAIList = LevelManager.instance.GetEnemyAIList();
        for (int i = 0; i < enemyAIList.Count; ++i)
        {
            AI ai = enemyAIList[i];
            CharacterData character = FriendManager.instance.GetEnemyCharacterData(ai.csn);
            SetCharacterImage(ai.csn, character, enemyImage[i]);
        }
    }

    /// <summary>
    /// Every fill path uses this to draw one portrait from character data. A null portrait is
    /// skipped, but character must be non-null because its fields are read without a check.
    /// </summary>
    void SetCharacterImage(long csn, CharacterData character, PlayerImage image)
    {
        if (image == null)
        {
            return;
        }

        // A nonzero skinIdx is passed in place of the character id, so a skinned character shows
        // its skin art.
        if (character.skinIdx != 0)
        {
            image.SetPlayerImage(character.skinIdx, csn, character.skillChange, character.enchant_lv);
        }
        else
        {
            image.SetPlayerImage(character.character, csn, character.skillChange, character.enchant_lv);
        }

        // The level, strategy and enchant displays are layered on after the base image is set.
        image.SetLevel(character.level);
        image.SetStrategy(character.strategyType);
        image.SetEnchantLevel(character);
        image.SetDarkEnchantThumb(character.characterClass, character.grade, character.enchant_lv);
    }

    /// <summary>
    /// slotIndex % 3 maps any slot number onto the three portraits; for example, slot 4 lands on
    /// portrait 1. A null portrait is skipped.
    /// </summary>
    public override void SetCharacterSkillIcon(int characterId, long csn, CharacterData character, bool isEnemy, int slotIndex)
    {
        PlayerImage image = null;
        if (isEnemy)
        {
            image = enemyImage[slotIndex % 3];
        }
        else
        {
            image = pvpImage[slotIndex % 3];
        }

        if (null != image)
        {
            image.SetPlayerSkill(characterId, csn, character.skillChange);
        }
    }

    /// <summary>
    /// Local-side updates index pvpImage directly, so index must be 0 to 2 and that portrait must
    /// be assigned. The enemy-side versions below skip a null portrait but still need an index in
    /// range.
    /// </summary>
    public override void UpdatePvPHP(int index, long hp, long maxhp)
    {
        pvpImage[index].UpdateHP(hp, maxhp);
    }

    public override void UpdateEnemyHP(int index, long hp, long maxhp)
    {
        if (enemyImage[index] != null)
            enemyImage[index].UpdateHP(hp, maxhp);
    }

    public override void UpdatePvPCooltime(int index, int skillindex, float delta)
    {
        pvpImage[index].UpdateSkillCooltime(skillindex, delta);
    }

    public override void UpdateEnemyCooltime(int index, int skillindex, float delta)
    {
        if (enemyImage[index] != null)
            enemyImage[index].UpdateSkillCooltime(skillindex, delta);
    }

    public override void PvPLockSkill(int index, int skillindex, bool bLock)
    {
        pvpImage[index].LockSkill(skillindex, bLock);
    }

    public override void EnemyLockSkill(int index, int skillindex, bool bLock)
    {
        if (enemyImage[index] != null)
            enemyImage[index].LockSkill(skillindex, bLock);
    }

    /// <summary>
    /// Only the upper bound of index is checked, so index must be non-negative and the portrait
    /// assigned.
    /// </summary>
    public override void SetBeyondEffect(bool tf, int index = 0)
    {
        if (pvpImage.Length > index)
        {
            pvpImage[index].SetBeyondState(tf);
        }
    }

    public override void SetEnemyBeyondEffect(bool tf, int index)
    {
        if (enemyImage.Length > index)
        {
            enemyImage[index].SetBeyondState(tf);
        }
    }

    /// <summary>
    /// The label is an optional guild line followed by the nickname, which is cut to eight
    /// characters plus "..." when longer. A guild name and nick "ABCDEFGHIJ" give the guild name as
    /// formatted by GetGuildNameFromPVP, a newline, then "ABCDEFGH...". The profile texture is then
    /// requested from ImageCacheLoader, keyed by userid.
    /// </summary>
    void SetMyPVPBar(string nick, string profile_url, string userid, string guildName)
    {
        string guildNameAndLine = string.Empty;
        if (!string.IsNullOrEmpty(guildName))
        {
            guildNameAndLine = CommonUtil.GetGuildNameFromPVP(guildName) + "\n";
        }

        if (nick.Length > 8)
        {
            myName.text = guildNameAndLine + nick.Substring(0, 8) + "...";
        }
        else
        {
            myName.text = guildNameAndLine + nick;
        }

        GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(profile_url, myProfile, userid);
    }

    /// <summary>
    /// Follows the same label and profile rules as SetMyPVPBar, writing to the enemy label and
    /// texture.
    /// </summary>
    void SetEnemyPVPBar(string nick, string profile_url, string userid, string guildName)
    {
        string guildNameAndLine = string.Empty;
        if (!string.IsNullOrEmpty(guildName))
        {
            guildNameAndLine = CommonUtil.GetGuildNameFromPVP(guildName) + "\n";
        }

        if (nick.Length > 8)
        {
            enemyName.text = guildNameAndLine + nick.Substring(0, 8) + "...";
        }
        else
        {
            enemyName.text = guildNameAndLine + nick;
        }


        GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(profile_url, enemyProfile, userid);
    }

    /// <summary>
    /// Unlike the PVP bars, the member name is shown untruncated and the guild name goes to its own
    /// label.
    /// </summary>
    void SetGuildBattleAllyBar(string name, string guildName, int guildLevel)
    {
        myGuildMemberName.text = name;
        myGuildName.text = CommonUtil.GetGuildNameFromPVP(guildName);
        myGuildLevelIcon.SetGuildLevel(guildLevel, UIGuildLevelIcon.GuildLevelIconType.Small);
    }

    void SetGuildBattleEnemyBar(string name, string guildName, int guildLevel)
    {
        enemyGuildMemberName.text = name;
        enemyGuildName.text = CommonUtil.GetGuildNameFromPVP(guildName);
        enemyGuildLevelIcon.SetGuildLevel(guildLevel, UIGuildLevelIcon.GuildLevelIconType.Small);
    }

    /// <summary>
    /// Both reset methods check range and null first, so an out-of-range index or an empty slot is
    /// ignored.
    /// </summary>
    public override void ResetPvpCooltime(int index)
    {
        if(pvpImage.Length > index && null != pvpImage[index])
        {
            pvpImage[index].skillIcons.ResetAllCooltime();
        }
    }

    public override void ResetEnemyCooltime(int index)
    {
        if(enemyImage.Length > index && null != enemyImage[index])
        {
            enemyImage[index].skillIcons.ResetAllCooltime();
        }
    }

    /// <summary>
    /// The last argument tells AddBuffIcon which side the icon belongs to: false here, true for the
    /// enemy.
    /// </summary>
    public override void SetPlayerBuffIcon(PassiveSkillData data, long csn, int skillIndex, int index, Transform parentTransfrom)
    {
        if(pvpImage.Length > index && null != pvpImage[index])
        {
            pvpImage[index].AddBuffIcon(data, csn, skillIndex, parentTransfrom, false);
        }
    }

    public override void SetEnemyBuffIcon(PassiveSkillData data, long csn, int skillIndex, int index, Transform parentTransfrom)
    {
        if(enemyImage.Length > index && null != enemyImage[index])
        {
            enemyImage[index].AddBuffIcon(data, csn, skillIndex, parentTransfrom, true);
        }
    }

    /// <summary>
    /// Clears buff icons on all three portraits; every entry must be assigned, since none is
    /// null-checked.
    /// </summary>
    public override void InitPlayerBuffIcons()
    {
        for (int i = 0, maxValue = pvpImage.Length; i < maxValue; ++i)
        {
            pvpImage[i].InitBuffIcon();
        }
    }

    public override void InitEnemyBuffIcons()
    {
        for (int i = 0, maxValue = enemyImage.Length; i < maxValue; ++i)
        {
            enemyImage[i].InitBuffIcon();
        }
    }
}
