/// <summary>
/// The lists of the manage screen, as indexes of SharedData.isManageClear (each list's "rebuild
/// at next open" flag): the numbers the lists use for their own flags.
/// </summary>
public enum ManageSubMenu
{
	CHARACTER = 0,
	SUMMONS_CHARACTER = 1,
	EQUIPMENT = 2,
	SUMMONS_EQUIPMENT = 3,
	MATERIAL = 4,
	PET = 5,
}
