/*
 * One reward slot: a progress bar for a level mission, measured from the previous level's target,
 * the reward icon and count, and a complete mark that can appear with a tween. SetData binds the
 * mission ids and redraws; SetComplete is also called directly when a reward is claimed.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityCollectItem")]
public class EventLikabilityCollectItem : MonoBehaviour
{
	public UISlider m_slider;
	public RewardIcon m_rewardIcon;
	public UILabel m_rewardCount;
	public UISprite	m_spriteComplete;

	private int m_missionId = 0;
    private int m_prveMissionId = 0;

	//----------------------------------------------------------------
	public int missionId { get { return m_missionId; } }

	//----------------------------------------------------------------
	public void SetData(int missionId, int prevMissionId)
	{
		m_missionId = missionId;
        m_prveMissionId = prevMissionId;

		UpdateUI();
	}

	//----------------------------------------------------------------
	public void UpdateUI()
	{
		MissionData data = MissionManager.GetMissionData(m_missionId);
		if (null != data)
		{
			int cond_cnt = (0 < data.cond2 ? data.cond2 : data.cond1);
			int acc_cnt = data.acc_cnt;

			// Progress counts from the previous level's target. E.g. previous target 100, this
			// target 250, acc_cnt 180 gives 80 of 150, a slider of about 0.53; counts below the
			// baseline clamp to 0.
			MissionData prevData = MissionManager.GetMissionData(m_prveMissionId);
            if (null != prevData)
            {
	            int prev_cond_cnt = (0 < prevData.cond2 ? prevData.cond2 : prevData.cond1);

				cond_cnt = Mathf.Max(cond_cnt - prev_cond_cnt, 0);
				acc_cnt = Mathf.Max(acc_cnt - prev_cond_cnt, 0);
			}

			// A zero target gives an empty bar instead of dividing by zero.
			if (null != m_slider)
				m_slider.value = 0 < cond_cnt ? (float)acc_cnt / (float)cond_cnt : 0f;

			if (null != m_rewardIcon)
			{
                m_rewardIcon.gameObject.SetActive(true);
                m_rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)data.reward_type, data.reward_value, data.reward_qty, TextAnchor.MiddleRight, false, CommonUtil.GetRewardSubDataWithType(data.reward_type, data.reward_subData));
			}
			if (null != m_rewardCount)
			{
				m_rewardCount.gameObject.SetActive(true);
				m_rewardCount.text = string.Format("x{0}", data.reward_qty);
			}

            // The mark shows only once the reward is taken, without a tween when redrawing.
            SetComplete(data.accomplish_yn && data.reward_yn, false);
		}
		else
		{
			if (null != m_slider)
				m_slider.value = 0f;
			if (null != m_rewardIcon)
				m_rewardIcon.gameObject.SetActive(false);
			if (null != m_rewardCount)
				m_rewardCount.gameObject.SetActive(false);

			SetComplete(false);
		}
	}

	//----------------------------------------------------------------
	public void SetComplete(bool complete = true, bool tween = true)
	{
		// Acts only when visibility changes, so repeated calls do not restart the tween; showing
		// with a tween scales from 2 to 1 and fades from 0.02 to 1.
		if (null != m_spriteComplete && NGUITools.GetActive(m_spriteComplete.gameObject) != complete)
		{
			m_spriteComplete.gameObject.SetActive(complete);

			CommonUtil.ClearTweens(m_spriteComplete.gameObject);

			if (complete)
			{
				if (false == tween)
				{
					m_spriteComplete.alpha = 1;
					m_spriteComplete.transform.localScale = Vector3.one;
				}
				else
				{
					CommonUtil.AddTweenScale(m_spriteComplete.gameObject, new Vector2(2f, 2f), new Vector2(1f, 1f), 0.5f, 0.5f);
					m_spriteComplete.alpha = 0.02f;
					CommonUtil.AddTweenAlpha(m_spriteComplete.gameObject, 0.02f, 1f, 0.5f, 0.5f);
				}
			}
		}
	}
}
