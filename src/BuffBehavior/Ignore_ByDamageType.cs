namespace BuffBehavior
{
	/// <summary>
	/// Hits of the named kinds do no damage to the holder (AI.ProcessBuffIgnoreByDamageType):
	/// param1 critical, param2 beyond critical, param3 a transformed attacker, param4 weakness
	/// critical (a nonzero param names the kind). A paramString of "1" also stops dot ticks
	/// (BuffManager.IsDotDamageEnable).
	/// </summary>
	public class Ignore_ByDamageType : Behavior
	{
		public Ignore_ByDamageType(BuffData data) : base(data)
		{
		}

		public bool bEnable_Dot_Damage
		{
			get { return data_.paramString != "1"; }
		}

		public bool IsIgnoreDamageType(bool isCritical, bool isBeyondCritical, bool isTransform, bool isWeaknessCritical)
		{
			return (isCritical && data_.param1 != 0f)
				|| (isBeyondCritical && data_.param2 != 0f)
				|| (isTransform && data_.param3 != 0f)
				|| (isWeaknessCritical && data_.param4 != 0f);
		}
	}
}
