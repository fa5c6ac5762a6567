using System;
using UnityEngine;

/// <summary>
/// The attack pattern of a scripted monster (a raid boss): for each phase the skills it uses in
/// turn. An AI that carries one fights in a CustomAttack state. The phase moves on when the boss
/// reaches one of its HP floors (AI.UpdateHP, BossHPDownLimit); SyncStartTime restarts the
/// pattern when a guild raid starts for everyone at once.
/// </summary>
public class AIComponent : MonoBehaviour
{
	[Serializable]
	public class Phase
	{
		/// <summary>Skill indexes used in turn; an empty list uses the normal attack.</summary>
		public int[] skills = new int[0];
	}

	public Phase[] phases = new Phase[0];

	int phaseIndex_ = 0;
	int step_ = 0;

	public int PhaseIndex
	{
		get { return phaseIndex_; }
	}

	public void ChangePhase()
	{
		if (phaseIndex_ < phases.Length - 1)
			++phaseIndex_;
		step_ = 0;
	}

	public void SyncStartTime()
	{
		step_ = 0;
	}

	/// <summary>The skill the pattern uses now.</summary>
	public int GetSkill()
	{
		if (phaseIndex_ >= phases.Length || phases[phaseIndex_] == null || phases[phaseIndex_].skills.Length == 0)
			return 0;
		int[] skills = phases[phaseIndex_].skills;
		return skills[step_ % skills.Length];
	}

	/// <summary>Moves the pattern on after a skill was used.</summary>
	public void NextSkill()
	{
		++step_;
	}
}
