/// <summary>
/// Reserved actions; ERT_NONE is 0, followed by team change, battle end and game over.
/// </summary>
public enum E_RESERVE_TYPE
{
	ERT_NONE,
	eRT_CHANGETEAM,
	eRT_BATTLE_END,
	eRT_GAME_OVER
}
