/*
 * Sends ChanceLand/BuffMarble with only the base query and passes the parsed reply to
 * ChanceLandDataManager.ProcessNetData, then to the success callback. If the reply's inherited
 * needToInitialize flag is set, it shows the reset notice instead. Once the player confirms, it
 * switches to the main lobby and fires the Challenge GNB button event. Failure passes null.
 */
using LitJson;
using Monster;
using UnityEngine;

public class NetChanceLandBuffMarble : GenericPacket<NetChanceLandBuffMarble>
{
    public class ResChanceLandBuffMarble : Monster.NetworkResult.NetworkResult
    {
        public class Detail : WWWPacket.ChanceLandCommon
        {
            /// <summary>
            /// marble and buffs are filled from JSON by field name and are not read directly in
            /// this class.
            /// </summary>
            public int marble;

            public System.Collections.Generic.List<int> buffs;
        }

        public Detail detail;
    }

    protected override string mPacketName
	{
		get
		{
			return "ChanceLand/BuffMarble";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandBuffMarble resParse = JsonMapper.ToObject<ResChanceLandBuffMarble>(text);
		// The early return means a reset reply never reaches ProcessNetData or the success
		// callback.
		if (resParse != null && resParse.detail != null && resParse.detail.needToInitialize)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_RESETINFO"), delegate
			{
				LobbySceneBase.instance.SwitchScene(LobbyScene.Main);
				EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, new object[1] { GNB.GNBButtonType.Challenge });
			});
			return;
		}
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
