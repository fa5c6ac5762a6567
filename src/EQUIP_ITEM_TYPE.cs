/// <summary>
/// Equipment slots 0 to 4; NONE is -1, and MAX equals 5, the slot count.
/// </summary>
public enum EQUIP_ITEM_TYPE
{
	NONE = -1,
	WEAPON,
	ARMOR,
	NECKLACE,
	RING,
	ORB,
	MAX
}
