/*
 * Draws one message row in the selection popup: its check box, reward icon, name and remaining
 * time. SetData and OnEnable only raise a dirty flag, and the next Update redraws once. The redraw
 * restarts a countdown coroutine that updates the time label every second. When the countdown runs
 * out, the coroutine calls TimeOutMessage on the popup. The coroutine is stopped on every redraw
 * and on disable, so no more than one runs per row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 메세지
[AddComponentMenu("Script/UI/newLobby/message/MessageListSelectMessageSlot")]
public class MessageListSelectMessageSlot : MonoBehaviour 
{
    public UISprite m_spriteCheckbox;
    public RewardIcon m_rewardIcon;
    public UILabel m_labelName;
    public UILabel m_labeTime;

    private MessageData m_data;
    /// <summary>
    /// Several SetData or SetNeedUpdateUI calls in one frame collapse into a single redraw in
    /// Update.
    /// </summary>
    private bool m_needUpdateUI = false;

    public MessageData data
    {
        get 
        { 
            return m_data; 
        }
    }

    public void SetData(MessageData data)
    {
        m_data = data;
        SetNeedUpdateUI();
    }

    public void SetNeedUpdateUI()
    {
        m_needUpdateUI = true;
    }

    void OnEnable()
    {
        SetNeedUpdateUI();
    }

    void OnDisable()
    {
        // Stopping by name matches the string form of StartCoroutine used in updateUI.
        StopCoroutine("updateTimeRoutine");
    }

    void Update()
    {
        if (m_needUpdateUI)
        {
            // The flag is cleared before the redraw, so a request made during the redraw waits for
            // the next frame.
            m_needUpdateUI = false;
            updateUI();
        }
    }

    private void updateUI()
    {
        // Stopping first keeps a redraw from starting a second countdown next to the old one.
        StopCoroutine("updateTimeRoutine");

        if (m_data != null)
        {
            bool isSelectedMessage = false;
            if (null != MessageListSelectPopupUI.instance)
            {
                isSelectedMessage = MessageListSelectPopupUI.instance.isSelectedMessage(m_data.sn);
            }

            if (null != m_spriteCheckbox)
            {
                m_spriteCheckbox.gameObject.SetActive(isSelectedMessage);
            }

            if (null != m_rewardIcon)
            {
                // msg_type is cast straight to REWARD_TYPE, so both must use the same numbering.
                m_rewardIcon.ShowSpriteIcon((REWARD_TYPE)m_data.msg_type, m_data.msg_value, false);
            }

            // 이름
            if (null != m_labelName)
            {
                string[] packageAssistKey = { Localization.Localize("DELETE_TEXT1"), Localization.Localize("DELETE_TEXT2") };
                m_labelName.text = CommonUtil.GetStringRewardTextOfSubString((REWARD_TYPE)data.msg_type, data.msg_value, data.qty, data.subData, packageAssistKey, false);
            }

            // 시간
            if (null != m_labeTime)
            {
                // The unlimited text is written first, and it stays when the coroutine exits early
                // for a very long remaining time.
                m_labeTime.text = Localization.Localize("MESSAGE_MSP_L_TIME_UNLIMITED");
                StartCoroutine("updateTimeRoutine");
            }
        }
    }

    private IEnumerator updateTimeRoutine()
    {
        // 최대 표시수치 이상의 경우는 만료기한 표시 처리 안함
        if (data.timer.remainTime > 94608000f)
        {
            // A remaining time above this limit keeps the unlimited label and starts no countdown.
            yield break;
        }

        WaitForSeconds delay = new WaitForSeconds(1.0f);
        while (true)
        {
            // Example: remainTime 120, timeStamp 1000 and realtimeSinceStartup 1030 give an
            // elapsed time of 30, so the label shows 90 seconds.
            float elapsedTime = (Time.realtimeSinceStartup - data.timer.timeStamp);
            if (elapsedTime >= data.timer.remainTime)
            {
                if (null != MessageListSelectPopupUI.instance)
                {
                    // The popup is notified once, and the coroutine then ends without touching the
                    // label.
                    MessageListSelectPopupUI.instance.TimeOutMessage(m_data.sn);
                }
                yield break;
            }

            if (null != m_labeTime)
            {
                // The cast to int drops fractional seconds.
                m_labeTime.text = TimerManager.GetShortKoreanTimeString((int)(data.timer.remainTime - elapsedTime));
            }

            // One WaitForSeconds object is reused for every one-second tick.
            yield return delay;
        }
    }

    [NGUIEventHandler]
    private void onClickCheckbox()
    {
        if (m_data != null && null != MessageListSelectPopupUI.instance)
        {
            // Passes the serial number and message type, and the popup decides what selecting
            // means.
            MessageListSelectPopupUI.instance.SelectMessage(m_data.sn, m_data.msg_type);
        }
    }
}
