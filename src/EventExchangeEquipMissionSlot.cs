/*
 * Shows one equipment exchange entry: its title, up to as many source cells as are assigned, and
 * the reward cell. An entry counts as complete when its id is below the player's current event
 * exchange id; complete entries show full source counts and the completion mark.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 장비 교환소 항목 
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeEquipMissionSlot")]
public class EventExchangeEquipMissionSlot : MonoBehaviour
{
    public UILabel labelTitle_ = null;

    public List<EventExchangeEquipSlot> sourceList_ = null;
    public EventExchangeEquipSlot rewardSlot_ = null;
    public GameObject objRewardComplete_ = null;

    /// <summary>
    /// 교환 데이터 세팅
    /// </summary>
    public void SetData(EventExchangeData data)
    {
        bool isComplete = data.id < FriendManager.instance.myData.event_exchange_current_id ? true : false;

        labelTitle_.text = data.title;

        // 교환분 세팅
        for (int i = 0; i < data.source_list.Count; i++)
        {
            // Sources beyond the number of assigned cells are not shown.
            if (i < sourceList_.Count)
            {
                int count = 0;
                // A completed entry shows need_qty as given, so its exchange buttons turn off; an
                // open entry shows 0.
                if (true == isComplete)
                {
                    count = data.source_list[i].need_qty;
                }
                else
                {
                    count = 0;
                }

                sourceList_[i].SetData(data.source_list[i], count);
            }
        }

        // 획득분 세팅
        rewardSlot_.SetData(data.reward_type, data.reward_id, data.reward_qty);

        objRewardComplete_.SetActive(isComplete);
    }
}
