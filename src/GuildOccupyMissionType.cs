/// <summary>Guild war mission kinds that the battle reports itself (GuildOccupyClient.RequestMissionList).</summary>
public static class GuildOccupyMissionType
{
	/// <summary>A striker was summoned in a guild war battle.</summary>
	public const int USE_STRIKER = 3;
}
