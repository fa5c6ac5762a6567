/// <summary>What the player has picked on the PvP team screen (PVPTeamManager.selectedType): nothing,
/// a character slot or the pet slot.</summary>
public static class CustomButtonInfo
{
	public const int TYPE_NONE = -1;
	public const int TYPE_SLOT_CHARACTER = 0;
	public const int TYPE_SLOT_PET = 1;
}
