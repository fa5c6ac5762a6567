/*
 * Shows a guild raid lobby panel with two tabs, boss information and the player's current status.
 * Checking a tab's checkbox calls OnActivate, which records nowTab, shows the matching tab object
 * and loads that tab. Boss data is filled immediately, while the status tab first requests this
 * week's member ranking and fills its labels in OnSuccess. Banned characters are refreshed each
 * time the panel is enabled.
 */
using UnityEngine;

public class MyGuildRaidInfoPanel : MonoBehaviour
{
    public enum GUILD_RAID_LOBBY_TAB
    {
        NONE = -1,
        BOSS_INFO = 0,
        NOW_STATUS = 1
    }

    public UICustomCheckbox[] checkBox;
    public GameObject[] tabObject;

    public UISprite bossImg;
    public UILabel bossHP;
    public UISlider SliderBossHP;

    public UILabel todayRecord;
    public UILabel weekRecord;
    public UILabel remainPlayCount;
    public UILabel chargePlayCount;
    public UILabel bossName;
    public UILabel score1;
    public UILabel score2;
    public UILabel score3;

    public GuildRaidBanSprite[] banCharSprite;

    private GUILD_RAID_LOBBY_TAB nowTab = GUILD_RAID_LOBBY_TAB.NONE;

    private void OnEnable()
    {
        // Re-enabling on the boss tab only reloads its text. From any other state the first
        // checkbox is checked again, so the status tab is not kept across re-enables.
        if (GUILD_RAID_LOBBY_TAB.BOSS_INFO == nowTab)
            TabInitialize(0);
        else
            checkBox[0].isChecked = true;

        SetBanSprite();
    }

    private void TabInitialize(int tabType)
    {
        // Tab values other than 0 and 1 do nothing.
        if (tabType == 0)
            SetBossInfoText();
        else if (tabType == 1)
            GenericPacket<NetGuildRaidMemberRank>.SendPacket(new CallbackPacket(OnSuccess), null, GuildRaidMembersRank.MEMBER_RANK_TYPE.THIS_WEEK);
    }

    private void OnActivate(bool isChecked)
    {
        // Uncheck events are ignored. The radio button id serves both as a tab enum value and as
        // an index into tabObject.
        if (isChecked && null != UICustomCheckbox.current)
        {
            nowTab = (GUILD_RAID_LOBBY_TAB)UICustomCheckbox.current.radioButtonID;

            for (int i = 0; i < tabObject.Length; ++i)
                tabObject[i].SetActive(i == (int)nowTab);

            TabInitialize((int)nowTab);
        }
    }

    private void OnSuccess(params object[] p)
    {
        SetNowSatusText();
    }

    private void SetNowSatusText()
    {
        if (null != todayRecord)
        {
            int todayMyRank = GuildRaidRankDataManager.instance.TodayMyRankInMembers();
            // Ranks and scores show the number with thousands separators when it is positive or
            // the player has played at least once. Otherwise they show the GUILD_RAID_COMMON2
            // text.
            todayRecord.text = Localization.Localize("GUILD_RAID_MY_INFO_TODAY",
                                                (todayMyRank > 0 || isPlayedGame()) ? todayMyRank.ToString("#,##0") : Localization.Localize("GUILD_RAID_COMMON2"));
        }
        if (null != weekRecord)
        {
            int weeklyMyRank = GuildRaidRankDataManager.instance.WeekMyRankInMembers();
            long weekScore = GuildRaidRankDataManager.instance.WeeklyTotalScoreInMembers();
            weekRecord.text = Localization.Localize("GUILD_RAID_MY_INFO_WEEK",
                                                (weekScore > 0 || isPlayedGame()) ? weekScore.ToString("#,##0") : Localization.Localize("GUILD_RAID_COMMON2"),
                                                (weeklyMyRank > 0 || isPlayedGame()) ? weeklyMyRank.ToString("#,##0") : Localization.Localize("GUILD_RAID_COMMON2"));
        }

        // Charge totals are split by 100 into whole charges. With a limit of 300 and a total of
        // 250, one charge remains and chargePlayCount shows "50/100". At or above the limit, it
        // shows the full-charge text.
        if (null != remainPlayCount)
            remainPlayCount.text = Localization.Localize("GUILD_RAID_CHARGE_COUNT",
                                                			GuildRaidDataManager.instance.remainPlayCountInLobby,
                                                			GuildRaidDataManager.instance.chargeLimitConfig / 100 - GuildRaidDataManager.instance.myGuildRaidInfo.total_charge_count / 100);
        if (null != chargePlayCount)
        {
            if (GuildRaidDataManager.instance.myGuildRaidInfo.total_charge_count >= GuildRaidDataManager.instance.chargeLimitConfig)
                chargePlayCount.text = Localization.Localize("GUILD_RAID_FULL_CHARGE");
            else
                chargePlayCount.text = string.Format("{0}/100", 
                    (GuildRaidDataManager.instance.myGuildRaidInfo.total_charge_count - GuildRaidDataManager.instance.myGuildRaidInfo.total_charge_count / 100 * 100));
        }

        // count numbers the score slots in order, and a zero score still shows 0 while its slot
        // number is below playCount. With playCount 2, only a zero third score shows the
        // placeholder. count advances only for labels that exist.
        int count = 0;
        if (null != score1)        		
            SetScore(ref count, ref score1, GuildRaidDataManager.instance.myGuildRaidInfo.score_1);
        if( null != score2)
            SetScore(ref count, ref score2, GuildRaidDataManager.instance.myGuildRaidInfo.score_2);
        if (null != score3)
            SetScore(ref count, ref score3, GuildRaidDataManager.instance.myGuildRaidInfo.score_3);
    }

    private void SetBossInfoText()
    {
        var info = StageBossInfoData.GetBossInfoData(SharedData.stageIndex, 0);
        if (info == null)
        {
            Debug.LogError("StageBossInfoData is Null");
            return;
        }

        // The sprite name is "img_guildraid_" followed by the stage index.
        if (null != bossImg)
            bossImg.spriteName = string.Format("{0}{1}", "img_guildraid_", SharedData.stageIndex);        
        if (null != bossName)
            bossName.text = info.bossName;
        if (null != bossHP)
            bossHP.text = Localization.Localize("GUILD_RAID_BOSS_HP",
                                                    GuildRaidDataManager.instance.GetDoubleRateBossHP);
        if (null != SliderBossHP)
            SliderBossHP.value = (float)GuildRaidDataManager.instance.GetRateToHP;
    }

    private void SetScore(ref int count, ref UILabel label, long score)
    {
        if (score > 0 || count < GuildRaidDataManager.instance.playCount)
            label.text = score.ToString("#,##0");
        else
            label.text = Localization.Localize("GUILD_RAID_COMMON2");

        count += 1;
    }

    private void SetBanSprite()
    {
        var list = GuildRaidDataManager.instance.banList;

        // A null or empty ban list returns before any sprite is touched, so the sprites keep what
        // they showed before.
        if (list.IsNullOrEmpty())
            return;
        if (null == banCharSprite)
            return;

        for (int i = 0; i < banCharSprite.Length; ++i)
        {
            // Each sprite is first set with 0, so slots past the end of the list do not keep an
            // earlier character.
            banCharSprite[i].SetBanCharater(0);

            if (i < list.Count)
                banCharSprite[i].SetBanCharater(list[i].ctype);
        }
    }

    private bool isPlayedGame()
    {
        return 0 < GuildRaidDataManager.instance.playCount;
    }

    [NGUIEventHandler]
    private void OnClickBossInfo()
    {
        BossInfoPopup.Show();
    }
}
