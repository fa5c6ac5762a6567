/*
 * Runs the lucky-bag event screen. Each time the screen is enabled it fetches the event status,
 * clears and refills the shared EventLuckyBagState from the JSON, merges mission entries into
 * MissionManager's records, and then redraws the tabs, mission slots, lucky-bag slots and coin
 * display. Three more requests (open a bag, reroll a mission slot, claim a mission reward) each
 * send a GET through WWWUtil that names its success and failure handlers on this GameObject by
 * string, so those method names must match exactly. Mission slots reach this screen's state and
 * requests through the static instance. Each failure handler maps the server's reason to a popup
 * that leads to the lobby, the cash shop or the title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/Event/EventLuckyBagMain")]
public class EventLuckyBagMain : MonoBehaviour
{
	public UISprite			m_spriteRewardBG;
	public EventLuckyBagCollectReward	m_collectReward;
	public UISprite			m_spriteCollectRewardCoin;
	/// <summary>
	/// Filled once, on the first UpdateEventLuckyBagCoin call; until then it stays null.
	/// </summary>
	UITweener[]				m_tweenerCollectRewardCoin = null;

	public UILabel			m_labelTodayCompleteCount;
	public UICustomCheckbox[]	m_tabs;
	public GameObject[]		m_tabObjects;
	public EventLuckyBagMissionSlot[]	m_missionSlots;
	public EventLuckyBagSlot[]	m_luckybagSlots;

	public UnityEngine.Animation    m_aniRewardNew;

	public EventLuckyBagPopup	m_popupUI;
	public EventLuckyBagRewardPopup	m_popupRewardUI;
	public EventLuckyBagPopup	popupUI	{ get { return m_popupUI; } }
	public EventLuckyBagRewardPopup	popupRewardUI	{ get { return m_popupRewardUI; } }

	EventLuckyBagState		m_state = new EventLuckyBagState();
	public EventLuckyBagState	state { get { return m_state; } }
	/// <summary>
	/// Reset to MISSION in OnDisable, so the screen always reopens on the mission tab.
	/// </summary>
	EVENT_LUCKYBAG_TAB_TYPE		m_currentTabType = EVENT_LUCKYBAG_TAB_TYPE.MISSION;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; slot components check it for null before using state
	/// or requests.
	/// </summary>
	public static EventLuckyBagMain		instance = null;

	///////////////////////////////////////////////////////////////////////////////////////////////
	void
	Awake()
	{
		EventLuckyBagMain.instance = this;
		if (null != LobbySceneBase.instance)
		{
			// Registers with the lobby first and then deactivates itself, so OnEnable and its
			// status request run only when the screen is later activated.
			LobbySceneBase.instance.AddUI(LobbyScene.EventLuckyBag, this.gameObject);
		}
		this.gameObject.SetActive(false);
	}

	void
	OnDestroy()
	{
		EventLuckyBagMain.instance = null;
	}

	void
	OnEnable()
	{
		// Every opening refetches status, because the server may have changed missions or counts
		// while the screen was hidden.
		RequestState();
		ChatUI.SetPreviewHide(true);
	}

	void
	OnDisable()
	{
		// Also hides the refresh popup and the reward background, so neither is still showing when
		// the screen reopens.
		m_currentTabType = EVENT_LUCKYBAG_TAB_TYPE.MISSION;
		if (null != m_popupUI)
		{
			m_popupUI.gameObject.SetActive(false);
		}
		if (null != m_spriteRewardBG)
		{
			m_spriteRewardBG.gameObject.SetActive(false);
		}
		ChatUI.SetPreviewHide(false);
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	void
	UpdateTab(bool isCheckBox = false)
	{
		// Tabs and tab objects pair by index; an index past the end of m_tabObjects, or a null
		// entry in either array, is skipped.
		for (int i = 0; i < m_tabs.Length; ++i)
		{
			if (null != m_tabs[i] && m_tabObjects.Length > i && null != m_tabObjects[i])
			{
				if (m_tabs[i].radioButtonID == (int)m_currentTabType)
				{
					// When called from the checkbox callback (isCheckBox true), the box is already
					// checked, so only the objects are switched.
					if (false == m_tabs[i].isChecked && false == isCheckBox)
					{
						m_tabs[i].isChecked = true;
					}
					m_tabObjects[i].gameObject.SetActive(true);
				}
				else
				{
					m_tabObjects[i].gameObject.SetActive(false);
				}
			}
		}

		// Opening the lucky-bag tab hides the "new reward" animation that onSuccessMissionReward
		// starts.
		if (m_currentTabType == EVENT_LUCKYBAG_TAB_TYPE.LUCKYBAG && null != m_aniRewardNew)
		{
			m_aniRewardNew.gameObject.SetActive(false);
		}
	}

	void
	UpdateMissionSlotUI()
	{
		if (null != m_labelTodayCompleteCount)
		{
			StringBuilder	todayCount = new StringBuilder(64);
			// Fills the localized format with the completed count and the daily limit, for example
			// 2 and 5.
			todayCount.AppendFormat(Localization.Localize("EVENT_LUCKYBAG_TODAY_COUNT"), m_state.current_mission_count, m_state.limit_mission_count);
			m_labelTodayCompleteCount.text = todayCount.ToString();
		}

		if (null != m_missionSlots && null != m_state)
		{
			for (int i = 0; i < m_missionSlots.Length; ++i)
			{
				if (null != m_missionSlots[i])
				{
					// Slot i takes the mission id at index i of the state; SetData hides the slot
					// when MissionManager has no data for that id.
					m_missionSlots[i].SetData(m_state.GetMissionId(i));
				}
			}
		}
	}

	void
	UpdateLuckyBagSlotUI()
	{
		if (null != m_luckybagSlots && null != m_state)
		{
			for (int i = 0; i < m_luckybagSlots.Length; ++i)
			{
				if (null != m_luckybagSlots[i])
				{
					// Each bag slot looks up its count by its own type, not by its array position.
					m_luckybagSlots[i].SetData(m_state.GetLuckyBagCount(m_luckybagSlots[i].type)); 
				}
			}
		}
	}

	void
	ShowEventLuckybagCoinPopup()
	{
		StartCoroutine("IShowEventLuckybagCoinPopup");
	}

	IEnumerator
	IShowEventLuckybagCoinPopup()
	{
		yield return new WaitForSeconds(0.1f);

		// When the shown point differs from the state's coin, a popup shows the difference (shown
		// 30, state 45 gives 15) and calls UpdateEventLuckyBagCoin by name when closed; otherwise
		// the update runs at once.
		if (null != m_collectReward && m_collectReward.m_currentpoint != m_state.event_coin)
		{
			RewardItemUI.ShowEventLuckybagCoinPopup(m_state.event_coin - m_collectReward.m_currentpoint, Localization.Localize("EVENT_LUCKYBAG_REWARD_TITLE"), gameObject, "UpdateEventLuckyBagCoin");
		}
		else
		{
			UpdateEventLuckyBagCoin();
		}
	}

	void
	UpdateEventLuckyBagCoin()
	{
		// Also the close callback of the reward popup in onSuccessRewardLuckyBag. It forces the
		// coin sprite to full alpha and replays every tweener on it from the start, then shows the
		// reward background and redraws the bag counts.
		if (null != m_spriteCollectRewardCoin)
		{
			m_spriteCollectRewardCoin.gameObject.SetActive(true);
			m_spriteCollectRewardCoin.alpha = 1f;

			if (null == m_tweenerCollectRewardCoin)
			{
				m_tweenerCollectRewardCoin = m_spriteCollectRewardCoin.gameObject.GetComponents<UITweener>();
			}

			if (null != m_tweenerCollectRewardCoin)
			{
				for (int i = 0; i < m_tweenerCollectRewardCoin.Length; ++i)
				{
					// The reset is needed so a tween that has already finished plays again from
					// its first frame.
					m_tweenerCollectRewardCoin[i].ResetToBeginning();
					m_tweenerCollectRewardCoin[i].Play(true);
				}
			}
		}

		if (null != m_spriteRewardBG)
		{
			m_spriteRewardBG.gameObject.SetActive(true);
		}

		UpdateLuckyBagSlotUI();
	}

	public void
	SetFinished()
	{
		// Public so other components can hide the reward background when they finish.
		if (null != m_spriteRewardBG)
		{
			m_spriteRewardBG.gameObject.SetActive(false);
		}
	}

	void
	UpdateMission(JsonReader reader_)
	{
		// Reads one mission object and merges it into MissionManager's record. Booleans are held
		// as 1/0 so that -1 can mean the field was absent; absent fields, and dates of 0, leave
		// the stored value unchanged. It stops at the first object end or at a null value.
		int missionId = 0;
		int accomplish_yn = -1;
		int reward_yn = -1;
		int acc_cnt = -1;
		long start_dt = 0;
		long end_dt = 0;

		while (reader_.Read())
		{
			if (JsonUtil.IsValueNull(reader_))
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader_))
			{
				// Reset at each object start so values from an earlier object are not applied to
				// this one.
				missionId = 0;
				accomplish_yn = -1;
				reward_yn = -1;
				start_dt = 0;
				end_dt = 0;
				acc_cnt	= -1;
			}
			else if (JsonUtil.IsObjectEndToken(reader_))
			{
				MissionData data = MissionManager.GetMissionData(missionId);

				// A mission id that MissionManager doesn't know is skipped without error.
				if (null != data)
				{
					if (-1 != accomplish_yn)
					{
						data.accomplish_yn = accomplish_yn == 1 ? true : false;
					}

					if (-1 != reward_yn)
					{
						data.reward_yn = reward_yn == 1 ? true : false;
					}

					if (-1 != acc_cnt)
					{
						data.acc_cnt = acc_cnt;
					}

					if (0 != start_dt)
					{
						data.start_dt = start_dt;
					}

					if (0 != end_dt)
					{
						data.end_dt = end_dt;
					}
				}

				break;
			}
			else if (JsonUtil.IsPropertyToken(reader_))
			{
				if (JsonUtil.IsPropertyName(reader_, "accomplish_yn")) { accomplish_yn = JsonUtil.GetValueBoolean(reader_) ? 1 : 0; }
				else if (JsonUtil.IsPropertyName(reader_, "reward_yn")) { reward_yn = JsonUtil.GetValueBoolean(reader_) ? 1 : 0; }
				else if (JsonUtil.IsPropertyName(reader_, "acc_cnt")) { acc_cnt = JsonUtil.GetValueInt(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "mission_id")) { missionId = JsonUtil.GetValueInt(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "start_dt")) { start_dt = JsonUtil.GetValueLong(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "end_dt")) { end_dt = JsonUtil.GetValueLong(reader_); }
			}
		}
	}

	public void
	UpdateMissionList(JsonReader reader_)
	{
		// Same merge as UpdateMission, but it reads a whole array and keeps going after each
		// object end, stopping only at the array end or a null value.
		int missionId = 0;
		int accomplish_yn = -1;
		int reward_yn = -1;
		int acc_cnt = -1;
		int repeat_cnt = -1;
		long start_dt = 0;
		long end_dt = 0;

		while (reader_.Read())
		{
			if (JsonUtil.IsValueNull(reader_))
			{
				break;
			}
			else if (JsonUtil.IsArrayEndToken(reader_))
			{
				break;
			}
			else if (JsonUtil.IsObjectEndToken(reader_))
			{
				MissionData data = MissionManager.GetMissionData(missionId);

				if (null != data)
				{
					if (-1 != accomplish_yn)
					{
						data.accomplish_yn = accomplish_yn == 1 ? true : false;
					}

					if (-1 != reward_yn)
					{
						data.reward_yn = reward_yn == 1 ? true : false;
					}

					if (-1 != acc_cnt)
					{
						data.acc_cnt = acc_cnt;
					}

					if (0 != start_dt)
					{
						data.start_dt = start_dt;
					}

					if (0 != end_dt)
					{
						data.end_dt = end_dt;
					}
				}
			}
			else if (JsonUtil.IsObjectStartToken(reader_))
			{
				// Reset per object, so a field missing from one entry does not carry over from the
				// previous entry.
				missionId = 0;
				accomplish_yn = -1;
				reward_yn = -1;
				repeat_cnt = -1;
				acc_cnt = -1;
				start_dt = 0;
				end_dt = 0;
			}
			else if (JsonUtil.IsPropertyToken(reader_))
			{
				if (JsonUtil.IsPropertyName(reader_, "accomplish_yn")) { accomplish_yn = JsonUtil.GetValueBoolean(reader_) ? 1 : 0; }
				else if (JsonUtil.IsPropertyName(reader_, "reward_yn")) { reward_yn = JsonUtil.GetValueBoolean(reader_) ? 1 : 0; }
				else if (JsonUtil.IsPropertyName(reader_, "repeat_acc_cnt")) { repeat_cnt = JsonUtil.GetValueInt(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "acc_cnt")) { acc_cnt = JsonUtil.GetValueInt(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "mission_id")) { missionId = JsonUtil.GetValueInt(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "start_dt")) { start_dt = JsonUtil.GetValueLong(reader_); }
				else if (JsonUtil.IsPropertyName(reader_, "end_dt")) { end_dt = JsonUtil.GetValueLong(reader_); }
			}
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	void
	RequestState()
	{
		StringBuilder	url = new StringBuilder(256);

		// The response is handled by onSuccessState or onFailState, looked up by name on this
		// GameObject.
		url.Append("getluckybageventstatus")
			.Append("?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessState", "onFailState", true, false, true);
	}

	void
	onSuccessState(string text_)
	{
		long now = 0;

		// Cleared first so that fields missing from this response do not keep their old values.
		m_state.Clear();

		JsonReader reader = new JsonReader(text_);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "detail"))
			{
				// Inside "detail", event_mission_list goes to UpdateMissionList and every other
				// token is handed to m_state.Parse; the loop ends at the object end of detail.
				while (reader.Read())
				{
					if (JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsPropertyName(reader, "event_mission_list"))
					{
						UpdateMissionList(reader);
					}
					else
					{
						m_state.Parse(m_state, reader);
					}
				}
			}
		}
		reader.Close();

		if (null != m_collectReward)
		{
			// The coin display jumps to the state's coin with false here, while
			// OnFinishedCollectCoin uses true for the same call.
			m_collectReward.UpdateRewardSlot();
			m_collectReward.SetPoint(m_state.event_coin, false);
			m_collectReward.CheckMissionReward();
		}

		// Redraws in order: tabs, mission slots, then bag slots, after all parsing has finished.
		UpdateTab();
		UpdateMissionSlotUI();
		UpdateLuckyBagSlotUI();

		if (null != m_aniRewardNew)
		{
			m_aniRewardNew.gameObject.SetActive(false);
		}
	}

	void
	onFailState(string reason_)
	{
		// A closed event sends the player back to the lobby; any other reason shows the raw server
		// text and returns to the title.
		if (reason_.Equals("not-open-event"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), this.gameObject, "MoveToLobby");
		}
		else
		{
			PopupUI.instance.ShowOk(reason_, this.gameObject, "LoadTitle");
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	public void
	RequestRewardLuckyBag(EVENT_LUCKYBAG_TYPE type_, bool isAll_)
	{
		StringBuilder	url = new StringBuilder(256);

		url.Append("getluckybageventreward")
			.Append("?sid=").Append(FriendManager.instance.myData.sid);

		// The bag type goes as its enum integer, and is_all as 1 or 0.
		url.Append("&luckybag_type=").Append((int)type_);
		url.Append("&is_all=").Append(isAll_ ? 1 : 0);

		WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessRewardLuckyBag", "onFailRewardLuckyBag", true, false, true);
	}

	public void
	onSuccessRewardLuckyBag(string text_)
	{
		long now = 0;

		int event_coin = -1;
		int msg_type = 0;
		int qty = 0;
		int msg_value = 0;
		int luckybag_type = -1;

		List<RewardData>	rewardList = new List<RewardData>();

		JsonReader reader = new JsonReader(text_);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "detail"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsPropertyName(reader, "luckybag_type"))
					{
						luckybag_type = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "coin"))
					{
						// Coin and cash from the response are written straight into the player's
						// data.
						FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "cash"))
					{
						FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "event_coin"))
					{
						event_coin = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "reward_list"))
					{
						while (reader.Read())
						{
							// Tokens are compared by their names. Each object end adds a
							// RewardData from the last msg_type, msg_value and qty seen; these are
							// not reset between entries, so an entry without one of them reuses
							// the previous entry's value.
							if ("ArrayEnd" == reader.Token.ToString())
							{
								break;
							}
							else if ("ObjectEnd" == reader.Token.ToString())
							{
								CommonUtil.UpdateNewIconByReward((REWARD_TYPE)msg_type);
								rewardList.Add(new RewardData(msg_type, msg_value, qty, null));
							}
							else if ("PropertyName" == reader.Token.ToString())
							{
								if (JsonUtil.IsPropertyName(reader, "msg_type")) { msg_type = JsonUtil.GetValueInt(reader); }
								else if (JsonUtil.IsPropertyName(reader, "qty")) { qty = JsonUtil.GetValueInt(reader); }
								else if (JsonUtil.IsPropertyName(reader, "msg_value")) { msg_value = JsonUtil.GetValueInt(reader); }
							}
						}
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_list"))
					{
						MissionManager.UpdateMissionList(reader, true, true);
					}
					else
					{
						m_state.Parse(m_state, reader);
					}
				}
			}
		}
		reader.Close();

		// Holds the coin gained: with state 40 and response 55 it becomes 15, and the state is set
		// to 55. With no event_coin in the response it stays 0 and the state is unchanged.
		int	beforeEventCoin = 0;
		if (-1 != event_coin)
		{
			beforeEventCoin = event_coin - m_state.event_coin;
			m_state.event_coin = event_coin;
		}

		if (null != popupRewardUI)
		{
			// The popup uses the texture of the slot whose type matches the response's
			// luckybag_type; if no slot matches, no popup appears and UpdateEventLuckyBagCoin is
			// not called back.
			for (int i = 0; i < m_luckybagSlots.Length; ++i)
			{
				if (null != m_luckybagSlots[i] && (int)m_luckybagSlots[i].type == luckybag_type)
				{
					popupRewardUI.Show(m_luckybagSlots[i].texture, rewardList.ToArray(), beforeEventCoin, gameObject, "UpdateEventLuckyBagCoin");
					break;
				}
			}
		}

		// The last two arguments are the new total and the total before the gain, for example 55
		// and 40.
		CyraVan.EventLuckybagReward(luckybag_type, rewardList.ToArray(), m_state.event_coin, m_state.event_coin - beforeEventCoin);
	}

	public void
	onFailRewardLuckyBag(string reason_)
	{
		// Low cash offers the cash shop; a closed event returns to the lobby; anything else shows
		// the reason and returns to the title.
		if (reason_.Equals("not-enough-cash"))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), this.gameObject, "MoveToCashShop", string.Empty);
		}
		else if (reason_.Equals("not-open-event"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), this.gameObject, "MoveToLobby");
		}
		else
		{
			PopupUI.instance.ShowOk(reason_, this.gameObject, "LoadTitle");
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	public void
	RequestRefreshtMission(int missionId_)
	{
		// The zero-based slot index is turned into a one-based slot number; a negative index (no
		// slot holds this id) gives 0, and no request is sent.
		int missionIdx = m_state.GetMissionIdx(missionId_) + 1;

		if (0 < missionIdx)
		{
			
			StringBuilder	url = new StringBuilder(256);

			// Uses the status endpoint with an added refresh_mission slot number, so the response
			// carries the same detail fields as a status call.
			url.Append("getluckybageventstatus")
				.Append("?sid=").Append(FriendManager.instance.myData.sid);
			
			url.Append("&refresh_mission=").Append(missionIdx);

			WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessGetMission", "onFailGetMission", true, false, true);
		}
	}

	void
	onSuccessGetMission(string text_)
	{
		long now = 0;

		int	tmpMissionId = 0;
		int	missionId = 0;

		JsonReader reader = new JsonReader(text_);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "detail"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsPropertyName(reader, "cash"))
					{
						FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_id_1"))
					{
						// Whichever mission_id_N key arrives, the slot's old id is saved and the
						// new one stored; if several arrive, the last one decides both values
						// passed on below.
						tmpMissionId = m_state.mission_id_1;
						m_state.mission_id_1 = missionId = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_id_2"))
					{
						tmpMissionId = m_state.mission_id_2;
						m_state.mission_id_2 = missionId = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_id_3"))
					{
						tmpMissionId = m_state.mission_id_3;
						m_state.mission_id_3 = missionId = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "event_mission_list"))
					{
						UpdateMissionList(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_list"))
					{
						MissionManager.UpdateMissionList(reader, true, true);
					}
					else
					{
						m_state.Parse(m_state, reader);
					}
				}
			}
		}
		reader.Close();

		// Passes the new id, the replaced id and the refresh count, then redraws only the mission
		// slots.
		CyraVan.EventLuckybagRefreshMission(missionId, tmpMissionId, m_state.refresh_mission_count);

		UpdateMissionSlotUI();
	}

	void
	onFailGetMission(string reason_)
	{
		if (reason_.Equals("not-enough-cash"))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), this.gameObject, "MoveToCashShop", string.Empty);
		}
		else if (reason_.Equals("not-open-event"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), this.gameObject, "MoveToLobby");
		}
		else
		{
			PopupUI.instance.ShowOk(reason_, this.gameObject, "LoadTitle");
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	public void
	RequestMissionReward(int missionId_)
	{
		// Checked on the client before any request: with 5 of 5 done, the error popup shows and
		// nothing is sent.
		if (m_state.limit_mission_count <= m_state.current_mission_count)
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_LUCKYBAG_MISSION_ERROR"), null, string.Empty);
		}
		else
		{
			int missionIdx = m_state.GetMissionIdx(missionId_) + 1;
			if (0 < missionIdx)
			{
				MissionData		data = MissionManager.GetMissionData(missionId_);
				// Only a mission that sits in a slot, is accomplished and is not yet rewarded gets
				// a request.
				if (null != data && data.accomplish_yn && false == data.reward_yn)
				{
					StringBuilder	url = new StringBuilder(256);

					url.Append("getluckybageventmissionreward")
						.Append("?sid=").Append(FriendManager.instance.myData.sid);

					url.Append("&mission_slot_no=").Append(missionIdx);
					url.Append("&mission_id=").Append(missionId_);

					WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessMissionReward", "onFailMissionReward", true, false, true);
				}
			}
		}
	}

	void
	onSuccessMissionReward(string text_)
	{
		long now = 0;

		EVENT_LUCKYBAG_TYPE	luckyBagType = EVENT_LUCKYBAG_TYPE.NONE;
		int	missionId = 0;

		JsonReader reader = new JsonReader(text_);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "detail"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsValueNull(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsPropertyName(reader, "luckybag_hard"))
					{
						// The bag type is set by the last luckybag_* key in the response, and that
						// bag's count in the state is updated.
						luckyBagType = EVENT_LUCKYBAG_TYPE.HARD;
						m_state.luckybag_hard = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "luckybag_normal"))
					{
						luckyBagType = EVENT_LUCKYBAG_TYPE.NORMAL;
						m_state.luckybag_normal = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "luckybag_easy"))
					{
						luckyBagType = EVENT_LUCKYBAG_TYPE.EASY;
						m_state.luckybag_easy = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_id"))
					{
						missionId = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "event_mission_list"))
					{
						UpdateMissionList(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "mission_list"))
					{
						MissionManager.UpdateMissionList(reader, true, true);
					}
					else
					{
						m_state.Parse(m_state, reader);
					}
				}
			}
		}
		reader.Close();

		// Broadcasts a general UI update so other screens pick up the changed counts.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		// 미션이나 패치 버튼 위 숫자 갱신 허기 위해
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));

		MissionData data = MissionManager.GetMissionData(missionId);
		if (null != data)
		{
			// Marks the mission as rewarded locally, so the slot stops showing it as claimable
			// when redrawn below.
			data.reward_yn = true;
			CyraVan.MissionReward(data.id, (REWARD_TYPE)data.reward_type, data.reward_qty, data.reward_value);
			CyraVan.EventLuckybagMissionComplete((int)luckyBagType, m_state.current_mission_count);
		}

		UpdateMissionSlotUI();
		UpdateLuckyBagSlotUI();

		if (null != m_aniRewardNew)
		{
			m_aniRewardNew.gameObject.SetActive(true);
			// Stop before Play restarts the animation from its start even if it is still running.
			m_aniRewardNew.Stop();
			m_aniRewardNew.Play();
		}
	}

	void
	onFailMissionReward(string reason_)
	{
		if (reason_.Equals("not-open-event"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), this.gameObject, "MoveToLobby");
		}
		else if (reason_.Equals("limit-mission-count-over"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_LUCKYBAG_MISSION_ERROR"), null, string.Empty);
		}
		else
		{
			PopupUI.instance.ShowOk(reason_, this.gameObject, "LoadTitle");
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	[NGUIEventHandler]
	void OnFinishedCollectCoin()
	{
		// NGUI callback after the coin collect animation; it moves the point display to the
		// state's coin with true when the two differ.
		if (null != m_spriteCollectRewardCoin)
		{
			m_spriteCollectRewardCoin.gameObject.SetActive(true);
		}

		if (null != m_collectReward && m_collectReward.m_currentpoint != m_state.event_coin)
		{
			m_collectReward.SetPoint(m_state.event_coin, true);
		}
	}

	[NGUIEventHandler]
	void OnActivateTab(bool isChecked)
	{
		// Only the checking event acts; any radio id other than LUCKYBAG's maps to MISSION, and
		// true stops UpdateTab from setting the box again.
		if (isChecked && null != UICustomCheckbox.current)
		{
			m_currentTabType = UICustomCheckbox.current.radioButtonID == (int)EVENT_LUCKYBAG_TAB_TYPE.LUCKYBAG ? EVENT_LUCKYBAG_TAB_TYPE.LUCKYBAG : EVENT_LUCKYBAG_TAB_TYPE.MISSION;
			UpdateTab(true);
		}
	}
}
