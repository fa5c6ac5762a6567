/*
 * Overwrites one field tile with another: the tile the extension is called on takes every scalar
 * value from the argument tile, plus fresh contents for its three lists.
 */
using UnityEngine;

public static class GwFieldTileExtentions
{
    public static void CopyFrom( this GwFieldTile oriTile, GwFieldTile destTile )
    {
        oriTile.tile_index              = destTile.tile_index;
        oriTile.owner_team_color        = destTile.owner_team_color;
        oriTile.state                   = destTile.state;
        oriTile.battle_remain_time      = destTile.battle_remain_time;
        oriTile.magic_book_cooltime     = destTile.magic_book_cooltime;
        oriTile.blue_damage             = destTile.blue_damage;
        oriTile.red_damage              = destTile.red_damage;
        oriTile.blue_command_type       = destTile.blue_command_type;
        oriTile.red_command_type        = destTile.red_command_type;

        // Each list is cleared and refilled in place, so the receiving tile keeps its own list
        // objects; passing the same tile twice empties them, since Clear runs before ToArray.
        oriTile.deck_info.Clear();
        oriTile.deck_info.AddRange( destTile.deck_info.ToArray() );

        oriTile.battle_blue_list.Clear();
        oriTile.battle_blue_list.AddRange( destTile.battle_blue_list.ToArray() );

        oriTile.battle_red_list.Clear();
        oriTile.battle_red_list.AddRange( destTile.battle_red_list.ToArray() );
    }
}
