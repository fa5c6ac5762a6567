/*
 * Shows one bingo event mission and claims its reward. SetData stores the MissionData and calls
 * UpdateUI, which redraws progress and status every time but draws the title, description, points,
 * tip and reward icon only once per SetData. ClickReward sends the claim. OnSuccessGetReward
 * parses reward_list, passes the new key count to EventBingoPopup, and shows the reward window
 * when exactly one reward comes back, or closes the popup otherwise. The quick link jumps to the
 * mission's target and closes the popup when that target can be entered.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;
using enums;

using System;


/// <summary>
/// 이벤트 미션 빙고 슬롯
/// MissionWindow의 MissionNormalSlot을 참고하여 만들었습니다.
/// </summary>
[Serializable]
[AddComponentMenu("Script/UI/newLobby/Event/EventBingoMissionSlot")]
public class EventBingoMissionSlot : MonoBehaviour
{
    /// <summary>
    /// One entry of reward_list; a field still at -1 was not in the reply.
    /// </summary>
    public class BingoReward
    {
        public int type = -1; // 타입 -1 = 초기값
        public int id = -1; // 아이템 id
        public int qty = -1; // 아이템 수량
        public int cur_qty = -1; // 이벤트 보유 갯수
    }


    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel progressLabel;

    public GameObject accomplishObject;
	public GameObject rewardYObject;

    public UILabel pointLabel;
    public UILabel countLabel;
    public UISlider countSlider;

    /* detail window */
    public RewardIcon rewardIcon;
    public GameObject tipObj;
    public UIButton quickLinkButton;
    public GameObject quickLinkIcon;

    public GameObject m_rewardWindow;
    public RewardIcon m_rewardWindowIcon;
    public UILabel m_rewardItemLabel;
    public GameObject m_msgView;
    public UILabel m_timeLabel;

    private MissionData data_;
    public UnityEngine.TextAnchor alignment = TextAnchor.UpperRight;

    /// <summary>
    /// True after the one-time setup; SetData clears it so that new data is drawn in full.
    /// </summary>
    private bool isInit_ = false;
    private int m_myMissionID = 0;

    public MissionData data
    {
        get
        {
            return data_;
        }

        // Assigning data goes through SetData, so it also redraws the slot.
        set
        {
            SetData(value);
        }
    }

    public int myMissionID
    {
        get { return m_myMissionID; }
        set { m_myMissionID = value; }
    }

    public void SetData(MissionData data)
    {
        isInit_ = false;
        data_ = data;
        UpdateUI();
    }

    public void SetTimeLabel(string time)
    {
        m_timeLabel.SetText(time);
    }

    

    private void UpdateUI()
    {
        UpdateStatusUI();

        if (isInit_)
        {
            return;
        }

        titleLabel.text = data_.title;
        descLabel.text = data_.desc;

	    if (null != pointLabel)
	    {
			if (data_.point > 0)
				pointLabel.text = string.Format("{0}PT", data_.point);
			else
				pointLabel.text = string.Empty;
	    }

	    CommonUtil.SetRewardCntTextWithMission(data_, ref countLabel);

        tipObj.SetActive(!string.IsNullOrEmpty(data_.tip));

        UpdateRewardUI();

        isInit_ = true;
    }

	public void UpdateStatusUI()
	{
		// The quick link button works only while the mission is not accomplished; the icon is
		// shown whenever a link exists.
		var quick = data_.quick_link > 0;

		// quick link
		if (null != quickLinkButton)
			quickLinkButton.isEnabled = quick && !data_.accomplish_yn;
		if (null != quickLinkIcon)
			quickLinkIcon.SetActive(quick);

		// The accomplish marker means done but not claimed; once reward_yn is set, only the
		// claimed marker shows.
		accomplishObject.SetActive(!data_.reward_yn && data_.accomplish_yn);
		rewardYObject.SetActive(data_.reward_yn);

		// The goal is cond2, or cond1 when cond2 is 0. Example: acc_cnt 3, cond2 0 and cond1 5
		// give "3/5" and a slider at 0.6.
		int mission_max_cnt = data_.cond2;
		if (0 == mission_max_cnt)
			mission_max_cnt = data_.cond1;
		progressLabel.text = string.Format("{0}/{1}", data_.acc_cnt, mission_max_cnt);

		// Once the mission is accomplished or claimed, the slider is full whatever the count.
		if (!data_.accomplish_yn && !data_.reward_yn)
		{
            if (countSlider)
            {
                countSlider.value = (float)data_.acc_cnt / (float)mission_max_cnt;
            }
		}
		else
		{
		    if (countSlider)
		    {
                countSlider.value = 1;
		    }
		}
	}

    private void UpdateRewardUI()
    {
        if (rewardIcon)
        {
            rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)data_.reward_type, data_.reward_value, data_.reward_qty, alignment, false);    
        }
    }

    private void ClickTip()
    {
        Debug.Log("ClickTip");

        // Places the tooltip at the tip icon's x and the reward icon's y.
        TooltipUI.Show(data_.tip, string.Empty, tipObj.transform.position.x, rewardIcon.transform.position.y, 53f, TextAnchor.MiddleRight,0f);
    }

    void ClickReward()
    {
        Debug.Log("ClickReward");

        // A claim is sent only for a mission that is accomplished and not yet claimed; the reply
        // comes back by name to OnSuccessGetReward or OnFailGetReward.
        if (data.accomplish_yn && !data.reward_yn)
        {
            MissionManager.SendGetReward(data.id, gameObject, "OnSuccessGetReward", "OnFailGetReward");
        }
    }

    void OnClickPopupOK()
    {
        AbstractPopupUI<EventBingoPopup>.instance.OnClickPopupOK();
    }

    void OnSuccessGetReward(string text)
    {
        JsonReader reader = new JsonReader(text);
        List<BingoReward> rewards = new List<BingoReward>();
        int remain_key = -1;

        Debug.Log("success reward");
        // The markers switch to claimed before the reply is parsed.
        accomplishObject.SetActive(false);
        rewardYObject.SetActive(true);

        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "reward_list"))
            {
                BingoReward reward = null;
                // Reads the reward_list array up to its end: an object start creates a reward, and
                // the object end adds it to the list.
                while (reader.Read())
                {
                    if (JsonUtil.IsArrayEndToken(reader))
                    {
                        break;
                    }

                    if (JsonUtil.IsObjectStartToken(reader))
                    {
                        reward = new BingoReward();
                    }
                    else if (JsonUtil.IsObjectEndToken(reader))
                    {
                        rewards.Add(reward);
                        reward = null;
                    }
                    else if (JsonUtil.IsPropertyToken(reader))
                    {
                        if (JsonUtil.IsPropertyName(reader, "msg_type"))
                        {
                            reward.type = JsonUtil.GetValueInt(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "value"))
                        {
                            reward.id = JsonUtil.GetValueInt(reader);
                        }
                        else if (JsonUtil.IsPropertyName(reader, "qty"))
                        {
                            reward.qty = JsonUtil.GetValueInt(reader);

                        }
                        ///Event 보유 개수
                        else if (JsonUtil.IsPropertyName(reader, "cur_qty"))
                        {
                            // The popup's key count is read before it is replaced by cur_qty, so
                            // remain_key holds the previous count for the log call below while the
                            // popup gets the new one.
                            remain_key = AbstractPopupUI<EventBingoPopup>.instance.GetRemainKey();
                            reward.cur_qty = JsonUtil.GetValueInt(reader);
                            AbstractPopupUI<EventBingoPopup>.instance.SetRemainKey(reward.cur_qty);
                        }
                    }
                }
            }
        }

        reader.Close();

        // Only a single reward is shown; zero or several rewards are logged as an error and the
        // popup is closed.
        if (rewards.Count == 1)
        {
            //보상
            m_rewardWindowIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)rewards[0].type, rewards[0].id, rewards[0].qty, TextAnchor.UpperRight, false);
            m_rewardItemLabel.text = CommonUtil.GetMissionRewardText((REWARD_TYPE)(rewards[0].type), rewards[0].id, rewards[0].qty, true);
            m_rewardWindow.SetActive(true);
            m_msgView.SetActive(false);

            // ui 업데이트
            EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
            EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));

            // 내부 로그 보내기
            CyraVan.MissionReward(data.id, (REWARD_TYPE)rewards[0].type, rewards[0].id, rewards[0].qty);
            CyraVan.BingoEventMissionTab(data.id, rewards[0].cur_qty, remain_key, (REWARD_TYPE)rewards[0].type, rewards[0].id, rewards[0].qty);

            //미션 데이터 업데이트
            data.reward_yn = true;
            //미션 UI 업데이트
            UpdateStatusUI();
            AudioManager.PlaySFX("mission_reward");
        }
        else // 보상을 받았는데 이벤트 종료 or 미션 종료
        {
            Debug.LogError("Get Mission Reward is null or empty or 1 < reward_list.Count");

            if (AbstractPopupUI<EventBingoPopup>.IsShow())
            {
                AbstractPopupUI<EventBingoPopup>.instance.OnEscapeMessage();
            }
        }
    }

    /// <summary>
    /// "not-event-period" and "mission-closed" show the same localized message, and any other
    /// reason is shown as it is. OK goes to OnClickPopupOK, which forwards to EventBingoPopup.
    /// </summary>
    void OnFailGetReward(string reason)
    {
        if (reason.Equals("not-event-period"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR3"), gameObject, "OnClickPopupOK");
        }
        else if (reason.Equals("mission-closed"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("EVENT_BINGO_ERROR3"), gameObject, "OnClickPopupOK");
        }
        else
        {
            PopupUI.instance.ShowOk(reason, gameObject, "OnClickPopupOK");
        }
    }

    void OnClickQuickLink()
    {
        // cond1 is passed as the target of the link.
        CommonUtil.QuickLink((QUICK_LINK_TYPE)data_.quick_link, data_.cond1);

        //bingo window close
        if (data_.quick_link == (int)QUICK_LINK_TYPE.TOWN)
        {
            AbstractPopupUI<EventBingoPopup>.instance.OnEscapeMessage();
        }
        else if(((int)QUICK_LINK_TYPE.TOWN != data_.quick_link) && CheckMissionPossible((QUICK_LINK_TYPE)data_.quick_link))
        {
            AbstractPopupUI<EventBingoPopup>.instance.OnEscapeMessage();                
        }
    }

    //미션 수행 가능 여부 체크
    bool CheckMissionPossible(QUICK_LINK_TYPE quick)
    {
        // Each listed link type checks its entry flags on the player's data; types not listed
        // count as possible.
        switch (quick)
        {
            case QUICK_LINK_TYPE.DUNGEON_UNDERTEMPLE:
                if (!FriendManager.instance.myData.basement_entrance_enabled)
                    return false;
                break;
            case QUICK_LINK_TYPE.RAID_NORMAL:
                if (!FriendManager.instance.myData.GetEntranceInfo(quick))
                    return false;
                break;
            case QUICK_LINK_TYPE.BATTLE_TEAM:
                if (!FriendManager.instance.myData.league_enabled || !FriendManager.instance.myData.pvp_entrance_enabled)
                    return false;
                break;
            case QUICK_LINK_TYPE.SCENE_ORDEAL:
                if (!FriendManager.instance.myData.ordeal_entrance_enabled)
                    return false;
                break;
        }

        return true;
    }
}
