using UnityEngine;

public class LevelBase : MonoBehaviour
{
	public static LevelBase instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
