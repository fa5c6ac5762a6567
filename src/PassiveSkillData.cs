using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A passive skill: a skill that fires by itself when its condition (SkillData.condition) is met,
/// with the chance useRate, after delay seconds. Its icon shows while its buffs last.
/// </summary>
[Serializable]
public class PassiveSkillData : SkillData
{
	/// <summary>A passive's cool-down, as the passive behaviours hold it (SkillManager gives it as a SkillTimeData).</summary>
	public class PassiveTimeData
	{
	}
	public string name = string.Empty;
	public string effectName = string.Empty;
	public string audioName = string.Empty;
	public float delay = 0f;
	/// <summary>Chance to fire, 0 to 1.</summary>
	public float useRate = 1f;
	public float condParam2;
	public float condParam3;
	public string condParamString = string.Empty;
	public E_ABLILTY_MODE activeMode = E_ABLILTY_MODE.ALL;
	public bool isLeaderSkill = false;
	public bool isPetSkill = false;
	public bool isOwnerTarget = false;
	public bool viewCooltime = true;
	public bool enablePassiveStartEffect = false;
	public GameObject hitPrefab = null;
	public bool useAtkProp = false;
	public List<passivePropAttackData> propAttackList = null;
	/// <summary>A passive's drop objects, each spawned after its frame (PassiveSkillProcess).</summary>
	public new List<passiveCharacterDropObjectData> dropObjectDataList = new List<passiveCharacterDropObjectData>();

	[NonSerialized] public bool bEquipmentPassive = false;
	[NonSerialized] public bool IsOrdealSkill = false;
	/// <summary>How long the passive's icon shows once it fires.</summary>
	[NonSerialized] public float iconActiveTime = 0f;

	/// <summary>Copies the skill part (SkillData.CopyTo) and the passive's own settings into data.</summary>
	public void CopyTo(ref PassiveSkillData data)
	{
		SkillData skill = data;
		CopyTo(ref skill);
		data.name = name;
		data.effectName = effectName;
		data.audioName = audioName;
		data.delay = delay;
		data.useRate = useRate;
		data.condParam2 = condParam2;
		data.condParam3 = condParam3;
		data.condParamString = condParamString;
		data.activeMode = activeMode;
		data.isLeaderSkill = isLeaderSkill;
		data.isPetSkill = isPetSkill;
		data.isOwnerTarget = isOwnerTarget;
		data.viewCooltime = viewCooltime;
		data.enablePassiveStartEffect = enablePassiveStartEffect;
		data.hitPrefab = hitPrefab;
		data.useAtkProp = useAtkProp;
		data.propAttackList = propAttackList;
		data.dropObjectDataList = new List<passiveCharacterDropObjectData>(dropObjectDataList);
	}

	/// <summary>True when the passive transforms its owner.</summary>
	public bool IsTransformSkill()
	{
		return IsTransformBuff(buffData) || IsTransformBuff(buffData2) || condition == SkillCondition.Transform_Ghastly;
	}

	static bool IsTransformBuff(BuffData2 buff)
	{
		return buff != null && (buff.type == BuffType.Transform_Ready || buff.type == BuffType.Transform_State);
	}

	/// <summary>The longest delay of the passive's buffs; the cool-down starts after it.</summary>
	public float GetDelayTime_byBuffData()
	{
		float d = 0f;
		if (buffData != null) d = Mathf.Max(d, buffData.delay);
		if (buffData2 != null) d = Mathf.Max(d, buffData2.delay);
		return d;
	}

	/// <summary>The icon shows for the longest delay plus time of the passive's buffs.</summary>
	public void SettingPassiveTime_byBuffData()
	{
		float t = 0f;
		if (buffData != null) t = Mathf.Max(t, buffData.delay + buffData.time);
		if (buffData2 != null) t = Mathf.Max(t, buffData2.delay + buffData2.time);
		iconActiveTime = t;
	}
}
