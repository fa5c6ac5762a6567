using UnityEngine;

/// <summary>
/// The clear mission button of a world map region. A region's clear mission (MissionType.REGION_CLEAR)
/// is the one whose mission id range (cond1 to cond2) holds the region's stage missions
/// (MissionType.REGION_STAGE, cond1 the stage index); SetMission finds it from the region's first stage
/// and hides the button when the region has none. The button marks a reward waiting; a click opens the
/// mission's details (ClearMissionInfo), which read clearMissionData and close on
/// UI_WORLD_CLEAR_MISSION_CLOSE.
/// </summary>
public class RegionClearMission : MonoBehaviour
{
	/// <summary>The clear mission of the region shown last.</summary>
	public static MissionData clearMissionData = null;

	public ClearMissionInfo info;
	public UILabel titleLabel;
	/// <summary>Shown while the mission is accomplished and its reward not yet taken.</summary>
	public GameObject rewardMark;

	void OnEnable()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_WORLD_CLEAR_MISSION_CLOSE, gameObject, "OnCloseInfo");
	}

	void OnDisable()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_WORLD_CLEAR_MISSION_CLOSE, gameObject);
	}

	public void SetMission(int firstStageIndex)
	{
		clearMissionData = FindClearMission(firstStageIndex);
		gameObject.SetActive(null != clearMissionData);
		if (null != info)
			info.gameObject.SetActive(false);
		UpdateMission();
	}

	private static MissionData FindClearMission(int firstStageIndex)
	{
		MissionData stageMission = MissionManager.GetMissionData(firstStageIndex, MissionType.REGION_STAGE);
		if (null != stageMission)
		{
			foreach (MissionData data in MissionManager.GetMissionDataList((int)MissionType.REGION_CLEAR, true))
			{
				if (data.cond1 <= stageMission.id && stageMission.id <= data.cond2)
					return data;
			}
		}
		return MissionManager.GetMissionData(firstStageIndex, MissionType.REGION_CLEAR);
	}

	/// <summary>Refreshes the button from the mission's progress (e.g. after its reward was taken).</summary>
	public void UpdateMission()
	{
		if (null == clearMissionData)
			return;
		if (null != titleLabel)
			titleLabel.text = clearMissionData.title;
		if (null != rewardMark)
			rewardMark.SetActive(clearMissionData.accomplish_yn && !clearMissionData.reward_yn);
	}

	/// <summary>Opens the mission's details.</summary>
	public void OnSelectClearMission()
	{
		if (null != info && null != clearMissionData)
			info.gameObject.SetActive(true);
	}

	/// <summary>Closes the mission's details.</summary>
	public void OnCloseClearMission()
	{
		if (null != info)
			info.gameObject.SetActive(false);
	}

	void OnClick()
	{
		OnSelectClearMission();
	}

	void OnCloseInfo(CustomEventObj evt)
	{
		OnCloseClearMission();
	}

	/// <summary>The button itself, where the tutorial points to open the details.</summary>
	public GameObject GetClearRewardObj()
	{
		return gameObject;
	}

	/// <summary>The details' close button, where the tutorial points next.</summary>
	public GameObject GetInfoCloseObj()
	{
		return null != info ? info.closeBtn : gameObject;
	}
}
