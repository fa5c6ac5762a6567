using UnityEngine;

/// <summary>
/// The conquest mission of a world map region (MissionType.REGION_CONQUER, cond1 the region's first
/// stage). SetMissionData shows its title, progress and waiting reward, and hides the button when the
/// region has none.
/// </summary>
public class RegionConquerMission : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel progressLabel;
	/// <summary>Shown while the mission is accomplished and its reward not yet taken.</summary>
	public GameObject rewardMark;

	private MissionData _missionData;

	public void SetMissionData(int firstStageIndex)
	{
		_missionData = MissionManager.GetMissionData(firstStageIndex, MissionType.REGION_CONQUER);
		gameObject.SetActive(null != _missionData);
		if (null == _missionData)
			return;

		int max = _missionData.MaxProgressCount;
		if (null != titleLabel)
			titleLabel.text = _missionData.title;
		if (null != progressLabel)
			progressLabel.text = string.Format("{0}/{1}", Mathf.Min(_missionData.acc_cnt, max), max);
		if (null != rewardMark)
			rewardMark.SetActive(_missionData.accomplish_yn && !_missionData.reward_yn);
	}
}
