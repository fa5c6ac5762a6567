/// <summary>
/// Item exclusion kinds: none, excluded item or bonus count item.
/// </summary>
public enum EXCLUDE_ITEM_TYPE
{
	NONE,
	EXCLUDE_ITEM,
	BONUS_CNT_ITEM
}
