/// <summary>
/// Event exchange reward kinds; NONE is 0, followed by character, equipment and pet.
/// </summary>
public enum EVENT_EXCHANGE_TYPE
{
	NONE,
	CHARACTER,
	EQUIP_ITEM,
	PET
}
