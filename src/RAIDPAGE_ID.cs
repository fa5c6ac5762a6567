/// <summary>The pages of the raid lobby screen's UIScene.</summary>
public enum RAIDPAGE_ID
{
	MAIN_PAGE,
	LEADER_CHANGE_PAGE
}
