using UnityEngine;

public class BossHPBar : MonoBehaviour
{
	public static BossHPBar instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
