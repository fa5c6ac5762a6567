/// <summary>
/// Magic book mode: selecting is 0 and using is 1.
/// </summary>
public enum E_MAGICBOOK_MODE
{
	eMA_SELECT,
	eMA_USE
}
