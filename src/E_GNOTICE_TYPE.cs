/// <summary>
/// Notice kinds: rolling is 0 and normal is 1.
/// </summary>
public enum E_GNOTICE_TYPE
{
	eNT_ROLLING,
	eNT_NORMAL
}
