/*
 * Claims the guild raid season reward. It collects up to three entries (rank reward, bonus reward
 * and member buff, in that order) into a reward list, reports them with the previous raid rank
 * through CyraVan.GuildRaidReward, and passes the parsed result to the success callback.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;

public class NetGuildRaidSeasonReward : GenericPacket<NetGuildRaidSeasonReward>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/SeasonReward";
        }

    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);
        var result = JsonMapper.ToObject<ResGuildRaidSeasonReward>(text);

        List<RewardData> rewardList = new List<RewardData>();
        if (result.detail.rankReward != null)
            rewardList.Add(new RewardData(result.detail.rankReward.reward_type, result.detail.rankReward.reward_id, result.detail.rankReward.reward_qty));
        if (result.detail.bonusReward != null)
            rewardList.Add(new RewardData(result.detail.bonusReward.reward_type, result.detail.bonusReward.reward_id, result.detail.bonusReward.reward_qty));
        if (result.detail.memberBuff != null)
            rewardList.Add(new RewardData(result.detail.memberBuff.buffID, 0, 0));

        // Passes -1 for the score and clear-flag slots that the daily reward fills, plus the
        // previous rank and 2 where the daily call passes 1. prevRaidRank must be present.
        CyraVan.GuildRaidReward(-1, -1, result.detail.prevRaidRank.rank, 2, rewardList);

        if (this.mScucessCallbackFunc != null)
            this.mScucessCallbackFunc(new object[] { result });
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (this.mFailedCallbackFunc != null)
            this.mFailedCallbackFunc(null);
    }

    public class ResGuildRaidSeasonReward : NetworkResult.NetworkResult
    {
        public Detail detail;
        public class Detail
        {
            public WWWPacket.RewardInfo rankReward;
            public WWWPacket.RewardInfo bonusReward;
            public WWWPacket.GuildMemberBuff memberBuff;
            public WWWPacket.GuildRaidRank prevRaidRank;
        }
    }
}
