/// <summary>Day of a daily dungeon (the hundreds digit of its stage index); the name is its text key.</summary>
public enum WEEK_DAY
{
	SUNDAY = 0,
	MONDAY,
	TUESDAY,
	WEDNESDAY,
	THURSDAY,
	FRIDAY,
	SATURDAY,
}
