namespace PassiveBehavior
{
	/// <summary>Tells passives of an event (Behavior.SendEvent).</summary>
	public delegate void Delegate_PassiveEvent(params object[] _params);
}
