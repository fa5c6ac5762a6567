/*
 * Guild monster grades from None = 0; End is 6, one past Beyond.
 */
using UnityEngine;
using PROTOCOL.GAME;

using table;

public enum GuildMonsterGrade
{
    None = 0,
    Normal,
    High,
    Rare,
    Legendary,
	Beyond,
    End
}
