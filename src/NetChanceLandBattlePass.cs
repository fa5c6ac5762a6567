/*
 * Sends the ChanceLand/BattlePass request with the same game key and character arguments as
 * BattleFail. On success it clears the in-game flag and stores the land info and battle-deck
 * characters in ChanceLandDataManager, then passes the parsed reply to the success callback.
 * Failure passes null to the failure callback.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class NetChanceLandBattlePass : GenericPacket<NetChanceLandBattlePass>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/BattlePass";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		// Argument 0 is the game key and argument 1 is the already serialized character string;
		// both are cast to string.
		string gameKey = (string)Monster.Utility.SafeGet(p, 0);
		string characters = (string)Monster.Utility.SafeGet(p, 1);
		sb.Append("&gameKey=").Append(gameKey).Append("&characters=").Append(characters);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandBattlePass resParse = JsonMapper.ToObject<ResChanceLandBattlePass>(text);
		if (resParse != null && resParse.detail != null)
		{
			// These updates run only when detail is present, but the success callback below runs
			// in every case.
			ChanceLandDataManager.instance.isInGameStared = false;
			ChanceLandDataManager.instance.SetChanceLandInfo(resParse.detail.chanceLandInfo);
			ChanceLandDataManager.instance.RegistCharacter(resParse.detail.battleDeckCharacter);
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

	public class ResChanceLandBattlePass : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public WWWPacket.ChanceLandInfo chanceLandInfo;

			/// <summary>
			/// point and rewardInfoList are not read in this class; callers get them only through
			/// the reply passed to the success callback.
			/// </summary>
			public WWWPacket.ChanceLandPoint point;

			public List<WWWPacket.RewardInfo> rewardInfoList;

			public List<WWWPacket.ChanceLandCharacterData> battleDeckCharacter;
		}

		public Detail detail;
	}
}
