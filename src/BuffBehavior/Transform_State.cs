namespace BuffBehavior
{
	public class Transform_State : Behavior
	{
		public Transform_State(BuffData data) : base(data)
		{
		}
	}
}
