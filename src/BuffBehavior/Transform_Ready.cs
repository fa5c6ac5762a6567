namespace BuffBehavior
{
	/// <summary>
	/// The wind-up of a transform: while it lasts the holder takes no damage and uses no skill
	/// (BuffManager.IsExistNoDamage, SkillManager.IsUsingSkill); the holder plays its "transform"
	/// animation when it has one. The change itself comes with Transform_State.
	/// </summary>
	public class Transform_Ready : Behavior
	{
		public Transform_Ready(BuffData data) : base(data)
		{
		}

		public override void OnAddBuff(bool bExtended, bool bPrevStackBuf)
		{
			if (bExtended || ai == null || ai.IsTransform || ai._aniCtrl == null)
				return;
			if (ai._aniCtrl.IsExist("transform"))
				ai._aniCtrl.Play("transform");
		}
	}
}
