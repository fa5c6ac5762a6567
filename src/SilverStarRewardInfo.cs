/*
 * Reward list for the SILVERSTAR games mode. OnCategoryList selects that mode with category 0
 * before the base handler runs. SetPrefabList then works only once data has loaded: it fills the
 * notice and play-count labels, turns each loaded reward entry into a CommonRewardData and binds
 * the result to the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class SilverStarRewardInfo : GamesReward
{
	public GameObject prefabObject;

	public override void OnCategoryList()
	{
		SetGamesReward(SCENE_GAMES_MODE.SILVERSTAR, 0);
		base.OnCategoryList();
	}
	
	public override void SetPrefabList()
	{
		// Nothing is shown until the base class has flagged the data as loaded.
		if(!isLoadData)	return;

		if(_pvpNoticeGroup != null) this._pvpNoticeGroup.gameObject.SetActive(true);
		if(_pvpplayCount != null) this._pvpplayCount.text = string.Format(Localization.Localize("SILVERSTAR_PVP_COMMON13"), curPalyCount);
		
		DataConvert();
		GridInit();
	}
	
	void DataConvert()
	{
		dataList = categoryDataList1_;
		
		List<CommonRewardData> list = new List<CommonRewardData>();
		
		for(int i=0; i<dataList.Count; i++)
		{
			GamesFullTypeRewardData uidata = (GamesFullTypeRewardData)dataList[i];
			CommonRewardData data = new CommonRewardData();
			data.id		= uidata.grade;
			// Only the first reward of each grade is shown, so every entry needs a non-empty
			// rewardList or this index throws.
			data.type	= (int)uidata.rewardList[0].type;
			data.qty	= uidata.rewardList[0].qty;
			data.desc	= uidata.desc;
			list.Add(data);
		}
		dataList.Clear();
		dataList.AddRange(CommonUtil.GetObjectList<CommonRewardData>(list));
	}
	
	void GridInit()
	{
		prefab_ = prefabObject;
        
        grid.Clear();
		grid.SetDataList(prefab_, dataList);
		grid.repositionNow = true;
		
		UIScrollView drag = grid.GetComponentInParent<UIScrollView>();
		if(drag != null)
		{
			drag.ResetPosition();
			// Scrolling is turned off only for category 1 of the guild battle mode; every other
			// mode and category keeps the view draggable.
			drag.enabled = !(mode_ == SCENE_GAMES_MODE.GUILDBATTLE && category_ == 1);
		}
	}
}
