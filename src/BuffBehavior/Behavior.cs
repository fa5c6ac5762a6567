namespace BuffBehavior
{
	public class Behavior
	{
		public Behavior(BuffData data)
		{
		}
	}
}
