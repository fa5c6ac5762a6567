/*
 * Shows one reward row: the reward's icon with a tooltip anchored upper right, and its description
 * text.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldRewardListSlot")]
public class BattleFieldRewardListSlot : MonoBehaviour
{
    // Serialize
    public RewardIcon          m_reward;
    public UILabel              m_descLabel;

    #region Public
    public void SetData( CommonRewardData data )
    {
        m_reward.ShowSpriteIconWithTooltipData( data.reward_type, data.value, data.qty, TextAnchor.UpperRight );
        m_descLabel.text = data.desc;
    }
    #endregion 
}
