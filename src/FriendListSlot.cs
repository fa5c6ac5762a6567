/*
 * Draws one row of the friend pick list from a UserData and passes use and unuse clicks to the
 * parent's SelectFriend. SetData, and OnVisible when the row becomes visible, call UpdateUI, which
 * fills in the name, level, grade and icon and then calls onSelectFriend. onSelectFriend shows the
 * use or unuse button by comparing the row's usn with FriendManager.pickupFriendUSN once the
 * pickup timer has run out. Until then it hides both buttons and runs TimerRoutine, which updates
 * the countdown every second and switches the row back when the timer reaches zero.
 */
using UnityEngine;
using System.Collections;
using Kakao;

[AddComponentMenu("Script/UI/newLobby/ready/FriendListSlot")]
public class FriendListSlot : MonoBehaviour
{ 
    public UISprite sprite;
    public UISprite selectedSprite;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UIImageGauge gradeGauge;
    
    public UIButton useButton;
    public UIButton unuseButton;

    public UISprite eventMarkSprite;
    public UILabel eventLabel;

    public GameObject timerObject;
    public UILabel timeLabel;
    
    /// <summary>
    /// UpdateUI reads this without a null check, so SetData must run before OnVisible(true).
    /// </summary>
    public UserData userData_ = null;

    public UserData data
    {
        get { return userData_; }
    }

    private void Start()
    {
        
    }

    void SetData(UserData userData)
    {
        this.userData_ = userData;

        UpdateUI();
    }

    private void OnVisible(bool bVisible)
    {
        if (bVisible)
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        string nickname = string.Empty;

        // The event name and mark are always hidden here, so every row shows the plain name label.
        SetEventObject(false);

        if (userData_.isKakaoFriend)
        {
            // 닉네임 = 카카오닉(앱닉네임)
            nickname = CommonUtil.CompactNickname(userData_.kakaoUserData.name, 7);
            nickname += "(" + userData_.nick + ")";
        }
        else
        {
            nickname = userData_.nick;
        }
        
        nameLabel.text = nickname;
        // The color markup tints only the level, giving for example "[EEAC4D]LV35 [-]" followed by
        // the character name.
        levelLabel.text = "[EEAC4D]LV" + userData_.level + " [-]" + CharacterDataManager.GetCharacterName(userData_.character, 0);
        gradeGauge.Reposition();
        gradeGauge.SetCountForCharacterGrade(userData_.character, 1f);

        // A positive skinIdx replaces the character id as the icon source; the enchant level is
        // passed either way.
        if (userData_.skinIdx > 0)
        {
            CommonUtil.SetCharacterIcon(sprite, userData_.skinIdx, userData_.enchant_lv);
        }
        else
        {
            CommonUtil.SetCharacterIcon(sprite, userData_.character, userData_.enchant_lv);
        }
        onSelectFriend();
    }

    void ClickUse()
    {
        // Use and unuse send the same message; the parent's SelectFriend toggles the pick, so one
        // handler serves both.
        transform.parent.SendMessage("SelectFriend", data, SendMessageOptions.DontRequireReceiver);
    }

    void ClickUnuse()
    {
        transform.parent.SendMessage("SelectFriend", data, SendMessageOptions.DontRequireReceiver);
    }

    void onSelectFriend()
    {
        if (data.pickup_timer.remainTime <= 0)
        {
            // Exactly one of use or unuse is visible, and the selected mark follows unuse.
            useButton.gameObject.SetActive(userData_.usn != FriendManager.pickupFriendUSN);
            unuseButton.gameObject.SetActive(userData_.usn == FriendManager.pickupFriendUSN);
            selectedSprite.gameObject.SetActive(userData_.usn == FriendManager.pickupFriendUSN);
            timerObject.SetActive(false);

            // A coroutine started by name can be stopped by the same name, so this ends the
            // countdown once the timer has run out.
            StopCoroutine("TimerRoutine");
        }
        else
        {
            useButton.gameObject.SetActive(false);
            unuseButton.gameObject.SetActive(false);
            selectedSprite.gameObject.SetActive(false);
            timerObject.SetActive(true);

            StartCoroutine("TimerRoutine");
        }
    }

    void SetEventObject(bool bUse)
    {
        nameLabel.gameObject.SetActive(!bUse);

        eventLabel.gameObject.SetActive(bUse);
        eventMarkSprite.gameObject.SetActive(bUse);
    }

    IEnumerator TimerRoutine()
    {
        while (true)
        {
            // Each pass advances the timer before showing it, and the label gets the remaining
            // time cut to whole seconds.
            data.pickup_timer.Elapse();

            timeLabel.text = TimerManager.GetShortKoreanTimeString((int)data.pickup_timer.remainTime);

            if (data.pickup_timer.remainTime <= 0)
            {
                // At zero the row returns to button mode through onSelectFriend and this coroutine
                // ends.
                onSelectFriend();
                yield break;
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
