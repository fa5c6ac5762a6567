namespace Monster
{
	/// <summary>
	/// A receiver of Monster.EventManager events. EventManager finds the handler by the method name
	/// given at registration, so the interface itself has no members.
	/// </summary>
	public interface IEventListener
	{
	}
}
