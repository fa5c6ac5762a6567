namespace GNB
{
	/// <summary>
	/// The menus of the lobby's menu bar. A value is the index of its object in
	/// GNBController._gameObjMenu; None is no menu active.
	/// </summary>
	public enum LobbyMainMenu
	{
		None = -1,
		Lobby = 0,
		Notice,
		Battle,
		Challenge,
		Event,
	}
}
