/// <summary>Seconds in a day and in a month (of 30 days), for the remaining-time checks.</summary>
public static class TimeConst
{
	public const int SecPerDay = 24 * 60 * 60;
	public const int SecPerMonth = 30 * SecPerDay;
}
