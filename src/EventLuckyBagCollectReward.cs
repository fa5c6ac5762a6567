/*
 * Drives a points progress bar with reward slots placed along it, each slot tied to a mission.
 * UpdateRewardSlot loads one mission list and sorts it by cond2, which serves as the point
 * threshold. The largest threshold becomes m_maxpoint, a slot is placed at each threshold, and the
 * bar is redrawn through SetPoint. UpdateMissionList writes server mission state into
 * MissionManager's data. CheckMissionReward claims the first accomplished but unclaimed mission.
 * On success the reward popup's close calls CheckMissionReward again, so claims chain until none
 * remain and EventLuckyBagMain is told it is finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Event/EventLuckyBagCollectReward")]
public class EventLuckyBagCollectReward : MonoBehaviour
{
	public UISprite m_spriteProgressbarBG = null;
	public UISprite m_spriteProgressbar = null;
	public UILabel m_labelProgressbar = null;
	public GameObject m_prefab = null;

	/// <summary>
	/// Slots are created on demand by GetRewardSlot and reused by index. When the list shrinks they
	/// are hidden, not destroyed.
	/// </summary>
	private List<EventLuckyBagCollectRewardSlot> m_rewardSlots = new List<EventLuckyBagCollectRewardSlot>();

	/// <summary>
	/// These inspector values are replaced: m_maxpoint by UpdateRewardSlot and m_currentpoint by
	/// SetPoint.
	/// </summary>
	public int m_currentpoint = (int)1750.0f;
	public int m_maxpoint = (int)5000.0f;

	private void OnEnable()
	{
		UpdateUI();
	}

	/// <summary>
	/// The fill ratio is points over max, capped at 1. For example, 1750 of 5000 gives 0.35, so the
	/// bar spans 35% of the background width. The width is applied through the bar's TweenWidth,
	/// either animated from the current width or set directly.
	/// </summary>
	public void SetPoint(int point, bool isTween = false)
	{
		m_currentpoint = point;
		if (null != m_spriteProgressbarBG && null != m_spriteProgressbar)
		{
			float percent = (float)Mathf.Min(m_currentpoint, m_maxpoint) / (float)m_maxpoint;
			if (0f < percent)
			{
				m_spriteProgressbar.gameObject.SetActive(true);

				int width = (int)((float)m_spriteProgressbarBG.width * percent);
				TweenWidth tween = m_spriteProgressbar.GetComponent<TweenWidth>();
				if (null != tween)
				{
					if (isTween)
					{
						tween.enabled = true;
						tween.from = m_spriteProgressbar.width;
						tween.to = width;
						tween.ResetToBeginning();
						tween.Play(true);
					}
					else
					{
						tween.enabled = false;
						m_spriteProgressbar.width = width;
					}
				}
			}
			else
			{
				// A ratio of zero or less shrinks the bar to width 1, hides it, and reports the
				// flow as finished.
				m_spriteProgressbar.width = 1;
				m_spriteProgressbar.gameObject.SetActive(false);
				EventLuckyBagMain.instance.SetFinished();
			}
		}

		if (null != m_labelProgressbar)
		{
			// The label shows the raw point count, even above the max.
			m_labelProgressbar.text = string.Format("x{0}", m_currentpoint);
		}
	}

	/// <summary>
	/// Returns the first slot in list order whose mission is accomplished but not yet rewarded, or
	/// null when there is none.
	/// </summary>
	private EventLuckyBagCollectRewardSlot GetCurrentRewarsSlot()
	{
		for (int i = 0; i < m_rewardSlots.Count; ++i)
		{
			if (null != m_rewardSlots[i])
			{
				MissionData missionData = MissionManager.GetMissionData(m_rewardSlots[i].missionId);
				if (null != missionData && missionData.accomplish_yn && missionData.reward_yn == false)
				{
					return m_rewardSlots[i];
				}
			}
		}

		return null;
	}

	private EventLuckyBagCollectRewardSlot GetRewarsSlot(int missionId)
	{
		for (int i = 0; i < m_rewardSlots.Count; ++i)
		{
			if (null != m_rewardSlots[i] && m_rewardSlots[i].missionId == missionId)
			{
				return m_rewardSlots[i];
			}
		}

		return null;
	}

	[NGUIEventHandler]
	public void CheckMissionReward()
	{
		var slot = GetCurrentRewarsSlot();
		if (null != slot)
		{
			RequestReward(slot.missionId);
		}
		else
		{
			EventLuckyBagMain.instance.SetFinished();
		}
	}

	/// <summary>
	/// Reads an array of mission objects. At each object start the fields reset to sentinels (-1 or
	/// 0). At object end only fields that appeared are written into the matching MissionData, so an
	/// omitted field leaves the stored value as it was, and ids unknown to MissionManager are
	/// skipped.
	/// </summary>
	public void UpdateMissionList(LitJson.JsonReader reader)
	{
		int missionId = 0;
		int accomp = -1;
		int reward = -1;
		int count = -1;
		int repeat_count = -1;
		long start_dt = 0;
		long end_dt = 0;

		// The loop stops at the end of the array or at a null value.
		while (reader.Read())
		{
			if (JsonUtil.IsValueNull(reader)) break;
			if (JsonUtil.IsArrayEndToken(reader)) break;

			if (JsonUtil.IsObjectEndToken(reader))
			{
				MissionData md = MissionManager.GetMissionData(missionId);
				if (null != md)
				{
					if (-1 != accomp) md.accomplish_yn = (1 == accomp ? true : false);
					if (-1 != reward) md.reward_yn = (1 == reward ? true : false);
					if (-1 != count) md.acc_cnt = count;
					if (0 != start_dt) md.start_dt = start_dt;
					if (0 != end_dt) md.end_dt = end_dt;
				}
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				missionId = 0;
				accomp = -1;
				reward = -1;
				count = -1;
				repeat_count = -1;
				start_dt = 0;
				end_dt = 0;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "accomplish_yn"))
				{
					accomp = (JsonUtil.GetValueBoolean(reader) ? 1 : 0);
				}
				else if (JsonUtil.IsPropertyName(reader, "reward_yn"))
				{
					reward = (JsonUtil.GetValueBoolean(reader) ? 1 : 0);
				}
				else if (JsonUtil.IsPropertyName(reader, "repeat_acc_cnt"))
				{
					repeat_count = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "acc_cnt"))
				{
					count = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_id"))
				{
					missionId = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "start_dt"))
				{
					start_dt = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "end_dt"))
				{
					end_dt = JsonUtil.GetValueLong(reader);
				}
			}
		}
	}

	private void UpdateUI()
	{
		SetPoint(m_currentpoint);
	}

	public void UpdateRewardSlot()
	{
		ClearRewardSlot();

		var missionList = MissionManager.GetMissionDataList(26, true, false);
		if (0 < missionList.Count)
		{
			//point 순으로 정렬
			missionList.Sort((MissionData a, MissionData b) =>
			{
				if (a.cond2 != b.cond2)
				{
					if (a.cond2 < b.cond2)
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}

				return 0;
			});

			// After sorting, the last mission has the largest threshold, so its slot sits at the
			// right end of the bar.
			m_maxpoint = missionList[missionList.Count - 1].cond2;

			for (int i = 0; i < missionList.Count; ++i)
			{
				var slot = GetRewardSlot(i);
				if (null != slot)
				{
					if (null != m_spriteProgressbarBG)
					{
						// The slot's x is the background's x plus its width times the threshold
						// ratio, scaled by the background's x scale. For example, a background at
						// x 0 with width 400 and scale 1 puts a 2500-of-5000 threshold at x 200.
						float rate = (float)Mathf.Min(missionList[i].cond2, m_maxpoint) / (float)m_maxpoint;
						float xPos = (m_spriteProgressbarBG.transform.localPosition.x + (float)m_spriteProgressbarBG.width * rate) * m_spriteProgressbarBG.transform.localScale.x;
						slot.gameObject.transform.localPosition = new Vector3(xPos, 0, 0);
					}
					
					slot.SetData(missionList[i].id);
				}
			}
		}
		else
		{
			// With no missions the max drops to 0.
			m_maxpoint = 0;
		}

		SetPoint(m_currentpoint);
	}

	private void ClearRewardSlot()
	{
		for (int i = 0; i < m_rewardSlots.Count; ++i)
		{
			if (null != m_rewardSlots[i])
			{
				m_rewardSlots[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the slot at the index if it exists. Otherwise it instantiates the prefab under this
	/// object at zero local position and unit scale, appends it, and returns it; it returns null
	/// without a prefab. Because new slots are appended, indexes must be requested in order from 0.
	/// </summary>
	private EventLuckyBagCollectRewardSlot GetRewardSlot(int index)
	{
		if (m_rewardSlots.Count > index)
		{
			return m_rewardSlots[index];
		}
		else
		{
			if (null != m_prefab)
			{
				GameObject go = (GameObject)GameObject.Instantiate(m_prefab, Vector3.zero, Quaternion.identity);
				if (null != go)
				{
					go.transform.parent = gameObject.transform;
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;

					var slot = go.GetComponent<EventLuckyBagCollectRewardSlot>();
					m_rewardSlots.Add(slot);

					return slot;
				}
			}
		}

		return null;
	}

	private void RequestReward(int missionId)
	{
		// The reply is routed by method name to onSuccessReward or onFailReward on this
		// GameObject.
		MissionManager.SendGetReward(missionId, gameObject, "onSuccessReward", "onFailReward");
	}

	/// <summary>
	/// coin and cash overwrite the player's totals. Each reward_list entry's id marks that mission
	/// rewarded and stamps its slot complete. msg_type, qty, value and message_box keep the last
	/// values read and feed the popup.
	/// </summary>
	private void onSuccessReward(string text)
	{
		int msg_type = 0;
		int qty = 0;
		int value = 0;
		bool message_box = false;
		MissionData md = null;

		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "coin"))
			{
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "reward_list"))
			{
				while (reader.Read())
				{
					// These checks compare the token's enum name as a string.
					if ("ArrayEnd" == reader.Token.ToString()) break;

					if ("ObjectEnd" == reader.Token.ToString())
					{
						CommonUtil.UpdateNewIconByReward((REWARD_TYPE)msg_type);
					}
					else if ("PropertyName" == reader.Token.ToString())
					{
						if (JsonUtil.IsPropertyName(reader, "id"))
						{
							md = MissionManager.GetMissionData(JsonUtil.GetValueInt(reader));
							if (null != md)
							{
								md.reward_yn = true;

								var slot = GetRewarsSlot(md.id);
								if (null != slot)
								{
									slot.SetComplete();
								}
							}
						}
						else if (JsonUtil.IsPropertyName(reader, "msg_type"))
						{
							msg_type = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "qty"))
						{
							qty = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "value"))
						{
							value = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "message_box"))
						{
							message_box = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
		}
		reader.Close();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));
		
		// Closing the popup calls CheckMissionReward, which claims the next pending mission or
		// finishes the flow.
		FullPopupUI.instance.ShowRewardPopup((REWARD_TYPE)msg_type, qty, value, gameObject, "CheckMissionReward", message_box);

		if (md != null)
		{
			CyraVan.MissionReward(md.id, (REWARD_TYPE)msg_type, value, qty);
		}

		AudioManager.PlaySFX("mission_reward");
	}

	/// <summary>
	/// "invalid-request" does nothing, and any other failure ends the flow.
	/// </summary>
	private void onFailReward(string reason)
	{
		if ("invalid-request" == reason)
		{
		}
		else
		{
			EventLuckyBagMain.instance.SetFinished();
		}
	}
}
