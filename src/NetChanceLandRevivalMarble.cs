/*
 * Sends ChanceLand/RevivalMarble for a single character serial number. When needToInitialize is
 * set, it shows the reset notice and, on confirmation, switches to the main lobby and fires the
 * Challenge GNB button event, skipping both ProcessNetData and the callback. Otherwise the reply
 * updates ChanceLandDataManager through ProcessNetData before the success callback runs. Failure
 * passes null.
 */
using System.Text;
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandRevivalMarble : GenericPacket<NetChanceLandRevivalMarble> {
	public class ResChanceLandRevivalMarble : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			/// <summary>
			/// marble, revivalCount and chanceChar are filled from JSON by name and are not read
			/// directly here.
			/// </summary>
			public int marble;

			public int revivalCount;

			public WWWPacket.ChanceLandCharacterData chanceChar;
		}

		public Detail detail;
	}

	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/RevivalMarble";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);
		// The argument must be a boxed long; unboxing a boxed int as long throws
		// InvalidCastException.
		long csn = (long)Monster.Utility.SafeGet(p, 0);
		sb.Append("&csn=").Append(csn);
		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandRevivalMarble resParse = JsonMapper.ToObject<ResChanceLandRevivalMarble>(text);
		if (resParse != null && resParse.detail != null && resParse.detail.needToInitialize)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_RESETINFO"), delegate
			{
				LobbySceneBase.instance.SwitchScene(LobbyScene.Main);
				EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, new object[1] { GNB.GNBButtonType.Challenge });
			});
		}
		else
		{
			// Both a normal reply and a null reply or detail arrive here, before the callback sees
			// them.
			ChanceLandDataManager.instance.ProcessNetData(resParse);
			if (mScucessCallbackFunc != null)
			{
				mScucessCallbackFunc(resParse);
			}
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
