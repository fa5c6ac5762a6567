/*
 * Builds, sorts and handles the helper-friend pick list on the lobby ready screen. UpdateList
 * filters FriendManager's friend and event-friend arrays into a UICustomGrid and raises sort_, so
 * Sort runs on the next Update. Sort orders the rows with SortByLevel or SortByGrade, depending on
 * the toggle, and may pick the first eligible friend automatically. SelectFriend toggles the
 * picked USN in FriendManager, broadcasts onSelectFriend so the slots redraw their buttons, and
 * records whether auto-select stays on. In Chaos mode the grid is not filled and a notice object
 * is shown instead.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/ready/FriendList")]
public class FriendList : MonoBehaviour
{
    public GameObject prefab;
    public UICamera rootCamera;

    public UIButton startButton;

    public GameObject notTogetherFriend;
    public GameObject topButtonObj;

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation; this flag keeps the list from
    /// being built twice that time.
    /// </summary>
    private bool isStarted_ = false;
    /// <summary>
    /// Set by UpdateList so sorting waits one frame after the grid is filled.
    /// </summary>
    private bool sort_ = false;
    /// <summary>
    /// True sorts by level and false by grade; OnActivate changes it.
    /// </summary>
    private bool isSortByLevel_ = true;

    private void Start()
    {
        isStarted_ = true;
        UpdateList();
    }

    private void OnEnable()
    {
        if (!isStarted_)
        {
            return;
        }
        UpdateList();
    }

    private void OnDisable()
    {
        // Empties the grid and hides rootCamera whenever the list is disabled; OnEnable rebuilds
        // the list.
        GetComponent<UIGrid>().Clear();
        rootCamera.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (sort_)
        {
            sort_ = false;
            Sort();
        }
    }

    void UpdateList()
    {
        GameMode gameMode = SharedData.GetGameMode();
        // In Chaos mode the grid is left untouched and the top buttons are hidden.
        if (gameMode == GameMode.Chaos)
        {
            notTogetherFriend.SetActive(true);
            topButtonObj.SetActive(false);
        }
        else
        {
            notTogetherFriend.SetActive(false);
            topButtonObj.SetActive(true);

            UserData[] userDatas = null;
            List<object> userDataList = new List<object>();

            userDatas = FriendManager.instance.GetFriendList();

            if (userDatas != null)
            {
                // A regular friend is kept only if its usn is nonzero, it is flagged isKakaoFriend
                // or its buddy state is ISFRIEND, and it passes CheckLoginTime.
                for (int i = 0; i < userDatas.Length; i++)
                {
                    // empty usn
                    if (userDatas[i].usn == 0)
                    {
                        continue;
                    }

                    bool isKakaoFriend = userDatas[i].isKakaoFriend;
                    bool isBuddyFriend = userDatas[i].buddystate == FRIEND_STATE.ISFRIEND;

                    // not a friend
                    if (isKakaoFriend == false && isBuddyFriend == false)
                    {
                        continue;
                    }

                    // over 3 days
                    if (CheckLoginTime(userDatas[i]) == false)
                        continue;

                    userDataList.Add(userDatas[i]);
                }
            }

            userDatas = FriendManager.instance.GetEventFriendList();
            if (userDatas != null)
            {
                // From the event list, entries flagged isKakaoFriend are skipped, and only event
                // users with enableEventPickup are added; nothing removes a user that appears in
                // both lists.
                for (int i = 0; i < userDatas.Length; i++)
                {
                    if (userDatas[i].isKakaoFriend)
                    {
                        continue;
                    }

                    if (false == userDatas[i].isEventUser || !userDatas[i].enableEventPickup)
                    {
                        continue;
                    }
                    
                    userDataList.Add(userDatas[i]);
                }
            }

            // The grid gets the combined list in filter order; the real order is set by the
            // deferred Sort.
            GetComponent<UICustomGrid>().SetDataList(prefab, userDataList);
            sort_ = true;
        }
    }

    private bool CheckLoginTime(UserData userData)
    {
        // 259200 is 3 × 86400; a remainTime of 259199 passes and exactly 259200 fails.
        return userData.login_timer.remainTime < 259200f;
    }

    /// <summary>
    /// In Chaos mode, when a region effect touches the player's team, the game starts only after
    /// the OK of a confirm popup; cancel does nothing.
    /// </summary>
    void ClickStart()
    {
        GameMode gameMode = SharedData.GetGameMode();
        if (gameMode == GameMode.Chaos)
        {
            bool isChaosRegionEffectActive = RegionEffectTableManager.Instance.IsAffectedInMyTeam();

            if (isChaosRegionEffectActive)
            {
                PopupUI.instance.ShowOkCancel(Localization.Localize("LOBBY121"),
                    () =>
                    {
                        GameStart();
                    }
                );
            }
            else
            {
                GameStart();
            }
        }
        else
        {
            GameStart();
        }
    }

    void GameStart()
    {
        // Starting is done by a message to the start button, so this list needs no reference to
        // the start logic.
        startButton.SendMessage("SendStartGame");
    }

    void ClickMakeFriend()
    {
        // Guest accounts get an error popup and stay on this screen.
        if (Monster.TManager<GameConfig>.Instance.isGuestLogined)
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR19"));
            return;
        }

        LobbySceneBase.instance.SwitchScene(LobbyScene.Friend);
    }

    /// <summary>
    /// isActive true selects level order; the list re-sorts and the choice is saved to SharedData
    /// only when the value really changes.
    /// </summary>
    void OnActivate(bool isActive)
    {
        if (isSortByLevel_ != isActive)
        {
            isSortByLevel_ = isActive;
            SharedData.isFriendListSortByLevel = isSortByLevel_;

            Sort();
        }
    }

    void SelectFriend(UserData user)
    {
        if (user == null)
        {
            return;
        }

        // Picking the friend who is already picked clears the pick to -1, so the use and unuse
        // buttons share this one handler.
        if (user.usn != FriendManager.pickupFriendUSN)
        {
            FriendManager.pickupFriendUSN = user.usn;
            FriendManager.isEventFriendPickuped = user.isEventUser;
        }
        else
        {
            FriendManager.pickupFriendUSN = -1;
            FriendManager.isEventFriendPickuped = false;
        }

        BroadcastMessage("onSelectFriend", SendMessageOptions.DontRequireReceiver);
        // Auto-select stays on only while a friend is picked, so clearing the pick by hand stops
        // Sort from picking again.
        SharedData.friendAutoSelect = FriendManager.pickupFriendUSN > 0;
    }

    void Sort()
    {
        UICustomGrid uigrid = GetComponent<UICustomGrid>();

        if (isSortByLevel_ == false)
        {   
            uigrid.Sort(SortByGrade);
        }
        else
        {
            uigrid.Sort(SortByLevel);
        }

        // Auto-pick runs only when it is enabled and nothing is picked; it walks the rows in their
        // new sorted order and picks the first non-event user whose pickup timer has run out.
        if (SharedData.friendAutoSelect && FriendManager.pickupFriendUSN <= 0 && uigrid.GetItemCount() > 0)
        {
            for (int i = 0; i < uigrid.GetItemCount(); i++)
            {
                UserData userDat = uigrid.GetItemObject(i) as UserData;

                if (!userDat.isEventUser && userDat.pickup_timer.remainTime <= 0)
                {
                    SelectFriend(userDat);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts event users ahead of non-event users; two of the same kind compare equal.
    /// </summary>
    static int SortEventUser(object a_, object b_)
    {
        UserData a = (UserData)a_;
        UserData b = (UserData)b_;

        if (a.isEventUser && !b.isEventUser)
        {
            return -1;
        }
        else if (!a.isEventUser && b.isEventUser)
        {
            return 1;
        }

        return 0;
    }

    // 등급 우선으로 정렬
    static int SortByGrade(object a, object b)
    {
        UserData aa = (UserData)a;
        UserData bb = (UserData)b;
        
        // Rows whose pickup timer has run out (remainTime 0 or less) come before rows still
        // cooling down, then event users come first.
        if (aa.pickup_timer.remainTime <= 0 && bb.pickup_timer.remainTime > 0)
        {
            return -1;
        }
        else if (aa.pickup_timer.remainTime > 0 && bb.pickup_timer.remainTime <= 0)
        {
            return 1;
        }

        int result = SortEventUser(a, b);
        if (result != 0)
        {
            return result;
        }

        int aaGrade = CharacterDataManager.GetCharacterGrade(aa.character);
        int bbGrade = CharacterDataManager.GetCharacterGrade(bb.character);
        
        bool aaBeyond = CharacterDataManager.CheckBeyondCharacter(aa.character);
        bool bbBeyond = CharacterDataManager.CheckBeyondCharacter(bb.character);
        
        // After availability and event status, the order is higher grade, then beyond characters,
        // then higher level, with the nickname as the last tie-break.
        if (aaGrade > bbGrade)       
            return -1;
        else if (aaGrade < bbGrade)        
            return 1;
        
        if (aaBeyond && !bbBeyond)      
            return -1;
        else if (!aaBeyond && bbBeyond)        
            return 1;
        
        if (aa.level > bb.level)      
            return -1;
        else if (aa.level < bb.level)         
            return 1;

        // Same nickname order as in SortByLevel, so the two modes differ only in the level and
        // grade keys.
        return string.Compare(aa.nick, bb.nick);
    }

    // 레벨 우선으로 정렬
    static int SortByLevel(object a, object b)
    {
        UserData aa = (UserData)a;
        UserData bb = (UserData)b;

        // The same first two keys as SortByGrade, with level checked before grade: a level 60
        // grade 3 friend beats a level 50 grade 5 friend here, but loses in SortByGrade.
        if (aa.pickup_timer.remainTime <= 0 && bb.pickup_timer.remainTime > 0)
        {
            return -1;
        }
        else if (aa.pickup_timer.remainTime > 0 && bb.pickup_timer.remainTime <= 0)
        {
            return 1;
        }

        int result = SortEventUser(a, b);
        if (result != 0)
        {
            return result;
        }

        int aaGrade = CharacterDataManager.GetCharacterGrade(aa.character);
        int bbGrade = CharacterDataManager.GetCharacterGrade(bb.character);

        bool aaBeyond = CharacterDataManager.CheckBeyondCharacter(aa.character);
        bool bbBeyond = CharacterDataManager.CheckBeyondCharacter(bb.character);

        if (aa.level > bb.level)
            return -1;
        else if (aa.level < bb.level)
            return 1;

        if (aaGrade > bbGrade)
            return -1;
        else if (aaGrade < bbGrade)
            return 1;

        if (aaBeyond && !bbBeyond)
            return -1;
        else if (!aaBeyond && bbBeyond)
            return 1;

        return string.Compare(aa.nick, bb.nick);
    }
}
