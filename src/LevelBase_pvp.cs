using UnityEngine;

/// <summary>
/// The base object of the fight scenes between teams (arena, chaos, guild war): it marks the running
/// program as in a fight and puts the map's switches back on a restart.
/// </summary>
public class LevelBase_pvp : MonoBehaviour
{
	public static LevelBase_pvp instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Monster.TManager<GameConfig>.Instance.ResetFrameRate();
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void Restart()
	{
		foreach (LevelSwitch levelSwitch in FindObjectsOfType<LevelSwitch>())
			levelSwitch.reset();
	}
}
