/// <summary>
/// Magic book popup kinds: select, get and use, numbered 0 to 2.
/// </summary>
public enum E_MB_POPUP_TYPE
{
	eMPT_SELECT,
	eMPT_GET,
	eMPT_USE
}
