/*
 * Requests the guild raid guild ranking for a given type. It stores the returned list as the
 * weekly guild rank and passes this guild's own entry to the success callback.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;
using System.Text;

public class NetGuildRaidGuildRank : GenericPacket<NetGuildRaidGuildRank>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/GuildRank";
        }
    }

    protected override StringBuilder MakePacketData(params object[] p)
    {
        var sbuilder = base.MakePacketData(p);

        // The argument must be a boxed int; a null or other boxed type throws here.
        int type = (int)p.SafeGet(0);
        sbuilder.Append("&type=").Append(type);

        return sbuilder;
    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);
        var result = JsonMapper.ToObject<ResGuildRaidGuildRank>(text);

        // With no list in the reply, the stored weekly guild rank keeps its old contents.
        if (result.detail.rankList != null)
        {
            GuildRaidRankDataManager.instance.SetWeeklyGuildRank(result.detail.rankList);
        }

        if (this.mScucessCallbackFunc != null)
            this.mScucessCallbackFunc(new object[] { result.detail.myGuildRank });
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (this.mFailedCallbackFunc != null)
            this.mFailedCallbackFunc(null);
    }

    public class ResGuildRaidGuildRank : NetworkResult.NetworkResult
    {
        public Detail detail;
        public class Detail
        {
            public List<WWWPacket.GuildRaidRank> rankList;
            public WWWPacket.GuildRaidRank myGuildRank;
        }
    }
}
