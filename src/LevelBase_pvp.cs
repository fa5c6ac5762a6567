using UnityEngine;

public class LevelBase_pvp : MonoBehaviour
{
	public static LevelBase_pvp instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
