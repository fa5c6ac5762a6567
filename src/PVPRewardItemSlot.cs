/*
 * Fills one reward row with the reward type's icon, an optional set-reward marker and a line of
 * text, and activates the row on each call.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPRewardItemSlot")]
public class PVPRewardItemSlot : MonoBehaviour 
{
	public UISprite iconSprite;
    public UISprite setLineRewardSprite;
	public UILabel textLabel;

    /// <summary>
    /// Shows the caller's text as given, unlike SetData, which builds a localized string.
    /// </summary>
    public void SetDataRoulette(REWARD_TYPE rewardType, string text)
    {
        gameObject.SetActive(true);

        string iconSpriteName = CommonUtil.GetRewardSpriteName(rewardType);
        CommonUtil.SetSprite(iconSprite, iconSpriteName);

        if (setLineRewardSprite != null)
        {
            setLineRewardSprite.gameObject.SetActive(CommonUtil.IsSetReward(rewardType));
        }

        textLabel.text = text;
    }

	public void SetData(REWARD_TYPE rewardType, int count)
	{
		gameObject.SetActive(true);

        string iconSpriteName = CommonUtil.GetRewardSpriteName(rewardType);
        CommonUtil.SetSprite(iconSprite, iconSpriteName);

        if (setLineRewardSprite != null)
        {
            setLineRewardSprite.gameObject.SetActive(CommonUtil.IsSetReward(rewardType));
        }

		// Uses the key "REWARD" plus the enum's integer value, e.g. "REWARD3" for value 3, and
		// puts count into that string's {0} slot.
		textLabel.text = string.Format(Localization.Localize("REWARD" + ((int)rewardType)), count);
	}
}
