/*
 * GuideCharacter is 0; the five battle guides follow as 1 to 5.
 */
using UnityEngine;
using ClientCommon;

public enum GuideType
{
    GuideCharacter = 0,

    GuideBattleTeam,
    GuideBattleBoss,
    GuideBattleArena,
    GuideBattleGuildBattle,
    GuideBattleGuildBattleField,
}
