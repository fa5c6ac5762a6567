/*
 * Shows a popup with two tabs: a ranking list and a reward table, both filled from a server rank
 * request. Show activates the object and sends the request. onSuccessRank parses the reply into
 * m_ranks and the shared event status, then calls UpdateUI. UpdateUI fills the current tab's grid,
 * writes the player's own rank, likability and rewards on the rank tab, and restarts TimerRoutine.
 * Tab checkboxes call OnActivate, which switches m_currentTab and rebuilds. While enabled the
 * popup is registered for escape handling, and disabling it unregisters it and stops the timer.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityRankPopup")]
public class EventLikabilityRankPopup : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Values match the radioButtonID of each tab checkbox, and UpdateUI and OnActivate cast
	/// between the two. Any new tab needs a checkbox with a matching ID.
	/// </summary>
	public enum TAB_TYPE
	{
		RANK = 0,
		REWARD,
	}
	/// <summary>
	/// m_tabs, m_objectTabs, m_grid and m_prefab are indexed in parallel by the checked tab's array
	/// position. m_objectTabs must be at least as long as m_tabs, while m_grid and m_prefab are
	/// bounds-checked before use.
	/// </summary>
	public UICustomCheckbox[] m_tabs = null;
	public GameObject[] m_objectTabs = null;
	public UICustomGrid[] m_grid = null;
	public GameObject[] m_prefab = null;
	public UILabel m_labelMyRank = null;
	public UILabel m_labelMyLikability = null;

	public RewardIcon[] m_rewardIcons = null;
	public UILabel[] m_labelMyRewardCounts = null;
	public GameObject m_objectEmptyMyReward = null;
	public UILabel m_labelEventTime = null;

	private TAB_TYPE m_currentTab = TAB_TYPE.RANK;
	/// <summary>
	/// Filled only by onSuccessRank, cleared at the start of each reply, and shown in the RANK
	/// tab's grid.
	/// </summary>
	private List<EventLikabilityRank> m_ranks = new List<EventLikabilityRank>();

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		// The coroutine was started by name with StartCoroutine(string), so it can only be stopped
		// by the same name.
		StopCoroutine("TimerRoutine");
	}

	public bool OnEscapeMessage()
	{
		Close();

		return true;
	}

	/// <summary>
	/// Data is refreshed from the server on every open, and the UI is built only once the reply
	/// arrives.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);

		RequestRank();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void UpdateUI()
	{
		// UpdateUI runs again on every tab change and restarts the timer at its end, so stopping
		// it first keeps a single countdown loop alive.
		StopCoroutine("TimerRoutine");

		// Without an event main instance nothing is redrawn, and the timer stays stopped.
		if (null != EventLikabilityMain.instance)
		{
			int checkID = 0;
			// checkID ends as the array index of the checkbox whose radioButtonID equals the
			// current tab, or 0 if none matches. Only that tab's content object stays active.
			for (int i = 0; i < m_tabs.Length; ++i)
			{
				if (m_tabs[i].radioButtonID == (int)m_currentTab)
				{
					checkID = i;
					m_tabs[i].isChecked = true;
					m_objectTabs[i].SetActive(true);
				}
				else
				{
					m_objectTabs[i].SetActive(false);
				}
			}

			// rank list
			if (m_grid != null && m_grid.Length > checkID &&
				null != m_grid[checkID] && m_prefab != null &&
				m_prefab.Length > checkID && null != m_prefab[checkID])
			{
				List<object> dataList = new List<object>();

				m_grid[checkID].Clear();

				// The reward tab lists rank-based brackets first and percent-based brackets after
				// them, each in the order the data manager returns.
				if (m_currentTab == TAB_TYPE.RANK)
				{
					dataList.AddRange(m_ranks.ToArray());
				}
				else if (m_currentTab == TAB_TYPE.REWARD)
				{
					List<EventLikabilityRewardData> rewardDatas = null;
					rewardDatas = EventLikabilityDataManager.instance.GetRewardDatas(EventLikabilityRewardData.TYPE.RANK);
					if (null != rewardDatas)
					{
						dataList.AddRange(rewardDatas.ToArray());
					}
					rewardDatas = EventLikabilityDataManager.instance.GetRewardDatas(EventLikabilityRewardData.TYPE.PERCENT);
					if (null != rewardDatas)
					{
						dataList.AddRange(rewardDatas.ToArray());
					}
				}

				m_grid[checkID].SetDataList(m_prefab[checkID], dataList);

				m_grid[checkID].repositionNow = true;
			}

			// my rank, likability
			if (m_currentTab == TAB_TYPE.RANK)
			{
				int rank = EventLikabilityMain.instance.status.my_likability_rank;
				int percent = EventLikabilityMain.instance.status.my_likability_rank_percent;
				// Looks up the reward bracket that holds the player's rank and percent. A RANK
				// bracket shows the plain rank, any other type shows rank with percent, and no
				// bracket shows "-" in place of the rank.
				EventLikabilityRewardData rewardData = EventLikabilityDataManager.instance.GetRewardData(rank, percent);

				StringBuilder sb = new StringBuilder(128);
				if (null != rewardData)
				{
					if (rewardData.type == EventLikabilityRewardData.TYPE.RANK)
					{
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_RANK"), rank);
					}
					else
					{
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_RANK_PERCENT"), rank, percent);
					}
				}
				else
				{
					sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_RANK"), "-");
				}
				
				if (null != m_labelMyRank)
				{
					m_labelMyRank.text = sb.ToString();
				}

				sb.Remove(0, sb.Length);
				// Groups thousands and always keeps one digit: 1234567 becomes 1,234,567 under a
				// comma-grouping culture, and 0 becomes 0.
				sb.AppendFormat("{0:#,###0}", EventLikabilityMain.instance.status.likability_value);
				if (null != m_labelMyLikability)
				{
					m_labelMyLikability.text = sb.ToString();
				}

				// Icon slot i shows reward i of the bracket, and slots past the reward count are
				// hidden. A count label appears only for quantities above 1: qty 3 shows x3, while
				// qty 1 hides the label.
				if (m_rewardIcons != null && m_labelMyRewardCounts != null)
				{
					for (int i = 0; i < m_rewardIcons.Length; ++i)
					{
						if (null != m_rewardIcons[i])
						{
							if (null != rewardData && rewardData.rewards.Count > i)
							{
								m_rewardIcons[i].gameObject.SetActive(true);
								m_rewardIcons[i].ShowSpriteIconWithTooltipData(rewardData.rewards[i].type, rewardData.rewards[i].id, rewardData.rewards[i].qty,
									TextAnchor.LowerCenter, false, rewardData.rewards[i].sub_data);
							}
							else
							{
								m_rewardIcons[i].gameObject.SetActive(false);
							}
						}

						if (m_labelMyRewardCounts.Length > i && null != m_labelMyRewardCounts[i])
						{
							if (null != rewardData && rewardData.rewards.Count > i && 1 < rewardData.rewards[i].qty)
							{
								m_labelMyRewardCounts[i].gameObject.SetActive(true);
								sb.Remove(0, sb.Length);
								sb.AppendFormat("x{0}", rewardData.rewards[i].qty);
								m_labelMyRewardCounts[i].text = sb.ToString();
							}
							else
							{
								m_labelMyRewardCounts[i].gameObject.SetActive(false);
							}
						}
					}
				}

				if (null != m_objectEmptyMyReward)
				{
					// The empty marker shows when there is no bracket or the bracket holds no
					// rewards.
					m_objectEmptyMyReward.SetActive(null == rewardData || 0 == rewardData.rewards.Count);
				}
			}

			StartCoroutine("TimerRoutine");
		}
	}

	/// <summary>
	/// Once a second, advances the shared event timer and clamps the remaining time at zero. At
	/// zero it hides the label and ends. status.IsEnable picks the text key, so the same countdown
	/// reads either as event time or as ranking time.
	/// </summary>
	IEnumerator TimerRoutine()
	{
		if (null != EventLikabilityMain.instance)
		{
			while (true)
			{
				EventLikabilityMain.instance.status.event_timer.Elapse();
				float remainTime = Mathf.Max(EventLikabilityMain.instance.status.event_timer.remainTime, (float)0.0f);
				if (remainTime <= (float)0.0f)
				{
					if (null != m_labelEventTime)
					{
						m_labelEventTime.gameObject.SetActive(false);
					}

					yield break;
				}

				string remainTimeString = TimerManager.GetShortKoreanTimeString(remainTime);

				if (null != m_labelEventTime)
				{
					m_labelEventTime.gameObject.SetActive(true);
					StringBuilder sb = new StringBuilder(128);
					if (EventLikabilityMain.instance.status.IsEnable())
					{
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_TIME"), remainTimeString);
					}
					else
					{
						sb.AppendFormat(Localization.Localize("EVENT_LIKABILITY_TIME_RANK"), remainTimeString);
					}
					m_labelEventTime.text = sb.ToString();
				}

				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	/// <summary>
	/// The reply is routed by method name to onSuccessRank or onFailRank on this GameObject, so
	/// those names must stay as they are.
	/// </summary>
	private void RequestRank()
	{
		StringBuilder sb = new StringBuilder(256);
		sb.Append("getlikabilityeventrank?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessRank", "onFailRank");
	}

	/// <summary>
	/// Walks the LitJson tokens. Inside "detail", the own rank and percent go into the shared event
	/// status. Each object in "likability_event_rank" becomes an EventLikabilityRank, created at
	/// its opening brace and added at its closing brace. img_url is decrypted here, and every other
	/// property goes to rank.Parse.
	/// </summary>
	private void onSuccessRank(string text)
	{
		EventLikabilityRank rank = null;
		
		m_ranks.Clear();

		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "detail"))
			{
				while (reader.Read())
				{
					// Leaving on a null value or on the end of the detail object stops the scan of
					// detail's properties.
					if (JsonUtil.IsValueNull(reader)) break;
					if (JsonUtil.IsObjectEndToken(reader)) break;

					if (JsonUtil.IsPropertyName(reader, "my_likability_rank"))
					{
						EventLikabilityMain.instance.status.my_likability_rank = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "my_likability_rank_percent"))
					{
						EventLikabilityMain.instance.status.my_likability_rank_percent = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "likability_event_rank"))
					{
						while (reader.Read())
						{
							if (JsonUtil.IsValueNull(reader)) break;
							if (JsonUtil.IsArrayEndToken(reader)) break; 

							if (JsonUtil.IsObjectStartToken(reader))
							{
								rank = new EventLikabilityRank();
							}
							else if (JsonUtil.IsObjectEndToken(reader))
							{
								m_ranks.Add(rank);
							}
							else if (JsonUtil.IsPropertyToken(reader))
							{
								if (JsonUtil.IsPropertyName(reader, "img_url"))
								{
									rank.img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
								}
								else
								{
									rank.Parse(rank, reader);
								}
							}
						}
					}
				}
			}
		}
		reader.Close();

		UpdateUI();
	}

	private void onFailRank(string reason)
	{
		// "not-open-event" refreshes the event menu list and offers a return to the lobby. Any
		// other reason is shown as raw text and leads to the title.
		if (reason.Equals("not-open-event"))
		{
			EventMenu.EventMenuDataList.instance.RefreshData();
			PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), gameObject, "MoveToLobby");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
		}
	}

	// Event
	[NGUIEventHandler]
	private void OnClickClose()
	{
		Close();
	}

	[NGUIEventHandler]
	private void OnActivate(bool isChecked)
	{
		// The handler fires on both check and uncheck. Only a newly checked box whose ID differs
		// from the current tab triggers a rebuild, so unchecking the old tab does nothing.
		if (isChecked && null != UICustomCheckbox.current &&
			m_currentTab != (TAB_TYPE)UICustomCheckbox.current.radioButtonID)
		{
			m_currentTab = (TAB_TYPE)UICustomCheckbox.current.radioButtonID;
			UpdateUI();
		}
	}
}
