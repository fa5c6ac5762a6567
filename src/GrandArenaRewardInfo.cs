/*
 * Shows the arena reward list by setting the reward mode to ARENA before the base category refresh
 * and filling the grid from categoryDataList2_ once data has loaded.
 */
using UnityEngine;

public class GrandArenaRewardInfo : GamesReward {
	
	public GameObject prefabObject;

	public override void OnCategoryList()
	{
		SetGamesReward(SCENE_GAMES_MODE.ARENA);
		base.OnCategoryList();
	}

	public override void SetPrefabList()
	{
		if (!isLoadData)
		{
			return;
		}

		if (null != _pvpNoticeGroup)
		{
			_pvpNoticeGroup.gameObject.SetActive(false);
		}
		GridInit();
	}

	void GridInit()
	{							
		dataList = categoryDataList2_;    //그리드에 넣어줄 데이터 준비
		prefab_ = prefabObject;
		grid.Clear();		//리스트 제거
		grid.SetDataList(prefab_, dataList);	//리스트 넣기
		grid.repositionNow = true;		//리스트 제대로 보여주기

		UIScrollView scrollView = grid.GetComponentInParent<UIScrollView>();
		if (scrollView != null)
		{
			scrollView.ResetPosition();
			// Scrolling is turned off only for guild battle category 1.
			scrollView.enabled = !(mode_ == SCENE_GAMES_MODE.GUILDBATTLE && category_ == 1);
		}
	}
}
