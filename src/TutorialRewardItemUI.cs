using UnityEngine;

/// <summary>
/// The reward popup at the end of a tutorial (step names the finished tutorial). A reward that the server
/// put into the mail box (messageBox) is shown as mail, which also marks the mail box unread; otherwise
/// the reward popup shows what was given. eventListener's methodName runs when the popup closes.
/// </summary>
public static class TutorialRewardItemUI
{
	public static void Show(REWARD_TYPE type, int value, int qty, TUTORIAL_STEP step, bool messageBox, GameObject eventListener = null, string methodName = "")
	{
		string title = Localization.Localize("REWARDNAME" + (int)type);
		if (messageBox)
			RewardItemUI.ShowBuyRewardItem(type, value, qty, title, eventListener, methodName);
		else if (type == REWARD_TYPE.COIN)
			RewardItemUI.ShowCoin(qty, title, eventListener, methodName);
		else
			RewardItemUI.ShowRewardWithType(type, qty, eventListener, methodName);
	}
}
