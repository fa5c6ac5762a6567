using UnityEngine;

public class Compass : MonoBehaviour
{
	public static Compass instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
