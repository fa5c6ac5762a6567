namespace GNB
{
	/// <summary>
	/// The buttons of the lobby's menu bar. Config opens the settings popup; the others switch the
	/// bar's menu (GNBController.SwitchMenu).
	/// </summary>
	public enum GNBButtonType
	{
		Home,
		Notice,
		Battle,
		Challenge,
		Event,
		Config,
	}
}
