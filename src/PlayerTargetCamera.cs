using UnityEngine;

public class PlayerTargetCamera : MonoBehaviour
{
	public static PlayerTargetCamera instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
