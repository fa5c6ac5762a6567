namespace Monster
{
	/// <summary>
	/// A monster's card. AI.States.cs names only its CardLevelInfo (a using alias that nothing in src
	/// reads), so neither holds any member.
	/// </summary>
	public class MonsterCard
	{
		public class CardLevelInfo
		{
		}
	}
}
