using UnityEngine;

public class ChangeCtrlState : MonoBehaviour
{
	public static ChangeCtrlState instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
