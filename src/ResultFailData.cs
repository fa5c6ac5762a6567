/*
 * Holds one recommendation row for the failure result screen, filled from JSON by its parser base.
 * Type 1 marks an item recommendation, whose cond1 is looked up in the shop master table. Type 2
 * marks a guide recommendation.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 결과창(실패) 추천 데이터
/// </summary>
public class ResultFailData : JsonParser<ResultFailData> {
	public int id;
	public int type;
	public string title = string.Empty;
	public string desc = string.Empty;
	public string icon = string.Empty;
	public int cond1;

	public int quick_link;
	public int guide_link;
	private List<int> level;

	public bool IsRecommendItem { get { return (type == 1); } }
	public bool IsRecommendGuide { get { return (type == 2); } }
	public QUICK_LINK_TYPE quickLinkType 
	{
		get {return (QUICK_LINK_TYPE)quick_link; }
	}

	public bool hasGuideLink
	{
		// Only a positive guide_link counts as a link; zero or negative means there is none.
		get { return (0 < guide_link) ? true : false; }
	}

	public ShopMasterData GetShopMasterData() {
		if (IsRecommendItem) {
			return ShopManager.instance.MasterTable.GetData(cond1);
		}
		return null;
	}
	
	public void ShowGuidePopup()
	{
		MissionManager.ViewGuidePopupWithType((GuideLinkType)guide_link);
	}
}
