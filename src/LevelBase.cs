using UnityEngine;

/// <summary>
/// The base object of the stage scenes: it marks the running program as in a stage, holds the
/// stage-wide settings (regen effect, meteor damage) and puts the map's switches back on a restart.
/// </summary>
public class LevelBase : MonoBehaviour
{
	public static LevelBase instance;

	/// <summary>The effect shown at a regen point when a monster appears there.</summary>
	public string regenEffectPath = "etc/regen_effect.prefab";
	/// <summary>Hp a meteor takes before the round's meteor rate (per cent) is applied.</summary>
	public int MeteorDamage = 1000;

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

	/// <summary>The switches of the map close again (their triggers re-armed).</summary>
	public void Restart()
	{
		foreach (LevelSwitch levelSwitch in FindObjectsOfType<LevelSwitch>())
			levelSwitch.reset();
	}
}
