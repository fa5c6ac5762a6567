using UnityEngine;

/// <summary>
/// The grand arena's first page: the player's rank, the attempts left today and the attack
/// cool-down, with the reward list that the page can open over itself.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaInfo")]
public class ArenaInfo : MonoBehaviour
{
	public UILabel _rankLabel;
	public UILabel _countLabel;
	public UILabel _coolTimeLabel;
	public GameObject _rewardList;

	private TimerData _coolTime;

	/// <summary>atkCnt counts the attempts used; the page shows those left, as the top bar does.</summary>
	public void SetInfo(int rank, int atkCnt, int limitCnt, TimerData coolTime)
	{
		_coolTime = coolTime;
		if (_rankLabel != null)
			_rankLabel.text = rank > 0 ? string.Format("{0:#,###0}", rank) : "-";
		if (_countLabel != null)
			_countLabel.text = string.Format("{0}/{1}", Mathf.Max(0, limitCnt - atkCnt), limitCnt);
		UpdateCoolTime();
	}

	void Update()
	{
		UpdateCoolTime();
	}

	private void UpdateCoolTime()
	{
		if (_coolTimeLabel == null)
			return;
		int remain = _coolTime.IsTimeEnd() ? 0 : _coolTime.UpdateTimer();
		_coolTimeLabel.text = remain > 0 ? TimerManager.GetTimeString(remain) : string.Empty;
	}

	[NGUIEventHandler]
	void ClickRewardList()
	{
		if (_rewardList != null)
			_rewardList.SetActive(!_rewardList.activeSelf);
	}
}
