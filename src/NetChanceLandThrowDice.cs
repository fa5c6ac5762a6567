/*
 * Sends ChanceLand/ThrowDice with the expected dice and the percent. On a normal reply it works
 * out an end position from the move histories and reports the roll to CyraVan. It then stores the
 * new position and the histories in ChanceLandDataManager before the success callback runs. A
 * reply flagged needToInitialize shows the reset notice and returns without calling back. Failure
 * passes null.
 */
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandThrowDice : GenericPacket<NetChanceLandThrowDice>
{
	public class ResChanceLandThrowDice : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public int position;

			public int dice;

			public int diceResult;

			public WWWPacket.DiceMoveHistory[] moveHistories;
		}

		public Detail detail;
	}

	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/ThrowDice";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		// Both arguments are unboxed as int and are read before the base query is built. They are
		// sent as expectDice and percent.
		int dice = (int)Monster.Utility.SafeGet(p, 0);
		int percent = (int)Monster.Utility.SafeGet(p, 1);
		StringBuilder sb = base.MakePacketData(p);
		sb.Append("&expectDice=").Append(dice).Append("&percent=")
			.Append(percent);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandThrowDice resParse = JsonMapper.ToObject<ResChanceLandThrowDice>(text);
		if (resParse != null && resParse.detail != null)
		{
			if (resParse.detail.needToInitialize)
			{
				PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_RESETINFO"), delegate
				{
					LobbySceneBase.instance.SwitchScene(LobbyScene.Main);
					EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, new object[1] { GNB.GNBButtonType.Challenge });
				});
				return;
			}
			// endPosition stays -1 unless there are at least two histories, in which case it is
			// the end of the last entry. For example, three entries ending at 5, 9 and 12 give 12,
			// while a single entry gives -1.
			int endPosition = -1;
			if (resParse.detail.moveHistories.Length > 1)
			{
				endPosition = resParse.detail.moveHistories[resParse.detail.moveHistories.Length - 1].end;
			}
			// curStagePosition is read before SetChanceLandPosition replaces it, so CyraVan
			// receives the old position alongside the server's new position.
			CyraVan.ChanceLandDice(ChanceLandDataManager.instance.curStagePosition, resParse.detail.diceResult, resParse.detail.position, ChanceLandDataManager.instance.userSelectPercent, ChanceLandDataManager.instance.userSelectDiceNum, endPosition, -1, -1);
			ChanceLandDataManager.instance.SetChanceLandPosition(resParse.detail.position);
			ChanceLandDataManager.instance.moveHistories = resParse.detail.moveHistories;
		}
		// A null reply or null detail skips every update and still reaches the success callback.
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
