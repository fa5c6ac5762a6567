namespace PassiveBehavior
{
	/// <summary>Asks the passives registered for a condition to fire (Behavior.CheckActiveSkill).</summary>
	public delegate void Delegate_PassiveCondition(AI targetAI, HitData hitData, params object[] _params);
}
