using UnityEngine;

/// <summary>A guild's camp on the guild war field (GUILD_BF_TILE.START).</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldStartTile")]
public class GuildBattleFieldStartTile : GuildBattleFieldTile
{
}
