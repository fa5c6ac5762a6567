/// <summary>
/// The modes of the games (battle) screen. A games reward id is (mode + 1) * 100000 + number
/// (GamesRewardData.mode), so PVP, the first mode, is 0.
/// </summary>
public enum SCENE_GAMES_MODE
{
	PVP = 0,
	ARENA,
	SILVERSTAR,
	GUILDBATTLE,
	VALENTINE_SEND,
	VALENTINE_RCV,
}
