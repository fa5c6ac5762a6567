/*
 * Sends ChanceLand/BattleStart with only the base query. On success it stores the server-issued
 * game key in SharedData.gameKey and marks ChanceLandDataManager as in game. If the reply carries
 * a guild member buff, it registers that buff with GuildBuffManager before the success callback
 * runs. Failure passes null to the failure callback.
 */
using LitJson;
using UnityEngine;

public class NetChanceLandBattleStart : GenericPacket<NetChanceLandBattleStart>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/BattleStart";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandBattleStart resParse = JsonMapper.ToObject<ResChanceLandBattleStart>(text);
		SharedData.gameKey = resParse.detail.gameKey;
		ChanceLandDataManager.instance.isInGameStared = true;
		// A buff is registered only when buffID is above 0 and GuildBuffDataManager returns data
		// for it. Otherwise the block is skipped.
		if (resParse.detail.guild_member_buff != null && resParse.detail.guild_member_buff.buffID > 0)
		{
			GuildBuffData data = GuildBuffDataManager.Instance.GetData(resParse.detail.guild_member_buff.buffID);
			if (data != null)
			{
				float result = 0f;
				// buffOption is parsed with the invariant culture, so "1.5" reads as 1.5 whatever
				// the device locale. If parsing fails, TryParse leaves result at 0, and 0 is then
				// passed to Add as the buff value.
				float.TryParse(resParse.detail.guild_member_buff.buffOption, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
				GuildBuffManager.Instance.Add(resParse.detail.guild_member_buff.buffID, data.buff_group, data.buff_sub_group, result, FriendManager.instance.myData.now, resParse.detail.guild_member_buff.endTime, data.shop_sn);
			}
		}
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
			mFailedCallbackFunc(null);
		}
	}

	public class ResChanceLandBattleStart : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public string gameKey;
			public WWWPacket.GuildMemberBuff guild_member_buff;
		}

		public Detail detail;
	}
}
