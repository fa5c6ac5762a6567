using UnityEngine;

/// <summary>
/// A place of the map named "TriggerN": when the player's character comes within its sphere
/// collider, the round data's monsters of trigger N appear (once, until re-armed), and the
/// receiver, if any, hears OnRegenTrigger.
/// </summary>
public class RegenTrigger : MonoBehaviour
{
	public bool Enabled = true;

	private GameObject receiver_;
	private SphereCollider collider_;

	public void SetReceiver(GameObject receiver)
	{
		receiver_ = receiver;
	}

	void Awake()
	{
		collider_ = GetComponent<SphereCollider>();
	}

	void OnTriggerEnter(Collider other)
	{
		AI ai = other.GetComponentInChildren<AI>();
		if (ai != null && ai.IsMyPlayer())
			Fire();
	}

	void Update()
	{
		if (!Enabled || (collider_ != null && !collider_.enabled) || LevelManager.instance == null)
			return;
		AI player = LevelManager.instance.GetMyPlayerAI();
		if (player == null || player.cachedRootTransform == null)
			return;
		float radius = collider_ != null ? collider_.radius : 1f;
		if ((player.cachedRootTransform.position - transform.position).sqrMagnitude <= radius * radius)
			Fire();
	}

	void Fire()
	{
		if (!Enabled)
			return;
		Enabled = false;
		if (LevelRoundData.instance != null)
			LevelRoundData.instance.RegenTrigger(CommonUtil.GetNumberFromString(gameObject.name));
		if (receiver_ != null)
			receiver_.SendMessage("OnRegenTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
