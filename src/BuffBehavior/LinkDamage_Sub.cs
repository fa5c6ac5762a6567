namespace BuffBehavior
{
	/// <summary>The mark of a teammate linked to a LinkDamage holder (the caster); it takes a share of the holder's damage.</summary>
	public class LinkDamage_Sub : Behavior
	{
		public LinkDamage_Sub(BuffData data) : base(data)
		{
		}
	}
}
