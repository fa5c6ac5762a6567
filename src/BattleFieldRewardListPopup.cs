/*
 * Lists the battle field rewards for the reward type picked by the checked tab. LoadData copies
 * the matching CommonRewardData entries into m_rewardList, and UpdateUI rebuilds the grid, the
 * play count label and the guide text from that list. OnEnable registers the popup for escape
 * handling and in the shared list of open battle field popups, then loads data; OnDisable undoes
 * both registrations. OnActivate reloads the list for whichever tab is checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleFieldRewardListPopup : AbstractPopupUI<BattleFieldRewardListPopup>, IEscapeListener
{
    // Serialize
    public UICustomGrid                         m_grid;
    public GameObject                           m_prefab;
    public UILabel                              m_cntLabel;
    public UILabel                              m_guideLabel;
    public List<UICustomCheckbox>               m_checkBoxs;

    // Private
    private List<CommonRewardData>              m_rewardList = new List<CommonRewardData>();

    /// <summary>
    /// The radioButtonID of the first checked box is cast straight to the reward type; if no box is
    /// checked, the contribution type is used.
    /// </summary>
    private COMMON_REWARD_TYPE NowType
    {
        get 
        { 
            COMMON_REWARD_TYPE type = COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_CONTRIBUTION;
            for (int i = 0; i < m_checkBoxs.Count; ++i)
            {
                if (m_checkBoxs[i].isChecked)
                {
                    type = (COMMON_REWARD_TYPE)m_checkBoxs[i].radioButtonID;
                    break;
                }
            }
            return type; 
        }
    }

    #region Public

    public bool OnEscapeMessage()
    {
        OnClose();

        return true;
    }
    #endregion

    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);

        // Added only once to the shared list of open battle field popups; OnDisable removes it
        // again.
        if (!SharedData.nowShowBattleFiledMainPopupList.Contains( this ))
            SharedData.nowShowBattleFiledMainPopupList.Add(this);

        // The second tab is hidden while the current season is flagged alpha.
        m_checkBoxs[1].gameObject.SetActive(!FriendManager.instance.occupySeasonData.IsAlpha);

        LoadData();
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        if (SharedData.nowShowBattleFiledMainPopupList.Contains(this))
            SharedData.nowShowBattleFiledMainPopupList.Remove(this);
    }

    private void LoadData()
    {
        // Clearing first means the list holds only entries of the current type.
        m_rewardList.Clear();
        m_rewardList.AddRange(CommonRewardDataManager.instance.GetDataWithType(NowType));

        UpdateUI();
    }

    private void UpdateUI()
    {
        m_grid.Clear();

        // The grid takes a plain object list, so the rewards are converted before binding.
        List<object> objList = CommonUtil.GetObjectList(m_rewardList);
        m_grid.SetDataList(m_prefab, objList);

        // Label
        m_cntLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_297"), GuildBattleFieldDataManager.instance.SeasonPlayCount);

        // Reward types other than these two leave the guide text as it was.
        if (NowType == COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_CONTRIBUTION)
        {
            m_guideLabel.text = Localization.Localize("LOBBYGUILDBATTLE_299");
        }
        else if (NowType == COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_SEASON)
        {
            m_guideLabel.text = Localization.Localize("LOBBYGUILDBATTLE_298");
        }
    }

    private void OnActivate()
    {
        LoadData();
    }
}
