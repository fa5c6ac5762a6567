/// <summary>
/// Grades chosen in the sell and decompose filters, as bit flags: grade n is 1 &lt;&lt; (n - 1), so
/// several grades combine into one mask (MyData.decompose_equip_grades and the like).
/// </summary>
[System.Flags]
public enum SELECT_GRADE
{
	NONE = 0,
	GRADE_1 = 1 << 0,
	GRADE_2 = 1 << 1,
	GRADE_3 = 1 << 2,
	GRADE_4 = 1 << 3,
	GRADE_5 = 1 << 4,
	GRADE_6 = 1 << 5,
	GRADE_7 = 1 << 6,
}
