using UnityEngine;

/// <summary>
/// One reward row of a battle season result (e.g. the ranked-season reward popup): the reward's icon
/// and amount. A missing reward hides the row.
/// </summary>
public class battleReward : MonoBehaviour
{
	public RewardIcon rewardIcon;
	public UILabel amountLabel;

	/// <summary>Shows the reward; isFront draws the icon over the row's frame.</summary>
	public void SetData(WWWPacket.SilverStarReward.Reward1 reward, bool isFront)
	{
		gameObject.SetActive(reward != null);
		if (reward == null)
			return;

		REWARD_TYPE type = (REWARD_TYPE)reward.reward_type;
		if (rewardIcon != null)
			rewardIcon.ShowSpriteIcon(type, 0, isFront);
		if (amountLabel != null)
			amountLabel.text = CommonUtil.GetRewardText(type, 0, reward.amount);
	}
}
