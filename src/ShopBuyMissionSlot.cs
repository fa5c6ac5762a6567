/*
 * Fills one purchase-mission row of a shop popup from a MissionData record and turns the row's
 * button into either a quick-link shortcut or a claim action. SetData stores the record and
 * rebuilds the labels, reward icon and button; the rebuild also records in m_state what a click
 * should do. OnClickReward reads that state and either follows the mission's quick link, closing
 * the ShopBuyMissionPopup when the link succeeds, or asks the open popup to send the reward claim
 * for this mission id.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/ShopBuyMissionSlot")]
public class ShopBuyMissionSlot : MonoBehaviour
{
	public UILabel m_labelTitle;
	public RewardIcon m_RewardIcon;
	public UILabel m_labelRewardCount;
	public UIButton m_buttonReward;
	public UILabel m_labelButtonReward;
	public GameObject m_objectComplete;

	private MissionData m_data;

	/// <summary>
	/// Click mode worked out by UpdateUI: -1 means the click does nothing, 0 means follow the quick
	/// link, 1 means claim the reward; it starts at -1 until a full rebuild runs.
	/// </summary>
	private int m_state = -1;

	public void SetData(MissionData data)
	{
		this.m_data = data;
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		if (this.m_data == null)
		{
			return;
		}
		if (null != this.m_labelTitle)
		{
			this.m_labelTitle.text = this.m_data.title;
		}
		if (null != this.m_RewardIcon)
		{
			this.m_RewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE) this.m_data.reward_type, this.m_data.reward_value, this.m_data.reward_qty, TextAnchor.MiddleRight, false, null);
		}
		if (null != this.m_labelRewardCount)
		{
			if (1 < this.m_data.reward_qty)
			{
				this.m_labelRewardCount.gameObject.SetActive(true);
				this.m_labelRewardCount.text = string.Format("x{0}", this.m_data.reward_qty);
			}
			else
			{
				this.m_labelRewardCount.gameObject.SetActive(false);
			}
		}
		// Without all three button widgets the rebuild stops here, so m_state keeps whatever value
		// it had before.
		if (null == this.m_buttonReward || null == this.m_labelButtonReward || null == this.m_objectComplete)
		{
			return;
		}
		this.m_objectComplete.SetActive(false);
		this.m_state = -1;
		// Accomplished but not yet rewarded sets state 1 and hides the button. Accomplished and
		// rewarded leaves state at -1 and shows a disabled button with the complete label and
		// marker.
		if (this.m_data.accomplish_yn)
		{
			if (!this.m_data.reward_yn)
			{
				this.m_state = 1;
				this.m_buttonReward.gameObject.SetActive(false);
			}
			else
			{
				this.m_buttonReward.isEnabled = false;
				this.m_buttonReward.gameObject.SetActive(true);
				this.m_labelButtonReward.text = Localization.Localize("SHOP_BUY_MISSION_REWARD_COMPLETE");
				this.m_objectComplete.SetActive(true);
			}
		}
		else
		{
			this.m_state = 0;
			// A mission that is not accomplished gets an active link only if it has a quick link
			// and any required mission exists and is accomplished; otherwise state falls back to
			// -1.
			if (this.m_data.quick_link == 0)
			{
				this.m_state = -1;
			}
			else if (0 < this.m_data.required_mission_id)
			{
				MissionData missionData = MissionManager.GetMissionData(this.m_data.required_mission_id);
				if (missionData == null || (missionData != null && !missionData.accomplish_yn))
				{
					this.m_state = -1;
				}
			}
			// Both branches show the button with the same label, and only its enabled state
			// differs.
			if (this.m_state == 0)
			{
				this.m_buttonReward.gameObject.SetActive(true);
				this.m_buttonReward.isEnabled = true;
				this.m_labelButtonReward.text = Localization.LocalizeStatic("COMMON133");
			}
			else
			{
				this.m_buttonReward.gameObject.SetActive(true);
				this.m_buttonReward.isEnabled = false;
				this.m_labelButtonReward.text = Localization.LocalizeStatic("COMMON133");
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickReward()
	{
		if (this.m_data == null)
		{
			return;
		}
		// The popup is closed only when QuickLink reports success, and a reward is sent only while
		// the popup is showing.
		if (this.m_state == 0)
		{
			if (CommonUtil.QuickLink((QUICK_LINK_TYPE) this.m_data.quick_link, this.m_data.cond1) && AbstractPopupUI<ShopBuyMissionPopup>.IsShow())
			{
				AbstractPopupUI<ShopBuyMissionPopup>.instance.Close();
			}
		}
		else if (this.m_state == 1 && AbstractPopupUI<ShopBuyMissionPopup>.IsShow())
		{
			AbstractPopupUI<ShopBuyMissionPopup>.instance.SendReward(this.m_data.id);
		}
	}
}
