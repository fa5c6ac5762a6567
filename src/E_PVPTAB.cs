/// <summary>
/// PvP tabs 0 to 2; E_PT_NONE is -1, meaning no tab.
/// </summary>
public enum E_PVPTAB
{
	E_PT_NONE = -1,
	E_PT_TAB1,
	E_PT_TAB2,
	E_PT_TAB3
}
