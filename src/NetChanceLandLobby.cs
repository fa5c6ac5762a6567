/*
 * Sends ChanceLand/Lobby with only the base query and passes the parsed land info and deck to
 * ChanceLandDataManager.ProcessNetData, then to the success callback; failure passes null.
 */
using LitJson;
using UnityEngine;

public class NetChanceLandLobby : GenericPacket<NetChanceLandLobby>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/Lobby";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandLobby resParse = JsonMapper.ToObject<ResChanceLandLobby>(text);
		ChanceLandDataManager.instance.ProcessNetData(resParse);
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

	/// <summary>
	/// NetChanceLandInitialize also parses with this reply type, so a field added here changes what
	/// both requests read.
	/// </summary>
	public class ResChanceLandLobby : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public WWWPacket.ChanceLandInfo landInfo;

			public WWWPacket.ChanceLandDeck landDeck;
		}

		public Detail detail;
	}
}
