/*
 * Sends ChanceLand/LastPoint with the chosen dice, percent and bonus dice values. On success it
 * reports the server's result, and any rewards, to CyraVan using the positions and selections held
 * in ChanceLandDataManager. It then either shows the reset notice when needToInitialize is set or
 * passes the reply to the success callback. Because the reports come before the reset check, they
 * run even for a reply that triggers the reset. Failure passes null.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandLastPoint : GenericPacket<NetChanceLandLastPoint> {
	public class ResChanceLandLastPoint : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public int result;

			public List<WWWPacket.RewardInfo> rewardInfoList;

			private WWWPacket.ChanceLandPoint currentPoint;
		}

		public Detail detail;
	}

	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/LastPoint";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		// The arguments are dice at 0, percent at 1 and bonus dice at 2, each unboxed as int. A
		// boxed long or any other type throws InvalidCastException.
		int dice = (int)Monster.Utility.SafeGet(p, 0);
		int percent = (int)Monster.Utility.SafeGet(p, 1);
		int bonusDice = (int)Monster.Utility.SafeGet(p, 2);
		// The query order differs from the argument order: bonusDice is written first.
		sb.Append("&bonusDice=").Append(bonusDice).Append("&dice=")
			.Append(dice)
			.Append("&percent=")
			.Append(percent);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandLastPoint resParse = JsonMapper.ToObject<ResChanceLandLastPoint>(text);
		// The last argument is 1 when the server result equals lastPointBonusDiceNum and 0
		// otherwise; for example, result 4 with bonus dice 4 gives 1. curStagePosition fills both
		// position slots, and -1 fills the slot where ThrowDice passes its history end position.
		if (resParse != null && resParse.detail != null)
			CyraVan.ChanceLandDice(ChanceLandDataManager.instance.curStagePosition, resParse.detail.result, ChanceLandDataManager.instance.curStagePosition, ChanceLandDataManager.instance.userSelectPercent, ChanceLandDataManager.instance.userSelectDiceNum, -1, ChanceLandDataManager.instance.lastPointBonusDiceNum, (resParse.detail.result == ChanceLandDataManager.instance.lastPointBonusDiceNum) ? 1 : 0);
		// Rewards are reported only when rewardInfoList is present. They are converted through
		// RewardInfoToRewardData at the current stage position.
		if (resParse != null && resParse.detail != null && resParse.detail.rewardInfoList != null)
		{
			CyraVan.ChanceLandReward(ChanceLandDataManager.instance.curStagePosition, ChanceLandDataManager.instance.RewardInfoToRewardData(resParse.detail.rewardInfoList));
		}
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
