using UnityEngine;

/// <summary>
/// Applies the team buffs of the party (buffs that a character's passive gives to the whole team)
/// when a level loads and whenever a member joins or changes.
/// </summary>
public class TeamBuffManager : AdventureLifeCycleManager
{
	public static TeamBuffManager instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
