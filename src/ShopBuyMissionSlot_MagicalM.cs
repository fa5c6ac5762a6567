/*
 * Shows one mission row of a monthly shop-mission popup, with its progress count, progress slider,
 * quick-link button and claim button. SetData stores a MissionData record and rebuilds the row.
 * While the monthly timer has not ended, the row shows progress and picks which buttons appear
 * from the accomplished and rewarded flags; once the timer ends, only a notice is shown.
 * ClickReward sends a claim through the open ShopBuyMissionPopup_MagicalM, and OnClickQuickLink
 * follows the mission's link and then closes that popup.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/ShopBuyMissionSlot_MagicalM")]
public class ShopBuyMissionSlot_MagicalM : MonoBehaviour
{
	public UILabel m_labelTitle;
	public RewardIcon m_rewardIcon;
	public UILabel m_rewardCountLabel;
	public UIButton m_accomplishObject;
	public UIButton m_quickLinkBTN;
	public UILabel m_quickLinkCountLabel;
	public GameObject m_quickLinkIcon;
	public GameObject m_noticeObj;
	public GameObject m_objectComplete;
	public UISlider m_countSlider;
	private MissionData m_data;

	public void SetData(MissionData data)
	{
		this.m_data = data;
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		// Constant true, so comparing a flag with it tests for true and comparing with !flag tests
		// for false.
		bool flag = true;
		if (this.m_data == null)
		{
			return;
		}
		if (null != this.m_labelTitle)
		{
			this.m_labelTitle.text = this.m_data.desc;
		}
		if (null != this.m_rewardIcon)
		{
			this.m_rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE) this.m_data.reward_type, this.m_data.reward_value, this.m_data.reward_qty, TextAnchor.MiddleRight, false, null);
		}
		if (null != this.m_rewardCountLabel)
		{
			if (1 < this.m_data.reward_qty)
			{
				this.m_rewardCountLabel.gameObject.SetActive(true);
				this.m_rewardCountLabel.text = string.Format("x{0}", this.m_data.reward_qty);
			}
			else
			{
				this.m_rewardCountLabel.gameObject.SetActive(false);
			}
		}
		if (this.m_accomplishObject == null || this.m_quickLinkBTN == null || this.m_countSlider == null || this.m_quickLinkCountLabel == null || this.m_noticeObj == null || this.m_objectComplete == null || this.m_quickLinkIcon == null)
		{
			return;
		}
		// Every state widget is hidden first, so each branch below only has to switch on what it
		// needs.
		this.m_accomplishObject.gameObject.SetActive(false);
		this.m_quickLinkBTN.gameObject.SetActive(false);
		this.m_noticeObj.SetActive(false);
		this.m_objectComplete.SetActive(false);
		this.m_quickLinkIcon.SetActive(false);
		// Once the timer has ended, the notice replaces all progress and button widgets. The
		// second timer check below is therefore always true when reached.
		if (TimerManager.instance.MonthlyMagical165Timer.IsTimeEnd())
		{
			this.m_noticeObj.SetActive(true);
			return;
		}
		if (!TimerManager.instance.MonthlyMagical165Timer.IsTimeEnd())
		{
			bool hasQuickLink = this.m_data.quick_link > 0;
			// The quick-link button appears and is enabled only for missions that have a link and
			// are not yet accomplished. The link icon follows the link alone.
			this.m_quickLinkBTN.gameObject.SetActive(hasQuickLink && this.m_data.accomplish_yn == !flag);
			this.m_quickLinkBTN.isEnabled = (hasQuickLink && this.m_data.accomplish_yn == !flag);
			this.m_quickLinkIcon.SetActive(hasQuickLink);
			// cond2 is the goal when it is set, and cond1 is used otherwise. For example, acc_cnt
			// 3, cond2 0 and cond1 10 give "3/10" and a slider value of 0.3.
			int targetCount = this.m_data.cond2;
			if (targetCount == 0)
			{
				targetCount = this.m_data.cond1;
			}
			this.m_quickLinkCountLabel.text = string.Format("{0}/{1}", this.m_data.acc_cnt, targetCount);
			// An accomplished or rewarded mission fills the slider completely, whatever the count
			// is.
			if (!this.m_data.accomplish_yn && !this.m_data.reward_yn)
			{
				this.m_countSlider.value = (float)this.m_data.acc_cnt / (float)targetCount;
			}
			else
			{
				this.m_countSlider.value = 1f;
			}
			// The claim button shows once the mission is accomplished and stays clickable until
			// the reward flag is set. The complete marker appears only after the reward is taken.
			this.m_accomplishObject.gameObject.SetActive(this.m_data.accomplish_yn == flag);
			this.m_accomplishObject.isEnabled = !this.m_data.reward_yn;
			this.m_objectComplete.SetActive(this.m_data.reward_yn == flag);
		}
	}

	[NGUIEventHandler]
	private void ClickReward()
	{
		// A claim is sent only for an accomplished mission whose reward has not been taken.
		if (this.m_data.accomplish_yn && !this.m_data.reward_yn)
		{
			AbstractPopupUI<ShopBuyMissionPopup_MagicalM>.instance.SendReward(this.m_data.id);
		}
	}

	[NGUIEventHandler]
	private void OnClickQuickLink()
	{
		// The popup is closed whenever it is showing, whatever QuickLink returns.
		CommonUtil.QuickLink((QUICK_LINK_TYPE)this.m_data.quick_link, this.m_data.cond1);
		if (AbstractPopupUI<ShopBuyMissionPopup_MagicalM>.IsShow())
		{
			AbstractPopupUI<ShopBuyMissionPopup_MagicalM>.instance.Close();
		}
	}
}
