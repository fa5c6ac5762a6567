using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the gimmicks of a level (meteors, waterspouts, gift boxes ...). An entry waits its
/// regenDelay, then spawns waveCount waves of maxCount gimmicks waveCooltime apart, and while it
/// loops starts again after intervalTime. Random spots fall within gimmickRange_.
/// </summary>
public class GimmickManager : MonoBehaviour
{
	public static GimmickManager instance;

	public GimmickCreateRange gimmickRange_ = new GimmickCreateRange { minX = -15f, maxX = 15f, minZ = -15f, maxZ = 15f };

	readonly List<Gimmick> gimmicks = new List<Gimmick>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Stops every schedule and removes the gimmicks.</summary>
	public void Reset()
	{
		StopAllCoroutines();
		for (int i = 0; i < gimmicks.Count; ++i)
		{
			if (gimmicks[i] != null)
				Destroy(gimmicks[i].gameObject);
		}
		gimmicks.Clear();
	}

	public void AddGimmickList(GimmickRegenData data)
	{
		if (data != null)
			StartCoroutine(Regen(data));
	}

	public void DestroyGimmick(Gimmick gimmick)
	{
		gimmicks.Remove(gimmick);
		if (gimmick != null)
			Destroy(gimmick.gameObject);
	}

	IEnumerator Regen(GimmickRegenData data)
	{
		yield return new WaitForSeconds(Pick(data.regenDelay));
		do
		{
			for (int wave = 0, waves = Mathf.Max(1, data.waveCount); wave < waves; ++wave)
			{
				for (int i = 0, count = Mathf.Max(1, data.maxCount); i < count; ++i)
					Spawn(data);
				if (wave + 1 < waves)
					yield return new WaitForSeconds(Pick(data.waveCooltime));
			}
			if (data.isLoop)
				yield return new WaitForSeconds(Mathf.Max(0.1f, Pick(data.intervalTime)));
		}
		while (data.isLoop);
	}

	static float Pick(List<float> values)
	{
		return values == null || values.Count == 0 ? 0f : CommonUtil.GetRandomValue(values.ToArray());
	}

	void Spawn(GimmickRegenData data)
	{
		GameObject prefab = string.IsNullOrEmpty(data.prefab) ? null : AssetBundleLoader.Load<GameObject>(data.prefab);
		GameObject go = prefab != null ? Instantiate(prefab) as GameObject : new GameObject(data.type.ToString());
		Gimmick gimmick = go.GetComponent<Gimmick>();
		if (gimmick == null)
			gimmick = data.type == GimmickType.Meteor ? go.AddComponent<Meteor>() : go.AddComponent<Gimmick>();
		gimmicks.Add(gimmick);
		gimmick.Init(data.Clone());
	}
}
