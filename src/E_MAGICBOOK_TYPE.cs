/// <summary>
/// Magic book entry kinds: a buff is 0 and a skill is 1.
/// </summary>
public enum E_MAGICBOOK_TYPE
{
	eMT_BUFF,
	eMT_SKILL
}
