using UnityEngine;

/// <summary>
/// The numbers and marks that rise over a character when it is hit, healed or shrugs a hit off
/// (the callers pass "a" shield, "r" reflect, "d" dodge, "n" resist, "b" blind, "p" protection,
/// "i" immune). Each character gets one pivot at its height that holds the texts.
/// </summary>
public class DamageManager
{
	const string PIVOT_NAME = "DamagePoint";

	static DamageManager instance_;
	public static DamageManager Instance
	{
		get
		{
			if (instance_ == null)
				instance_ = new DamageManager();
			return instance_;
		}
	}

	public void SetDamagePoint(Transform target, string text, float height, HitData hitData, Color color, float stayDuration = 0f)
	{
		if (target == null || string.IsNullOrEmpty(text))
			return;

		Transform pivot = target.Find(PIVOT_NAME);
		if (pivot == null)
		{
			GameObject go = new GameObject(PIVOT_NAME);
			go.transform.parent = target;
			go.AddComponent<HUDText>();
			pivot = go.transform;
		}
		pivot.localPosition = new Vector3(0f, height, 0f);

		// A critical number stays a little longer than a plain one.
		if (hitData != null && (hitData.isCritical || hitData.isBeyondCritical || hitData.isWeaknessCritical))
			stayDuration += 0.2f;
		pivot.GetComponent<HUDText>().Add(text, color, stayDuration);
	}
}
