/// <summary>
/// Event item subcategories; eSEC_NONE is 0, and the others are numbered 1 to 7.
/// </summary>
public enum E_SUB_EVENT_CATE
{
	eSEC_NONE,
	eSEC_NC_WEAPON,
	eSEC_NC_ARMOR,
	eSEC_NC_RING,
	eSEC_NC_NECKLACE,
	eSEC_ANCIENT,
	eSEC_RING,
	eSEC_NECKLACE
}
