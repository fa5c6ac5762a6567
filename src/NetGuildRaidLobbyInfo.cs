/*
 * Loads the guild raid lobby state into GuildRaidDataManager and SharedData, opens the reward
 * popup when a daily or weekly reward is pending, and passes the member's weekly play count to the
 * success callback. Failure only runs the base error handling; no failure callback is invoked.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;

public class NetGuildRaidLobbyInfo : GenericPacket<NetGuildRaidLobbyInfo>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/Lobby";
        }
    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);
        var result = JsonMapper.ToObject<ResGuildRaidLobbyInfo>(text);

        GuildRaidDataManager.instance.myGuildRaidInfo = result.detail.raidInfo;
        GuildRaidDataManager.instance.banList = result.detail.banCharacterList;
        GuildRaidDataManager.instance.chargeLimitConfig = result.detail.chargeLimitConfig;
        GuildRaidDataManager.instance.callDailyRewardPacket = result.detail.callDailyRewardPacket;
        GuildRaidDataManager.instance.callWeeklyRewardPacket = result.detail.callWeeklyRewardPacket;
        // raidInfo and seasonData are dereferenced here and on the next line, so the reply must
        // include both.
        GuildRaidDataManager.instance.playCount = result.detail.raidInfo.play_count;
        SharedData.stageIndex = result.detail.seasonData.stageID;

        // isLastDayBossClear is only recomputed when a reward is pending, and
        // NetGuildRaidDailyReward later reads it; otherwise it keeps its previous value.
        if (result.detail.callDailyRewardPacket || result.detail.callWeeklyRewardPacket)
        {
            GuildRaidDataManager.instance.isLastDayBossClear = result.IsLastDayClearBoss();
            GuildRaidRewardPopup.Show();
        }

        if (this.mScucessCallbackFunc != null)
            this.mScucessCallbackFunc(new object[] { result.GetMyWeeklyPlayCount() });
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
    }

    public class ResGuildRaidLobbyInfo : NetworkResult.NetworkResult
    {
        public Detail detail;
        /// <summary>
        /// True only when the boss HP is 0 and a clear time was recorded; e.g. bossHP 0 with
        /// clearTime 0 gives false, and so does a missing rank.
        /// </summary>
        public bool IsLastDayClearBoss()
        {
            if (this.detail.myGuildRaidRank != null)
            {
                // 마지막날 보스 클리어한 경우
                return this.detail.myGuildRaidRank.bossHP == 0 && this.detail.myGuildRaidRank.clearTime > 0;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the member has no weekly rank entry.
        /// </summary>
        public int GetMyWeeklyPlayCount()
        {
            if (this.detail.myWeeklyRank != null)
            {
                return this.detail.myWeeklyRank.playCount;
            }
            return 0;
        }

        public class Detail
        {
            public WWWPacket.GuildRaidInfo raidInfo;
            public WWWPacket.GuildRaidLastWeeklyReward weeklyReward;
            public WWWPacket.GuildRaidSeasonData seasonData;
            public bool callDailyRewardPacket;
            public bool callWeeklyRewardPacket;
            public List<WWWPacket.GuildRaidBanCharacter> banCharacterList;
            public int chargeLimitConfig;
            public WWWPacket.GuildRaidMemberWeeklyRank myWeeklyRank;
            public WWWPacket.GuildRaidRank myGuildRaidRank;
        }
    }
}
