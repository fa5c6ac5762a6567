/// <summary>
/// Message kinds: normal is 0, system is 1, and other is 2.
/// </summary>
public enum E_MESSAGE_TYPE
{
	eMT_NORMAL,
	eMT_SYSTEM,
	eMT_ETC
}
