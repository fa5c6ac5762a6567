/*
 * Claims the guild raid daily reward. It applies the returned ruby balance, refreshes the UI,
 * reports the reward through CyraVan.GuildRaidReward, stores the previous day's member ranks, and
 * passes the parsed result to the success callback.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;

public class NetGuildRaidDailyReward : GenericPacket<NetGuildRaidDailyReward>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/DailyReward";
        }
    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);
        var result = JsonMapper.ToObject<ResGuildRaidDailyReward>(text);

        List<RewardData> rewardList = new List<RewardData>();
        // Without guildRuby the ruby balance is untouched and the reward list stays empty.
        if (result.detail.guildRuby != null)
        {
            // The balance is overwritten before UI_UPDATE is dispatched, so listeners read the new
            // value.
            FriendManager.instance.myData.ruby = result.detail.guildRuby.member_ruby;
            rewardList.Add(new RewardData(89, 0, result.detail.guildRuby.getRuby));
        }

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

        // isLastDayBossClear is set by the lobby packet when a reward is pending and is passed as
        // 1 or 0. lastInfo must be present, and total_score is cast to int.
        CyraVan.GuildRaidReward((int)result.detail.lastInfo.total_score, GuildRaidDataManager.instance.isLastDayBossClear ? 1 : 0, -1, 1, rewardList);


        GuildRaidRankDataManager.instance.SetMemberRank(result.detail.prevMemberList, GuildRaidRankDataManager.instance.memberLastDailyRank);

        if (this.mScucessCallbackFunc != null)
            this.mScucessCallbackFunc(new object[] { result });
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (this.mFailedCallbackFunc != null)
            this.mFailedCallbackFunc(null);
    }

    public class ResGuildRaidDailyReward : NetworkResult.NetworkResult
    {
        public Detail detail;
        public class Detail
        {
            public WWWPacket.GuildRuby guildRuby;
            public WWWPacket.LastGuildRaidInfo lastInfo;
            public List<WWWPacket.GuildRaidMemberDailyRank> prevMemberList;
        }
    }
}
