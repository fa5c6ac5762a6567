/*
 * Sends ChanceLand/Initialize with the character and pet serial numbers that ChanceLandDataManager
 * currently holds. It parses the reply with the Lobby reply type, so the result goes through the
 * same ProcessNetData path as a lobby refresh before the success callback.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandInitialize : GenericPacket<NetChanceLandInitialize>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/Initialize";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		List<long> mainCSNlist = ChanceLandDataManager.instance.GetCharacterCSNList();
		List<long> mainPetCSN = ChanceLandDataManager.instance.GetPetCSNList();
		// csn is appended even when the character list is empty. petNo is appended only when
		// IsNullOrEmpty is false for the pet list.
		sb.Append("&csn=").Append(mainCSNlist.ToSplitCommaString());
		if (!mainPetCSN.IsNullOrEmpty())
		{
			sb.Append("&petNo=").Append(mainPetCSN.ToSplitCommaString());
		}
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		// The reply is read as NetChanceLandLobby.ResChanceLandLobby, so it is expected to carry
		// landInfo and landDeck.
		NetChanceLandLobby.ResChanceLandLobby resParse = JsonMapper.ToObject<NetChanceLandLobby.ResChanceLandLobby>(text);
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
}
