/*
 * Drives the screen for one selected quest: a scrolling grid of its missions, overall clear
 * progress, a countdown for timed quests, and reward claims made one at a time. The quest is read
 * from FriendManager's selectQuestData on every access, so clearing that field makes every quest
 * lookup return null. OnEnable runs Init, which resets the view and then either requests a fresh
 * mission list or rebuilds at once. Update then steps m_updateCount through a short sequence:
 * rebuild the UI, then scroll, set the title and check popups and rewards. Each claimed reward
 * ends in OnCloseRewardPanel, which resets the counter so the next queued reward is taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/quest/QuestMain")]
public class QuestMain : MonoBehaviour, Monster.IEventListener
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is non-null only while this screen is
    /// enabled; mission slots use it to check the quest time limit.
    /// </summary>
    public static QuestMain Instance = null;
    
    /// <summary>
    /// Widgets for the quest's clear mission, the reward for finishing the whole quest, shown apart
    /// from the per-mission grid.
    /// </summary>
    [System.Serializable]
    public class ClearObject
    {
        public RewardIcon icon;
        public UISlider slider;
        public UILabel cntLabel;
        public UILabel rewardLabel;
        public UILabel rewardCntLabel;
        public TweenScale stampTween;

        /// <summary>
        /// Fills the clear widgets from the quest; the slider is cleared over total missions, e.g.
        /// 3 of 8 gives 0.375.
        /// </summary>
        public void SetData(QuestData quest)
        {
            if (quest == null)
            {
                Debug.LogError("quest has null.");
                return;
            }

            MissionData mission = quest.GetClearMission();
            if (mission == null)
            {
                Debug.LogError("mission has null.");
                return;
            }

            int cnt = quest.ClearCount;
            int totalCnt = quest.TotalCount;

            icon.ShowSpriteIconWithTooltipData((REWARD_TYPE)mission.reward_type, mission.reward_value, mission.reward_qty, TextAnchor.UpperRight, true, null);

            slider.value = (float)cnt / (float)totalCnt;
            cntLabel.text = string.Format(Localization.Localize("QUEST7"), cnt, totalCnt);

            rewardLabel.text = CommonUtil.GetMissionRewardText(mission, false);
            CommonUtil.SetRewardCntText((REWARD_TYPE)mission.reward_type, mission.reward_qty, ref rewardCntLabel, true);
            // The stamp is visible only once the clear mission's reward has been received.
            stampTween.gameObject.SetActive(mission.reward_yn);
        }

        public void PlayStampAni()
        {
            stampTween.Play(true);
        }
    }

    /// <summary>
    /// Compared against m_updateCount in CheckUpdate: count 0 rebuilds the UI and count 1 runs the
    /// title, scroll and condition checks; count 2 does nothing and count 3 stops Update.
    /// </summary>
    private enum UPDATE_STATE
    {
        UPDATE_UI,
        CHECK_CONDITION,
    }

    #region inspector
    public MissionRewardPanel m_resultPanel;
    public UICustomGrid m_grid;
    public UIScrollView m_dragPanel;
    public GameObject m_prefab;
    public BundleTexture m_bgTexture;
    public ClearObject m_clear;
    public UICharacterCutMain m_characterCut;

    // 기간이 정해진 퀘스트의 경우 만료시간까지 남은 시간
    public UILabel m_infoLabel;          // 퀘스트 상시출현일 경우 출현 조건 문구
    public UILabel m_timeLabel;          // 남은 시간 문구
    public GameObject m_timeObject;      // 남은 시간 관련 Object
    #endregion

    #region local param
    /// <summary>
    /// Not cached: each read goes to FriendManager, so the quest chosen in the list screen is what
    /// this screen shows.
    /// </summary>
    private QuestData m_questData
    {
        get
        {
            return FriendManager.instance.myData.selectQuestData;
        }
    }

    /// <summary>
    /// Null, with an error logged, when no quest is selected; also null when the quest reports no
    /// active mission.
    /// </summary>
    private MissionData m_nowActiveMission
    {
        get
        {
            if (m_questData != null)
                return m_questData.GetNowActiveMission();

            Debug.LogError("m_questData has null.");
            return null;
        }
    }

    private QuestMissionSlot m_nowActiveSlot
    {
        get
        {
            if (m_nowActiveMission != null)
            {
                int index = GetIndexWithMissionID(m_nowActiveMission.id);
                if (index != NOT_CONTAIN_ITEM)
                {
                    return GetSlot(index - 1);
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Frame step for Update; while below UPDATE_END_COUNT, Update calls CheckUpdate and advances
    /// it. Init, onSuccess and OnCloseRewardPanel set it to restart the sequence.
    /// </summary>
    private int m_updateCount;
    private MissionData m_nowRewardMission;
    /// <summary>
    /// Rewards still to claim, loaded in Init and drained one per cycle by CheckMissionReward.
    /// </summary>
    private Queue<QuestRewardData> m_rewardQueue;
    private TimerData m_timer;
    /// <summary>
    /// Set when the reward being claimed is the clear mission of the quest at
    /// CommonData.LastQuestIndex; once the queue is empty it triggers the all-clear popup and is
    /// reset.
    /// </summary>
    private bool m_isAllClearQuest;
    /// <summary>
    /// Keeps the tutorial branch of CheckCondition from firing more than once per Init, since
    /// CheckCondition is passed as the guide's own callback.
    /// </summary>
    private bool isCheckTutorial;

    /// <summary>
    /// Returned by GetIndexWithMissionID when no grid item holds the mission; real slot indexes
    /// start at 1.
    /// </summary>
    private readonly int NOT_CONTAIN_ITEM = -1;
    private readonly int UPDATE_END_COUNT = 3;
    #endregion

    // 제한시간이 있는 퀘스트 미션의 남은 시간 체크하는 함수
    public bool IsRemainTime()
    {
        // Error
        if (m_questData == null)
        {
            return true;
        }

        // 제한시간이 없다면 남은 시간이 없는 경우와 동일
        if (m_questData.openType != QUEST_OPEN_TYPE.CHECK_MISSION_TIME)
        {
            return true;
        }

        // Only timed quests reach here; RemainTimer counts the timer down, so this turns false
        // once the countdown reaches zero.
        return m_timer.remainTime > 0f;
    }

    public void ShowTimeOverPopup()
    {
        // The OK button calls GoToPrevScene on this object by name.
        PopupUI.instance.ShowOk(Localization.Localize("QUEST25"), gameObject, "GoToPrevScene");
    }

    #region system
    private void Awake()
    {
        // Registers the object as the Quest scene's UI and hides it at once; enabling it later
        // fires OnEnable and so Init.
        if (null != LobbySceneBase.instance)
        {
            LobbySceneBase.instance.AddUI(LobbyScene.Quest, gameObject);
        }

        gameObject.SetActive(false);
        // This listener lives from Awake to OnDestroy, across enable cycles, unlike the refresh
        // listener that Init adds and OnDisable removes.
        Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton");
    }

    private void OnDestroy()
    {
        Monster.EventManager.RemoveEventListener(this);
    }

    private void OnEnable()
    {
        Init();
        Instance = this;
    }

    void OnDisable()
    {
        // Undoes Init: removes the refresh listener when the EventManager exists, stops the
        // countdown and empties the grid so the next Init rebuilds it.
        if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.REFRESH_QUEST_UI, gameObject);

        StopCoroutine("RemainTimer");
        m_grid.Clear();
        Instance = null;
    }

    private void Update()
    {
        // Runs CheckUpdate on at most three frames after each reset; from 0 it rebuilds the UI,
        // then runs the checks on the next frame, idles on the third and stops.
        if (m_updateCount >= UPDATE_END_COUNT)
            return;

        CheckUpdate();
        ++m_updateCount;
    }
    #endregion

    #region local method
    void Init()
    {
        LobbySceneBase.instance.PreScenesClear();
        LobbySceneBase.instance.PushToSceneStack(LobbyScene.QuestRequest);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.REFRESH_QUEST_UI, gameObject, "OnRefreshUI");

        // State from the previous showing is dropped first, so a refresh through OnRefreshUI
        // starts with an empty grid and reward queue.
        m_rewardQueue = null;
        m_bgTexture.Dispose();
        m_grid.Clear();

        isCheckTutorial = false;
        m_isAllClearQuest = false;
       
        //데이터 갱신
        if (m_questData != null)
        {
            //배경 가져오기
            m_bgTexture.LoadTexture("ui/bg/" + m_questData.bg_img_name + ".png", string.Empty);
            m_rewardQueue = m_questData.GetRewardQueue();

            // 퀘스트 남은 시간 설정
            StopCoroutine("RemainTimer");
            if (m_questData.end_dt > 0)  // 기간이 설정되어 있는 경우
            {
                m_infoLabel.cachedGameObject.SetActive(false);
                m_timeObject.SetActive(true);

                // Counts from the time held in myData.now up to end_dt.
                m_timer.Setup(FriendManager.instance.myData.now, m_questData.end_dt);
                StartCoroutine("RemainTimer");
            }
            else
            {
                m_infoLabel.cachedGameObject.SetActive(true);
                m_timeObject.SetActive(false);
                m_infoLabel.text = Localization.Localize("QUEST9");
            }
        }

        //최신 리스트 요청
        if (!LobbySceneBase.IsCurrentScene(LobbyScene.QuestRequest))
        {
            // Reached when the current scene is not QuestRequest; the update sequence then starts
            // only when onSuccess resets the counter.
            SendGetMissionList();
        }            
        else
        {
            // The data is used as it stands: the UI is rebuilt here and the counter starts at 1,
            // so Update goes straight to the condition checks.
            m_updateCount = 1;
            UpdateUI();
        }
    }

    private void CheckUpdate()
    {
        //갱신이 필요한 경우
        if (m_updateCount == (int)UPDATE_STATE.UPDATE_UI)
        {
            UpdateUI();
        }
        else if (m_updateCount == (int)UPDATE_STATE.CHECK_CONDITION)
        {
            SetTitle();
            CheckDragTarget();
            CheckCondition();
        }
    }

    /// <summary>
    /// Redraws the character cut and clear widgets on every call, but builds the mission grid only
    /// while it is empty, which is once per Init; later calls after a reward keep the existing
    /// slots.
    /// </summary>
    private void UpdateUI()
    {
        if (m_questData != null)
        {
            //캐릭터 컷
            m_characterCut.ShowCharacter(m_questData.char_img_idx);

            //클리어 정보
            m_clear.SetData(m_questData);

            //리스트
            int active_mission_id = 0;

            //갱신중 한번만 실행
            if (m_grid.GetItemCount() == 0)
            {
                List<MissionData> missionList = m_questData.GetMissionList();
                List<object> dataList = new List<object>();
                for (int i = 0; i < missionList.Count; i++)
                {
                    QuestMissionSlotData data = new QuestMissionSlotData();
                    data.mission = missionList[i];
                    // Slot indexes are 1-based, so the first mission gets 1; GetIndexWithMissionID
                    // returns this value and callers subtract 1 to reach the grid position.
                    data.index = i + 1;
                    // Marks only the mission the quest reports as active; a fully cleared quest
                    // has none.
                    data.isNow = missionList[i] == m_nowActiveMission;

                    dataList.Add(data);
                }

                m_grid.SetDataList(m_prefab, dataList);

                if (m_nowActiveMission != null)
                    active_mission_id = m_nowActiveMission.id;
            }
        }
        else
        {
            Debug.LogError("m_questData has null.");
        }
    }

    void SetTitle()
    {
        if (m_questData != null)
        {
            CustomEventObj eventobj = new CustomEventObj("UI_TITLE");
            eventobj.arguments.Add("title", m_questData.QuestName);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventobj);
        }
    }

    /// <summary>
    /// Chooses a popup before claiming rewards, in order: first-entry speech, then the daily or
    /// once-per-Init tutorial guide, then the clear speech. The first two pass CheckCondition as
    /// their callback so the check runs again; the clear speech and the fallback both continue into
    /// CheckMissionReward.
    /// </summary>
    private void CheckCondition()
    {
        if (m_questData != null)
        {
            bool bShowDailyMRC = m_questData.IsDailyOpenEnter();

            if (m_questData.IsFirstOpenEnter(true) && !string.IsNullOrEmpty(m_questData.FirstEnterSpeech))
            {
                MissionControlShortcutPopupUI.instance.ShowOpenQuest(m_questData, m_questData.FirstEnterSpeech, true, CheckCondition);
            }
            else if(bShowDailyMRC || (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON) && !isCheckTutorial))
            {
                isCheckTutorial = true;
                m_questData.ShowGuideOpenCheck(CheckCondition);
            }
            else
            {
                MissionData one_mission = MissionManager.GetMissionData(m_questData.mission_max_id);
                MissionData mission = m_questData.GetClearMission();

                // The clear speech needs the mission at mission_max_id to be rewarded while the
                // clear mission is not, plus a non-empty ClearSpeech.
                if (one_mission != null && one_mission.reward_yn
                    && mission != null && !mission.reward_yn
                    && !string.IsNullOrEmpty(m_questData.ClearSpeech))
                {
                    MissionControlShortcutPopupUI.instance.ShowAlertQuest(m_questData.char_img_idx, m_questData.CharacterName, m_questData.ClearSpeech, null, CheckMissionReward);
                }
                else
                {
                    CheckMissionReward();
                }
            }
        }
        else
        {
            Debug.LogError("m_questData has null.");
        }
    }

    /// <summary>
    /// Takes one queued reward per call and requests it from the server. The answer ends in
    /// OnCloseRewardPanel, which restarts the update cycle and so reaches here for the next reward.
    /// With the queue empty, it shows the all-clear popup once if flagged, and that popup's
    /// callback reruns CheckCondition.
    /// </summary>
    private void CheckMissionReward()
    {
        QuestRewardData reward_data = (m_rewardQueue.Count > 0) ? m_rewardQueue.Dequeue() : null;

        if (reward_data != null)
        {
            m_nowRewardMission = reward_data.m_mission;
            if (m_nowRewardMission != null)
            {
                if (m_questData.idx == CommonData.LastQuestIndex
                    && m_nowRewardMission == m_questData.GetClearMission())
                    m_isAllClearQuest = true;

                //보상 요청
                SendGetReward(m_nowRewardMission.id);
            }
            else
            {
                Debug.LogError("m_nowRewardMission has null.");
            }
        }
        else
        {
            if(m_isAllClearQuest)
            {
                FriendManager.instance.myData.is_cleared_event_training_camp_first_mission = true;
                m_isAllClearQuest = false;

                string title = Localization.Localize("QUEST17");
                string msg = Localization.Localize("QUEST_ALL_CLEAR_SPEECH");
                MissionControlShortcutPopupUI.instance.ShowWithText(7, title, msg, CheckCondition);
                return;
            }
        }
    }

    private void SetStampAni(int mission_id)
    {
        int index = GetIndexWithMissionID(mission_id);
        if (index != NOT_CONTAIN_ITEM)
        {
            QuestMissionSlot slot = GetSlot(index - 1);
            if (slot != null)
            {
                MissionData mission = slot.GetMission();
                if (mission != null && mission.id == mission_id)
                {
                    slot.PlayStampAni();
                }
            }
            else
            {
                if (m_questData != null)
                {
                    MissionData mission = m_questData.GetClearMission();
                    if (mission != null && mission.id == mission_id)
                    {
                        m_clear.PlayStampAni();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scrolls the grid so the active mission, or the last one once all are cleared, sits at the
    /// left edge, shifted by whole cell widths.
    /// </summary>
    private void CheckDragTarget()
    {
        // 클리어된 미션과 현재 진행중인 미션 구분
        int active_mission_id = -1;
        bool isClearQuest = true;
        if (m_nowActiveMission != null)
        {
            isClearQuest = false;
            active_mission_id = m_nowActiveMission.id;
        }

        if (m_dragPanel != null)
        {
            int nItemCount = isClearQuest ? m_grid.GetItemCount() - 1 : 0;
            float newOffsetX = 0;
            if (isClearQuest == false)
            {
                int index = GetIndexWithMissionID(active_mission_id);
                if (index != NOT_CONTAIN_ITEM)
                    nItemCount = index - 1;
            }

            //현재 구조상 제일뒷부분으로 이동하여 넘어가면 표시가 완료가 되어버림
            if (nItemCount == m_grid.GetItemCount() - 1)
                nItemCount = Mathf.Max(0, nItemCount - 1);

            // The last slot is pulled back by one so the view never scrolls to the very end. With
            // 5 slots and active index 5, nItemCount goes from 4 to 3, an offset of 3 cell widths.
            // An empty, cleared grid gives -1, which becomes 0.
            newOffsetX = m_grid.cellWidth * nItemCount;

            Vector3 moveOffset = new Vector3(-newOffsetX, 0, 0);
            // Resetting first makes the move start from the scroll origin instead of adding to the
            // current position.
            m_dragPanel.ResetPosition();
            m_dragPanel.MoveRelative(moveOffset);
        }
    }

    /// <summary>
    /// Scans the grid's data objects and returns the stored 1-based index of the first slot whose
    /// mission id matches; entries without slot data or a mission are logged and skipped.
    /// </summary>
    private int GetIndexWithMissionID(int mission_id)
    {
        // 찾아서 리턴
        for (int i = 0; i < m_grid.GetItemCount(); ++i)
        {
            QuestMissionSlotData data = m_grid.GetItemObject(i) as QuestMissionSlotData;
            if (data != null)
            {
                if (data.mission != null)
                {
                    if (data.mission.id == mission_id)
                    {
                        return data.index;
                    }
                }
                else
                {
                    Debug.LogError("data has null.");
                }
            }
            else
            {
                Debug.LogError("data has null.");
            }
        }

        // 못찾음
        return NOT_CONTAIN_ITEM;
    }

    /// <summary>
    /// Takes a 0-based grid position; a negative or too-large position, or a missing item object,
    /// yields null.
    /// </summary>
    private QuestMissionSlot GetSlot(int index)
    {
        if (index < 0)
        {
            Debug.LogError("index has " + index);
        }
        else
        {
            if (m_grid.GetItemCount() > index)
            {
                QuestMissionSlot slot = null;
                GameObject obj = m_grid.GetItem(index);
                if (obj != null)
                {
                    slot = obj.GetComponent<QuestMissionSlot>();
                    return slot;
                }
            }
        }

        return null;
    }
    #endregion

    #region callback
    private void GoToPrevScene()
    {
        LobbySceneBase.instance.SwitchToPrevScene();
    }
    #endregion

    #region network
    private void SendGetMissionList()
    {
        string url = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
        // Success calls onSuccess by name, and failure calls LoadTitle.
        WWWUtil.instance.Get(url, gameObject, "onSuccess", "LoadTitle", true, false);
    }

    private void onSuccess(string text)
    {
        // Stores the new list through MissionManager; resetting m_updateCount below makes Update
        // rebuild the UI and rerun the checks.
        MissionManager.ReceiveMissionList(text);

        //갱신
        m_updateCount = 0;
    }

    private void SendGetReward(int mission_id)
    {
        string url = "getmissionreward?sid=" + FriendManager.instance.myData.sid;
        url += "&id=" + mission_id;
        // The response goes to onSuccessReward or OnFailReward, called by name.
        WWWUtil.instance.Get(url, gameObject, "onSuccessReward", "OnFailReward", false);
    }

    /// <summary>
    /// Reads the reply as a token stream: top-level coin and cash overwrite the player's balances,
    /// and each object in reward_list becomes a QuestReward, merged by reward type.
    /// </summary>
    private void onSuccessReward(string text)
    {
        MissionData mission = null;
        QuestReward reward = null;
        Dictionary<REWARD_TYPE, QuestReward> accountRewardDic = new Dictionary<REWARD_TYPE, QuestReward>(new RewardTypeComparer());

        var reader = new LitJson.JsonReader(text);

        //처리
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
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
                        if (JsonUtil.IsArrayEndToken(reader))
                        {
                            break;
                        }
                        else if (JsonUtil.IsObjectStartToken(reader))
                        {
                            reward = new QuestReward();
                        }
                        else if (JsonUtil.IsObjectEndToken(reader))
                        {
                            if (accountRewardDic.ContainsKey(reward.rewardType))
                            {
                                // Rewards of the same type add up, e.g. two entries of one type
                                // with qty 10 and 5 become one entry with qty 15.
                                accountRewardDic[reward.rewardType].qty += reward.qty;
                            }
                            else
                                accountRewardDic.Add(reward.rewardType, reward);

                            reward = null;
                        }
                        else if (JsonUtil.IsPropertyToken(reader))
                        {
                            reward.Parse(reward, reader);
                        }
                    }
                }
            }
        }
        reader.Close();

        // 미션 보상은 아이템 하나만 준다고 가정한다.
        foreach (var item in accountRewardDic)
        {
            // Only the first merged entry is used; with no rewards, reward stays null and nothing
            // below runs, so no result panel or OnCloseRewardPanel follows.
            reward = item.Value;
            break;
        }

        if (reward != null)
        {
            CommonUtil.UpdateNewIconByReward(reward.rewardType);

            // 미션 달성 푸시 알람 및 보상 팝업
            mission = MissionManager.GetMissionData(reward.id);
            if (mission != null)
            {
                // Marked as received at once so views refreshed by the two events below show the
                // mission as claimed.
                mission.reward_yn = true;

                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

                MissionData clear_mission = m_questData.GetClearMission();
                // The panel's item flag is off for badge and scratch-ticket rewards unless the
                // server set message_box.
                bool bSndGetItem = !(mission.reward_type == (int)REWARD_TYPE.BADGE || mission.reward_type == (int)REWARD_TYPE.SCRATCH_TICKET);
               
                if (reward.message_box)
                    bSndGetItem = true;
                
                // The clear mission's panel uses the quest name as its subtitle, other missions
                // their position formatted with QUEST6.
                if (clear_mission != null && clear_mission.id == mission.id)
                {                    
                    m_resultPanel.ShowWithSubTitle((REWARD_TYPE)mission.reward_type, mission.reward_value, reward.qty, "OnCloseRewardPanel", bSndGetItem, m_questData.QuestName);
                }
                else
                {
                    string subTitleText = string.Format(Localization.Localize("QUEST6"), m_questData.GetIndexWithID(mission.id));
                    m_resultPanel.ShowWithSubTitle((REWARD_TYPE)mission.reward_type, mission.reward_value, reward.qty, "OnCloseRewardPanel", bSndGetItem, subTitleText);
                }

                CyraVan.MissionReward(mission.id, reward.rewardType, mission.reward_value, reward.qty);
            }
        }

        accountRewardDic.Clear();

        
    }
   

    private void OnFailReward(string error)
    {
        // Sent for every failure. A closed mission shows the time-over popup, invalid-request is
        // ignored, and any other error shows a popup whose OK calls LoadTitle. None of these paths
        // reaches OnCloseRewardPanel, so no further queued reward is requested from here.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_DATA_UPDATE));

        if (error.Contains("mission-closed"))
        {
            ShowTimeOverPopup();
        }
        else if (error.Contains("invalid-request"))
        {
            // 이미 아이템을 수령한 경우. 클라이언트에서 요청가능한 시점에서 해당 요청을 하지 않으므로 에러처리 하지 않습니다.
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
        }
    }

    private void OnCloseRewardPanel()
    {
 		// Called by name from the result panel; marks the claimed mission as received and resets
 		// m_updateCount, which runs UpdateUI and then CheckCondition again to claim the next
 		// queued reward.
 		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));

        if (m_nowRewardMission != null)
        {       
            m_nowRewardMission.reward_yn = true;
            m_nowRewardMission = null;

            m_updateCount = 0;
        }
        else
        {
            Debug.LogError("m_nowRewardMission has null.");
        }
    }
    #endregion

    void OnBack()
    {
        // Clearing the selection makes m_questData null everywhere in this class.
        FriendManager.instance.myData.selectQuestData = null;
        LobbySceneBase.instance.ResetReturnPrevScene();
    }

    void OnRefreshUI()
    {
        // Handler for REFRESH_QUEST_UI, registered in Init; reruns the whole Init.
        Init();
    }
    
    IEnumerator RemainTimer()
    {
        // Ticks once a second while time remains, advancing the timer and redrawing the label; at
        // zero it swaps the countdown for the expiry text and ends.
        WaitForSeconds delay = new WaitForSeconds(1f);
        while (true)
        {
            if (m_timer.remainTime > 0f)
            {
                m_timer.Elapse();
                m_timeLabel.text = TimerManager.GetDayGourMinuteTimeString(m_timer.remainTime, true);

                yield return delay;
            }
            else
            {
                // 시간 만료
                m_timeObject.SetActive(false);
                m_infoLabel.cachedGameObject.SetActive(true);
                m_infoLabel.text = Localization.Localize("QUEST19");
                break;
            }
        }
    }

    void OnClickQuickLink()
    {
        // Sets Quest as the scene to return to.
        LobbySceneBase.instance.SetReturnPrevScene(LobbyScene.Quest);
    }

    //GNB 갱신
    void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
    {
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));
        
        // Drops the selected quest so later reads of m_questData return null.
        FriendManager.instance.myData.selectQuestData = null;
    }
}
