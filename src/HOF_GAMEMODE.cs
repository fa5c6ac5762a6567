/*
 * Fixed mode numbers 0 to 4: none, arena, pvp and two CHANCELAND minimum modes.
 */
using UnityEngine;
using PROTOCOL.GAME;

public enum HOF_GAMEMODE
{
    MODE_NONE               = 0,
    MODE_ARENA              = 1,
    MODE_PVP                = 2,
    CHANCELAND_DICE_MIN     = 3,
    CHANCELAND_CHAR_MIN     = 4,
}
