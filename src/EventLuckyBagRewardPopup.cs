using UnityEngine;

/// <summary>
/// What the opened lucky bags gave: the bag's picture, the rewards and the event coins won.
/// Closing it calls the opener's method.
/// </summary>
public class EventLuckyBagRewardPopup : MonoBehaviour
{
	public UITexture bagTexture;
	public RewardIcon[] rewardIcons;
	public UILabel coinLabel;

	private GameObject mReceiver;
	private string mMethod = string.Empty;

	public void Show(Texture texture, RewardData[] rewards, int eventCoin, GameObject receiver, string method)
	{
		mReceiver = receiver;
		mMethod = method;
		gameObject.SetActive(true);
		if (bagTexture != null)
			bagTexture.mainTexture = texture;
		for (int i = 0; i < rewardIcons.Length; ++i)
		{
			if (rewardIcons[i] == null)
				continue;
			bool used = rewards != null && i < rewards.Length;
			rewardIcons[i].gameObject.SetActive(used);
			if (used)
				rewardIcons[i].ShowSpriteIconWithTooltipData(rewards[i].type, rewards[i].id, rewards[i].qty);
		}
		if (coinLabel != null)
			coinLabel.text = string.Format("+{0:#,###0}", eventCoin);
	}

	[NGUIEventHandler]
	private void OnClickClose()
	{
		gameObject.SetActive(false);
		if (mReceiver != null && !string.IsNullOrEmpty(mMethod))
			mReceiver.SendMessage(mMethod, SendMessageOptions.DontRequireReceiver);
	}
}
