/*
 * Fills three reward grids (battle points, reward points and the finish point) from
 * ChanceLandRewardData whenever the popup becomes active. Start builds them once and sets
 * mStarted; after that, every OnEnable rebuilds them. The flag skips the very first OnEnable,
 * which Unity runs before Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChanceLandPopupReward : MonoBehaviour {

	public UICustomGrid gridBattleSpotReward;
	public UICustomGrid gridRewardSpotReward;
	public UICustomGrid gridFinishSpotReward;

	public GameObject rewardPrefab;

	bool mStarted = false;

	private List<ChanceLandRewardData.RewardItem> battleSpotRewardList
	{
		get { return ChanceLandRewardData.GetDataListByType(ChanceLandRewardData.CHANCELAND_REWARD_TYPE.BATTLE_POINT); }
	}
	
	private List<ChanceLandRewardData.RewardItem> rewardSpotRewardList
	{
		get { return ChanceLandRewardData.GetDataListByType(ChanceLandRewardData.CHANCELAND_REWARD_TYPE.REWARD_POINT); }
	}

	private List<ChanceLandRewardData.RewardItem> finishSpotRewardList
	{
		get { return ChanceLandRewardData.GetDataListByType(ChanceLandRewardData.CHANCELAND_REWARD_TYPE.FINISH); }
	}

	void Start ()
	{
		mStarted = true;
		Initialize();
	
	}
	void OnEnable()
	{
		if(mStarted == true)
		{
			Initialize();
		}
	}

	private void Initialize()
	{
		BattleSpotRewardList();
		RewardSpotRewardList();
		FinishSpotRewardList();
	}

	private void BattleSpotRewardList()
	{
		// A null or empty list returns early and leaves whatever the grid already holds; the two
		// methods below do the same for their reward types.
		if (battleSpotRewardList.IsNullOrEmpty())
		{
			return;
		}
		gridBattleSpotReward.Clear();
		// Clear followed by SetDataList replaces the grid's entries, and repositionNow asks it to
		// lay them out again.
		gridBattleSpotReward.SetDataList(rewardPrefab, battleSpotRewardList.GetObjectList<ChanceLandRewardData.RewardItem>());
		gridBattleSpotReward.repositionNow = true;
	}

	private void RewardSpotRewardList()
	{
		if (rewardSpotRewardList.IsNullOrEmpty())
		{
			return;
		}
		gridRewardSpotReward.Clear();
		gridRewardSpotReward.SetDataList(rewardPrefab, rewardSpotRewardList.GetObjectList<ChanceLandRewardData.RewardItem>());
		gridRewardSpotReward.repositionNow = true;
	}

	private void FinishSpotRewardList()
	{
		if (finishSpotRewardList.IsNullOrEmpty())
		{
			return;
		}
		gridFinishSpotReward.Clear();
		gridFinishSpotReward.SetDataList(rewardPrefab, finishSpotRewardList.GetObjectList<ChanceLandRewardData.RewardItem>());
		gridFinishSpotReward.repositionNow = true;
	}

	[NGUIEventHandler]
	private void OnClickToClose()
	{
		gameObject.SetActive(false);
	}
}
