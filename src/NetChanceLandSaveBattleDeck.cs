/*
 * Sends ChanceLand/SaveBattleDeck with a list of character serial numbers and one pet number. The
 * returned battle deck is not stored here and goes only to the success callback. When
 * needToInitialize is set, the reset notice's confirmation first closes the PopupSetChanceLandTeam
 * popup, then switches to the main lobby and fires the Challenge GNB button event. Failure passes
 * null.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandSaveBattleDeck : GenericPacket<NetChanceLandSaveBattleDeck>
{
	public class ResChanceLandSaveBattleDeck : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public WWWPacket.BattleDeck battleDeck;
		}
		public Detail detail;
	}
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/SaveBattleDeck";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		// Argument 0 is read with as, so anything other than a List<long> becomes null instead of
		// throwing. Argument 1 is unboxed and must be a boxed long.
		List<long> csnList = Monster.Utility.SafeGet(p, 0) as List<long>;
		long petNo = (long)Monster.Utility.SafeGet(p, 1);
		// petNo is always appended here, unlike Initialize, which omits it when there are no pets.
		sb.Append("&csn=").Append(csnList.ToSplitCommaString()).Append("&petNo=")
			.Append(petNo);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandSaveBattleDeck resParse = JsonMapper.ToObject<ResChanceLandSaveBattleDeck>(text);
		if (resParse != null && resParse.detail != null && resParse.detail.needToInitialize)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_RESETINFO"), delegate
				{
					AbstractPopupUI<PopupSetChanceLandTeam>.instance.Close();
					LobbySceneBase.instance.SwitchScene(LobbyScene.Main);
					EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, new object[1] { GNB.GNBButtonType.Challenge });
				});
		}
		else if (mScucessCallbackFunc != null)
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
