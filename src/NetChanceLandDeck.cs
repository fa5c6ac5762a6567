/*
 * Sends ChanceLand/Deck with only the base query and stores the returned land deck through
 * ChanceLandDataManager.SetDeck, then calls the success callback; failure passes null.
 */
using LitJson;
using UnityEngine;

public class NetChanceLandDeck : GenericPacket<NetChanceLandDeck>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/Deck";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandDeck resParse = JsonMapper.ToObject<ResChanceLandDeck>(text);
		// A reply without detail skips SetDeck but still calls the success callback, possibly with
		// null.
		if (resParse != null && resParse.detail != null)
		{
			ChanceLandDataManager.instance.SetDeck(resParse.detail.landDeck);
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

	public class ResChanceLandDeck : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public WWWPacket.ChanceLandDeck landDeck;
		}

		public Detail detail;
	}
}
