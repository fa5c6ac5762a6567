using UnityEngine;

/// <summary>The bonus of a step-up draw's step, shown after the draw: its reward (type, id).</summary>
public class StepUpGachPopupUI : AbstractPopupUI<StepUpGachPopupUI>
{
	public RewardIcon rewardIcon;
	public UILabel nameLabel;

	public static void Show(int rewardType, int itemId)
	{
		StepUpGachPopupUI popup = instance;
		popup.OnShow();
		if (popup.rewardIcon != null)
			popup.rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)rewardType, itemId, 1);
		if (popup.nameLabel != null)
			popup.nameLabel.text = CommonUtil.GetRewardName((REWARD_TYPE)rewardType, itemId);
	}
}
