namespace BuffBehavior
{
	public class Ignore_ByDamageType : Behavior
	{
		public Ignore_ByDamageType(BuffData data) : base(data)
		{
		}
	}
}
