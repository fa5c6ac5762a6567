/// <summary>
/// PvP game states; ePS_NONE aliases ePS_GAME_NONE, so both are 0.
/// </summary>
public enum E_PVP_STATE
{
	ePS_GAME_NONE,
	ePS_NONE = ePS_GAME_NONE,
	ePS_GAME_PAUSE,
	ePS_GAME_START,
	ePS_GAME_LOADING,
	ePS_GAME_OVER
}
