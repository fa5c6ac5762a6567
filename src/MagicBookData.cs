namespace Monster
{
	/// <summary>
	/// A magic book whose effect runs for one side of the guild war (MagicBookManager): which book
	/// (bookIndex, its group), what it does (abilityType, an E_MB_ABILITY_TYPE, with its value
	/// param), the seconds left (duration, counted down by the manager) and whether it changes
	/// the battles themselves (ingame: the attack and defence stat books).
	/// </summary>
	public class MagicBookData
	{
		public int bookIndex;
		public int group;
		public short abilityType;
		public float param;
		public float duration;
		public bool ingame;
	}
}
