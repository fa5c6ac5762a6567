using System.Collections.Generic;

/// <summary>
/// What a player's guild adds to its characters' stats: the guild monster's grade, the
/// laboratory level and the laboratory skill levels by skill type.
/// </summary>
public class GuildApplyData
{
	public int monster_grade;
	public int laboratory_level;
	public Dictionary<int, int> laboratory_skills = new Dictionary<int, int>();
}
