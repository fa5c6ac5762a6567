using UnityEngine;

public class DungeonRegionEventPopup : MonoBehaviour
{
	public static DungeonRegionEventPopup instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
