using UnityEngine;

public class TutorialPositionManager : MonoBehaviour
{
	public static TutorialPositionManager instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
