/*
 * Holds buff definitions and the runtime buff instances built from them. BuffData2 is the
 * serializable record of a buff as authored. BonusBuffData carries extra values that are matched
 * to a buff by the name of its type. BuffData is built from a BuffData2 and stores its main values
 * in TorraLor wrappers through hiding properties. It also records the caster, picks random types,
 * scales duration by tenacity, applies a bonus once, counts down each frame and filters targets by
 * side. A typical path is construct, then SetCaster, SetBonusStat, SetCalculateBuffTime and
 * InitDotData, then IsBuffEnd once per frame until it returns true.
 */
using UnityEngine;
using System;
using TORRALOR;

[System.Serializable]
public class BuffData2
{
	/// <summary>
	/// Which side or group the buff is aimed at; CheckTargetCodition uses targetCodition to narrow
	/// this per pair of units.
	/// </summary>
	public BuffTarget 	target;
	public BuffTargetCodition targetCodition;
	public BuffType		type;
	/// <summary>
	/// Seconds, not wrapped here; BuffData hides this and the following numeric fields with
	/// wrapper-backed properties of the same names.
	/// </summary>
	public float		delay = 0.0f;
	/// <summary>
	/// Duration in seconds; -999 is read by SetCalculateBuffTime as an endless buff.
	/// </summary>
	public float		time;
	public float		tick;
	public float		grade = 0.0f;
	public float		param1 = 0.0f;
	public float		param2 = 0.0f;
	public float		param3 = 0.0f;
	public float		param4 = 0.0f;
	public bool 		displayTxt = true;
	public string 		staticDisplayTxtName = string.Empty;
	public string 	staticDisplayEffName = string.Empty;
	public bool 		displayEff = true;
	public bool		useMaterialChange = false;
	public bool 		groupBuf = false;
	public bool 		stackBuf = false;
	public bool			ignoreTenacity = false;
	public bool			ignoreCleanse = false;
    public SkillCondition skillCondition;
	/// <summary>
	/// For RandomBuff types this is a comma-separated list of BuffType integers; for
	/// RandomBuff_EachType, Shadow2 and Shadow3 it is JSON parsed by BuffData.ParsingParamString.
	/// </summary>
	public string		paramString;
	public string		materialName = string.Empty;
	public bool			maintainTag = false;
	public BuffCancelConditon cancelCondition;
	public float		cancelParam = 0.0f;
	/// <summary>
	/// Holds the parsed paramString object and is not serialized, so it is rebuilt at runtime and
	/// doubles as a parse cache shared by every BuffData made from this record.
	/// </summary>
	[NonSerialized]
	public BaseBuffInfoStatic randomBuffData_Each = null;

	public BuffData2() {}
	public BuffData2( BuffData2 source ) {
		// A null source leaves every field at its default instead of throwing.
		if ( source == null ) return;

		target				= source.target;
		targetCodition		= source.targetCodition;
		type				= source.type;
		delay				= source.delay;
		time				= source.time;
		tick				= source.tick;
		grade				= source.grade;
		param1				= source.param1;
		param2				= source.param2;
		param3				= source.param3;
		param4				= source.param4;
		paramString			= source.paramString;
		maintainTag			= source.maintainTag;
		displayTxt			= source.displayTxt;
		staticDisplayTxtName = source.staticDisplayTxtName;
		displayEff			= source.displayEff;
		staticDisplayEffName = source.staticDisplayEffName;
		useMaterialChange	= source.useMaterialChange;
		materialName		= source.materialName;
		groupBuf			= source.groupBuf;
		stackBuf			= source.stackBuf;
		ignoreTenacity		= source.ignoreTenacity;
		ignoreCleanse		= source.ignoreCleanse;
		skillCondition		= source.skillCondition;
		cancelCondition		= source.cancelCondition;
		cancelParam			= source.cancelParam;
		// Copies the reference only, so both records point at the same parsed object.
		randomBuffData_Each = source.randomBuffData_Each;
	}
}

