/// <summary>
/// Customer support pages numbered 0 to 4; HOME is 0, the default.
/// </summary>
public enum CustomerSupportPage
{
	HOME,
	FAQ,
	CONSULT,
	GUIDE,
	MY_CONSULT_LIST
}
