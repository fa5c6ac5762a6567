/*
 * Runs a sixteen-square dice board event popup. OnRunDice asks the server for a roll. OnSuccess
 * parses the reply into the shared dice event data and the two reward slots, and DoRunDice plays
 * the dice animation and then hands off to MoveChar. MoveChar moves the character one square per
 * call, and OnTweenFinished calls it again until moveCount_ reaches zero, then shows the landing
 * reward or a message. The run and close buttons stay disabled from the request until the last
 * step ends or the request fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using enums;
using LitJson;

public class DiceBoardPopup : AbstractPopupUI<DiceBoardPopup>, IEscapeListener
{
    public UILabel runCount_;
    public DiceAnimator dice_;
    public DiceCharAnimator char_;
    public GameObject charTex_;
    public UIButton runDiceBtn_;
    public UIButton closeBtn_;
    public DiceRewardResult rewardResult_;
    public UILabel totalCount_;
    /// <summary>
    /// One pivot per board square; its length matches MAX_POSITION, so curPosition_ wrapped by
    /// modulo always indexes a valid pivot.
    /// </summary>
    public GameObject[] pivotList_ = new GameObject[16]; 
    private RewardItem rewardPosition_;
    private RewardItem rewardRound_;
    /// <summary>
    /// Square the character stands on, 0 to 15; it is read from the stored event data only in
    /// OnEnable and is then advanced locally by MoveChar.
    /// </summary>
    private int curPosition_ = 0;
    /// <summary>
    /// Steps left in the current move; it is set from diceResult and counted down in
    /// OnTweenFinished.
    /// </summary>
    private int moveCount_ = 0;
    private int diceResult = 0;
    /// <summary>
    /// One marker per round milestone, matched by index to DICE_ROT_REWARD_CNT.
    /// </summary>
    public UITweener[] _tweenerCompleted = new UITweener[5];

    private readonly int MAX_POSITION = 16;
    /// <summary>
    /// Ascending round counts that earn a milestone; GetRound relies on this ascending order.
    /// </summary>
    private readonly int[] DICE_ROT_REWARD_CNT = {5,10,15,20,50};

    /// <summary>
    /// Reward parsed from a server reply; an itemType of 0 means no reward.
    /// </summary>
    private struct RewardItem
    {
        public int itemId;
        public int itemType;
        public int count;
        public bool random;

        public void Init()
        {
            itemId = 0;
            itemType = 0;
            count = 0;
            random = false;
        }
    }

    public DiceBoardPopup()
    {
    }

    void OnEnable ()
    {
        curPosition_ = FriendManager.instance.myData.diceEventInfo.curPosition;
        // A stored position outside the pivot list leaves the character where it is instead of
        // indexing past the array.
        if (curPosition_ < pivotList_.Length)
        {
            CommonUtil.SetLocalPositionXY(charTex_, pivotList_[curPosition_].transform.localPosition.x, pivotList_[curPosition_].transform.localPosition.y);
        }

        // Shows again the markers of milestones already reached, capped at the number of markers.
        for(int i = 0; i < GetRound(); ++i )
        {
            if( i >= _tweenerCompleted.Length )
                break;
            _tweenerCompleted[i].gameObject.SetActive(true);
        }
       
        UpdateUI();
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// Starts the dice animation with the server's number, waits one second for it, then starts the
    /// chain of steps.
    /// </summary>
    IEnumerator DoRunDice()
    {
        dice_.RunDice(diceResult);
        AudioManager.PlaySFX("rolling_dice");

        yield return new WaitForSeconds(1f);

        moveCount_ = diceResult;
        MoveChar();
    }

    /// <summary>
    /// Moves one square: it snaps the character to the current pivot, advances curPosition_ with
    /// wrap (15 becomes 0), and tweens from the old pivot to the new one.
    /// </summary>
    void MoveChar()
    {
        TweenPosition tween = charTex_.GetComponent<TweenPosition>();
        tween.ResetToBeginning();

        char_.Move();

        // Snapping first makes each step start exactly on a pivot, even if the previous tween did
        // not end there.
        charTex_.transform.localPosition = pivotList_[curPosition_].transform.localPosition;
        tween.from = pivotList_[curPosition_].transform.localPosition;
        curPosition_ = (curPosition_ + 1) % MAX_POSITION;
        tween.to = pivotList_[curPosition_].transform.localPosition;
        tween.Play(true);
        AudioManager.PlaySFX("rolling_char_move");
    }

    void UpdateUI()
    {
        runCount_.text = string.Format("x{0}", FriendManager.instance.myData.diceEventInfo.tryCount);

        totalCount_.text = string.Format( Localization.Localize("NEWYEARDICE03"), FriendManager.instance.myData.diceEventInfo.curRound);
        runDiceBtn_.isEnabled = true;
    }

    /// <summary>
    /// Handles the end of one step. Example: from square 14 with a roll of 3, the steps land on 15,
    /// 0 and 1; the second step plays the start sound and the milestone check, and the landing
    /// result is shown after the third.
    /// </summary>
    void OnTweenFinished()
    {
        PlayRoundReward(); // 주사위 바퀴 도는 타이밍에 맞춰서 출력

        --moveCount_;

        // When the last step ends the buttons come back. The reward from reward_pos is shown if
        // one was sent; otherwise square 0 only plays its sound, while any other square shows the
        // no-item message.
        if (moveCount_ <= 0)
        {
            char_.Wait();
            runDiceBtn_.isEnabled = true;
            closeBtn_.isEnabled = true;
            if (rewardPosition_.itemType != 0)
            {
                if (rewardPosition_.random)
                {
                    AudioManager.PlaySFX("rolling_random_item_place");
                }
                else
                {
                    AudioManager.PlaySFX("rolling_normal_place");
                }

                bool overlap = true;
                rewardResult_.ShowWithSubTitle((REWARD_TYPE)rewardPosition_.itemType,rewardPosition_.itemId, rewardPosition_.count, string.Empty, overlap);
            }
            else
            {
                // item이 없으면 메시지 출력
                if (curPosition_ != 0)
                {
                    AudioManager.PlaySFX("rolling_noitem_place");
                    PopupUI.instance.ShowOk(Localization.Localize("LOBBY75"));
                }
                else
                {
                    AudioManager.PlaySFX("rolling_start_place");    
                }
            }
        }
        else
        {
            if (curPosition_ == 0)
            {
                AudioManager.PlaySFX("rolling_start_place");
            }

            MoveChar();
        }
    }

    /// <summary>
    /// Acts only when the character has just reached square 0. It refreshes the round label and,
    /// when a round reward was sent, plays the marker whose threshold equals the current round
    /// exactly. Example: curRound 10 gives GetRound 2, so idx is 1 and the threshold is 10, and
    /// marker 1 plays.
    /// </summary>
    private void PlayRoundReward()
    {
        if (curPosition_ == 0)
        {
            totalCount_.text = string.Format(Localization.Localize("NEWYEARDICE03"), FriendManager.instance.myData.diceEventInfo.curRound);

            if (rewardRound_.itemType != 0)
            {
                int idx = GetRound() - 1;
                if (idx >= 0 && idx < _tweenerCompleted.Length && FriendManager.instance.myData.diceEventInfo.curRound == DICE_ROT_REWARD_CNT[idx])
                {
                    _tweenerCompleted[idx].gameObject.SetActive(true);
                    _tweenerCompleted[idx].Play(true);
                }
            }
        }
    }

    /// <summary>
    /// Counts the milestones reached as the index plus one of the last threshold not above
    /// curRound; curRound 12 gives 2 and curRound 4 gives 0.
    /// </summary>
    private int GetRound()
    {
        int count = 0;
        for (int i = 0; i < DICE_ROT_REWARD_CNT.Length ; i++)
        {
            if (FriendManager.instance.myData.diceEventInfo.curRound >= DICE_ROT_REWARD_CNT[i])
            {
                count = (i + 1); 
            }
        }
        return count;
    }

    /// <summary>
    /// The roll and both rewards are reset first, so any field missing from the reply reads as no
    /// roll or no reward.
    /// </summary>
    void OnSuccess(string text)
    {
        diceResult = 0;
        rewardPosition_.Init();
        rewardRound_.Init();

        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "cur_rot"))
                {
                    FriendManager.instance.myData.diceEventInfo.curRound = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "dice_cnt"))
                {
                    FriendManager.instance.myData.diceEventInfo.tryCount = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "cur_pos"))
                {
                    FriendManager.instance.myData.diceEventInfo.curPosition = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "dice_num"))
                {
                    diceResult = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_pos"))
                {
                    ParseRewardItem(reader, ref rewardPosition_);
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_rot"))
                {
                    ParseRewardItem(reader, ref rewardRound_);
                }
                else if (JsonUtil.IsPropertyName(reader, "mission_list"))
                {
                    MissionManager.UpdateMissionList(reader, true, true);
                    // 미션 플레그 업데이트
                    EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_NEW_UPDATE));
                    EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));
                }
            }
        }

        // Either reward marks one unread message and notifies listeners.
        if(rewardPosition_.itemType != 0 || rewardRound_.itemType != 0)
        {
            FriendManager.instance.SetUnreadMessage(1);
            EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
        }

        reader.Close();

        runCount_.text = string.Format("x{0}", FriendManager.instance.myData.diceEventInfo.tryCount);

        // The coroutine is stopped before it starts again, so a repeated reply does not run two
        // dice sequences.
        StopCoroutine("DoRunDice");
        StartCoroutine("DoRunDice");
    }

    /// <summary>
    /// Fills the struct from the nested object and stops at the first object end token, so the
    /// reward object is read as a flat object.
    /// </summary>
    void ParseRewardItem(JsonReader reader, ref RewardItem itemData)
    {
        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
            {
                break;
            }

            if (JsonUtil.IsPropertyName(reader, "item_id"))
            {
                itemData.itemId = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "item_type"))
            {
                itemData.itemType = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "item_qty"))
            {
                itemData.count = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "random"))
            {
                itemData.random = JsonUtil.GetValueBoolean(reader);
            }
        }
    }

    /// <summary>
    /// Turns the buttons back on and picks a message. Any reason containing "event-closed" leads to
    /// closing the popup, "need-dice" offers the shop, and anything else shows a general error
    /// whose OK calls LoadTitle.
    /// </summary>
    void OnFail(string reason)
    {
        runDiceBtn_.isEnabled = true;
        closeBtn_.isEnabled = true;
        if (reason.Contains("event-closed"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR180"), gameObject, "OnEventTimeEnd");
        }
        else if (reason == "need-dice")
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR112"), gameObject, "GotoShop");
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason), gameObject, "LoadTitle");
        }
    }

    /// <summary>
    /// With no dice left it offers the shop instead of sending a request. Otherwise both buttons
    /// are disabled until the roll finishes or fails.
    /// </summary>
    void OnRunDice()
    {
        if (FriendManager.instance.myData.diceEventInfo.tryCount > 0)
        {
            var sid = FriendManager.instance.myData.sid;
            string sendUrl = string.Format("getdicereward?sid={0}", sid);
            WWWUtil.instance.Get(sendUrl, gameObject, "OnSuccess", "OnFail", true);
            runDiceBtn_.isEnabled = false;
            closeBtn_.isEnabled = false;
        }
        else
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("ERROR112"), gameObject, "GotoShop");
            return;
        }
    }

    #region IEscapeListener members
    /// ESC 버튼 처리 콜백
    public bool OnEscapeMessage()
    {
        // Escape is refused while a roll is running, which is reported by returning false.
        if (closeBtn_.isEnabled == false)
        {
            return false;
        }

        OnClose();
        return true;
    }
    #endregion

    /// <summary>
    /// Refreshes the lobby buttons and the event menu data before closing.
    /// </summary>
    void OnEventTimeEnd()
    {
        EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_LOBBY_BUTTON_UPDATE));
        EventMenu.EventMenuDataList.instance.RefreshData(null, true);

        OnClose();
    }

    /// <summary>
    /// Looks up the event dice shop item, closes the popup, opens the shop with that item and
    /// stores it in SharedData.m_DragTargetData.
    /// </summary>
    void GotoShop()
    {
        ShopMasterData targetItemData = ShopManager.instance.MasterTable.GetData(CommonData.EventDiceItemSN);

        OnClose();

        CommonUtil.OpenShopSceneWithMasterData(targetItemData);

        SharedData.m_DragTargetData = targetItemData;
    }
    
    [NGUIEventHandler]
    private void OnClickClose()
    {
        OnClose();
    }
}
