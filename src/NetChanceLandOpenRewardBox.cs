/*
 * Sends ChanceLand/OpenRewardBox with only the base query. It converts the returned reward list
 * through ChanceLandDataManager.RewardInfoToRewardData and reports it to CyraVan at the current
 * stage position, then calls the success callback. Failure passes null.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class NetChanceLandOpenRewardBox : GenericPacket<NetChanceLandOpenRewardBox>
{
	protected override string mPacketName
	{
		get
		{
			return "ChanceLand/OpenRewardBox";
		}
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);
		ResChanceLandOpenRewardBox resParse = JsonMapper.ToObject<ResChanceLandOpenRewardBox>(text);
		// The reward report is made before the success callback, so callers run after it has been
		// sent.
		CyraVan.ChanceLandReward(ChanceLandDataManager.instance.curStagePosition, ChanceLandDataManager.instance.RewardInfoToRewardData(resParse.detail.rewardInfoList));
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

	public class ResChanceLandOpenRewardBox : Monster.NetworkResult.NetworkResult
	{
		public class Detail : WWWPacket.ChanceLandCommon
		{
			public List<WWWPacket.RewardInfo> rewardInfoList;

			/// <summary>
			/// point is not read in this class and reaches callers only through the reply object.
			/// </summary>
			public WWWPacket.ChanceLandPoint point;
		}

		public Detail detail;
	}
}
