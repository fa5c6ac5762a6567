/*
 * Draws one mission row on the lucky-bag event screen. SetData stores a mission id and derives its
 * bag difficulty from numeric ranges; UpdateUI fills the labels from MissionManager's record and
 * hides the row when there is no record. A claimable mission shows its reward image, and any other
 * mission shows the reward icon, quick link and reroll cost. Buttons call back into
 * EventLuckyBagMain.instance, and a reroll first goes through a confirm popup that calls
 * RequestGetMission by name.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLuckyBagMissionSlot")]
public class EventLuckyBagMissionSlot : MonoBehaviour
{
	public UILabel		m_labelDifficulty;
	public UILabel		m_labelTitle;
	public UILabel		m_labelDesc;
	public UILabel		m_labelCount;

	public RewardIcon	m_rewardIcon;
	public UILabel		m_labelRewardCount;

	public GameObject	m_objectInProgress;

	public UIButton		m_buttonQuickLink;
	public UIButton		m_buttonRefresh;
	public UILabel		m_labelRefreshCost;

	public GameObject	m_objectReward;
	public BundleTexture	m_textureReward;

	int			m_missionId = 0;
	public int		missionId { get { return m_missionId; } }
	EVENT_LUCKYBAG_TYPE	m_luckyBagType = EVENT_LUCKYBAG_TYPE.NONE;

	///////////////////////////////////////////////////////////////////////////////////////////////
	void
	OnEnable()
	{
		// Redraws with the last stored id, so data changed while the row was hidden is shown.
		UpdateUI();
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	public void
	SetData(int missionId_)
	{
		m_missionId = missionId_;

		// Checked from the highest threshold down: 120750 gives NORMAL, 120850 gives EASY; an id
		// below 120600 keeps the previous type.
		if (120800 <= m_missionId)
		{
			m_luckyBagType = EVENT_LUCKYBAG_TYPE.EASY;
		}
		else if (120700 <= m_missionId)
		{
			m_luckyBagType = EVENT_LUCKYBAG_TYPE.NORMAL;
		}
		else if (120600 <= m_missionId)
		{
			m_luckyBagType = EVENT_LUCKYBAG_TYPE.HARD;
		}

		UpdateUI();
	}

	void
	UpdateUI()
	{
		MissionData data = MissionManager.GetMissionData(m_missionId);

		if (null != data)
		{
			gameObject.SetActive(true);

			StringBuilder	strBuilder = new StringBuilder(128);

			if (null != m_labelDifficulty)
			{
				strBuilder.Remove(0, strBuilder.Length);
				// The localization key is built from the enum name, for example
				// EVENT_LUCKYBAG_DIFF_HARD.
				strBuilder.AppendFormat("EVENT_LUCKYBAG_DIFF_{0}", m_luckyBagType.ToString());
				m_labelDifficulty.text = Localization.Localize(strBuilder.ToString());
			}

			if (null != m_labelTitle)
			{
				m_labelTitle.text = data.title;
			}

			if (null != m_labelDesc)
			{
				m_labelDesc.text = data.desc;
			}

			if (null != m_labelCount)
			{
				// cond2 is used when it is positive, otherwise cond1: cond1 3 and cond2 10 show
				// "(acc_cnt/10)"; if both are 0 or less, the count is hidden.
				int countTarget = 0 < data.cond2 ? data.cond2 : data.cond1;
				if (0 < countTarget)
				{
					m_labelCount.gameObject.SetActive(true);

					strBuilder.Remove(0, strBuilder.Length);
					strBuilder.AppendFormat("({0}/{1})", data.acc_cnt, countTarget);
					m_labelCount.text = strBuilder.ToString();
				}
				else
				{
					m_labelCount.gameObject.SetActive(false);
				}
			}

			// Claimable means accomplished but not yet rewarded; the in-progress object and the
			// reward object are always shown opposite to each other.
			bool	isReward = data.accomplish_yn && false == data.reward_yn ? true : false;

			if (null != m_objectInProgress)
			{
				m_objectInProgress.SetActive(false == isReward ? true : false);
			}

			if (null != m_objectReward)
			{
				m_objectReward.SetActive(isReward);
			}

			if (isReward)
			{
				if (null != m_textureReward)
				{
					strBuilder.Remove(0, strBuilder.Length);
					strBuilder.Append(CommonUtil.GetRewardImgName((REWARD_TYPE)data.reward_type));
					// ".png" is appended only when the name is non-empty and does not already
					// contain it.
					if (false == string.IsNullOrEmpty(strBuilder.ToString()) && false == strBuilder.ToString().Contains(".png"))
					{
						strBuilder.Append(".png");
					}
					m_textureReward.LoadTexture(strBuilder.ToString(), CommonUtil.GetAlphaTexturePath(strBuilder.ToString()));
				}
			}
			else
			{
				if (null != m_rewardIcon)
				{
					m_rewardIcon.ShowSpriteIcon((REWARD_TYPE)data.reward_type, data.reward_value, false);
				}

				if (null != m_labelRewardCount)
				{
					strBuilder.Remove(0, strBuilder.Length);
					strBuilder.AppendFormat("x{0}", data.reward_qty);
					m_labelRewardCount.text = strBuilder.ToString();
				}

				if (null != m_buttonQuickLink)
				{
					// The quick link is enabled only for an unfinished mission with a positive
					// link type, and the button's look follows.
					m_buttonQuickLink.enabled = false == data.accomplish_yn && 0 < data.quick_link ? true : false;
					m_buttonQuickLink.SetState(m_buttonQuickLink.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
				}

				if (null != m_labelRefreshCost)
				{
					strBuilder.Remove(0, strBuilder.Length);
					// The reroll cost is read from the main screen's state through its static
					// instance.
					strBuilder.AppendFormat(Localization.Localize("EVENT_LUCKYBAG_MISSION_REFRESH"), EventLuckyBagMain.instance.state.cost_refresh_mission);
					m_labelRefreshCost.text = strBuilder.ToString();
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void
	RequestGetMission()
	{
		if (null != EventLuckyBagMain.instance)
		{
			// Compares cash with the reroll cost before sending; too little cash offers the cash
			// shop instead.
			if (FriendManager.instance.myData.cash < EventLuckyBagMain.instance.state.cost_refresh_mission)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop", string.Empty);
			}
			else
			{
				EventLuckyBagMain.instance.RequestRefreshtMission(m_missionId);
			}
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	[NGUIEventHandler]
	void OnClickQuickLink()
	{
		MissionData data = MissionManager.GetMissionData(m_missionId);

		if (null != data && 0 < data.quick_link)
		{
			// cond1 is passed along with the quick link type.
			MissionManager.ViewQuickChanageLevel((QUICK_LINK_TYPE)data.quick_link, data.cond1); 
		}
	}

	[NGUIEventHandler]
	void OnClickRefreshMission()
	{
		if (null != EventLuckyBagMain.instance && null != EventLuckyBagMain.instance.popupUI)
		{
			// Passes the rerolls left (limit minus used, for example 3 - 1 = 2) and the cost;
			// confirming calls RequestGetMission on this row.
			EventLuckyBagMain.instance.popupUI.ShowRefreshMissionMsg(m_luckyBagType, EventLuckyBagMain.instance.state.limit_refresh_mission_count - EventLuckyBagMain.instance.state.refresh_mission_count , EventLuckyBagMain.instance.state.cost_refresh_mission, this.gameObject, "RequestGetMission");
		}
	}

	[NGUIEventHandler]
	void OnClickReward()
	{
		if (null != EventLuckyBagMain.instance)
		{
			EventLuckyBagMain.instance.RequestMissionReward(missionId);
		}
	}
}
