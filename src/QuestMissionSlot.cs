/*
 * Shows one mission row in the quest grid and handles its buttons. QuestMissionSlotData carries
 * the mission, its 1-based position and whether it is the active mission; SetData copies these and
 * redraws through UpdateUI. Before acting, the quick-link and guide buttons ask QuestMain.Instance
 * whether a timed quest has expired, and show its time-over popup instead.
 */
using UnityEngine;

/// <summary>
/// Built per mission by QuestMain.UpdateUI; index starts at 1 and is the number shown in the index
/// label.
/// </summary>
public class QuestMissionSlotData
{
    public int index;
    public bool isNow;
    public MissionData mission;
}

[AddComponentMenu("Script/UI/newLobby/quest/QuestMissionSlot")]
public class QuestMissionSlot : MonoBehaviour
{
    #region inpector
    public GameObject m_nowObject;
    public GameObject m_disableObject;
    public UIButton m_guideButton;
    public UIButton m_quickButton;    

    public RewardIcon m_rewardIcon;
    public bool m_isTextureReward;
    public UILabel m_rewardCntLabel;

    public UILabel m_indexLabel;
    public UILabel m_titleLabe;
    public UILabel m_descLabel;
    public UILabel m_rewardLabel;
    public bool m_isAddRewardCnt;
    public TweenScale m_stampTween;    
    public UISlider m_slider;
    public UILabel m_missionCntLabel;
    #endregion

    #region local param
    private MissionData m_mission;
    private bool m_isNow;
    private int m_index;    
    private bool m_isUpdate = true;

    public int Index
    {
        get { return m_index; }
    }

    /// <summary>
    /// True once the mission is accomplished; a slot without a mission counts as not clear.
    /// </summary>
    private bool IsClear
    {
        get
        {
            if (m_mission != null)
                return m_mission.accomplish_yn;

            return false;
        }
    }
    #endregion


    public void SetData(QuestMissionSlotData data)
    {
        if (data != null)
        {
            m_mission = data.mission;
            m_isNow = data.isNow;
            m_index = data.index;
            UpdateUI();
        }
        else
        {
            Debug.LogError("data has null.");
        }
    }

    /// <summary>
    /// Replaces only the mission and keeps the current active flag and index.
    /// </summary>
    public void SetData(MissionData mission)
    {
        if (mission != null)
        {
            m_mission = mission;
            UpdateUI();
        }
        else
        {
            Debug.LogError("mission has null.");
        }
    }

    /// <summary>
    /// Stores the flags without redrawing; they take effect on the next UpdateUI.
    /// </summary>
    public void SetStatus(bool isNow, int index)
    {
        m_isNow = isNow;
        m_index = index;
    }

    public MissionData GetMission()
    {
        return m_mission;
    }

    public void PlayStampAni()
    {
        if (m_slider != null)
        {
            m_stampTween.Play(true);
        }
    }

    public Vector3 GetButtonPos()
    {
        return m_quickButton.transform.position;
    }

    #region system
    void OnEnable()
    {
        m_isUpdate = true;
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        if (m_isUpdate)
            return;

        if (m_index <= 0)
            Debug.LogError("m_index <= 0");

        UpdateUI();
        m_isUpdate = true;
    }
    #endregion


