using UnityEngine;

/// <summary>
/// Builds a battle level: the player's party, the map's start point and the level's objects.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public static LevelLoader instance;

	public GameObject myPlayer;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
