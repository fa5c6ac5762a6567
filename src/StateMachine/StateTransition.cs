namespace StateMachine
{
	/// <summary>How a state change treats a change that is still running: Safe waits for it, Overwrite cuts it short.</summary>
	public enum StateTransition
	{
		Safe,
		Overwrite,
	}
}
