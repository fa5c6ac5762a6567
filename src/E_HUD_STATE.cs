/// <summary>
/// HUD states in order: waiting, summoning, then ended.
/// </summary>
internal enum E_HUD_STATE
{
	eHS_WAIT,
	eHS_SUMMON,
	eHS_END
}
