using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;
using LitJson;

public enum SkillRotateType
{
    None = 0,
    RotateAngleValueLegacy = 1, // rotateAngle 만큼회전 (rotageAngle를 넘게 회전하는버그있음)
    RotateAngleValue = 2, // rotateAngle 만큼회전 
    RotateTargetLeft = 3, // 타겟까지 왼쪽 회전 
    RotateTargetRight = 4, // 타겟까지 오른쪽 회전 
}

/// <summary>
/// Authored skill settings. Getters switch between the top-level move and rotate fields and
/// moveInfoList, the move getters based on moveInfoIndex and the rotate getters on rotateInfoIndex.
/// SetSkillLevel overwrites fields from skillLevelVariation.
/// </summary>
[System.Serializable]
public class SkillData : ICopyTo {
    public string aniName; // 공격 애니메이션 이름
	public float criticalRate = 0f; // 크리티컬 확률
	public float beyondCriticalRate = 0f; // 초월 크리티컬 확률
	public bool ignoreHit = false; // 공격 영역만 미리 만들고 충돌체크는 따로 함.
    public bool useDropObject = false; // 드롭 오브젝트 사용여부
    public int multiDropObjectCnt; // 드롭 오브젝트가 여러 개 생성될 시 gap 프레임 마다 생성되는 개수
    public bool multiCreateDropObjectOnSignal = false; // 한대씩 때릴때마다 obj 생성 여부
    public List<FrameCharacterDropObjectData> dropObjectDataList = new List<FrameCharacterDropObjectData>();// 드롭 오브젝트 데이터 리스트
	public bool projectile = false; // 투사체 여부
    public int multiProjectile; // 동시에 생성될 시 gap 프레임 마다 생성되는 개수
    public bool multiCreateOnSignal = false; // 한대씩 때릴때마다 미사일 생성 여부
    public bool useProjectileObject = false; // 투사체 오브젝트 사용여부 (사운드 fx도)
    public bool OffensiveLine;
    public bool targetSign;
    public MultiTargetType multiTargetType; // 범위타격 타입
	public AtkType atkType; // 히트 영역 타입
    [TooltipAttribute("스킬 사정거리")]
    public float range = 1.5f; // 스킬 사정거리
    [TooltipAttribute("스킬 사정거리 Pvp 보정값")]
    public float range_pvp = 0.0f; //PvP용 보정값
    [TooltipAttribute("범위타격 각도")]
    public float angle; // 범위타격 각도
    [TooltipAttribute("범위타격 너비 ")]
    public float width; // 범위타격 너비
    [TooltipAttribute("범위타격 반지름")]
	public float multiTargetRange; // 범위타격 반지름
    [TooltipAttribute("범위타격 반지름 Pvp 보정값")]
    public float multiTargetRange_pvp = 0.0f; //PvP용 보정값
    [TooltipAttribute("충돌영역 중심점 X Offset")]
    public float collisionPivotX = 0f; // 충돌 영역 중심점 X Offset
    [TooltipAttribute("충돌영역 중심점 Z Offset")]
    public float collisionPivotZ = 0f; // 충돌 영역 중심점 Z Offset
    public float damageMul = 1f; // 데미지 배율
	public float damageRate_byMaxHP = 0.0f; // MaxHP 값의 데미지 비율
	public float coolTime = 0f; // 스킬 쿨타임 1000 for 1 second
	public bool signalBeginCooltime = false; // 시전 시작과 동시에 쿨타임 발동 여부
	public bool noMiss = false; // 공격에 실패하지 않고, 일반 공격으로 대체함
	public int hitInterval = 0; // for 다단히트. hitInterval마다 공격 받는 중.
	public int maxHitCount = 1; // 한스킬에 동일 타겟에게 히트 수
	public int endFrame = 0; // 스킬 끝나는 시간
	public float afterDelay = 0f; // sec 스킬 끝나고 경직
	public AddDamageByAttackType addDamageByAttackType; // 히트 대상의 공격 타입으로 추가 데미지 배율
	public AddDamageByShadow addDamageByShadow; // 히트 대상의 그림자 합류 여부로 추가 데미지 배율
	public AddDamageByClassType addDamageByClassType; // 히드 대상의 클래스로 추가 데미지 배율
	public bool moveToTarget = false; // 타겟에게 이동
	public float moveToTargetPivotX = 0f; // 타겟에게 이동시 엇나가는 위치
	public float moveToTargetPivotZ = 0f; // 타겟에게 이동시 엇나가는 위치
	public float moveSpeed = 0f; // 이동 속도 [TUNE]
    public float moveXSpeed = 0f;
    public int moveStartFrame = 0; // 이동 시작 프레임
    public int moveEndFrame = 0; // 이동 종료 프레임
    [TooltipAttribute("회전 시 무조건 타겟을 바라볼지 여부")]
    public bool rotateToTarget = false; // 회전시 타겟에게 회전
    [TooltipAttribute("회전 타입 \n -참고 : RotateToTarget, moveToTarget 이 켜져있을 때는 RotateType이 무시됨 \n\n" +
        " -RotateAngleValueLegacy:rotateAngle 만큼회전\n" +
        "  (rotageAngle를 넘게 회전하는버그있음)\n" +
        "-RotateAngleValue:rotateAngle 만큼회전 \n" +
        "-RotateTargetLeft:타겟까지 왼쪽 회전 \n" +
        "-RotateTargetRight:타겟까지 오른쪽 회전")]
    public SkillRotateType rotateType = SkillRotateType.None; // 회전 타입
    [TooltipAttribute("회전 각도 \n rotateToTarget이 꺼져있어야 동작함")]
    public float rotateAngle = 0f; // 회전 각도
    [TooltipAttribute("초당 회전할 최대 각도\n서서히 회전하려면 이 값이 설정되어야 함")]
    public float maxRotateAngleSpeed = 0.0f;
    [TooltipAttribute("회전 시작 프레임")]
    public int rotateStartFrame = 0;
    [TooltipAttribute("회전 종료 프레임")]
    public int rotateEndFrame = 0;
    public List<OptionableSkillMoveData> moveInfoList;
	/// <summary>
	/// 0 selects the top-level fields, and n of 1 or more selects moveInfoList[n-1]. An index
	/// outside the list makes the move getters return false or 0. Not serialized, so it resets to
	/// 0 on load.
	/// </summary>
	[System.NonSerialized] public int moveInfoIndex;
	/// <summary>
	/// The same for the rotate getters, which return false, 0 or None outside the list. Kept apart
	/// from moveInfoIndex because the move and rotate segments are walked by separate routines.
	/// </summary>
	[System.NonSerialized] public int rotateInfoIndex;
	public float cancelTime; // 캔슬할수있음
	[TooltipAttribute("팀버프 사용 여부")]
	public bool useTeamBuff = false;
	[TooltipAttribute("파티플레이 팀버프 사용 여부")]
	public bool usePartyPlayTeambuff = false;