public class BonusBuffData : JsonParser<BonusBuffData>
{
	/// <summary>
	/// Caches the type resolved from typeName; None means not resolved yet, and a name matching no
	/// member makes every get rescan the enum.
	/// </summary>
	BuffType _type = BuffType.None;
	public TorraLorFloat delay	= new TorraLorFloat(0.0f);
	public TorraLorFloat time		= new TorraLorFloat(0.0f);
	public TorraLorFloat tick		= new TorraLorFloat(0.0f);
	public TorraLorFloat grade	= new TorraLorFloat(0.0f);
	public TorraLorFloat param1	= new TorraLorFloat(0.0f);
	public TorraLorFloat param2	= new TorraLorFloat(0.0f);
	public TorraLorFloat param3	= new TorraLorFloat(0.0f);
	public TorraLorFloat param4	= new TorraLorFloat(0.0f);

	string typeName = string.Empty;

	/// <summary>
	/// Resolves lazily by comparing each BuffType member's name to typeName with
	/// CommonUtil.IsSameString, keeping the first match; for example typeName "Protection" yields
	/// BuffType.Protection, and SetBonusStat compares this to the buff's own type.
	/// </summary>
	public new BuffType type
	{
		get {
			if (_type == BuffType.None) {
				BuffType[] values = Enum.GetValues(typeof(BuffType)) as BuffType[];
				for (int i = 0, length = values.Length;i < length;i++) {
					if(CommonUtil.IsSameString(values[i].ToString(), typeName)) {
						_type = values[i];
						break;
					}
				}
			}
			return _type;
		}
	}
}

public class BuffData : BuffData2
{
	/// <summary>
	/// Optional per-type behaviour object, created by SetBehavior only for the types it lists and
	/// otherwise left null.
	/// </summary>
	public BuffBehavior.Behavior buffBehavior;
	private bool maintainTag_ = false;
	private bool groupBuf_ = false;
	private bool stackBuf_ = false;
	private TorraLorInt		type_		= new TorraLorInt(0);
	private TorraLorInt		subtype_	= new TorraLorInt(0);
	private TorraLorInt 		target_		= new TorraLorInt(0);
	private TorraLorInt 		targetCodition_		= new TorraLorInt(0);
	private TorraLorFloat		delay_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		time_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		tick_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		grade_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		param1_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		param2_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		param3_		= new TorraLorFloat(0.0f);
	private TorraLorFloat		param4_		= new TorraLorFloat(0.0f);
	private TorraLorInt		tempParam1_	= new TorraLorInt(0);
	private TorraLorInt		tempParam2_	= new TorraLorInt(0);
	private TorraLorInt tempParam3_ = new TorraLorInt(0);
	/// <summary>
	/// -1 is the starting value until a sub-target is assigned.
	/// </summary>
	private TorraLorLong		subTargetCNS_ = new TorraLorLong(-1);
	/// <summary>
	/// Both counters start at -1 and are set by InitDotData; dotMaxCnt stays -1 for an endless
	/// buff.
	/// </summary>
	private TorraLorInt dotCnt_ = new TorraLorInt(-1);
	private TorraLorInt dotMaxCnt_ = new TorraLorInt(-1);
	private GameObject _caster = null;
	/// <summary>
	/// Stays -1 whenever no AI backs the caster.
	/// </summary>
	private long _csn = -1;
	/// <summary>
	/// The caster AI is held through a weak reference, and casterAI reads it back through Target.
	/// </summary>
	private WeakReference<AI> _casterAI = null;
	public GameObject trigger = null;
	private int m_skillIndex = -1;
	private bool m_Buff1 = true;
	private bool m_IsPassiveBuff = false;
	private bool m_IsLeaderBuff = false;
	private bool m_IsSubBuff = false;
	private int m_subBuffIndex = -1;
	/// <summary>
	/// -1 in _orderIndex, _comboIndex, m_skillIndex and m_subBuffIndex means the index is unset;
	/// isComboBuff tests _comboIndex against -1.
	/// </summary>
	private int _orderIndex = -1;
	private int _comboIndex = -1;
    private bool isSetBuffBonusStat;

