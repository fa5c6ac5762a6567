/*
 * Shows one quest entry in the quest list: icon, title, clear progress, a new mark, a lock overlay
 * and, for quests with an end time, a live countdown. Tapping an open entry stores it as
 * FriendManager's selected quest and switches to the Quest scene, where QuestMain reads it.
 * Tapping a locked entry shows the quest's lock speech instead.
 */
using System.Collections;
using UnityEngine;

// 퀘스트 목록중 하나의 이미지
[AddComponentMenu("Script/UI/newLobby/quest/QuestRequestSlot")]
public class QuestRequestSlot : MonoBehaviour
{
    #region inspector
    public GameObject m_objectLock;     // 해당 퀘스트의 할당된 잠김상태
    public UILabel m_lockLabel;         // 잠김 상태 문구
    public UITexture m_Texture;         // 배경 이미지
    public UILabel m_labelTitle;        // 타이틀
    public UILabel m_labelCount;        // 진행도
    public UILabel m_timeLabel;         // 만료시간
    public UISprite m_spriteNew;        // new 마크
    public GameObject m_timeObject;     // 만료시간과 관련된 Object
    public UIWidget m_widget;
    #endregion

    #region local param
    private QuestData m_questData;
    private TimerData m_timer;
    #endregion

    public void SetData(QuestData quest)
    {
        if (quest == null)
        {
            Debug.LogError("quest has null.");
            return;
        }

        m_questData = quest;

        m_Texture.mainTexture = AssetBundleLoader.Load<Texture>("ui/questIcon/" + quest.icon_img_name + ".png");
        m_labelTitle.text = quest.QuestName;
        m_labelCount.text = string.Format("({0}/{1})", quest.ClearCount, quest.TotalCount);

        // 새로운 퀘스트 이거나 보상받지 않은 미션이 있는 경우 new 표시
        m_spriteNew.gameObject.SetActive((quest.IsOpen && (quest.IsFirstOpenEnter(false) || quest.IsHaveReward)));

        // 잠금 여부 판단
        m_objectLock.SetActive(!quest.IsOpen);
        // The lock text names the previous quest through its key; e.g. idx 3 gives
        // QUEST_NAME_TXT2. Time-opened quests use a fixed message instead.
        int nQuestID = quest.idx - 1;

        if (quest.openType == QUEST_OPEN_TYPE.CHECK_MISSION_TIME)
        {
            m_lockLabel.text = Localization.Localize("QUEST24");
        }
        else
        {
            m_lockLabel.text = string.Format(Localization.Localize("QUEST23"), Localization.Localize("QUEST_NAME_TXT" + nQuestID));
        }

        // 퀘스트 남은 시간 설정
        StopCoroutine("RemainTimer");
        
        // The old countdown is stopped above, so a slot that is filled again never runs two
        // timers.
        if (quest.end_dt > 0)  // 기간이 설정되어 있는 경우
        {
            m_timer.Setup(FriendManager.instance.myData.now, quest.end_dt);
            StartCoroutine("RemainTimer");
        }
        else
        {
            m_timeObject.SetActive(false);
        }

        if (null != m_widget)
        {
            // Both vertical anchors follow the grandparent transform, so the slot takes its
            // height; the collider is then resized to match.
            m_widget.topAnchor.target = transform.parent.parent;
            m_widget.bottomAnchor.target = transform.parent.parent;

            m_widget.ResetAndUpdateAnchors();
            m_widget.ResizeCollider();
        }
    }
   
    IEnumerator RemainTimer()
    {
        // Ticks once a second until time runs out, then hides the countdown and broadcasts
        // QUEST_TIMEOVER_UI so other views can react.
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
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.QUEST_TIMEOVER_UI));
                break;
            }
        }
    }

    #region callback
    [NGUIEventHandler]
    public void OnClickSlot()
    {
        if (m_questData == null)
        {
            Debug.LogError("m_questData has null.");
            return;
        }

        //열려있는지 체크
        if (m_questData.IsOpen)
        {
            // If the next Pran mission belongs to this quest, its id and the current tick count go
            // to PlayerPrefs and any visible Pran tooltip is hidden.
            MissionData mission = MissionManager.GetPranNextMission();
            if (mission != null && m_questData.ContainID(mission.id))
            {
                PlayerPrefs.SetInt(CommonConst.PRAN_MISSION_TOOLTIP_VIEW_ID, mission.id);
                PlayerPrefs.SetString(CommonConst.PRAN_MISSION_TOOLTIP_DELAY_TIME, System.DateTime.Now.Ticks.ToString());
                if (PranTooltipUI.Instance != null)
                {
                    PranTooltipUI.Instance.Hide();
                }
            }

            FriendManager.instance.myData.selectQuestData = m_questData;
            LobbySceneBase.instance.SwitchScene(LobbyScene.Quest);
        }            
        else
        {
            MissionControlShortcutPopupUI.instance.ShowWithText(m_questData.char_img_idx, m_questData.CharacterName, m_questData.LockSpeech, null);
        }
    }

    [NGUIEventHandler]
    void OnClickTip()
    {
        if (m_questData == null)
        {
            Debug.LogError("m_questData has null.");
            return;
        }

        // Shows the quest's guide with no callback afterwards.
        m_questData.ShowGuideOpenCheck(null);
    }
    #endregion
}
