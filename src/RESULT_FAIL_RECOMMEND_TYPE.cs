/// <summary>What a failed stage's result screen recommends: an item to buy or a guide to read.</summary>
public enum RESULT_FAIL_RECOMMEND_TYPE
{
	ITEM = 0,
	GUIDE = 1,
}
