/// <summary>
/// PvP modes by their older names. The tournament (where a reward shows its winner count) is no
/// mode of this version's PVP_Mode: its value is one that SharedData.pvpMode never takes.
/// </summary>
public static class PvpMode
{
	public const PVP_Mode Tournament = (PVP_Mode)(-2);
}
