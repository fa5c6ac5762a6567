/// <summary>The kind of PvP match being played (SharedData.pvpMode).</summary>
public enum PVP_Mode
{
	None = -1,
	Normal = 0,
	Friend,
	Guild,
	Guild_Friend,
	Guild_3vs1,
	GrandArena,
	SliverStar,
	Guild_Occupation,
	Class,
	PVPMode_4x4,
	Shadow,
	PvP,
	MainStream,
	Ground,
	GlobalPVPGuild,
	All,
}

/// <summary>Other names of PVP_Mode values that some screens use.</summary>
public static class PVP_MODE
{
	public const PVP_Mode TYPE_1 = PVP_Mode.MainStream;
}

namespace Pvp
{
	public static class PVP_MODE
	{
		public const PVP_Mode NORMAL = PVP_Mode.Normal;
	}
}
