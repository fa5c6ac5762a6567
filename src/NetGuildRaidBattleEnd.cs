/*
 * Sends GuildRaid/BattleEnd with the boss damage dealt and the score. On success it hands the
 * returned daily rank list to GuildRaidRankDataManager.SetMemberRank together with the manager's
 * current memberDailyRank, then calls the success callback. Unlike the ChanceLand requests,
 * failure passes the raw response text to the failure callback instead of null.
 */
using System.Text;
using Monster.NetworkResult;
using LitJson;
using System.Collections.Generic;

public class NetGuildRaidBattleEnd : GenericPacket<NetGuildRaidBattleEnd>
{
    public class ResGuildRaidBattleEnd : NetworkResult
    {
        /// <summary>
        /// This Detail does not derive from WWWPacket.ChanceLandCommon, unlike the ChanceLand
        /// replies.
        /// </summary>
        public class Detail
        {
            public WWWPacket.GuildRaidRank raidRank;
            public List<WWWPacket.GuildRaidMemberDailyRank> dailyRankList;
            public WWWPacket.GuildDailyRuby guildDailyRuby;
            public bool isClear;
        }

        public Detail detail;
    }
        
	protected override string mPacketName
	{
		get
		{
			return "GuildRaid/BattleEnd";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);

		// The arguments are unboxed as double and long, so callers must box exactly those types.
		// For example, an int score throws InvalidCastException.
		double decreaseBossHP = (double)Monster.Utility.SafeGet(p, 0);
        long score = (long)Monster.Utility.SafeGet(p, 1);
        sb.Append("&decreaseBossHP=")
		  .Append(decreaseBossHP)
          .Append("&score=")
          .Append(score);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
        base.ResponseSuccess(text);
        
        ResGuildRaidBattleEnd resParse = JsonMapper.ToObject<ResGuildRaidBattleEnd>(text);
        // Only dailyRankList is passed on to the manager; raidRank, guildDailyRuby and isClear
        // reach callers only through the reply.
        GuildRaidRankDataManager.instance.SetMemberRank(resParse.detail.dailyRankList, GuildRaidRankDataManager.instance.memberDailyRank);
        if (mScucessCallbackFunc != null)
        {
            mScucessCallbackFunc(resParse);
        }
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (mFailedCallbackFunc != null)
        {
            mFailedCallbackFunc(text);
        }
    }
}
