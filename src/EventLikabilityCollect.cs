/*
 * Shows the likability level rewards as a row of slots and claims finished rewards one at a time.
 * UpdateUI binds each slot to a level mission and, when no claim is pending, calls CheckReward.
 * CheckReward sends a claim for the first accomplished but unrewarded mission and records its id
 * in m_requestRewardMissionId. onSuccessReward applies the reply and opens a reward popup whose
 * callback is CheckReward again, so the next claim follows; when nothing is left, the pending id
 * is cleared and the main UI redrawn. The MissionManager and popup callbacks are named by string
 * and target this gameObject.
 */
using System;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityCollect")]
public class EventLikabilityCollect : MonoBehaviour
{
	public EventLikabilityCollectItem[] m_collectItems;

	/// <summary>
	/// Id of the mission whose claim is in flight; 0 means none.
	/// </summary>
	private int m_requestRewardMissionId = 0;

	//----------------------------------------------------------------
	public void UpdateUI()
	{
		if (null != m_collectItems)
		{
			if (null != EventLikabilityMain.instance && null != EventLikabilityMain.instance.levelData && 0 < EventLikabilityMain.instance.levelData.Count)
			{
				for (int i = 0; i < m_collectItems.Length; ++i)
				{
					if (null != m_collectItems[i])
					{
						// Slot i gets level i's mission and, as its progress baseline, level i-1's
						// mission (0 for the first); slots beyond the level list are emptied.
						if (i < EventLikabilityMain.instance.levelData.Count)
							m_collectItems[i].SetData(EventLikabilityMain.instance.levelData[i].Key, 0 < i ? EventLikabilityMain.instance.levelData[i - 1].Key : 0);
						else
							m_collectItems[i].SetData(0, 0);
					}
				}

				// While a claim is pending, the next CheckReward comes from the reward popup's
				// callback instead.
				if (0 == m_requestRewardMissionId)
					CheckReward();
			}
			else
			{
				for (int i = 0; i < m_collectItems.Length; ++i)
				{
					if (null != m_collectItems[i])
						m_collectItems[i].SetData(0, 0);
				}
			}
		}
	}

    //----------------------------------------------------------------
	EventLikabilityCollectItem GetCollectItem(int missionId)
	{
		// First slot bound to missionId, or null.
		for (int i = 0; i < m_collectItems.Length; ++i)
		{
			if (null != m_collectItems[i] && m_collectItems[i].missionId == missionId)
				return m_collectItems[i];
		}
		return null;
    }

	/// <summary>
	/// First slot whose mission is accomplished but not yet rewarded, or null; the same test
	/// CheckReward uses.
	/// </summary>
	EventLikabilityCollectItem GetCurrentRewarsSlot()
	{
        for (int i = 0; i < m_collectItems.Length; ++i)
        {
            if (null != m_collectItems[i])
            {
                MissionData data = MissionManager.GetMissionData(m_collectItems[i].missionId);
                if (null != data && data.accomplish_yn && false == data.reward_yn)
                    return m_collectItems[i];
            }
        }
		return null;
	}

	void CheckReward()
	{
		int reward_missionId = 0;
        for (int i = 0; i < m_collectItems.Length; ++i)
        {
            if (null != m_collectItems[i])
            {
                MissionData data = MissionManager.GetMissionData(m_collectItems[i].missionId);
                if (null != data && data.accomplish_yn && false == data.reward_yn)
                {
					reward_missionId = data.id;
					break;
				}
            }
        }

		// 요청이 끝났음에도 안보내졌다면 보상 처리한 미션ID를 체크하지 못한 것임
		if (0 < m_requestRewardMissionId && 0 == reward_missionId)
		{
			// A claim was pending and no slot is claimable any more, so the chain ends here and
			// the whole screen is redrawn.
			m_requestRewardMissionId = 0;
			if (null != EventLikabilityMain.instance)
				EventLikabilityMain.instance.UpdateUI();
			return;
		}

		if (0 < reward_missionId)
		{
			m_requestRewardMissionId = reward_missionId;
			MissionManager.SendGetReward(reward_missionId, gameObject, "onSuccessReward", "onFailReward");
		}
	}

	//----------------------------------------------------------------
    private void onSuccessReward(string text)
    {
		// These fields are not reset between reward_list entries, so after the loop they hold the
		// last entry's values, which the popup and the calls below use.
		int rewardType = 0;
		int rewardQty = 0;
		int rewardValue = 0;
		bool bMessageBox = false;
		MissionData rewardMissionData = null;

		JsonReader reader = new JsonReader(text);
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
					// Tokens are compared by name; each entry's ObjectEnd updates new icons for
					// that entry's msg_type.
					if ("ArrayEnd" == reader.Token.ToString())
						break;

					if ("ObjectEnd" == reader.Token.ToString())
					{
						CommonUtil.UpdateNewIconByReward((REWARD_TYPE)rewardType);
					}
					else if ("PropertyName" == reader.Token.ToString())
					{
						if (JsonUtil.IsPropertyName(reader, "id"))
						{
							// Marks the mission rewarded locally and stamps its slot with the
							// tweened complete mark.
							rewardMissionData = MissionManager.GetMissionData(JsonUtil.GetValueInt(reader));
							if (null != rewardMissionData)
							{
								rewardMissionData.reward_yn = true;
								EventLikabilityCollectItem collectItem = GetCollectItem(rewardMissionData.id);
								if (null != collectItem)
									collectItem.SetComplete();
							}
						}
						else if (JsonUtil.IsPropertyName(reader, "msg_type"))
						{
							rewardType = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "qty"))
						{
							rewardQty = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "value"))
						{
							rewardValue = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "message_box"))
						{
							bMessageBox = JsonUtil.GetValueBoolean(reader);
						}
					}
				}
			}
		}
		reader.Close();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));

		// The popup's callback is CheckReward, which claims the next finished mission or clears
		// the pending id.
		FullPopupUI.instance.ShowRewardPopup((REWARD_TYPE)rewardType, rewardQty, rewardValue, gameObject, "CheckReward", bMessageBox);

		if (null != rewardMissionData)
		{
            CyraVan.MissionReward(rewardMissionData.id, (REWARD_TYPE)rewardType, rewardValue, rewardQty);

			// The character speaks the MISSION_REWARD line keyed by the mission id, if one exists.
			EventLikabilitySpeechData speechData = EventLikabilityDataManager.instance.GetSpeechData(EventLikabilityDataManager.SPEECH_TYPE.MISSION_REWARD, rewardMissionData.id);
			if (null != speechData && null != EventLikabilityMain.instance)
				EventLikabilityMain.instance.SetCharacterCutReaction(speechData.text, speechData.face, false, false);
		}

		AudioManager.PlaySFX("mission_reward");
    }

    //----------------------------------------------------------------
    private void onFailReward(string reason)
    {
        // Every reason clears the in-flight id. "invalid-request" returns without a popup. Other
        // reasons show an OK popup that calls LoadTitle.
        m_requestRewardMissionId = 0;
        if (reason == "invalid-request")
            return;
        else
        {
            PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
			m_requestRewardMissionId = 0;
        }
    }
}
