using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arrow at the player's feet that points the way: to a given place (eCT_NORMAL), or, as the
/// guide (eCT_NAVI), to the nearest living monster or else to the level's exit door.
/// </summary>
public class Compass : MonoBehaviour
{
	public static Compass instance;

	/// <summary>The arrow; shown while the compass is on and has somewhere to point.</summary>
	public GameObject arrow;

	private COMPASS_TYPE type_ = COMPASS_TYPE.eCT_NAVI;
	private AI ai_;
	private Transform dest_;
	private bool active_;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public void OnActive(bool active)
	{
		active_ = active;
		if (!active)
			dest_ = null;
		ShowArrow(false);
	}

	public void AttachCharacter(COMPASS_TYPE type, AI ai, Transform dest = null)
	{
		type_ = type;
		ai_ = ai;
		dest_ = dest;
		if (type == COMPASS_TYPE.eCT_NAVI)
			active_ = true;
	}

	void ShowArrow(bool show)
	{
		if (arrow != null && arrow.activeSelf != show)
			arrow.SetActive(show);
	}

	Transform NaviTarget()
	{
		if (LevelManager.instance == null)
			return null;
		Transform best = null;
		float bestDistance = float.MaxValue;
		List<AI> mobs = LevelManager.instance.GetMonsterAIList();
		if (mobs != null)
			foreach (AI mob in mobs)
			{
				if (mob == null || mob.IsDead() || mob.cachedRootTransform == null || !mob.cachedRootGameObject.activeInHierarchy)
					continue;
				float d = (mob.cachedRootTransform.position - ai_.cachedRootTransform.position).sqrMagnitude;
				if (d < bestDistance)
				{
					bestDistance = d;
					best = mob.cachedRootTransform;
				}
			}
		if (best != null)
			return best;
		GameObject door = LevelManager.instance.GetEndPoint();
		return door != null ? door.transform : null;
	}

	void LateUpdate()
	{
		if (!active_ || ai_ == null || ai_.IsDead() || ai_.cachedRootTransform == null)
		{
			ShowArrow(false);
			return;
		}
		Transform target = type_ == COMPASS_TYPE.eCT_NAVI ? NaviTarget() : dest_;
		ShowArrow(target != null);
		if (target == null)
			return;
		Vector3 from = ai_.cachedRootTransform.position;
		transform.position = from;
		Vector3 way = target.position - from;
		way.y = 0f;
		if (way.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.LookRotation(way.normalized);
	}
}