    public BuffData2 buffData = null;
    public BuffData2 buffData2 = null;
    public List<BuffData2> subBuffDatas = new List<BuffData2>();

	public bool onHitBuff = false; // 타격시 버프여부
	public TargetHitType targetHitType; // 타격 대상
	public HitData normalHit; // 일반 히트 데이터
	public HitData criticalHit; // 크리티컬 히트 데이터
	public Texture skillIcon; // 스킬 아이콘
	public string hitSoundName;
    public float nextAniRate = 1f; // 연계 발동 확률
    public string nextAni; // 다음 연계 애니메이션
	public List<OptionableNextAniData> nextAniList = new List<OptionableNextAniData>();
    public bool lookTarget = true;
	public bool checkTarget = false; // 타겟이 없으면 스킬 시전 무조건 실패 (ex. 몹이 없을 때 /경매장 일때)

	public int skillIndex = -1;
	[HideInInspector] public float firstHitFrame;

	public SkillCondition condition;
	public float condParam;

	[HideInInspector] public int exclusiveItemID;
	public List<SkillLevelVariation> skillLevelVariation = new List<SkillLevelVariation>();
	public string atkChildProp;
	public int maxCheckHitCount;

	public float _enforceRotateY;

	/// <summary>
	/// In PvP the correction is added to the base value. Example: range 1.5 and range_pvp -0.5 give
	/// 1.0. A zero correction leaves PvP equal to normal mode.
	/// </summary>
	public float Range
	{
		get
		{
			if (SharedData.IsPvPMode() == false)
			{
				return this.range;
			}
			return (this.range + this.range_pvp);
		}
	}
	public float MultiTargetRange
	{
		get
		{
			if (SharedData.IsPvPMode() == false)
			{
				return this.multiTargetRange;
			}
			return (this.multiTargetRange + this.multiTargetRange_pvp);
		}
	}

