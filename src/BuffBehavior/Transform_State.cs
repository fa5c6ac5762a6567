namespace BuffBehavior
{
	/// <summary>
	/// The transformed form: when the buff lands on an untransformed holder, the level swaps it for
	/// its transform (a player through TransformPlayer with the buff's paramString, a monster through
	/// TransformMob, which scales the form's atk, def and max HP by param1 to param3). When the buff
	/// ends the form turns back (AI.RestoreTransform). Moving the buff between the forms goes
	/// through OnRemoveBuffTable and does neither.
	/// </summary>
	public class Transform_State : Behavior
	{
		public Transform_State(BuffData data) : base(data)
		{
		}

		public override void OnAddBuff(bool bExtended, bool bPrevStackBuf)
		{
			if (bExtended || ai == null || ai.IsTransform || ai.transformAI == null || LevelManager.instance == null)
				return;
			if (ai.IsPlayer())
			{
				LevelManager.instance.TransformPlayer(ai, data_.paramString);
			}
			else
			{
				BuffData data = data_;
				LevelManager.instance.TransformMob(ai, ref data);
			}
		}

		public override void OnRemoveBuff()
		{
			if (ai != null && ai.IsTransform && !ai.IsDead())
				ai.RestoreTransform();
		}
	}
}