	/// <summary>
	/// These public fields hide the base ones, so code that sees a BuffData as BuffData2 reads the
	/// base fields, which the constructor below never writes.
	/// </summary>
	public new bool maintainTag;
	public new bool groupBuf;
	public new bool stackBuf;

	public BuffData() {}
	/// <summary>
	/// Assigning through the hiding properties puts values in the wrappers, not in the base fields;
	/// buffdata must not be null, as it is read without a check.
	/// </summary>
	public BuffData( BuffData2 buffdata ) {
		target				= buffdata.target;
		targetCodition		= buffdata.targetCodition;
		// type must be set before ParsingParamString, because that method chooses what to parse by
		// type.
		type				= buffdata.type;
		subType				= BuffType.None;
		delay				= buffdata.delay;
		time				= buffdata.time;
		tick				= buffdata.tick;
		grade				= buffdata.grade;
		param1				= buffdata.param1;
		param2				= buffdata.param2;
		param3				= buffdata.param3;
		param4				= buffdata.param4;
		paramString			= buffdata.paramString;
		maintainTag			= buffdata.maintainTag;
		displayTxt			= buffdata.displayTxt;
		staticDisplayTxtName = buffdata.staticDisplayTxtName;
		displayEff			= buffdata.displayEff;
		staticDisplayEffName = buffdata.staticDisplayEffName;
		useMaterialChange	= buffdata.useMaterialChange;
		materialName		= buffdata.materialName;
		groupBuf			= buffdata.groupBuf;
		stackBuf			= buffdata.stackBuf;
		ignoreTenacity		= buffdata.ignoreTenacity;
		ignoreCleanse		= buffdata.ignoreCleanse;
		skillCondition		= buffdata.skillCondition;
		cancelCondition		= buffdata.cancelCondition;
		cancelParam			= buffdata.cancelParam;
		// Also fills buffdata.randomBuffData_Each when it was empty, so later copies of the same
		// record skip parsing.
		ParsingParamString(buffdata);
	}

	/// <summary>
	/// 버프 수행관를 줍니다.
	/// </summary>
	public void SetBehavior()
	{
		// Creates the behaviour once; later calls keep the existing object even if type has
		// changed.
		if(buffBehavior == null) {
			switch(type) {
			case BuffType.Transform_Ready:		buffBehavior = new BuffBehavior.Transform_Ready(this);	break;
			case BuffType.Transform_State:		buffBehavior = new BuffBehavior.Transform_State(this);	break;
			case BuffType.Protection:			buffBehavior = new BuffBehavior.Protection(this);	break;
            case BuffType.Protection_Sub:       buffBehavior = new BuffBehavior.Protection_Sub(this);break;
			case BuffType.Ignore_ByDamageType:	buffBehavior = new BuffBehavior.Ignore_ByDamageType(this);	break;
			// The _L variant reuses the Ignore_ByDamageType behaviour class.
			case BuffType.Ignore_ByDamageType_L: buffBehavior = new BuffBehavior.Ignore_ByDamageType(this); break;
			case BuffType.LinkDamage:			buffBehavior = new BuffBehavior.LinkDamage(this);	break;
			case BuffType.LinkDamage_Sub:		buffBehavior = new BuffBehavior.LinkDamage_Sub(this);	break;
			}
		}
	}
    /// <summary>
    /// 초기화 시켜주는 함수
    /// </summary>
    public void InitBuffData()
    {
        switch (type)
        {
            case BuffType.Absol_Defense:
                // Mathf.RoundToInt rounds to the nearest integer with halves going to the even
                // one, e.g. 2.6 -> 3 and 2.5 -> 2.
                tempParam1 = Mathf.RoundToInt(param1);
                break;
        }
    }

