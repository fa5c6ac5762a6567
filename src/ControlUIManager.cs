using UnityEngine;

public class ControlUIManager : MonoBehaviour
{
	public static ControlUIManager instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
