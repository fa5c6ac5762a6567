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
	CHANGE_OWNER
}
