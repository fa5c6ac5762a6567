namespace Monster
{
	/// <summary>The special AI parameters of the level balance table (LevelBalanceTable names it; nothing reads one).</summary>
	public enum AI_SPECIAL_PARAMETER
	{
	}
}
