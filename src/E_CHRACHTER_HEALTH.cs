/// <summary>State of a chance land character (the status number of its reply).</summary>
public enum E_CHRACHTER_HEALTH
{
	LIVE = 0,
	DEAD = 1,
}
