/// <summary>
/// Ability main tabs; PET_POSSESS jumps to 10, leaving values 2 to 9 unused.
/// </summary>
public enum E_ABLILTY_MAIN_TAB
{
	STAGE,
	SPECIAL,
	PET_POSSESS = 10
}
