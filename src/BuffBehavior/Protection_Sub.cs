namespace BuffBehavior
{
	public class Protection_Sub : Behavior
	{
		public Protection_Sub(BuffData data) : base(data)
		{
		}
	}
}
