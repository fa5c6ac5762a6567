namespace BuffBehavior
{
	public class Transform_Ready : Behavior
	{
		public Transform_Ready(BuffData data) : base(data)
		{
		}
	}
}
