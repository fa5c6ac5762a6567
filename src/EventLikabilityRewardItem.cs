/*
 * Renders one row of the reward table: the rank or percent bracket text, a reward title built from
 * that text, and an icon and count for each reward. SetData stores the data and redraws at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityRewardItem")]
public class EventLikabilityRewardItem : MonoBehaviour
{
	public UILabel m_labelRank = null;
	public UILabel m_labelName = null;
	public RewardIcon[] m_rewardIcons = null;
	public UILabel[] m_rewardCounts = null;
	private EventLikabilityRewardData m_data = null;

	// Set
	public void SetData(EventLikabilityRewardData data)
	{
		m_data = data;

		UpdateUI();
	}

	// Update
	private void UpdateUI()
	{
		// Null data leaves whatever the row showed before.
		if (null != m_data)
		{
			StringBuilder sb = new StringBuilder(128);
			// A bracket whose min equals max is a single value. For example, min 3 and max 3 use
			// the single key with 3, while min 4 and max 10 use the range key with both numbers.
			// Types other than RANK and PERCENT leave the text empty.
			if (m_data.min == m_data.max)
			{
				if (m_data.type == EventLikabilityRewardData.TYPE.RANK)
				{
					sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_RANK"), m_data.min);
				}
				else if (m_data.type == EventLikabilityRewardData.TYPE.PERCENT)
				{
					sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_PERCENT"), m_data.min);
				}
			}
			else
			{
				if (m_data.type == EventLikabilityRewardData.TYPE.RANK)
				{
					sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_RANK_2"), m_data.min, m_data.max);
				}
				else if (m_data.type == EventLikabilityRewardData.TYPE.PERCENT)
				{
					sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_PERCENT_2"), m_data.min, m_data.max);
				}
			}
			string rankString = sb.ToString();
			if (null != m_labelRank)
			{
				m_labelRank.text = rankString;
			}

			sb.Remove(0, sb.Length);
			// The bracket text is placed inside the reward title format, so the title uses the
			// same single or range wording.
			sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_REWARD"), rankString);
			if (null != m_labelName)
			{
				m_labelName.text = sb.ToString();
			}

			// Icon i shows reward i and extra icons are hidden. A count shows only for qty above
			// 1, e.g. qty 5 shows x5.
			if (m_rewardIcons != null && m_rewardCounts != null)
			{
				for (int i = 0; i < m_rewardIcons.Length; ++i)
				{
					if (null != m_rewardIcons[i])
					{
						if (null != m_data.rewards && m_data.rewards.Count > i)
						{
							m_rewardIcons[i].gameObject.SetActive(true);
							m_rewardIcons[i].ShowSpriteIconWithTooltipData(m_data.rewards[i].type, m_data.rewards[i].id, m_data.rewards[i].qty,
								TextAnchor.LowerCenter, false, m_data.rewards[i].sub_data);
						}
						else
						{
							m_rewardIcons[i].gameObject.SetActive(false);
						}
					}

					if (m_rewardCounts.Length > i && null != m_rewardCounts[i])
					{
						if (null != m_data.rewards && m_data.rewards.Count > i && 1 < m_data.rewards[i].qty)
						{
							m_rewardCounts[i].gameObject.SetActive(true);
							sb.Remove(0, sb.Length);
							sb.AppendFormat("x{0}", m_data.rewards[i].qty);
							m_rewardCounts[i].text = sb.ToString();
						}
						else
						{
							m_rewardCounts[i].gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}
}
