/*
 * Describes one hit of a skill: its reach and shape, the damage it adds, and the buffs that ride
 * along. GetCollisionType picks the shape from width and angle, and SetCollisionCenter uses that
 * shape to place the center that CollisionCenter exposes. AddSkillBuffData appends a skill's buffs
 * to subBuffDatas, which IsDebuff, HasBuffType and SetBuffTypeAtRandomValue then walk.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class HitData {
	/// <summary>
	/// These are the shapes GetCollisionType returns; Box starts at 1, so the enum's default 0
	/// names none of them.
	/// </summary>
	public enum CollisionType
	{
		Box = 1,
		Sector,
		Circle,
	}

	[Monster.UseServer] public HitType hitType; // 히트타입
	[Monster.UseServer] public float force; // 밀어내기 강도 [TUNE]
	public EffectData hitEffect; // 타격 이펙트

	[HideInInspector] public MultiTargetType multiTargetType; // 범위타격 타입
	[HideInInspector] public AtkType atkType; // 히트 영역 타입

	[HideInInspector] public float angle; // 범위타격 각도
	[HideInInspector] public float width; // 범위타격 너비
	[HideInInspector] public float multiTargetRange; // 범위타격 반지름
	/// <summary>
	/// Only SetCollisionCenter and the copy constructor write this, so it stays zero until one of
	/// them runs.
	/// </summary>
	protected Vector3 collisionCenter = Vector3.zero;

    [HideInInspector] public bool isCritical; // 크리티컬 여부
	[HideInInspector] public bool isBeyondCritical; // 초월 크리티컬 여부
	[HideInInspector] public bool isWeaknessCritical; // 약점 크리티컬 여부
	[HideInInspector] public bool projectile; // 투사체 여부
	[HideInInspector] public bool useProjectileObject; // 투사체 때 오브젝트 사용여부
	[HideInInspector] public float damageMul; // 데미지 배율
	[HideInInspector] public float damageRate_byMaxHP = 0.0f; // MaxHP 값의 데미지 비율
	[HideInInspector] public AddDamageByAttackType addDamageByAttackType; // 히트 대상의 공격 타입으로 추가 데미지 배율
	[HideInInspector] public AddDamageByShadow addDamageByShadow; // 히트 대상의 그림자 합류 여부로 추가 데미지 배율
	[HideInInspector] public AddDamageByClassType addDamageByClassType; // 히드 대상의 클래스로 추가 데미지 배율
    [HideInInspector] public List<BuffData> subBuffDatas = new List<BuffData>(); // 버프
	[HideInInspector] public int skillIndex; // 발생한 스킬 순번
	[HideInInspector] public bool onHitBuff; // 히트시 버프여부
	[HideInInspector] public TargetHitType targetHitType; // 타격 대상
	[HideInInspector] public AudioClip hitSound; // 발동 사운드
	[HideInInspector] public int hitInterval; // 공격 간격 시간(ms)
	[HideInInspector] public ProjectileData projData; // 프로젝타일 데이터
	[HideInInspector] public AI ai; // AI data.
	[HideInInspector] public float aniLength; // 애니메이션 길이(초)
	[HideInInspector] public int maxCheckHitCount;
	/// <summary>
	/// NonSerialized, so these flags are not saved and start false after load, though the copy
	/// constructor still copies them.
	/// </summary>
	[System.NonSerialized] public bool isTrigger = false;
	[System.NonSerialized] public bool isCharacterDropObject = false;

	[HideInInspector] public SkillType skillType;

	[HideInInspector]
	public Vector3 fixedTargetPos = Vector3.zero; // 타겟 위치
	[HideInInspector]
	public int maxHitCount = 1;
	[HideInInspector]
	public List<int> atkChildProp = new List<int>();

	[HideInInspector]
	public float collisionPivotX = 0f; // 충돌 영역 중심점 X Offset
	[HideInInspector]
	public float collisionPivotZ = 0f; // 충돌 영역 중심점 Z Offset

	public HitData() { }

	/// <summary>
	/// A null source leaves every field at its default. The add-damage entries are cloned, so
	/// editing them on the copy leaves the source alone, while subBuffDatas receives the same
	/// BuffData objects.
	/// </summary>
	public HitData(HitData hitData)
	{
		if (hitData != null)
		{
			this.hitType = hitData.hitType;
			this.force = hitData.force;
			this.hitEffect = hitData.hitEffect;
			this.multiTargetType = hitData.multiTargetType;
			this.atkType = hitData.atkType;
			this.angle = hitData.angle;
			this.width = hitData.width;
			this.multiTargetRange = hitData.multiTargetRange;

			this.isCritical = hitData.isCritical;
			this.isBeyondCritical = hitData.isBeyondCritical;
			this.isWeaknessCritical = hitData.isWeaknessCritical;
			this.projectile = hitData.projectile;
			this.useProjectileObject = hitData.useProjectileObject;
			this.damageMul = hitData.damageMul;
			this.damageRate_byMaxHP = hitData.damageRate_byMaxHP;
			this.addDamageByAttackType = hitData.addDamageByAttackType != null ? new AddDamageByAttackType(hitData.addDamageByAttackType) : null;
			this.addDamageByShadow = hitData.addDamageByShadow != null ? new AddDamageByShadow(hitData.addDamageByShadow) : null;
			this.addDamageByClassType = hitData.addDamageByClassType != null ? new AddDamageByClassType(hitData.addDamageByClassType) : null;
			this.skillIndex = hitData.skillIndex;
			this.skillType = hitData.skillType;
			this.subBuffDatas.Clear();
			this.subBuffDatas.AddRange(hitData.subBuffDatas);
			this.onHitBuff = hitData.onHitBuff;
			this.targetHitType = hitData.targetHitType;
			this.hitSound = hitData.hitSound;
			this.hitInterval = hitData.hitInterval;
			this.projData = hitData.projData;
			this.ai = hitData.ai;
			this.maxHitCount = hitData.maxHitCount;
			this.aniLength = hitData.aniLength;
			this.fixedTargetPos = hitData.fixedTargetPos;
			this.atkChildProp.Clear();
			if(hitData.atkChildProp != null)
			{
				this.atkChildProp.AddRange(hitData.atkChildProp);
			}
			this.maxCheckHitCount = hitData.maxCheckHitCount;
			this.collisionPivotX = hitData.collisionPivotX;
			this.collisionPivotZ = hitData.collisionPivotZ;
			this.collisionCenter = hitData.collisionCenter;
			this.isTrigger = hitData.isTrigger;
			this.isCharacterDropObject = hitData.isCharacterDropObject;
		}
	}

	public Vector3 CollisionCenter
	{
		get { return this.collisionCenter; }
	}

	/// <summary>
	/// Returns true at the first entry that is non-null, has a type other than None and is not
	/// self-targeted per BuffManager.IsSelf; an empty list gives false.
	/// </summary>
	public bool IsDebuff()
	{
		int max = subBuffDatas.Count;
		for (int i = 0; i < max; ++i)
		{
			BuffData buff = subBuffDatas[i];
			if (buff != null && buff.type != BuffType.None && !BuffManager.IsSelf(ref buff))
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Compares types only, so asking for None matches entries whose type is None; an empty list
    /// gives false.
    /// </summary>
    public bool HasBuffType(BuffType type)
    {
        int max = subBuffDatas.Count;
        for (int i = 0; i < max; ++i)
        {
            BuffData buff = subBuffDatas[i];

            if (type == buff.type)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// True when either value is above zero; zero or negative values count as no damage.
	/// </summary>
	public bool IsExistDamageValue()
	{
		if (damageMul > 0.0f || damageRate_byMaxHP > 0.0f)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Zero width gives Sector for an angle strictly between 0 and 360 and Circle otherwise, so
	/// width 0 with angle 90 is Sector and with angle 360 is Circle; any nonzero width gives Box
	/// whatever the angle.
	/// </summary>
	public HitData.CollisionType GetCollisionType()
	{
		if (Mathf.Approximately(width, 0.0f))
		{
			if (angle > 0.0f && angle < 360.0f)
			{
				return (CollisionType.Sector);
			}

			return (CollisionType.Circle);
		}

		return (CollisionType.Box);
	}

	/// <summary>
	/// Starts at the attack area's position and adds SimpleCollision.GetPivot's offset; width and
	/// angle must already be set, because the shape decides the Z shift.
	/// </summary>
	public void SetCollisionCenter(Transform attackArea)
	{
		this.collisionCenter = attackArea.position;

		float currentPivotX = this.collisionPivotX;
		float currentPivotZ = this.collisionPivotZ;

		if (this.GetCollisionType() == CollisionType.Box)
		{
			// A box's Z pivot moves by half of multiTargetRange, so pivot Z 1 with range 4 becomes
			// 3.
			currentPivotZ += this.multiTargetRange * 0.5f;
		}

		this.collisionCenter += SimpleCollision.GetPivot(attackArea, currentPivotX, currentPivotZ);
	}

	public void SetBuffTypeAtRandomValue()
	{
		int max = subBuffDatas.Count;
		for (int i = 0; i < max; ++i)
		{
			subBuffDatas[i].SetTypeAtRandomValue();
		}
	}

	// 스킬 버프 등록
	public void AddSkillBuffData(SkillData skillData)
	{
        BuffData buffData = null;

		if (skillData.buffData != null)
		{
			buffData = new BuffData(skillData.buffData);
			buffData.buff1 = true;
			buffData.isSubBuff = false;
			subBuffDatas.Add(buffData);
		}

		if (skillData.buffData2 != null)
		{
            buffData = new BuffData(skillData.buffData2);
			buffData.buff1 = false;
			buffData.isSubBuff = false;
			subBuffDatas.Add(buffData);
		}

		int max = skillData.subBuffDatas.Count;
		for (int i = 0; i < max; ++i)
		{
            buffData = new BuffData(skillData.subBuffDatas[i]);
			buffData.buff1 = false;
			buffData.isSubBuff = true;
			buffData.subBuffIndex = i;
			subBuffDatas.Add(buffData);
		}
	}
}
