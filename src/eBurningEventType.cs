/// <summary>The kind of a burning-time event: what it doubles.</summary>
public enum eBurningEventType
{
	eBET_NONE = 0,
	eBET_EXPX2 = 1,
	eBET_GOLDX2 = 2,
	eBET_MONSTERX2 = 3,
	eBET_EQUIPX2 = 4,
	eBET_MYSTERIOUSX2 = 5,
	eBET_CRACKX2 = 6,
}
