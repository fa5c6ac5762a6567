/// <summary>The golden-bell event: Grade is the grade of the current bell, -1 when none rings.</summary>
public static class GoldenBellManager
{
	public static int Grade = -1;
}
