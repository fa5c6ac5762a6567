/// <summary>
/// Dungeon guide categories numbered 0 to 3, from character to pet.
/// </summary>
public enum DUNGEONINFO_GUIDE_TYPE
{
	CHARACTER,
	EQUIPMENT,
	SOULSTONE,
	PET
}
