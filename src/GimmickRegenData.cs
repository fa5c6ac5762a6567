using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One gimmick entry of a round: what kind (type, prefab, effect), where (startPoint/endPoint regen
/// points, a random spot within distance, or pos), when (regenDelay, waves of maxCount every
/// waveCooltime, again every intervalTime while isLoop) and what it does on a hit (damage, buffId).
/// </summary>
[Serializable]
public class GimmickRegenData
{
	public GimmickType type = GimmickType.None;
	public GimmickType nextGimmick = GimmickType.None;
	public bool isLoop = false;
	public bool isRandom = false;
	public bool isBoss = false;
	public float warningTime = 0f;
	public float distance = 0f;
	public float lifeTime = -1f;
	public List<float> regenDelay = null;
	public List<float> intervalTime = null;
	public List<float> waveCooltime = null;
	public List<int> startPoint = null;
	public List<int> endPoint = null;
	public int maxCount = 1;
	public int waveCount = 1;
	public int gimmickGroup = -1;
	public int activationId = 0;
	public int afterDelay = 0;
	public string prefab = string.Empty;
	public string effect = string.Empty;
	public string hitobject = string.Empty;
	public string hiteffect = string.Empty;
	public string audio = string.Empty;
	public int damage = 0;
	public int buffId = 0;
	public bool leaveClear = false;
	public float range = 1f;
	public List<float> rangeList = null;
	public float rangesettime = 0f;
	/// <summary>Where the gimmick stands; zero until it is placed.</summary>
	[NonSerialized] public Vector3 pos = Vector3.zero;

	/// <summary>A copy for one spawned gimmick, which then places itself.</summary>
	public GimmickRegenData Clone()
	{
		GimmickRegenData copy = (GimmickRegenData)MemberwiseClone();
		copy.pos = Vector3.zero;
		return copy;
	}
}
