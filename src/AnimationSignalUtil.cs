using UnityEngine;

public class AnimationSignalUtil : MonoBehaviour
{
	public static AnimationSignalUtil instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
