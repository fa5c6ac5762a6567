using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the buffs given to a whole side (team buffs) for the length of a level: each is put on
/// every living member of the side when it is given, and on a member that joins later
/// (CheckTeamBuff).
/// </summary>
public class TeamBuffManager : AdventureLifeCycleManager
{
	public enum Team
	{
		None = 0,
		Ally,
		Enemy,
	}

	public static TeamBuffManager instance;

	readonly Dictionary<Team, List<BuffData>> teamBuffs = new Dictionary<Team, List<BuffData>>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public override void LoadLevelStart()
	{
		teamBuffs.Clear();
	}

	public override void Restart()
	{
		teamBuffs.Clear();
	}

	public void AddTeamBuff(Team team, BuffData buff, AI caster)
	{
		if (team == Team.None || buff == null)
			return;
		List<BuffData> list;
		if (!teamBuffs.TryGetValue(team, out list))
		{
			list = new List<BuffData>();
			teamBuffs.Add(team, list);
		}
		list.Add(buff);
		List<AI> members = GetMembers(team);
		for (int i = 0; i < members.Count; ++i)
			Give(members[i], buff);
	}

	/// <summary>Puts the side's team buffs that ai lacks on it.</summary>
	public void CheckTeamBuff(AI ai)
	{
		if (ai == null || ai.ignoreDeckBuff || ai._buffManager == null)
			return;
		List<BuffData> list;
		if (!teamBuffs.TryGetValue(ai.GetMyTeam(), out list))
			return;
		for (int i = 0; i < list.Count; ++i)
		{
			if (!ai._buffManager.IsExist(list[i].type))
				Give(ai, list[i]);
		}
	}

	/// <summary>Every fighter present at the start gets its side's team buffs.</summary>
	public void OnStartGame()
	{
		foreach (Team team in new[] { Team.Ally, Team.Enemy })
		{
			List<AI> members = GetMembers(team);
			for (int i = 0; i < members.Count; ++i)
				CheckTeamBuff(members[i]);
		}
	}

	static void Give(AI ai, BuffData buff)
	{
		if (ai == null || ai.IsDead() || ai.ignoreDeckBuff || ai._buffManager == null)
			return;
		ai._buffManager.AddBuff(buff.Clone());
	}

	static List<AI> GetMembers(Team team)
	{
		List<AI> result = new List<AI>();
		LevelManager lm = LevelManager.instance;
		if (lm == null)
			return result;
		AddTeam(result, lm.GetPlayerAIList(), team);
		AddTeam(result, lm.GetMonsterAIList(), team);
		AddTeam(result, lm.GetPvPAIList(), team);
		AddTeam(result, lm.GetEnemyAIList(), team);
		return result;
	}

	static void AddTeam(List<AI> result, List<AI> source, Team team)
	{
		if (source == null)
			return;
		for (int i = 0; i < source.Count; ++i)
		{
			AI ai = source[i];
			if (ai != null && !result.Contains(ai) && ai.GetMyTeam() == team)
				result.Add(ai);
		}
	}
}
