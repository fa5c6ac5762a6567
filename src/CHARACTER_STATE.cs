/// <summary>Character states that AIData names for its delays.</summary>
public enum CHARACTER_STATE
{
	IDLE = 0,
	HIT,
	SUMMON,
	EMERGENCYESCAPE,
}
