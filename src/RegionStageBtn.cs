using UnityEngine;

/// <summary>
/// A stage's button on the world map of a region: placed at its spot on the region's picture,
/// it shows whether the stage is locked, can be entered, is open or is being fought for, and a
/// touch selects the stage (UI_WORLD_SELECT_DUNGEON with the stage and the button's place).
/// </summary>
public class RegionStageBtn : MonoBehaviour
{
	public enum STATE
	{
		Lock,
		Unlock,
		Open,
		Fighting,
	}

	/// <summary>The region's picture the button sits on.</summary>
	public UITexture textureWidget;
	/// <summary>The bubble of the region's clear mission shown at the button.</summary>
	public ClearMissionInfo missionBubble;
	public UISprite stateSprite;
	public UILabel stageLabel;
	/// <summary>Shown when the stage gives a reward of its region (rewardInfo other than None).</summary>
	public GameObject rewardMark;

	public int stageIndex { get; private set; }
	public STATE state { get; private set; }

	public void SetStageBtn(Vector2 btnPos, int rewardInfo, int stageIndex, StageRegion region)
	{
		this.stageIndex = stageIndex;
		transform.localPosition = new Vector3(btnPos.x, btnPos.y, 0f);
		state = CommonUtil.GetStageBtnState(stageIndex);
		if (stateSprite != null)
			stateSprite.spriteName = "stage_" + state.ToString().ToLower();
		if (stageLabel != null)
			stageLabel.text = string.Format("{0}-{1}", CommonUtil.GetRegionLocalNum(region), stageIndex % 10);
		if (rewardMark != null)
			rewardMark.SetActive(rewardInfo != (int)Region_RewardInfo.None);
	}

	void OnClick()
	{
		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_WORLD_SELECT_DUNGEON);
		evt.arguments.Add("param", stageIndex);
		evt.arguments.Add("pos", transform.localPosition);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}
}
