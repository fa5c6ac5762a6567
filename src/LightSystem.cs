using System.Collections.Generic;
using UnityEngine;
using Monster;

/// <summary>
/// The lights of the level as the character shaders see them: the global light of the level's
/// light setting and the character lights near a place.
/// </summary>
public class LightSystem : TManager<LightSystem>
{
	readonly List<MonsterLight> lights_ = new List<MonsterLight>();
	int setting_;

	public void Add(MonsterLight light)
	{
		if (!lights_.Contains(light))
			lights_.Add(light);
	}

	public void Remove(MonsterLight light)
	{
		lights_.Remove(light);
	}

	/// <summary>The level's light setting (LevelListData.lightsetting) picks the global light.</summary>
	public void Setting(int lightsetting)
	{
		setting_ = lightsetting;
	}

	/// <summary>The global light of the setting, else the first global light there is.</summary>
	public MonsterLight GlobalLight()
	{
		MonsterLight first = null;
		foreach (MonsterLight light in lights_)
		{
			if (light == null || light is CharacterLight)
				continue;
			if (light.lightSetting == setting_)
				return light;
			if (first == null)
				first = light;
		}
		return first;
	}

	/// <summary>
	/// The nearest character light whose range holds position; the others that hold it go to
	/// adjacency, and flags gets one bit per light found (by its place in the list).
	/// </summary>
	public MonsterLight FindNearestLight(Vector3 position, ref List<MonsterLight> adjacency, ref int flags)
	{
		CharacterLight nearest = null;
		float best = float.MaxValue;
		for (int i = 0; i < lights_.Count; ++i)
		{
			CharacterLight light = lights_[i] as CharacterLight;
			if (light == null)
				continue;
			float d = (light.transform.position - position).sqrMagnitude;
			if (d > light.Range * light.Range)
				continue;
			int bit = 1 << (i % 31);
			flags |= bit;
			if (d < best)
			{
				if (nearest != null)
					adjacency.Add(nearest);
				nearest = light;
				best = d;
			}
			else
			{
				adjacency.Add(light);
			}
		}
		return nearest;
	}
}
