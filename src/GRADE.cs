/// <summary>
/// Character grade numbers: 1 to 7 are star grades; the numbers after 7 mark the special ranks
/// (beyond, immortal beyond and the four god classes), which have their own grade icons.
/// </summary>
public enum GRADE
{
	E_GRADE_NONE = 0,
	E_GRADE_1 = 1,
	E_GRADE_2,
	E_GRADE_3,
	E_GRADE_4,
	E_GRADE_5,
	E_GRADE_6,
	E_GRADE_7,
	E_GRADE_BEYOND,
	E_GRADE_IMMORTAL_BEYOND,
	E_GRADE_ORIENTAL,
	E_GRADE_DESTRUCTION,
	E_GRADE_DIMENTIONAL,
	E_GRADE_NATURE,
}
