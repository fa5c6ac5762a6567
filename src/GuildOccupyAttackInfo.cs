/*
 * Shows attack figures for the player's team and the enemy team on the attacked tile: attacker
 * counts, total damage text and a damage-share slider per side. A static instance is set in Awake
 * so other code can reach the panel. Red and blue figures from GuildBattleFieldManager are mapped
 * to "my" and "enemy" by its MyTeam.
 */
using UnityEngine;
using System;


/// <summary>
/// The widget set for one side, assigned in the inspector.
/// </summary>
[Serializable]
public class AttackInfo
{
    public GameObject _groupRoot;
    public UISprite _people;
    public UISprite _attackMark;
    public UILabel _attackCount;
    public UILabel _totalDamage;
    public UISlider _slider;

}

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildOccupyAttackInfo")]
public class GuildOccupyAttackInfo : MonoBehaviour
{
    public AttackInfo _myTeamInfo;
    public AttackInfo _enemyTeamInfo;
    public static GuildOccupyAttackInfo instance = null;

    private void Awake()
    {
        instance = this;
    }
    
    /// <summary>
    /// Counts come from the tile at SharedData.currAttackTileIndex, and the damage display starts
    /// at zero. The enemy group is shown only when SharedData.attackTeam is eMA_NONE.
    /// </summary>
    public void Init()
    {
        RefreshAttackInfo_MemberCount((Byte)(SharedData.currAttackTileIndex));
        _myTeamInfo._totalDamage.text = "0";
        _myTeamInfo._slider.value = 0;

        _enemyTeamInfo._totalDamage.text = "0";
        _enemyTeamInfo._slider.value = 0;

        if (SharedData.attackTeam == E_MAP_ATTACKTEAM.eMA_NONE)
        {
            _enemyTeamInfo._groupRoot.SetActive(true);
        }
        else
        {
            _enemyTeamInfo._groupRoot.SetActive(false);
        }
    }

    public void RefreshAttackInfo_MemberCount(Byte a_tileIndex)
    {
        GwFieldTile tile = Monster.TManager<GuildBattleFieldManager>.Instance.GetMemberCountInFieldTile(a_tileIndex);
        // A missing tile leaves the previous counts on screen.
        if (tile == null)
        {
            return;
        }

        if (Monster.TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.RED)
        {
            _myTeamInfo._attackCount.text = tile.battle_red_list.Count.ToString();
            _enemyTeamInfo._attackCount.text = tile.battle_blue_list.Count.ToString();
        }
        else
        {
            _myTeamInfo._attackCount.text = tile.battle_blue_list.Count.ToString();
            _enemyTeamInfo._attackCount.text = tile.battle_red_list.Count.ToString();
        }
    }

    /// <summary>
    /// Each slider shows that side's share of the combined damage: with blue at 300, red at 100 and
    /// my team blue, my slider is 0.75 and the enemy's 0.25. The text format groups digits by
    /// thousands.
    /// </summary>
    public void RefreshAttackInfo_totalDamage(UInt64 a_blueDamage, UInt64 a_redDamage)
    {
        UInt64 totalDamage = a_blueDamage + a_redDamage;
        UInt64 myDamage = Monster.TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.BLUE ? a_blueDamage : a_redDamage;
        UInt64 enemyDamage = Monster.TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.BLUE ? a_redDamage : a_blueDamage;

        _myTeamInfo._totalDamage.text = string.Format("{0:#,###0}", myDamage);
        _myTeamInfo._slider.value = (float)myDamage / (float)totalDamage;

        _enemyTeamInfo._totalDamage.text = string.Format("{0:#,###0}", enemyDamage);
        _enemyTeamInfo._slider.value = (float)enemyDamage / (float)totalDamage;
    }
}
