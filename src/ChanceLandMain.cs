/// <summary>
/// Names of the chance land lobby, in the terms of ChanceLandDataManager.nowLobbyState:
/// LOBBYSTATE.DEFAULT is the land's lobby (not its map).
/// </summary>
public static class ChanceLandMain
{
	public static class LOBBYSTATE
	{
		public const CHANCELAND_LOBBY_STATE DEFAULT = CHANCELAND_LOBBY_STATE.LOBBY;
	}
}
