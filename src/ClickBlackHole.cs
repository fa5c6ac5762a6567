/*
 * Places a clickable object from inspector values. On click it starts an attached effect, plays a
 * sound and blocks further clicks for three seconds.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickBlackHole")]
public class ClickBlackHole : MonoBehaviour
{
	public NcAttachPrefab playEff;

	public Vector3 pos;
	public Vector3 scale;

	BoxCollider collider;

	void Start()
	{
		collider = GetComponent<BoxCollider>();
		transform.localPosition = pos;
		transform.localScale = scale;
	}

	void OnDisable()
	{
		// Passing true includes inactive children. The playEff object itself is also returned, so
		// it too is deactivated unless tagged "Enemy".
		var childList = playEff.transform.gameObject.GetComponentsInChildren<NcAttachPrefab>(true);
		for(int i = 0, count = childList.Length; i < count; ++i)
		{
			if(!childList[i].CompareTag("Enemy"))
			{
				childList[i].gameObject.SetActive(false);
			}
		}
	}

	void OnClick()
	{
		collider.enabled = false;
		playEff.enabled = true;

		AudioManager.PlaySFX("ui_blackhole");

		// ColliderOn is called by name after three seconds to accept clicks again.
		Invoke("ColliderOn", 3f);
	}

	void ColliderOn()
	{
		collider.enabled = true;
	}
}