	public GameObject caster { get { return _caster; } }
	public long csn { get { return _csn; } }
	public AI casterAI {
		get {
			if(_casterAI == null) {
				return null;
			} else {
				return _casterAI.Target;
			}
		}
	}
	public int orderIndex { get { return _orderIndex; } set{ _orderIndex = value; } }
	public int skillIndex { get{ return m_skillIndex; } set {m_skillIndex = value; }}
	public bool buff1 { get{ return m_Buff1; } set {m_Buff1 = value; }}
	/// <summary>
	/// True only for a buff that is neither buff1 nor a sub-buff.
	/// </summary>
	public bool buff2 { get{ return !m_Buff1 && !m_IsSubBuff; }}
	public bool isSubBuff {get { return m_IsSubBuff; } set {m_IsSubBuff = value;}}
	public int subBuffIndex { get {return m_subBuffIndex; } set { m_subBuffIndex = value; }}
	public bool isPassiveBuff { get{ return m_IsPassiveBuff; } set {m_IsPassiveBuff = value; }}
	public bool isLeaderBuff { get{ return m_IsLeaderBuff; } set {m_IsLeaderBuff = value; }}
	public bool isComboBuff { get{ return (_comboIndex == -1) ? false : true; } }
	public int comboBuffIndex { get{ return _comboIndex; } set { _comboIndex = value; } }

	/// <summary>
	/// Works in two steps: parse the source's paramString once into buffdata.randomBuffData_Each,
	/// then give this instance its own copy through the info class's copy constructor. Types other
	/// than RandomBuff_EachType, Shadow2 and Shadow3 get nothing.
	/// </summary>
	private void ParsingParamString(BuffData2 buffdata)
	{
		BaseBuffInfoStatic data = null;

		if (buffdata.randomBuffData_Each == null) {
			switch(type) {
			case BuffType.RandomBuff_EachType:
				data = JsonUtil.Parse<RandomBuffInfoStatic>(buffdata.paramString);
					break;
			case BuffType.Shadow2:
			case BuffType.Shadow3:
				data = JsonUtil.Parse<ShadowInfoStatic>(buffdata.paramString);
				break;
			}
			// Stores the parse result on the source, so every later BuffData built from the same
			// source copies it instead of parsing again.
			if (data != null) {
				buffdata.randomBuffData_Each = data;
			}
		}

		if (buffdata.randomBuffData_Each != null) {
			switch(type) {
			case BuffType.RandomBuff_EachType:
				// A fresh copy per instance keeps one buff's random data separate from the shared
				// cached object.
				randomBuffData_Each = new RandomBuffInfoStatic(buffdata.randomBuffData_Each);
				break;
			case BuffType.Shadow2:
			case BuffType.Shadow3:
				randomBuffData_Each = new ShadowInfoStatic(buffdata.randomBuffData_Each);
				break;
			}
		}
	}

	/// <summary>
	/// These properties hide the base fields and store their values in the TorraLor wrappers. Enums
	/// are stored as their int value.
	/// </summary>
	public new BuffType type		{ get { return (BuffType)type_.get();	} set { type_.set((int)value); }}
	public new BuffType subType		{ get { return (BuffType)subtype_.get(); } set { subtype_.set((int)value); } }
	public new BuffTarget target	{ get { return (BuffTarget)target_.get();	} set { target_.set((int)value); }}
	public new BuffTargetCodition	targetCodition			{ get { return (BuffTargetCodition)targetCodition_.get(); } set { targetCodition_.set((int)value); }}
	public new float delay			{ get { return delay_.get();	} set { delay_.set(value); }}
	public new float time			{ get { return time_.get(); } set { time_.set(value); }}
	public new float tick			{ get { return tick_.get();	} set { tick_.set(value); }}
	public new float grade			{ get { return grade_.get();	} set { grade_.set(value); }}
	public new float param1			{ get { return param1_.get();	} set { param1_.set(value); }}
	public new float param2			{ get { return param2_.get();	} set { param2_.set(value); }}
	public new float param3			{ get { return param3_.get();	} set { param3_.set(value); }}
	public new float param4			{ get { return param4_.get();	} set { param4_.set(value); }}
	public int tempParam1			{ get { return tempParam1_.get();	} set { tempParam1_.set(value); }}
	public int tempParam2			{ get { return tempParam2_.get();	} set { tempParam2_.set(value); }}
	public int tempParam3			{ get { return tempParam3_.get(); } set { tempParam3_.set(value); } }
	public long subTargetCSN		{ get { return subTargetCNS_.get(); } set { subTargetCNS_.set(value); } }
	public int	dotCnt				{ get { return dotCnt_.get(); } set { dotCnt_.set(value); } }
	public int	dotMaxCnt			{ get { return dotMaxCnt_.get(); } set { dotMaxCnt_.set(value); } }