    /// <summary>
    /// True if any current speed or target offset is nonzero, or if moveToTarget is set. Frames are
    /// not checked.
    /// </summary>
    public bool HasMove()
    {
		return MoveSpeed != 0f || MoveXSpeed != 0f || MoveToTargetPivotX != 0f || MoveToTargetPivotZ != 0f || MoveToTarget;
    }

	/// <summary>
	/// Entry for the current moveInfoIndex, or null when the index is 0 or past the end.
	/// </summary>
	OptionableSkillMoveData CurSkillMoveData
	{
		get
		{
			if(moveInfoList != null 
				&& moveInfoIndex-1 >= 0  && moveInfoIndex-1 < moveInfoList.Count)
			{
				return moveInfoList[moveInfoIndex-1];
			}
			return null;
		}

	}

	/// <summary>
	/// Entry for the current rotateInfoIndex, or null when the index is 0 or past the end.
	/// </summary>
	OptionableSkillMoveData CurSkillRotateData
	{
		get
		{
			if(moveInfoList != null 
				&& rotateInfoIndex-1 >= 0  && rotateInfoIndex-1 < moveInfoList.Count)
			{
				return moveInfoList[rotateInfoIndex-1];
			}
			return null;
		}
	}

	/// <summary>
	/// Entry before the current one; it supplies the base frame for MoveStartFrame and MoveEndFrame
	/// from index 2 on.
	/// </summary>
	OptionableSkillMoveData PreSkillMoveData
	{
		get
		{
			if(moveInfoList != null 
				&& moveInfoIndex-2 >= 0  && moveInfoIndex-2 < moveInfoList.Count)
			{
				return moveInfoList[moveInfoIndex-2];
			}
			return null;
		}
	}

