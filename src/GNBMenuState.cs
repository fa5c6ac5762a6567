/// <summary>
/// States of the lobby's menu bar, as LobbyMainNew.GetGnbMenuState reports them: CLOSE is the
/// home menu (no other menu open).
/// </summary>
public static class GNBMenuState
{
	public const GNB.LobbyMainMenu CLOSE = GNB.LobbyMainMenu.Lobby;
}
