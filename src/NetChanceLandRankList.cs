/*
 * Sends ChanceLand/RankList with only the base query and hands the parsed rank list to the success
 * callback. No manager state is updated here. When needToInitialize is set, it shows the reset
 * notice instead of calling back; on confirmation it switches to the main lobby and fires the
 * Challenge GNB button event. Failure passes null.
 */
using System.Collections.Generic;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandRankList : GenericPacket<NetChanceLandRankList> {
	public class ResChanceLandRankList : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public List<WWWPacket.ChanceLandRank> rankList;
		}

		public Detail detail;
	}

	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/RankList";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandRankList resParse = JsonMapper.ToObject<ResChanceLandRankList>(text);
		// A null reply or null detail skips the reset branch and reaches the success callback,
		// possibly as null.
		if (resParse != null && resParse.detail != null && resParse.detail.needToInitialize)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_RESETINFO"), delegate
				{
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
