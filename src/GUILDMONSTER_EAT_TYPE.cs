/// <summary>
/// Guild monster food kinds numbered 1 to 5; None is 0, and End equals 6.
/// </summary>
public enum GUILDMONSTER_EAT_TYPE
{
	None,
	Eat_Dew,
	Eat_Ivy,
	Eat_Daisy,
	Eat_Tulip,
	Eat_Rose,
	End
}
