/// <summary>
/// Target UI layouts: normal is 0 and raid is 1.
/// </summary>
internal enum E_TARGETUI
{
	eTargetUI_Normal,
	eTargetUI_Raid
}
