using UnityEngine;

/// <summary>Creates and removes the gimmicks of a level (meteors, waterspouts, gift boxes).</summary>
public class GimmickManager : MonoBehaviour
{
	public static GimmickManager instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
