namespace BuffBehavior
{
	public class LinkDamage_Sub : Behavior
	{
		public LinkDamage_Sub(BuffData data) : base(data)
		{
		}
	}
}