    /// <summary>
    /// The active slot shows the quick button and the others show the guide button, when a guide
    /// button exists. A cleared mission gets the disabled overlay and both buttons turned off, and
    /// the quick link works only on the active mission.
    /// </summary>
    private void UpdateUI()
    {
        m_nowObject.SetActive(m_isNow);
        m_disableObject.SetActive(IsClear);

        // Guide 가능 확인
        if (m_guideButton != null)
        {
            m_guideButton.gameObject.SetActive(!m_isNow);
            m_quickButton.gameObject.SetActive(m_isNow);
        }
        else
        {
            m_quickButton.gameObject.SetActive(true);
        }

        if (m_indexLabel != null)
            m_indexLabel.text = string.Format(Localization.Localize("QUEST6"), m_index);        
        
        if (m_mission != null)
        {
            if (m_rewardLabel != null)
                m_rewardLabel.text = CommonUtil.GetMissionRewardText(m_mission, m_isAddRewardCnt);            

            if (m_titleLabe != null)
                m_titleLabe.text = m_mission.title;

            if (m_descLabel != null)
                m_descLabel.text = m_mission.desc;
            
            if (m_isTextureReward)
            {
                // Texture mode loads the mission's shop image when reward_img is set, and
                // otherwise uses the overload without an image path.
                if (!string.IsNullOrEmpty(m_mission.reward_img))
                    m_rewardIcon.ShowTextureIconWithTooltipData((REWARD_TYPE)(m_mission.reward_type), m_mission.reward_value, m_mission.reward_qty, TextAnchor.UpperRight, string.Format("ui/shopItem/{0}.png", m_mission.reward_img));
                else
                    m_rewardIcon.ShowTextureIconWithTooltipData((REWARD_TYPE)(m_mission.reward_type), m_mission.reward_value, m_mission.reward_qty, TextAnchor.UpperRight);                    
            }
            else
            {
                m_rewardIcon.ShowSpriteIconWithTooltipData((REWARD_TYPE)(m_mission.reward_type), m_mission.reward_value, m_mission.reward_qty, TextAnchor.UpperRight, false, null);
            }


            if (m_rewardCntLabel != null)
                CommonUtil.SetRewardCntText((REWARD_TYPE)m_mission.reward_type, m_mission.reward_qty, ref m_rewardCntLabel, true);

            if (m_guideButton != null)
                m_guideButton.isEnabled = m_mission.guide_link > 0 && !IsClear;
            
            m_quickButton.isEnabled = m_mission.quick_link > 0 && !IsClear && m_isNow;


            // 슬라이더 설정
            int nCurCount = m_mission.acc_cnt;
            // Progress is acc_cnt over MaxProgressCount, e.g. 2 of 5 gives 0.4; the "(2/5)" text
            // appears only when m_isAddRewardCnt is set.
            int nMaxCount = m_mission.MaxProgressCount;

            if(m_slider != null)
                m_slider.value = (float)nCurCount / (float)nMaxCount;

            if (m_isAddRewardCnt)
            {
                m_missionCntLabel.text = string.Format("({0}/{1})", nCurCount, nMaxCount);
            }
        }
        else
        {
            Debug.LogError("m_mission has null.");
        }
    }


    #region callback
    public void OnClickQuickLink()
    {
        if (null != QuestMain.Instance && false == QuestMain.Instance.IsRemainTime())
        {
            QuestMain.Instance.ShowTimeOverPopup();
            return;
        }        

        if (m_mission != null)
        {
            // Follows the mission's quick link with cond1; Quest becomes the return scene only
            // when the link reports success.
            if (CommonUtil.QuickLink((QUICK_LINK_TYPE)m_mission.quick_link, m_mission.cond1))
            {
                LobbySceneBase.instance.SetReturnPrevScene(LobbyScene.Quest);
            }            
        }
        else
        {
            Debug.LogError("m_missino has null.");
        }
    }

	private void OnClickGuide()
	{
        if (null != QuestMain.Instance && false == QuestMain.Instance.IsRemainTime())
        {
            QuestMain.Instance.ShowTimeOverPopup();
            return;
        }

        if (m_mission != null)
        {
            MissionManager.ViewGuidePopupWithType((GuideLinkType)m_mission.guide_link);
        }
        else
        {
            Debug.LogError("m_missino has null.");
        }
	}
		
    private void OnClickReward()
    {
        // The reward tooltip is anchored at the reward icon's position.
        Vector3 pos = m_rewardIcon.transform.position;
        TooltipUI.ShowRewardToolTip((REWARD_TYPE)m_mission.reward_type, m_mission.reward_value, m_mission.reward_qty, pos.x, pos.y, TextAnchor.LowerCenter, false, null);
    }
    #endregion
}