	public bool IsBuffEnd()
	{
		// Subtracts one frame's Time.deltaTime on each call, so calling it more than once per
		// frame shortens the buff; e.g. time 1.0 with deltaTime 0.016 leaves 0.984.
		time = time - Time.deltaTime;
		// With OnDead, the buff ends on the same call once its caster AI reports death; a
		// collected or missing caster skips this check.
		if(this.cancelCondition == BuffCancelConditon.OnDead && this.casterAI != null && this.casterAI.IsDead()) {
			time = 0.0f;
		} 

		// An infinite time never reaches zero, so such a buff ends only through the OnDead cancel.
		if ( time <= 0.0f ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only RandomBuff and RandomDebuff count; RandomBuff_EachType is checked by the method below.
	/// </summary>
	public bool IsRandomBuffType() {
		switch(type) {
		case BuffType.RandomBuff:
		case BuffType.RandomDebuff:
			return true;
		}
		return false;
	}

	public bool IsRandomBuffType_EachType() {
		switch(type) {
		case BuffType.RandomBuff_EachType:
			return true;
		}
		return false;
	}
	
	public bool IsLockSkillBuffType()
	{
		switch(type)
		{
		case BuffType.SkillLock:
		case BuffType.SkillLock_Heal:
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 버프들의 Type을 랜덤으로 돌려줍니다.
	/// </summary>
	/// <returns></returns>
	public BuffType SetTypeAtRandomValue()
	{
		// Returns None without changing type when there is no list to choose from.
		if ( string.IsNullOrEmpty(paramString) ) {
			return BuffType.None;
		}

		string[] TempArray = new string[] {","};
		// E.g. "3,,7,12" splits into three entries because empty entries are dropped; Random.Range
		// with ints excludes the upper bound, so each entry has an equal chance.
		string[] RandomArray = paramString.Split(TempArray, System.StringSplitOptions.RemoveEmptyEntries);
		// Overwrites this buff's type with the choice; int.Parse throws on any entry that is not
		// an integer.
		type = (BuffType)int.Parse(RandomArray[UnityEngine.Random.Range(0, RandomArray.Length)]);
		return type;
	}

	/// <summary>
	/// The parameter named type hides the type property inside this method, and unlike
	/// SetTypeAtRandomValue the result is only returned, never stored.
	/// </summary>
	public BuffType SetTypeAtRandomValue_EachType(CharacterAttackType type)
	{
		BuffType result = BuffType.None;

		int[] buffTypes = null;
		int[] rates = null;
		var randomInfo = randomBuffData_Each as RandomBuffInfoStatic;

		if (randomInfo != null) {
			switch(type) {
			case CharacterAttackType.Defense:
				buffTypes = randomInfo.buffTypes1;
				rates = randomInfo.rates1;
				break;
			case CharacterAttackType.Attack:
				buffTypes = randomInfo.buffTypes2;
				rates = randomInfo.rates2;
				break;
			case CharacterAttackType.Complex:
				buffTypes = randomInfo.buffTypes3;
				rates = randomInfo.rates3;
				break;
			case CharacterAttackType.Support:
				buffTypes = randomInfo.buffTypes4;
				rates = randomInfo.rates4;
				break;
			// Any attack type without its own case uses the first set.
			default:
				buffTypes = randomInfo.buffTypes1;
				rates = randomInfo.rates1;
				break;
			}

			// Weighted pick: e.g. rates {50,30,20} give total 100; a roll of 65 leaves 15 after
			// the first rate and -15 after the second, so buffTypes[1] wins.
			int total = 0;
			int length = rates.Length;
			for(int i=0 ; i<length ; ++i) {
				total += rates[i];
			}

			// If every rate is 0, total is 0, the roll is 0, nothing goes below zero and None is
			// returned.
			int rand = UnityEngine.Random.Range(0, total);
			for(int i=0 ; i<length ; ++i) {
				rand -= rates[i];
				if ( rand < 0 ) {
					result = (BuffType)buffTypes[i];
					break;
				}
			}

		} else {
			Debug.LogError ( "Error : randomBuffdata is Null at SetTypeAtRandomValue_EachType." );
		}
		return result;
	}
	/// <summary>
	/// 버프의 해제 시간을 계산해 줍니다.
	/// 디버프인경우 계산된 값을 디버프에 곱 합니다. (ex:100초->30초)
	/// </summary>
	/// <returns>The calculate buff time.</returns>
	/// <param name="tenacity">Tenacity.</param>
	public float SetCalculateBuffTime(float tenacity)
	{
		// -999 marks an endless buff and maps to infinity.
		if(time == -999.0f) {
			return float.PositiveInfinity;
		} else if ( BuffManager.IsDebuff(this) ) {
			// E.g. a 10-second debuff with tenacity 0.25 lasts 7.5 seconds.
			return ( time * (1.0f - tenacity) );
		}
		return time;
	}
	public float SetCalculateBuffTime(AI ai)
	{
		if(time == -999.0f) {
			return float.PositiveInfinity;
		} else if(BuffManager.IsDebuff(this) && ai != null && trigger == null && ignoreTenacity == false) {
			float tenacity = ai.status.tenacity;
			// A Tenacity_RateUp buff on the target adds its param1 to the base tenacity, e.g. 0.3
			// + 0.2 = 0.5, so an 8-second debuff lasts 4.
			if(ai._buffManager.IsExist(BuffType.Tenacity_RateUp)) {
				var buff = ai._buffManager.GetBuffData(BuffType.Tenacity_RateUp);
				if(buff != null) {
					tenacity += buff.param1;
				}
			}
			// The equipment ability table adjusts tenacity in place, and the cap at 1.0 after it
			// keeps the result from going below zero seconds.
			TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitRateValue(EquipAbilityType.TENACITY, ref tenacity);
			tenacity = Mathf.Min(tenacity, 1.0f);
			return ( time * (1.0f - tenacity) );
		}
		return time;
	}

    /// <summary>
    /// 보너스 스텟을 합니다.
    /// </summary>
    /// <param name="bonusBuff"></param>
    public void SetBonusStat(BonusBuffData bonusBuff)
    {
        // The flag makes the bonus apply at most once per buff, and Clone and Replace carry it
        // over.
        if (isSetBuffBonusStat)
        {
            return;
        }
        
        if (bonusBuff != null)
        {
            // A bonus for another type is ignored without setting the flag, so a later matching
            // bonus can still apply.
            if (bonusBuff.type == type)
            {
                delay += bonusBuff.delay.get();
                // A negative time, such as the -999 endless marker, is left as it is instead of
                // being extended.
                if (time >= 0.0f)
                {
                    time += bonusBuff.time.get();
                }
                tick += bonusBuff.tick.get();
                grade += bonusBuff.grade.get();
                // A bonus param of -999 resets the param to 0; otherwise it adds, e.g. 10 + 5 =
                // 15.
                param1 = bonusBuff.param1.get().Equals(-999.0f) ? 0.0f : param1 + bonusBuff.param1.get();
                param2 = bonusBuff.param2.get().Equals(-999.0f) ? 0.0f : param2 + bonusBuff.param2.get();
                param3 = bonusBuff.param3.get().Equals(-999.0f) ? 0.0f : param3 + bonusBuff.param3.get();
                param4 = bonusBuff.param4.get().Equals(-999.0f) ? 0.0f : param4 + bonusBuff.param4.get();
                isSetBuffBonusStat = true;
            }
        }
        else
        {
            // A null bonus leaves the flag unset.
            Debug.LogError("bonusBuff has null.");
        }
    }

	public void InitDotData()
	{
		dotCnt = 0;
		if(float.IsInfinity(time)) {
			dotMaxCnt = -1;
		} else {
			// Counts whole ticks that fit in the duration, e.g. time 10 and tick 3 give 3.
			dotMaxCnt = Mathf.FloorToInt(time / tick);
		}
	}

	/// <summary>
	/// Looks for an AI on the object or its children; without one, only the GameObject is kept and
	/// csn stays -1.
	/// </summary>
	public void SetCaster(GameObject caster) {
		if(caster == null) {
			Debug.LogWarning ( "SetCaster() caster is Null.(BuffType : " + type + ")" );
		}

		AI ai = null;
		if (caster != null) {
			ai = caster.GetComponentInChildren<AI>();
		}
		if (ai != null) {
			SetCaster(ai);
		} else {
			// NOTE: AI 컴포넌트를 찾지 않는 경우 예외처리. 게임오브젝트만 필요
			_casterAI = null;
			_csn = -1;
			_caster = caster;
		}
	}

	public void SetCaster ( AI caster ) {
		if(caster == null) {
			_casterAI = null;
			_caster = null;
			_csn = -1;
		} else {
			// Stores the AI weakly, with its root object and csn, so caster, casterAI and csn stay
			// consistent.
			_casterAI = new WeakReference<AI>(caster);
			_caster = caster.cachedRootGameObject;
			_csn = caster.csn;
		}
	}

	public virtual BuffData Clone()
	{
		// Builds a new instance field by field; type is set before ParsingParamString runs at the
		// end, which needs it.
		BuffData clone = new BuffData();
		clone.type = type;
		clone.subType = subType;
		clone.delay = delay;
		clone.time = time;
		clone.tick = tick;
		clone.grade = grade;
		clone.param1 = param1;
		clone.param2 = param2;
		clone.param3 = param3;
		clone.param4 = param4;
		clone.tempParam1 = tempParam1;
		clone.tempParam2 = tempParam2;
		clone.tempParam3 = tempParam3;
		clone.maintainTag = maintainTag;
		clone.paramString = paramString;
		clone.displayTxt = displayTxt;
		clone.displayEff = displayEff;
		// Goes through the GameObject overload, which searches the caster's object again for its
		// AI.
		clone.SetCaster(caster);
		clone.groupBuf = groupBuf;
		clone.stackBuf = stackBuf;
		clone.trigger = trigger;
		clone.m_Buff1 = m_Buff1;
		clone.m_IsPassiveBuff = m_IsPassiveBuff;
		clone.m_IsLeaderBuff = m_IsLeaderBuff;
		clone.m_skillIndex = m_skillIndex;
		clone.subTargetCSN = subTargetCSN;
		clone.target = target;
		clone.targetCodition = targetCodition;
		clone.skillCondition = skillCondition;
		clone.orderIndex = orderIndex;
		// The behaviour object is shared with the original, not recreated for the clone.
		clone.buffBehavior = buffBehavior;
		clone.staticDisplayEffName = staticDisplayEffName;
		clone.staticDisplayTxtName = staticDisplayTxtName;
		clone.useMaterialChange = useMaterialChange;
		clone.materialName = materialName;
		clone.cancelCondition = cancelCondition;
		clone.cancelParam = cancelParam;
		clone._comboIndex = _comboIndex;
		clone.isSetBuffBonusStat = isSetBuffBonusStat;
		clone.ignoreCleanse = ignoreCleanse;
		clone.ignoreTenacity = ignoreTenacity;
		clone.m_IsSubBuff = m_IsSubBuff;
		clone.m_subBuffIndex = m_subBuffIndex;
		// Passing this as the source means the original's parsed data, if any, is copied into a
		// separate object for the clone.
		clone.ParsingParamString(this);
		return clone;
	}

	/// <summary>
	/// Copies values from source into this existing instance; the sub-buff flags, sub-buff index,
	/// parsed random data and dot counters keep their current values.
	/// </summary>
	public virtual void Replace(BuffData source) {
		type = source.type;
		subType = source.subType;
		delay = source.delay;
		time = source.time;
		tick = source.tick;
		grade = source.grade;
		param1 = source.param1;
		param2 = source.param2;
		param3 = source.param3;
		param4 = source.param4;
		tempParam1 = source.tempParam1;
		tempParam2 = source.tempParam2;
		tempParam3 = source.tempParam3;
		maintainTag = source.maintainTag;
		paramString = source.paramString;
		displayTxt = source.displayTxt;
		displayEff = source.displayEff;
		// Resolves the caster again from source's GameObject.
		SetCaster(source.caster);
		groupBuf = source.groupBuf;
		stackBuf = source.stackBuf;
		trigger = source.trigger;
		m_Buff1 = source.m_Buff1;
		m_IsPassiveBuff = source.m_IsPassiveBuff;
		m_IsLeaderBuff = source.m_IsLeaderBuff;
		m_skillIndex = source.m_skillIndex;
		target = source.target;
		targetCodition = source.targetCodition;
		skillCondition = source.skillCondition;
		buffBehavior = source.buffBehavior;
		staticDisplayEffName = source.staticDisplayEffName;
		staticDisplayTxtName = source.staticDisplayTxtName;
		useMaterialChange = source.useMaterialChange;
		materialName = source.materialName;
		cancelCondition = source.cancelCondition;
		cancelParam = source.cancelParam;
		_comboIndex = source._comboIndex;
        isSetBuffBonusStat = source.isSetBuffBonusStat;
		ignoreCleanse = source.ignoreCleanse;
		ignoreTenacity = source.ignoreTenacity;
		subTargetCSN = source.subTargetCSN;
		orderIndex = source.orderIndex;
    }

	/// <summary>
	/// Decides whether dest may receive this buff when hitter applies it; a missing AI on either
	/// side passes.
	/// </summary>
	public bool CheckTargetCodition(AI hitter, AI dest) {
		if (hitter == null || dest == null) {
			// 대상인 AI가 없는 경우 (Obj 등)
			return true;
		}

		if (targetCodition == BuffTargetCodition.None) {
			return true;
		}

		// The ExcludeCaster variants first reject the caster targeting itself, then fall through
		// to the same side checks as their plain forms.
		if (targetCodition == BuffTargetCodition.AllExcludeCaster || targetCodition == BuffTargetCodition.AllyExcludeCaster || targetCodition == BuffTargetCodition.EnemyExcludeCaster)
		{
			if (hitter == dest)
			{
				return false;
			}
		}

		// In PvP mode sides are IsPvPPlayer against IsEnemy; elsewhere IsPlayer against IsMob.
		// E.g. on a normal stage, Enemy with a player hitter and a mob dest returns true.
		if (targetCodition == BuffTargetCodition.All || targetCodition == BuffTargetCodition.AllExcludeCaster) {
			return true;
		} else if (targetCodition == BuffTargetCodition.Enemy || targetCodition == BuffTargetCodition.EnemyExcludeCaster) {
			// 플레이어인 경우: 몬스터가 적군.
			// 몬스터인경우: 플레이어가 적군.

			if (SharedData.IsPvPMode()) {
				// PvP 모드의 경우 - PvP를 우선 판단
				if(hitter.IsPvPPlayer()) {
					return dest.IsEnemy();
				}
				else if(hitter.IsEnemy()) {
					return dest.IsPvPPlayer();
				}
			} else {
				// 일반 스테이지
				if(hitter.IsPlayer()) {
					return dest.IsMob();
				}
				else if(hitter.IsMob()) {
					return dest.IsPlayer();
				}
			}
		} else if (targetCodition == BuffTargetCodition.Ally || targetCodition == BuffTargetCodition.AllyExcludeCaster) {
			// 플레이어인 경우: 플레이어가 동료.
			// 몬스터인경우: 몬스터가 동료.

			if (SharedData.IsPvPMode()) {
				// PvP 모드의 경우 - PvP를 우선 판단
				if(hitter.IsPvPPlayer()) {
					return dest.IsPvPPlayer();
				}
				else if(hitter.IsEnemy()) {
					return dest.IsEnemy();
				}
			} else {
				// 일반 스테이지
				if(hitter.IsPlayer()) {
					return dest.IsPlayer();
				}
				else if(hitter.IsMob()) {
					return dest.IsMob();
				}
			}
		}
		// Reached when the condition is not handled above or the hitter fits neither side, so the
		// buff is refused.
		return false;
	}
}
