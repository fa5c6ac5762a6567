namespace BuffBehavior
{
	public class LinkDamage : Behavior
	{
		public LinkDamage(BuffData data) : base(data)
		{
		}
	}
}
