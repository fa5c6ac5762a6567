using System.Collections.Generic;

namespace BuffBehavior
{
	/// <summary>
	/// What a buff does beyond its numbers (BuffData.SetBehavior picks the kind by buff type).
	/// BuffManager calls OnAddBuff when the buff is added or extended, OnRemoveBuff when it ends or
	/// is taken off, and OnRemoveBuffTable when its entry is dropped without the end effects (a
	/// transform moving buffs between forms). ai is the holder, set when the buff is stored.
	/// </summary>
	public class Behavior
	{
		public AI ai;
		protected BuffData data_;

		public Behavior(BuffData data)
		{
			data_ = data;
		}

		public virtual void OnAddBuff(bool bExtended, bool bPrevStackBuf)
		{
		}

		public virtual void OnRemoveBuff()
		{
		}

		public virtual void OnRemoveBuffTable()
		{
		}

		/// <summary>The holder's living side, the holder left out: its PvP team, the players, or the monsters.</summary>
		protected List<AI> GetTeammates()
		{
			List<AI> result = new List<AI>();
			if (ai == null || LevelManager.instance == null)
				return result;
			List<AI> team = ai.GetPvPTeamAIList();
			if (team == null)
				team = ai.IsPlayer() ? LevelManager.instance.GetPlayerAIList() : LevelManager.instance.GetMonsterAIList();
			if (team == null)
				return result;
			for (int i = 0; i < team.Count; i++)
			{
				if (team[i] != null && team[i] != ai && !team[i].IsDead())
					result.Add(team[i]);
			}
			return result;
		}

		/// <summary>Gives each teammate a buff of subType with this buff's time and params, cast by the holder.</summary>
		protected void GiveTeammates(BuffType subType)
		{
			List<AI> team = GetTeammates();
			for (int i = 0; i < team.Count; i++)
			{
				BuffData sub = data_.Clone();
				sub.buffBehavior = null;
				sub.type = subType;
				sub.delay = 0;
				sub.SetCaster(ai);
				team[i]._buffManager.AddBuff(sub);
			}
		}

		/// <summary>Takes back from the teammates the buffs of subType that the holder gave.</summary>
		protected void TakeBackFromTeammates(BuffType subType)
		{
			List<AI> team = GetTeammates();
			for (int i = 0; i < team.Count; i++)
			{
				BuffData sub = team[i]._buffManager.GetBuffData(subType);
				if (sub != null && sub.casterAI == ai)
					team[i]._buffManager.RemoveBuff(subType);
			}
		}
	}
}