	public bool MoveToTarget
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveToTarget;
			}
			else if(CurSkillMoveData != null)
			{
				return CurSkillMoveData.moveToTarget;
			}
			return false;
		}
	}

	public float MoveToTargetPivotX
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveToTargetPivotX;
			}
			else if(CurSkillMoveData != null)
			{
				return CurSkillMoveData.moveToTargetPivotX;
			}
			return 0.0f;
		}
	}
	public float MoveToTargetPivotZ
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveToTargetPivotZ;
			}
			else if(CurSkillMoveData != null)
			{
				return CurSkillMoveData.moveToTargetPivotZ;
			}
			return 0.0f;
		}
	}

	/// <summary>
	/// 현재 공격이 회전 동작이 있는지 유무 설정
	/// </summary>
	/// <returns></returns>
	public bool HasRotate()
	{
		// The angle check reads RotateType for the current segment. RotateAngleValueLegacy never
		// counts as a rotation here.
		if (RotateToTarget == true)
			return true;

		if (this.RotateAngle != 0.0f && this.RotateType == SkillRotateType.RotateAngleValue)
		{
			return true;
		}
		if (this.RotateType == SkillRotateType.RotateTargetLeft || this.RotateType == SkillRotateType.RotateTargetRight)
		{
			return true;
		}

		return false;
	}

	public SkillRotateType RotateType
	{
		get
		{
			// 일단 원시적으로 방식 이중화로 함.
			// rotateType 속성이 대체되는 안정적인 버전까지는 이런 방식 사용. 
			if (rotateInfoIndex == 0)
			{
				return this.rotateType;
			}
			else if(this.CurSkillRotateData != null)
			{
				return this.CurSkillRotateData.rotateType;
			}
			return SkillRotateType.None;
		}
	}
	public float RotateAngle
	{
		get
		{
			if(this.rotateInfoIndex == 0)
			{
				return this.rotateAngle;
			}
			else if(CurSkillRotateData != null)
			{
				return CurSkillRotateData.rotateAngle;
			}
			return 0.0f;
		}
	}
	public int RotateDurationFrame
	{
		get
		{
			if(rotateInfoIndex == 0)
			{
				// Frame count, not an end frame. Start 5 and end 20 give 15, and an end before the
				// start gives a negative value.
				return this.rotateEndFrame - this.rotateStartFrame;
			}
			else if(this.CurSkillRotateData != null)
			{
				return CurSkillRotateData.rotateEndFrame - CurSkillRotateData.rotateStartFrame;
			}
			return 0;
		}
	}
	public bool RotateToTarget
	{
		get
		{
			if(rotateInfoIndex == 0)
			{
				return this.rotateToTarget;
			}
			else if(CurSkillRotateData != null)
			{
				return CurSkillRotateData.rotateToTarget;
			}
			return false;
		}
	}
	public float MaxRotateAngleSpeed
	{
		get
		{
			if(rotateInfoIndex == 0)
			{
				return this.maxRotateAngleSpeed;
			}
			else if(CurSkillRotateData != null)
			{
				return CurSkillRotateData.maxRotateAngleSpeed;
			}
			return 0.0f;
		}
	}

	public float MoveSpeed
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveSpeed;
			}
			else if(CurSkillMoveData != null)
			{
				return CurSkillMoveData.moveSpeed;
			}
			return 0.0f;
		}
	}
	public float MoveXSpeed
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveXSpeed;
			}
			else if(CurSkillMoveData != null)
			{
				return CurSkillMoveData.moveXSpeed;
			}
			return 0.0f;
		}
	}
	public int MoveStartFrame
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveStartFrame;
			}
			else if(CurSkillMoveData != null)
			{
				// Later segments use frames relative to the previous segment's end. Example:
				// top-level moveEndFrame 10 and entry 0 moveStartFrame 15 give 5 at index 1. At
				// index 2, with entry 0 ending at 20 and entry 1 starting at 25, the result is
				// also 5.
				if(moveInfoIndex-1 == 0)
				{
					return CurSkillMoveData.moveStartFrame - this.moveEndFrame;
				}
				else if(PreSkillMoveData != null)
				{
					return CurSkillMoveData.moveStartFrame - PreSkillMoveData.moveEndFrame;
				}
			}
			return 0;
		}
	}
	public int MoveEndFrame
	{
		get
		{
			if(moveInfoIndex == 0)
			{
				return this.moveEndFrame;
			}
			else if(CurSkillMoveData != null)
			{
				// Same base as MoveStartFrame. An entry with moveEndFrame 30 following an end at
				// 20 gives a duration of 10.
				if(moveInfoIndex-1 == 0)
				{
					return CurSkillMoveData.moveEndFrame - this.moveEndFrame;
				}
				else if(PreSkillMoveData != null)
				{
					return CurSkillMoveData.moveEndFrame - PreSkillMoveData.moveEndFrame;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// skillData에 자신의 모든 내용을 복사한다.
	/// ICopyTo 구현
	/// </summary>
	/// <param name="skillData"></param>
	public void CopyTo(ref object skillData)
	{
		// Any object that is not a SkillData, or null, is ignored without an error.
		SkillData sd = skillData as SkillData;
		if(sd != null)
		{
			this.CopyTo(ref sd);
		}
	}

	/// <summary>
	/// skillData and its dropObjectDataList, moveInfoList, subBuffDatas and nextAniList must be
	/// non-null. Those lists are refilled, but their entries are shared with this instance. Buff
	/// data, hit data and add-damage objects are rebuilt as new objects. criticalRate,
	/// beyondCriticalRate, exclusiveItemID and skillLevelVariation are not copied, so the target
	/// keeps its own values.
	/// </summary>
	public void CopyTo(ref SkillData skillData)
	{
		skillData.aniName=aniName; // 공격 애니메이션 이름
		skillData.ignoreHit=ignoreHit;
		skillData.useDropObject=useDropObject;
		skillData.multiDropObjectCnt=multiDropObjectCnt;
		skillData.multiCreateDropObjectOnSignal=multiCreateDropObjectOnSignal;
		skillData.dropObjectDataList.Clear();
		if(dropObjectDataList != null)
		{
			skillData.dropObjectDataList.AddRange(dropObjectDataList.ToArray());
		}
		skillData.projectile=projectile;
		skillData.multiProjectile=multiProjectile;
		skillData.multiCreateOnSignal=multiCreateOnSignal;
		skillData.useProjectileObject=useProjectileObject;
		skillData.OffensiveLine=OffensiveLine;
		skillData.targetSign=targetSign;
		skillData.multiTargetType=multiTargetType;
		skillData.atkType=atkType;
		skillData.range=range;
		skillData.range_pvp=range_pvp;
		skillData.angle=angle;
		skillData.width=width;
		skillData.multiTargetRange=multiTargetRange;
		skillData.multiTargetRange_pvp=multiTargetRange_pvp;
		skillData.collisionPivotX=collisionPivotX;
		skillData.collisionPivotZ=collisionPivotZ;
		skillData.damageMul=damageMul;
		skillData.damageRate_byMaxHP=damageRate_byMaxHP;
		skillData.coolTime=coolTime;
		skillData.signalBeginCooltime=signalBeginCooltime;
		skillData.noMiss=noMiss;
		skillData.hitInterval=hitInterval;
		skillData.maxHitCount=maxHitCount;
		skillData.endFrame=endFrame;
		skillData.afterDelay=afterDelay;
		skillData.addDamageByAttackType=addDamageByAttackType != null ? new AddDamageByAttackType(addDamageByAttackType) : null;
		skillData.addDamageByShadow=addDamageByShadow != null ? new AddDamageByShadow(addDamageByShadow) : null;
		skillData.addDamageByClassType=addDamageByClassType != null ? new AddDamageByClassType(addDamageByClassType) : null;
		skillData.moveToTarget=moveToTarget;
		skillData.moveToTargetPivotX=moveToTargetPivotX;
		skillData.moveToTargetPivotZ=moveToTargetPivotZ;
		skillData.moveSpeed=moveSpeed;
		skillData.moveXSpeed=moveXSpeed;
		skillData.moveStartFrame=moveStartFrame;
		skillData.moveEndFrame=moveEndFrame;
		skillData.rotateToTarget=rotateToTarget;
		skillData.rotateType=rotateType;
		skillData.rotateAngle=rotateAngle;
		skillData.maxRotateAngleSpeed=maxRotateAngleSpeed;
		skillData.rotateStartFrame=rotateStartFrame;
		skillData.rotateEndFrame=rotateEndFrame;
		skillData.moveInfoList.Clear();
		if(moveInfoList != null)
		{
			skillData.moveInfoList.AddRange(moveInfoList);
		}
		// Copied so the target reads the same move and rotate segments.
		skillData.moveInfoIndex=moveInfoIndex;
		skillData.rotateInfoIndex=rotateInfoIndex;
		skillData.cancelTime=cancelTime;
		skillData.useTeamBuff=useTeamBuff;
		skillData.usePartyPlayTeambuff=usePartyPlayTeambuff;
		skillData.buffData = new BuffData2(buffData);
		skillData.buffData2 = new BuffData2(buffData2);
		skillData.subBuffDatas.Clear();
		skillData.subBuffDatas.AddRange(subBuffDatas);
		skillData.onHitBuff=onHitBuff;
		skillData.targetHitType=targetHitType;
		skillData.normalHit=new HitData(normalHit);
		skillData.criticalHit = new HitData(criticalHit);
		skillData.skillIcon=skillIcon;
		skillData.hitSoundName=hitSoundName;
		skillData.nextAni=nextAni;
		skillData.nextAniRate=nextAniRate;
		skillData.nextAniList.Clear();
		if(nextAniList != null)
		{
			skillData.nextAniList.AddRange(nextAniList);
		}
		skillData.lookTarget=lookTarget;
		skillData.checkTarget = checkTarget;
		skillData.skillIndex=skillIndex;
		skillData.condition=condition;
		skillData.condParam=condParam;
		skillData.atkChildProp=atkChildProp;
		skillData.maxCheckHitCount=maxCheckHitCount;
		skillData._enforceRotateY=_enforceRotateY;
		skillData.firstHitFrame = firstHitFrame;
	}

	public bool IsUsingHealSkill()
	{
		// buffData and buffData2 must be non-null before this runs.
		if(BuffManager.IsHeal(buffData.type) || BuffManager.IsHeal(buffData2.type))
		{
			return true;
		}
		for (int i = 0; i < subBuffDatas.Count; i++)
		{
			if(BuffManager.IsHeal(subBuffDatas[i].type))
			{
				return true;
			}
		}
		return false;
	}

	public bool hasBuffType(BuffType type)
	{
		// Needs non-null buffData and buffData2, the same as IsUsingHealSkill.
		if (type == buffData.type || type == buffData2.type )
		{
			return true;
		}
		for(int i = 0; i < subBuffDatas.Count; i++)
		{
			if (type == subBuffDatas[i].type)
			{
				return true;
			}
		}
		return false;

	}

	static Dictionary<string, int> _value_of_marker_faceAngle = null;

	/// <summary>
	/// Writes the override values onto this instance. Fields the level does not list keep their
	/// current values, so going to a lower level does not undo earlier overrides. Level 0 or below
	/// only logs a message.
	/// </summary>
	public void SetSkillLevel(int level){
		if(level <= 0){
			Debug.Log("levelValue <= 0");
			return;
		}

        // Only the first entry with this exact level is used. A level with no entry changes
        // nothing.
        SkillLevelVariation target = skillLevelVariation.Find(
            delegate(SkillLevelVariation d)
            {
                return d.level == level;
            }
        );

        if (target != null)
        {
            for (int index = 0, max = target.elements.Count; index < max; index++)
            {
                SkillLevelElement element = target.elements[index];
                if (null != element)
                {
                    object targetObject = null;

                    // 데이터 종류가 무엇인가...skillData나 buffData2...
                    if (element.dataType == memberDataType.SkillData)
                    {
                        // Elements of any other dataType are skipped without a message.
                        targetObject = this;
                    }

                    if (null != targetObject)
                    {
                        // 이하, FieldInfo field를 다룬다. 스킬 레벨이 오르면서 존재하는 필드를 다루는 것임.
                        FieldInfo field = targetObject.GetType().GetField(element.fieldName);
                        if (field != null)
                        {
                            // Base 타입을 다룬다.
                            Type fieldType = field.FieldType;
                            // Buff data and list fields go through SkillManager. The remaining
                            // branch handles only int, float and string, so fields of other types,
                            // bool included, are ignored.
                            if (fieldType == typeof(BuffData2))
                            {
                                SkillManager.SkillLevelOption_Base<BuffData2>(element, ref field, ref targetObject);
                            }
                            else if (fieldType == typeof(List<BuffData2>))
                            {
                                SkillManager.SkillLevelOption_List<BuffData2>(element, ref field, ref targetObject);
                            }
                            else if (fieldType == typeof(List<OptionableSkillMoveData>))
                            {
                                SkillManager.SkillLevelOption_List<OptionableSkillMoveData>(element, ref field, ref targetObject);
                            }
                            else if (fieldType == typeof(List<OptionableNextAniData>))
                            {
                                SkillManager.SkillLevelOption_List<OptionableNextAniData>(element, ref field, ref targetObject);
                            }
                            else
                            {
                                // 이하, string이 아닌 것에 대해, 타입 캐스팅을 수행하기 위해(converting) 코드를 넣어 둔 것이다.
                                // 새롭게 필드에 대해 데이터를 다루기 위해서는, 아래와 같은 스타일의 코드를 추가 해야만 할 것이다.
                                // 여기서는 int, float, string으로 변환이 가능합니다.
                                switch (fieldType.ToString())
                                {
                                    // Convert reads a float with the invariant culture. A null
                                    // value gives 0, and text such as "1.5" throws
                                    // FormatException, which is logged. Text too large for the
                                    // type throws OverflowException, which this catch does not
                                    // handle.
                                    case "System.Int32":
                                        {
                                            try
                                            {
                                                // Int32로 컨버팅이 되는지, 되지 않는지?
                                                field.SetValue(targetObject, Convert.ToInt32(element.value));
                                            }
                                            catch (System.FormatException fe)
                                            {
                                                Debug.LogError(fe); // 형식 포맷이 올바르지 않습니다! 라는 메시지가 나온다.
                                            }
                                            break;
                                        }
                                    case "System.Single":
                                        {
                                            try
                                            {
                                                // Float으로 컨버팅이 되는지, 되지 않는지?
                                                field.SetValue(targetObject, Convert.ToSingle(element.value, System.Globalization.CultureInfo.InvariantCulture));
                                            }
                                            catch (System.FormatException fe)
                                            {
                                                Debug.LogError(fe);
                                            }
                                            break;
                                        }
                                    case "System.String":
                                        {
                                            field.SetValue(targetObject, element.value);
                                            break;
                                        }
                                }
                            }
                        }
                    } // end of (null != targetObject)
                }
                else
                {
                    Debug.LogError("element has null.");
                }
            } // end loop for
        } // end of (target != null)
	}
}
