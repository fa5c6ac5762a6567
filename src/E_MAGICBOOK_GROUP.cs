/// <summary>
/// Magic book groups; eMT_NONE is 0, then attack, defence and special.
/// </summary>
public enum E_MAGICBOOK_GROUP
{
	eMT_NONE,
	eMG_ATTACK,
	eMG_DEFENCE,
	eMG_SPECIAL
}
