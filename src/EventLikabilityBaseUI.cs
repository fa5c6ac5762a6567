/*
 * Drives the shared frame of the likability event screen from the state in
 * EventLikabilityMain.instance: level and point labels, the menu effect, the new-mission badges
 * and a countdown that ticks once a second. UpdateUI fills the labels, restarts TimerRoutine and
 * then calls UpdateNewIcon. The timer writes the remaining time until it runs out, then asks the
 * main object to reload its state. Menu tabs and scene panels are linked in both directions by
 * radioButtonID, which is the SCENE_PANEL value plus one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityBaseUI")]
public class EventLikabilityBaseUI : MonoBehaviour
{
	public GameObject		m_objectMenuRoot;
	public UICustomCheckbox[] m_checkboxMenu;
	public UILabel			m_labelLikabilityLevel;
	public UILabel			m_labelLikabilityPoint;
	public UILabel			m_labelLikabilityTime;
	public EventLikabilityMessage m_messageBottom;
	public CustomEffectComponent m_effectMenu;
	public UISprite			m_spriteLevelNewIcon;
	public UISprite			m_spriteMissionNewIcon;

	//----------------------------------------------------------------
	void OnDisable()
	{
		// The string form stops the coroutine that UpdateUI started under the same name; the
		// bottom message is hidden and the menu effect destroyed along with it.
		StopCoroutine("TimerRoutine");

		if (null != m_messageBottom)
			m_messageBottom.gameObject.SetActive(false);
		if (null != m_effectMenu)
			m_effectMenu.Destroy();
	}

	//----------------------------------------------------------------
	public void UpdateUI()
	{
		// Stopping before the StartCoroutine below means repeated calls leave a single
		// TimerRoutine running.
		StopCoroutine("TimerRoutine");

		if (null != EventLikabilityMain.instance)
		{
			int level = EventLikabilityMain.instance.GetCurrentLikabilityLevel();
			StringBuilder sb = new StringBuilder(128);
			// The localization key is built from the level, e.g. level 3 gives
			// EVENT_LIKABILITY_LV_3.
			sb.AppendFormat("EVENT_LIKABILITY_LV_{0}", level);
			if (null != m_labelLikabilityLevel)
				m_labelLikabilityLevel.text = Localization.Localize(sb.ToString());

			// The builder is reused. The target is cond2 when positive, else cond1: with
			// likability 1234, cond2 0 and cond1 5000 the label reads (1,234/5,000).
			sb.Remove(0, sb.Length);
			MissionData missionData = EventLikabilityMain.instance.GetCurrentLikabilityMissionData();
			if (null != missionData)
				sb.AppendFormat("({0:#,###0}/{1:#,###0})", EventLikabilityMain.instance.status.likability_value, 0 < missionData.cond2 ? missionData.cond2 : missionData.cond1);
			else
				sb.AppendFormat("(0/0)");

			if (null != m_labelLikabilityPoint)
				m_labelLikabilityPoint.text = sb.ToString();

			if (null != m_effectMenu)
			{
				// The effect plays while speeches remain for today, e.g. limit 3 and count 2; once
				// the count reaches the limit it is hidden and destroyed.
				if (EventLikabilityMain.instance.status.speech_today_limit > EventLikabilityMain.instance.status.speech_today_cnt)
				{
					m_effectMenu.gameObject.SetActive(true);
					m_effectMenu.Play();
				}
				else
				{
					m_effectMenu.gameObject.SetActive(false);
					m_effectMenu.Destroy();
				}
			}

			StartCoroutine("TimerRoutine");

			UpdateNewIcon();
		}
	}

	//----------------------------------------------------------------
	public void UpdateNewIcon()
	{
		// Stays false when there is no main instance or the status is not enabled, and then both
		// badge sprites keep their current state.
		bool isNewIcon = false;

		// 레벨 미션 완료 체크
		if (null != EventLikabilityMain.instance && EventLikabilityMain.instance.status.IsEnable())
		{
			bool isLevelMissionComplete = false;
			if (null != EventLikabilityMain.instance.levelData)
			{
				for (int i = 0; i < EventLikabilityMain.instance.levelData.Count; ++i)
				{
					MissionData data = MissionManager.GetMissionData(EventLikabilityMain.instance.levelData[i].Key);
					if (null != data && data.accomplish_yn && false == data.reward_yn)
					{
						isLevelMissionComplete = true;
						break;
					}
				}
			}

			if (null != m_spriteLevelNewIcon)
				m_spriteLevelNewIcon.gameObject.SetActive(isLevelMissionComplete);

			// 랜덤 미션 완료 체크
			bool isRandomMissionComplete = false;
			// The random mission counts only while its timer is still running.
			if (false == EventLikabilityMain.instance.status.mission_timer.IsTimeEnd())
			{
				MissionData data = MissionManager.GetMissionData(EventLikabilityMain.instance.status.random_mission_id);
				if (null != data && data.accomplish_yn && false == data.reward_yn)
					isRandomMissionComplete = true;
			}

			if (null != m_spriteMissionNewIcon)
				m_spriteMissionNewIcon.gameObject.SetActive(isRandomMissionComplete);

			isNewIcon = isLevelMissionComplete || isRandomMissionComplete ? true : false;
		}

		// 값이 다를경우만 상단 UI에 새 정보 업데이트
		if (FriendManager.instance.myData.is_likability_event_new_icon != isNewIcon)
		{
			// The cached flag on myData is what later calls compare against.
			FriendManager.instance.myData.is_likability_event_new_icon = isNewIcon;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}
	}

	//----------------------------------------------------------------
	IEnumerator TimerRoutine()
	{
		if (null != EventLikabilityMain.instance)
		{
			while (true)
			{
				EventLikabilityMain.instance.status.event_timer.Elapse();

				// Elapse advances the timer on each tick; a negative remainder is clamped and
				// counts as expired.
				float remainTime = Mathf.Max(EventLikabilityMain.instance.status.event_timer.remainTime, 0f);
				if (0f >= remainTime)
				{
					if (null != m_labelLikabilityTime)
						m_labelLikabilityTime.gameObject.SetActive(false);

                    // Zeroing event_end_dt before the refresh means the state request happens once
                    // per expiry, even if the routine is started again while the time is still
                    // zero.
                    if (0f < EventLikabilityMain.instance.status.event_end_dt)
                    {
                        EventLikabilityMain.instance.status.event_end_dt = 0;
                        EventLikabilityMain.instance.RequestState();
                        EventMenu.EventMenuDataList.instance.RefreshData(null, true);
                    }
					break;
				}

				string remainTimeString = TimerManager.GetKoreanTimeString(remainTime);
				if (null != m_labelLikabilityTime)
				{
					m_labelLikabilityTime.gameObject.SetActive(true);
					StringBuilder sb = new StringBuilder(128);
					if (EventLikabilityMain.instance.status.IsEnable())
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_TIME"), remainTimeString); // 이벤트 종료일까지 {0} 남음
					else
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_TIME_RANK"), remainTimeString); // 이벤트 순위 집계까지 {0} 남음
					m_labelLikabilityTime.text = sb.ToString();
				}

				// One tick per second of scaled game time.
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	//----------------------------------------------------------------
	public bool SetMenu(EventLikabilityMain.SCENE_PANEL panel)
	{
		// Shows the menu root only while the status is enabled. Returns true only when it newly
		// checks the matching tab, e.g. panel value 2 checks the tab with ID 3; false when no tab
		// matches, it is already checked, or there is no main instance.
		if (null != EventLikabilityMain.instance)
		{
			if (null != m_objectMenuRoot)
				m_objectMenuRoot.SetActive(EventLikabilityMain.instance.status.IsEnable());

			if (null != m_checkboxMenu)
			{
				for (int i = 0; i < m_checkboxMenu.Length; ++i)
				{
					if (null != m_checkboxMenu[i] && m_checkboxMenu[i].radioButtonID == ((int)panel + 1) && false == m_checkboxMenu[i].isChecked)
					{
						m_checkboxMenu[i].isChecked = true;
						return true;
					}
				}
			}
		}

		return false;
	}

	//----------------------------------------------------------------
	public void SetMessage(string text, float lifeTime)
	{
		if (null != m_messageBottom)
			m_messageBottom.SetMessage(text, lifeTime);
	}

	//----------------------------------------------------------------
	[NGUIEventHandler]
	void OnActivateMenu(bool isActive)
	{
		// Only a tab turning on counts; the sender's ID minus one gives the panel, e.g. ID 1
		// selects panel 0.
		if (isActive)
		{
			UICustomCheckbox checkbox = UICustomCheckbox.current;
			if (null != checkbox && null != EventLikabilityMain.instance)
				EventLikabilityMain.instance.SelectScenePanel((EventLikabilityMain.SCENE_PANEL)(checkbox.radioButtonID - 1));
		}
	}
}
