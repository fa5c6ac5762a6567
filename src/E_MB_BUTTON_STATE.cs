/// <summary>
/// Magic book button states in order: selection, use, then in use.
/// </summary>
public enum E_MB_BUTTON_STATE
{
	eMBBS_SELECTION,
	eMBBS_USE,
	eMBSS_USING
}
