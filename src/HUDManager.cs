using UnityEngine;

/// <summary>
/// The battle HUD: the player's portrait with HP, level and skill cool-downs. HUDManager_pvp extends
/// it with the slots of both sides.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public static HUDManager instance;

	public PlayerImage player;

	protected virtual void Awake()
	{
		instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
