using UnityEngine;

/// <summary>A tile of the guild war field whose holder may take a magic book (GUILD_BF_TILE.MAGIC).</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldMagicTile")]
public class GuildBattleFieldMagicTile : GuildBattleFieldTile
{
	/// <summary>E_MAGICBOOK_GROUP of the tile's book.</summary>
	public int skillbook;

	public override void CreateTileProb(GUILD_BF_TILE type, int skillbook)
	{
		this.skillbook = skillbook;
	}
}
