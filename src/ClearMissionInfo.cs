/*
 * Shows the details of the currently selected region clear mission, which it reads from a static
 * on RegionClearMission, and lays out its sub-missions on button components. Enabling the object
 * raises a flag, so the next Update rebuilds the view once. The mission's cond1..cond2 range is
 * treated as a run of mission ids. These ids are fetched and handed to either the Frontier or the
 * Despair buttons, which then compute their own progress. Claiming the reward goes through a
 * server request whose callbacks are named by string, ending with a close event and a refresh of
 * the region button.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClearMissionInfo")]
public class ClearMissionInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel rewardNameLabel;
    public UILabel rewardDescLabel;
    public RewardIcon rewardIcon;
    public UILabel rewardIconCntLabel;

    public GameObject rewardBtn;
    public ClearMissionInfoBtn[] textureBtn_Frontier;
    public ClearMissionInfoBtn[] textureBtn_Despair;
    public RegionClearMission regionClearMissionBtn;
    public GameObject closeBtn;

    /// <summary>
    /// Set by OnEnable and cleared on the first Update, so the rebuild runs once per activation
    /// instead of every frame.
    /// </summary>
    bool update_ = false;

    MissionData missionData { get { return RegionClearMission.clearMissionData; } }    

    const int RegionMissioNum = 6; // region (town, field, dungeon, dungeon, dungeon, hard dungeon)

    void OnEnable ()
    {
        update_ = true;
    }

    void Update ()
    {
        if (!update_)
            return;

        update_ = false;

        titleLabel.text = missionData.title;
        descLabel.text = missionData.desc;

        // initial
        for (int i = 0; i < textureBtn_Frontier.Length; ++i)
        {
            // Buttons are emptied and hidden first because AddMissionData only appends to each
            // button's list.
            textureBtn_Frontier[i].ClearMissionData();
            textureBtn_Frontier[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < textureBtn_Despair.Length; ++i)
        {
            textureBtn_Despair[i].ClearMissionData();
            textureBtn_Despair[i].gameObject.SetActive(false);
        }

        bool reward_yn = false;
        // Ranges spanning more than six ids go to Frontier buttons in groups of six. For example,
        // cond1 100 and cond2 111 differ by 11, so ids 100–105 fill button 0 and ids 106–111 fill
        // button 1.
        if (RegionMissioNum < (missionData.cond2 - missionData.cond1))
        {
            int j = 0;
            int k = 0;
            for (int id = missionData.cond1; id <= missionData.cond2; ++id)
            {
                MissionData data = MissionManager.GetMissionData(id);
                textureBtn_Frontier[k].AddMissionData(data, k);
                // j counts ids within the current group; after the sixth id, k moves on to the
                // next button.
                if (j == RegionMissioNum - 1)
                {
                    ++k;
                    j = 0;
                    continue;
                }

                ++j;
            }

            for (int i = 0; i < textureBtn_Frontier.Length; ++i)
            {
                reward_yn = textureBtn_Frontier[i].UpdateMission() || reward_yn;
                textureBtn_Frontier[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // Otherwise each id gets its own Despair button, so the array needs at least cond2 -
            // cond1 + 1 entries.
            int k = 0;
            for (int id = missionData.cond1; id <= missionData.cond2; ++id)
            {
                MissionData data = MissionManager.GetMissionData(id);
                textureBtn_Despair[k].AddMissionData(data, k);

                ++k;
            }

            for (int i = 0; i < textureBtn_Despair.Length; ++i)
            {
                reward_yn = textureBtn_Despair[i].UpdateMission() || reward_yn;
                textureBtn_Despair[i].gameObject.SetActive(true);
            }
        }

        //rewardbutton
        if (missionData.accomplish_yn)
        {
            rewardBtn.SetActive(true);
        }
        else
        {
            // While the mission is not accomplished, the reward button stays hidden and the reward
            // name and description are shown instead. A missing localization entry is only logged.
            rewardBtn.SetActive(false);

            RewardTextData reward = RewardLocalizeManager.GetData(missionData.reward_type, missionData.reward_value);
            if (reward != null)
            {
                rewardNameLabel.text = reward.GetRewardName(missionData.reward_qty);
                rewardDescLabel.text = reward.detail_desc;
            }
            else
            {
                Debug.LogError("rewardText_Korean.txt 에 " + missionData.reward_type + " 타입의 데이터가 없음");
            }
        }
        
        // The icon and count are set whether or not the mission is accomplished.
        rewardIcon.ShowSpriteIcon((REWARD_TYPE)missionData.reward_type, missionData.reward_value);
        CommonUtil.SetRewardCntTextWithMission(missionData, ref rewardIconCntLabel);
    }

    public void OnReward()
    {
        // The request is sent only when the manager reports the mission cleared. OnRewardSuccess
        // is looked up by its name on this object, so renaming it breaks the callback.
        if (MissionManager.IsMissionClear(missionData.id))
            MissionManager.SendGetReward(missionData.id, gameObject, "OnRewardSuccess");
    }

    void OnRewardSuccess(string text)
    {
        MissionManager.ProcessReward(text, gameObject, "UpdateMission");
    }

    /// <summary>
    /// Called by name from ProcessReward after the reward is applied. It closes the info view
    /// through the event manager and refreshes the region mission button.
    /// </summary>
    void UpdateMission()
    {
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_WORLD_CLEAR_MISSION_CLOSE));
        regionClearMissionBtn.UpdateMission();
    }
}
