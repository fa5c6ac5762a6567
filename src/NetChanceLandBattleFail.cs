/*
 * Sends the ChanceLand/BattleFail request and, on a successful reply, writes the returned land
 * info and battle-deck characters into ChanceLandDataManager. It then hands the parsed reply to
 * the success callback. MakePacketData adds the game key and character string to the base query.
 * ResponseFail reports failure by passing null to the failure callback.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class NetChanceLandBattleFail : GenericPacket<NetChanceLandBattleFail>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/BattleFail";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		// Argument 0 is the game key and argument 1 is the character list, which the caller has
		// already turned into one string; both are appended exactly as given.
		string gameKey = (string)Monster.Utility.SafeGet(p, 0);
		string characters = (string)Monster.Utility.SafeGet(p, 1);
		sb.Append("&gameKey=").Append(gameKey).Append("&characters=").Append(characters);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandBattleFail resParse = JsonMapper.ToObject<ResChanceLandBattleFail>(text);
		if (resParse != null && resParse.detail != null)
		{
			// The in-game flag is cleared only when the reply has a detail. A reply without one
			// leaves the manager unchanged but still reaches the callback, possibly as null.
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

	public class ResChanceLandBattleFail : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public WWWPacket.ChanceLandInfo chanceLandInfo;

			public List<WWWPacket.ChanceLandCharacterData> battleDeckCharacter;
		}

		public Detail detail;
	}
}
