namespace GuildBattle
{
	/// <summary>Where the guild battle day stands (GuildBattleData.GetCurrentGuildBattleTimeState).</summary>
	public enum GuildBattleTimeState
	{
		None,
		Ready,
		Matching,
		Open,
		Calculate,
		OffSeason,
	}
}
