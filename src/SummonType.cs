/// <summary>How a character entered the battle: itself, a summon, or one of the shadow copies.</summary>
public enum SummonType
{
	None = 0,
	Normal,
	Shadow,
	Shadow2,
	Shadow3,
	GuildShadow,
}
