/// <summary>
/// Main item categories in steps of ten, from weapon (10) to raid gear (60).
/// </summary>
public enum E_MAIN_CATE
{
	eMC_NONE,
	eMC_WEAPON = 10,
	eMC_ARMOR = 20,
	eMC_ACC = 30,
	eMC_ORB = 40,
	eMC_CHAREQUIP = 50,
	eMC_RAIDEQUIP = 60
}
