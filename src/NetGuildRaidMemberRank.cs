/*
 * Requests guild raid member rankings for a given type and stores whichever list the server
 * returns, daily or weekly, in GuildRaidRankDataManager. Each stored entry is stamped with the
 * guild master's usn, and the parsed result goes to the success callback.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;
using System.Text;

public class NetGuildRaidMemberRank : GenericPacket<NetGuildRaidMemberRank>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/MemberRank";
        }

    }

    protected override StringBuilder MakePacketData(params object[] p)
    {
        var sbuilder = base.MakePacketData(p);

        int type = (int)p.SafeGet(0);
        sbuilder.Append("&type=").Append(type);

        return sbuilder;
    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);

        // Read from the current guild data before parsing, so each rank entry can carry it.
        long guildMasterUsn = GuildRaidDataManager.instance.guildMasterUsn;

        var result = JsonMapper.ToObject<ResGuildRaidMemberRank>(text);
        // The daily list takes precedence; the weekly list is used only when no daily list came
        // back, and if both are null nothing is stored.
        if (result.detail.dailyRankList != null)
        {
            GuildRaidRankDataManager.instance.SetMemberRank(result.detail.dailyRankList, GuildRaidRankDataManager.instance.memberDailyRank);
            GuildRaidDataManager.instance.memberRaidRecord = result.detail.dailyRankList;
            // Iterates the manager's list filled by SetMemberRank, not the response list.
            for (int i = 0; i < GuildRaidRankDataManager.instance.memberDailyRank.Count; i++)
            {
                GuildRaidRankDataManager.instance.memberDailyRank[i].guildMasterUsn = guildMasterUsn;
            }
        }
        else if (result.detail.weeklyRankList != null)
        {
            GuildRaidRankDataManager.instance.SetMemberRank(result.detail.weeklyRankList, GuildRaidRankDataManager.instance.memberWeeklyRank);
            for (int i = 0; i < GuildRaidRankDataManager.instance.memberWeeklyRank.Count; i++)
            {
                GuildRaidRankDataManager.instance.memberWeeklyRank[i].guildMasterUsn = guildMasterUsn;
            }
        }

        if (this.mScucessCallbackFunc != null)
            this.mScucessCallbackFunc(new object[] { result });
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (this.mFailedCallbackFunc != null)
            this.mFailedCallbackFunc(null);
    }

    public class ResGuildRaidMemberRank : NetworkResult.NetworkResult
    {
        public Detail detail;

        public class Detail
        {
            public List<WWWPacket.GuildRaidMemberDailyRank> dailyRankList;
            public List<WWWPacket.GuildRaidMemberWeeklyRank> weeklyRankList;
        }
    }
}
