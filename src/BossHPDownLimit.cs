using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hp floors of a boss (per cent of its max hp, from the level's bosshpdownlimit): a blow that
/// would take the boss below the next floor leaves it on the floor, and the boss is then
/// invincible for invicibleTime seconds. Each floor holds once.
/// </summary>
[Serializable]
public class BossHPDownLimit
{
	public float invicibleTime;

	private readonly List<long> floors_ = new List<long>();
	private int next_;

	public BossHPDownLimit(long maxhp, float invincibilityTime, List<int> limits)
	{
		invicibleTime = invincibilityTime;
		if (limits != null)
			foreach (int percent in limits)
				floors_.Add(maxhp * percent / 100);
		floors_.Sort((a, b) => b.CompareTo(a));
	}

	/// <summary>True when newHp went below the next floor; newHp is then set to it.</summary>
	public bool CheckHPLimit(ref long newHp)
	{
		if (next_ >= floors_.Count || newHp >= floors_[next_])
			return false;
		newHp = floors_[next_++];
		return true;
	}
}
