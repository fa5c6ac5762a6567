/// <summary>What a NotifyMyInfo of the guild war server brings up to date: action points or hp.</summary>
public enum GUILD_BF_MYINFO_TYPE
{
	BEHIVER = 0,
	HP = 1,
}
