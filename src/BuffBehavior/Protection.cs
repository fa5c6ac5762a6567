namespace BuffBehavior
{
	/// <summary>
	/// The holder guards its side: while it lasts each teammate carries a Protection_Sub cast by the
	/// holder, which passes the hits on that teammate to the holder (see Protection_Sub).
	/// </summary>
	public class Protection : Behavior
	{
		public Protection(BuffData data) : base(data)
		{
		}

		public override void OnAddBuff(bool bExtended, bool bPrevStackBuf)
		{
			GiveTeammates(BuffType.Protection_Sub);
		}

		public override void OnRemoveBuff()
		{
			TakeBackFromTeammates(BuffType.Protection_Sub);
		}
	}
}
