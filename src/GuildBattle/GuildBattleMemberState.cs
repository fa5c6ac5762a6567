namespace GuildBattle
{
	/// <summary>A guild battle member's state, as the "status" of the posts replies numbers it.</summary>
	public enum GuildBattleMemberState
	{
		Idle = 0,
		Living = 1,
		UnderAttack = 2,
		Defeated = 3,
		GuildOut = 4,
	}
}
