namespace BuffBehavior
{
	public class Protection : Behavior
	{
		public Protection(BuffData data) : base(data)
		{
		}
	}
}
