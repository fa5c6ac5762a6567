namespace BuffBehavior
{
	/// <summary>
	/// The holder is guarded by the caster of the buff: of each hit's damage the share param1 (all
	/// of it when param1 is 0) goes to the caster while the caster lives (AI._GotoHitState).
	/// </summary>
	public class Protection_Sub : Behavior
	{
		public Protection_Sub(BuffData data) : base(data)
		{
		}

		/// <summary>The living guard, or null.</summary>
		public AI Protector
		{
			get
			{
				AI caster = data_.casterAI;
				return (caster != null && caster != ai && !caster.IsDead() && caster.cachedRootGameObject != null && caster.cachedRootGameObject.activeInHierarchy) ? caster : null;
			}
		}

		/// <summary>The part of damage that the guard takes.</summary>
		public long GetProtectedDamage(long damage)
		{
			float share = data_.param1 > 0f && data_.param1 < 1f ? data_.param1 : 1f;
			return (long)(damage * share);
		}
	}
}
