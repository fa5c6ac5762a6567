/*
 * Reward panel for the dice board. It registers for escape handling while enabled, closes through
 * OnClickOk on escape, and builds reward text with CommonUtil.GetMissionRewardText passing true.
 */
using UnityEngine;
using enums;

public class DiceRewardResult : MissionRewardPanel, IEscapeListener
{
    public bool OnEscapeMessage()
    {
        OnClickOk();
        return true;
    }

    protected override string GetRewardText(REWARD_TYPE type, int value, int qty)
    {
        return CommonUtil.GetMissionRewardText(type, value, qty, true);
    }

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }
}
