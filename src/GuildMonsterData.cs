using System.Collections.Generic;

/// <summary>
/// The guild's monster: its grade, experience (its level comes from the experience table), how
/// full it is, whether a level-up reward waits, and the foods the player holds for it, by food
/// type. The monster's character follows its grade (the guild monster grade table).
/// </summary>
public class GuildMonsterData
{
	public int grade;
	public int exp;
	public int satietyPoint;
	public bool levelUpEnable;
	/// <summary>Foods held, by GUILDMONSTER_EAT_TYPE.</summary>
	public Dictionary<int, int> eatHaveTable = new Dictionary<int, int>();

	/// <summary>The character the monster is at its grade.</summary>
	public int id
	{
		get { return GuildDataManager.Instance.GetCharacterFromGrade(grade); }
	}

	public int character
	{
		get { return id; }
	}

	public int level
	{
		get { return GuildDataManager.Instance.GetMonsterLevel(exp); }
	}

	public sCharacterData data
	{
		get { return CharacterDataManager.GetCharacterData(id); }
	}

	public int GetEatHaveCountFromType(int type)
	{
		int count;
		return eatHaveTable.TryGetValue(type, out count) ? count : 0;
	}

	public void SetEatHaveCountFromType(int type, int count)
	{
		eatHaveTable[type] = count;
	}
}
