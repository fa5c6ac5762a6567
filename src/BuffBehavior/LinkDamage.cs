namespace BuffBehavior
{
	/// <summary>
	/// The holder's side is linked: while it lasts each teammate carries a LinkDamage_Sub cast by the
	/// holder, and the damage the holder takes is shared out to them, each taking the share param1
	/// (AI._GotoHitState).
	/// </summary>
	public class LinkDamage : Behavior
	{
		public LinkDamage(BuffData data) : base(data)
		{
		}

		public override void OnAddBuff(bool bExtended, bool bPrevStackBuf)
		{
			GiveTeammates(BuffType.LinkDamage_Sub);
		}

		public override void OnRemoveBuff()
		{
			TakeBackFromTeammates(BuffType.LinkDamage_Sub);
		}

		/// <summary>Deals each linked teammate its share of the damage the holder took.</summary>
		public void ShareDamage(long damage)
		{
			if (damage <= 0 || data_.param1 <= 0f)
				return;
			long share = (long)(damage * data_.param1);
			if (share <= 0)
				return;
			foreach (AI mate in GetTeammates())
			{
				BuffData sub = mate._buffManager.GetBuffData(BuffType.LinkDamage_Sub);
				if (sub != null && sub.casterAI == ai)
					mate.AddAbsoluteHp(-share, data_.casterAI, false);
			}
		}
	}
}
