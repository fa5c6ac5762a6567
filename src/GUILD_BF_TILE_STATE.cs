/// <summary>
/// WAIT is 0 and therefore the default.
/// </summary>
public enum GUILD_BF_TILE_STATE
{
	WAIT,
	BATTLE,
	INVINCIBLE,
	RECOVERY,
	BATTLE_READY,
	CHANGE_OWNER,
	/// <summary>Held by a side, which collects its coin (COIN_COLLECT is the same state).</summary>
	OCCUPIED,
	COIN_COLLECT = OCCUPIED
}
