/*
 * Shows one mission reward on the collect bar: its icon, count, point threshold (cond2) and a
 * complete stamp. SetData activates the slot and reads the mission from MissionManager by id.
 * SetComplete is also called by EventLuckyBagCollectReward after a successful claim.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLuckyBagCollectRewardSlot")]
public class EventLuckyBagCollectRewardSlot : MonoBehaviour
{
	public UILabel m_labelPoint = null;
	public UILabel m_labelCount = null;
	public RewardIcon m_rewardIcon = null;
	public UISprite m_spriteComplete = null;

	private int m_missionId = 0;
	public int missionId
	{
		get
		{
			return m_missionId;
		}
	}

	public void SetData(int missionId)
	{
		gameObject.SetActive(true);
		m_missionId = missionId;

		MissionData data = MissionManager.GetMissionData(missionId);
		if (null != data)
		{
			if (null != m_rewardIcon)
			{
				m_rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)data.reward_type, data.reward_value, data.reward_qty,
					TextAnchor.LowerCenter, false, CommonUtil.GetRewardSubDataWithType(data.reward_type, data.reward_subData));
			}

			if (null != m_labelCount)
			{
				m_labelCount.text = string.Format("x{0}", data.reward_qty);
			}

			if (null != m_labelPoint)
			{
				m_labelPoint.text = data.cond2.ToString();
			}

			// The stamp appears, without animation, only when the mission is both accomplished and
			// rewarded.
			SetComplete(data.accomplish_yn && (true == data.reward_yn), false);
		}
	}

	/// <summary>
	/// Running tweens are cleared first so repeated calls don't stack. The animated stamp scales
	/// from 2x down to 1x and fades in from alpha 0.02 to 1. The static stamp is set straight to
	/// full alpha and unit scale.
	/// </summary>
	public void SetComplete(bool complete = true, bool tween = true)
	{
		if (null != m_spriteComplete)
		{
			CommonUtil.ClearTweens(m_spriteComplete.gameObject);

			if (complete)
			{
				m_spriteComplete.gameObject.SetActive(true);
				if (tween)
				{
					CommonUtil.AddTweenScale(m_spriteComplete.gameObject, new Vector2(2f, 2f), new Vector2(1f, 1f), 0.5f, 0.5f);
					m_spriteComplete.alpha = 0.02f;
					CommonUtil.AddTweenAlpha(m_spriteComplete.gameObject, 0.02f, 1f, 0.5f, 0.5f);
				}
				else
				{
					m_spriteComplete.alpha = 1f;
					m_spriteComplete.transform.localScale = Vector3.one;
				}
			}
			else
			{
				m_spriteComplete.gameObject.SetActive(false);
			}
		}
	}
}
