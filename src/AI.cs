/*
 * Sets up a character's battle AI and holds its shared state. It keeps references to its managers
 * (skills, buffs, animation, navigation), its current target, its state objects and per-character
 * settings, and several properties cache the parent transform and GameObject on first use. Start
 * runs setup in a fixed order: starting HP by game mode, states and UI, idle, equipment skills,
 * training levels, effect caching, then building skillTable from the sorted skill list.
 * GetCharacterData picks its data source by pet, enemy or own character and by PvP guild mode.
 * ApplyExclusiveEquipData swaps entries in the signal, effect, sound, skill, passive, leader and
 * projectile lists at fixed indices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class AI : IComponentBase
{
	public AIData data = null;
	public AnimationData[] aniData = null;
	public CharacterStatus status = null;
	public BuffType[] _immuneList = null;
	public OppositeTheme _weekTheme = OppositeTheme.None;
	public bool enableHitShader = false;
	public AttachInfo[] attachInfoList = null;
	public int property;
    public string summonEffectPath = null;
    public bool AutoObstacleAvoidanceType = true;
	public State _idleState = null;
	public State _hitState = null;
	public State _dieState = null;
	public State _reviveState = null;
	public State _targetedState = null;
	public AI previousAI = null;
	public AI transformAI = null;
	public bool ignoreDeckBuff;
	public bool ignoreHit = false;
	public int limitmaxhp = 0;
	public int limitDamage;

	protected TargetingType targetingType;
	protected TargetingType staticTargetingType;
	protected State idleState;
	protected State targetedState;
	protected State hitState;
	protected State dieState;
	protected State reviveState;
	protected AIComponent _customAIComponent;
	protected AI ownerAI_;

	protected int shadowPassiveIndex_ = -1;

	/// <summary>
	/// Key that GetCharacterData uses to find this character's data; Start also passes it to the
	/// skill sort and the transform-enabled check.
	/// </summary>
	[HideInInspector] public long csn = -1;
	[HideInInspector] public int partyIndex = -1;
	[HideInInspector] public int characterId = -1;
	[HideInInspector] public int pvpIndex = -1;
	[HideInInspector] public int _AIPropIdx = -1;
	[HideInInspector] public float bonusScore = 0.0f;
	[HideInInspector] public Dictionary<SkillCondition, List<int>> passiveTable = new Dictionary<SkillCondition, List<int>>(new SkillConditionComparer());
	/// <summary>
	/// Filled in Start: each skill condition maps to positions in _skillManager.SkillList, taken
	/// after that list is sorted.
	/// </summary>
	[HideInInspector] public Dictionary<SkillCondition, List<int>> skillTable = new Dictionary<SkillCondition, List<int>>(new SkillConditionComparer());
	[HideInInspector] public Dictionary<SkillCondition, List<int>> condSkillTable = new Dictionary<SkillCondition, List<int>>(new SkillConditionComparer());
	[HideInInspector] public Dictionary<BuffCancelConditon, HashSet<BuffType>> buffCancelConditionTable = new Dictionary<BuffCancelConditon, HashSet<BuffType>>(new BuffCancelConditionComparer());
	[HideInInspector] public Vector3 mobRegenPoint = Vector3.zero;
	[HideInInspector] public GameObject[] linkedObjects;
	[HideInInspector] public GameObject NpcObjects = null;

	[HideInInspector] protected GameObject _targetObject;
	[HideInInspector] public Transform _targetTM;
	[HideInInspector] public AI _targetAI;

	[HideInInspector] public GameObject _tauntTargetObject;
	[HideInInspector] public GameObject _hitterObject;
	[HideInInspector] public GameObject _projectileObject;

	[HideInInspector] public SkillManager _skillManager;
	[HideInInspector] public BuffManager _buffManager;
	[HideInInspector] public AnimationController _aniCtrl;
	[HideInInspector] public HitData _hitData;
	[HideInInspector] public AudioSource _audioSource;
	[HideInInspector] public NavMeshAgent _navAgent;
	[HideInInspector] public CharacterMaterial _charMaterial;
	[HideInInspector] public NavMeshObstacle _navObstacle;
	[HideInInspector] public CharacterCombo.ComboList _comboList;
	[HideInInspector] public ChangeHitEffectName _changeeffectname;

	[HideInInspector] public bool _showStatusDebugInfo  = true;
	[HideInInspector] public Vector2 _statusGizmoPosition = new Vector2(0f, 40f);
	[HideInInspector] public Vector2 _statusGizmoSize = new Vector2(80f, 80f);

    [HideInInspector] public bool _bUsedSkill = false;
	[HideInInspector] public int randomSeed = 0;
	[HideInInspector] public StrategyType strategyType = StrategyType.None;
	[HideInInspector] public SummonType summonType = SummonType.None;
	[HideInInspector] public string hpBarPrefabPath;
	[HideInInspector] public bool _controlLock = false;
	List<BuffType> buffCancelConditionRemoveList = new List<BuffType>();
	[HideInInspector] public int maxHpBar;

	/// <summary>
	/// The AI sits on a child of the character root, so the root is the parent transform. A null
	/// result is not cached, so the lookup is retried until a parent exists.
	/// </summary>
	public Transform cachedRootTransform {
		get {
			if (rootTransform_ == null) {
				if (transform != null) {
					rootTransform_ = transform.parent;
				}
			}
			return rootTransform_;
		}
	}

	[HideInInspector] public bool isTriggerRegenMob = false;
	[HideInInspector] public float nDelay = 0.0f;
	[HideInInspector] public bool ignore_targeting = false;
    [HideInInspector] public bool hide_buffEffect = false;

	List<BuffTrigger> buffTriggerList = new List<BuffTrigger>();

	Dictionary<BuffType, List<int>> lockedSkillList = new Dictionary<BuffType, List<int>>(new BuffTypeComparer());

	[HideInInspector] public long giveTotalDamage = 0;

	private SpeciticEffectController skillControll = null;

    private int _dieCount = 0;
	public int DieCount
	{
		get { return _dieCount; }
		set { _dieCount = value; }
	}

    private GameObject _summonEffect = null;
    /// <summary>
    /// Loads the effect from "effect_new/" plus summonEffectPath on first access and keeps it. With
    /// an empty path it stays null and nothing is loaded.
    /// </summary>
    public GameObject summonEffect
    {
        get 
        {
            if(_summonEffect == null && !string.IsNullOrEmpty(summonEffectPath))
            {
                _summonEffect = AssetBundleLoader.Load<GameObject>("effect_new/"+  summonEffectPath);
            }
            return _summonEffect;
        }
    }

	protected HPBar _hpBar = null;
	public HPBar hpBar
	{
		get { return _hpBar; }
	}

	[HideInInspector] public EffectOnOff effectOnOff;

	/// <summary>
	/// The getter may return another object than the one set. If the target's Unit has an AI whose
	/// CheckInsteadOfMe gives a living AI, that AI's root GameObject is returned instead.
	/// </summary>
	public UnityEngine.GameObject targetObject
	{
		get
		{
			if(_targetObject != null)
			{
				Unit unit = _targetObject.GetComponent<Unit>();
				if(null != unit && null != unit.AI)
				{
					AI AI = unit.AI.CheckInsteadOfMe();
					if(AI != null && !AI.IsDead())
					{
						return AI.cachedRootGameObject;
					}
				}
			}
			return _targetObject;
		}
		// _targetAI and _targetTM are refreshed only when the new object has a Unit; otherwise
		// they keep their earlier values. Setting null clears all three.
		set
		{
			if(null != value)
			{
				_targetObject = value;
				Unit unit = _targetObject.GetComponent<Unit>();
				if(null != unit)
				{
					_targetAI = unit.AI;
					_targetTM = _targetAI.cachedRootTransform;
				}
			}
			else
			{
				_targetObject = null;
				_targetAI = null;
				_targetTM = null;
			}
		}
	}

	private bool _usingEnforceTargeting = false;
	public bool usingEnforceTargeting
	{
		get { return _usingEnforceTargeting; }
		set { _usingEnforceTargeting = value; }
	}

	/// <summary>
	/// In UnderTemple, EventDescent and Chaos the expression comes down to autoPlay ||
	/// _controlLock, so a control-locked character plays automatically there. Every other mode uses
	/// the shared flag alone.
	/// </summary>
	public bool IsAutoPlay
	{
		get {
            if(SharedData.GetGameMode() == GameMode.UnderTemple ||
                SharedData.GetGameMode() == GameMode.EventDescent ||
                SharedData.GetGameMode() == GameMode.Chaos)
            {
                return SharedData.autoPlay || ( !SharedData.autoPlay && _controlLock);
            }

            return SharedData.autoPlay;
		}	
	}

	public bool IsControl { get; set; }

	/// <summary>
	/// Sums the increases and decreases around a base of 1; for example, up 0.2 and down 0.1 give
	/// 1.1. cooltimeRate below works the same way.
	/// </summary>
	public float scaleRate
	{
		get {
			return 1+ scaleUpRate - scaleDownRate;
		}
	}

	public float cooltimeRate
	{
		get {
			return 1 + cooltimeUpRate - cooltimeDownRate;
		}
	}

	private float scaleUpRate = 0f;
	private float scaleDownRate = 0f;
	private float cooltimeUpRate = 0f;
	private float cooltimeDownRate = 0f;

	EffectController effectController;
	SoundController soundController;

    private Transform rootTransform_ = null;
    private GameObject rootGameObject_ = null;

    /// <summary>
    /// Cached like cachedRootTransform and null while there is no parent. Start and
    /// ApplyExclusiveEquipData dereference it, so the AI must already sit under its root.
    /// </summary>
    public GameObject cachedRootGameObject
    {
        get
        {
            if ( rootGameObject_ == null && transform != null && transform.parent != null )
            {
                rootGameObject_ = transform.parent.gameObject;
            }
            return rootGameObject_;
        }
    }

	private bool isSetStart_ = false;
	public bool isSetStart
	{
		get { return isSetStart_; }	
	}

	FreeMove _freeMove = null;
	Patrol _patrol = null;

	Vector3 tempVec3 = Vector3.zero;

	float scaleTimer = 0.3f;
	Vector3 fromScale = new Vector3(1.0f, 1.0f, 1.0f);
	Vector3 toScale = new Vector3(1.0f, 1.0f, 1.0f);

	// boss character hp min setting
	protected BossHPDownLimit _hpDownLimit = null;
	protected ProfileImage _profileImage;
	protected DamageText _scoreText;
	protected DamageText _coinText;
	protected bool _isNoReward;

	protected float elapsedTime_;
	protected State _curState;	

	int stateMask_;

	float CheckTimeStamp;
	float elapseHpChangeTime;
	long prevHp;

	List<long> _hitDamageList;

	StringBuilder descStatus = new StringBuilder(50);

	private CharacterType m_charType = CharacterType.Unknown;

    public CharacterType CharType
    {
        get { return m_charType; }
        set { m_charType = value; }
    }

	private int m_curPhaseIndex = -1;
	public int CurPhaseIndex
	{
		get { return m_curPhaseIndex; }
		set { m_curPhaseIndex = value; }
	}
	
	private bool m_isTransform = false;
	public bool IsTransform
	{
		get { return m_isTransform; }
		set { m_isTransform = value; }
	}

	private bool m_AIEnable = true;
	public bool AIEnable
	{
		get { return m_AIEnable; }
		set { m_AIEnable = value; }
	}

	private Vector3 m_direction = Vector3.zero;
	public Vector3 Direction
	{
		get
		{
			return m_direction;
		}
		set
		{
			m_direction = value;
		}
	}

	bool m_isVirtualPad = false;
	public bool isVirtualPad
	{
		get { return m_isVirtualPad; }
		set { m_isVirtualPad = value; }
	}

	bool m_isApplyEquipmentSkill = false;
	bool m_isEnableCharacterBlendColor = false;
	/// <summary>
	/// The setter goes through EnableCharacterBlendColor and does not write
	/// m_isEnableCharacterBlendColor itself; the getter reports that field.
	/// </summary>
	public bool isEnableCharacterBlendColor
	{
		get { return m_isEnableCharacterBlendColor; }
		set { EnableCharacterBlendColor(value); }
	}

	#region Shadow

	protected UnityEngine.GameObject shadowOwnObject_;
	protected AI shadowAI_;

	public UnityEngine.GameObject shadowOwnObject
	{
		get { return shadowOwnObject_; }
		set { shadowOwnObject_ = value; }
	}

	public AI shadowAI
	{
		get { return shadowAI_; }
		set { shadowAI_ = value; }
	}


	protected AI shadowOwnAI_;
	public AI shadowOwnAI
	{
		get { return shadowOwnAI_; }
		set { shadowOwnAI_ = value; }
	}

	public int ShadowPassiveIndex
	{
		get { return shadowPassiveIndex_; }
		set { shadowPassiveIndex_ = value; }
	}

	/// <summary>
	/// Created with the AI so ShadowTimer is not null before anything assigns one.
	/// </summary>
	protected ShadowTimer shadowTimer = new ShadowTimer();
	public ShadowTimer ShadowTimer
	{
		get { return shadowTimer; }
		set { shadowTimer = value; }
	}

	#region 녹스 헬아멘 변신 버프 관련

	bool _Transform_Ghastly = false; // 녹스 변신 버프 상태인지 체크하는 변수
	public bool IsTransform_Ghastly { get { return _Transform_Ghastly; } }

	private const int BUFF_ACTION_TYPE_REMOVE = 1;
	private const int BUFF_ACTION_TYPE_ADD = 0;
	private WaitForSeconds RestoreTransformWait;

	#endregion

	#endregion
	
	/// <summary>
	/// Setup order matters here: components exist before status is linked, and states exist before
	/// the character enters idle. Equipment replacements are in place before effects are
	/// initialised and cached, and the skill list is sorted before skillTable records positions in
	/// it.
	/// </summary>
	protected virtual void Start()
	{
		AddComponents();
		
		status.setAI(this);		
		
		// BONUS_CHARACTERDATA takes the score from the character table, NO_BONUS gives 0, and any
		// other value is used as the score itself; for example, bonus 5 gives 5.0.
		if(data.bonus == (int)BONUS.BONUS_CHARACTERDATA)
			bonusScore = CharacterDataManager.GetCharacterScore(characterId);
		else if(data.bonus != (int)BONUS.NO_BONUS)
			bonusScore = (float)data.bonus;
		else
			bonusScore = 0;
		
		elapsedTime_ = 3.0f;		
		
		// PvP, 캐릭터 HP관리
        if (!IsPlayer() || SharedData.IsPvPMode())
		{
			// Monsters and every character in PvP start at full HP; a player outside PvP keeps the
			// hp it already has.
			if(status != null) 
				status.hp = status.maxhp;
		}

		// 클랜전 보스전의 경우 100% 시작하지 않고 출력된 데이터 기반 HP로 시작한다
		if(SharedData.GetGameMode() == GameMode.GUILD_RAID && this.IsBoss())
		{
			// Runs after the full-HP reset above and overrides it for a guild raid boss. For
			// example, maxhp 1000 and rate 0.35 give 350.
			if(status != null)
				status.hp = CommonUtil.RoundToLong( status.maxhp * GuildRaidDataManager.instance.GetRateToHP);
		}
		
		InitStates();
		InitUI();
		
		ResetUI();	

        GotoIdleState();

		// 장비 스킬은 스킬 초기화 하기 전에 적용시킨다. 지금 당장 몬스터 스킬에서 필요하므로...
		EffectController evtCtrl = cachedRootGameObject.GetComponentInChildren< EffectController >();
		ApplyEquipmentSkill();

		sCharacterData charData = CharacterDataManager.GetCharacterData(characterId);
		// Training characters take their skill and passive levels from training data.
		if(charData != null && CharacterDataManager.IsTrainingCharacter(charData.id))
		{
			ApplySkillLevel();
		}
		evtCtrl.InitEffectController();
		_skillManager.PreCachingSkillEffect();

		_aniCtrl.AttachAnimationSignal();

		SkillManager.SortAndCustomizeSkillList(csn, this.cachedRootGameObject);
		
		// Monsters set up passives, combos and team buffs here; players are not handled by this
		// call.
		if(!IsPlayer())
		{
			SettingSkills();
		}

		// Builds skillTable from the sorted list. For example, skills 0 and 2 with condition A and
		// skill 1 with B give {A: [0, 2], B: [1]}. Inside the loop the local data hides the AIData
		// field of the same name.
		for(int i = 0,  max =_skillManager.SkillList.Count; i < max; ++i){			
			SkillData data = _skillManager.SkillList[i];	
            if (skillTable.ContainsKey(data.condition))
            {
                skillTable[data.condition].Add(i);
            }
            else
            {
                List<int> skillList = new List<int>();
                skillList.Add(i);
                skillTable.Add(data.condition, skillList);
            }
		}	
		
		// if guild war, then store data hitting to enemy
		if(SharedData.isGuildOccupy || ((SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid) && CharType == CharacterType.Player ))
		{
			// Stays null in all other modes, so code using it must allow for null.
			_hitDamageList = new List<long>();
		}
		
		// Skill icons change for the player's own, non-summoned, non-transformed character outside
		// PvP and PvE, and for any character whose csn is in the enabled-transform set.
		if( (summonType == SummonType.None && !SharedData.IsPvPMode() && !SharedData.IsPvEMode() && IsPlayingPlayer() && !this.IsTransform) || SharedData.isContainsEnabledTransformCsn(csn))
		{
			ChangeSkillIcon();
		}

		if (IsBoss())
		{
			LevelListData level = LevelManager.instance.GetNowLevelListData();
			if (null != level && null != level.bosshpdownlimit)
			{
				// Bosses get an HP floor and invincibility time from the current level's data;
				// otherwise _hpDownLimit stays null.
				_hpDownLimit = new BossHPDownLimit(status.maxhp, level.bosshpdownlimit.invincibilitytime, level.bosshpdownlimit.limit);
			}
		}
		// Set before the Ordeal block, so isSetStart is already true while the Ordeal buffs are
		// being added.
		isSetStart_ = true;

        if ( SharedData.GetGameMode() == GameMode.Ordeal && CharType == CharacterType.Monster)
        {
            // Ordeal monsters get the enemy buffs and the enemy passive list as leader skills.
            // SettingSkills then runs again so they take effect, which means such a monster runs
            // it twice in Start.
            OrdealBuffManager.instance.AddBuffEnemy(this);
            OrdealBuffManager.instance.AddFirstBuffEnemy(this);

            List<PassiveSkillData> passiveSkillList = OrdealBuffManager.instance.GetPassiveSkill(OrdealData.TYPE.ENEMY);
            if ( 0 < passiveSkillList.Count )
            {
                _skillManager.AddLeaderSkillList(passiveSkillList.ToArray());
            }

            SettingSkills();
        }
	}

	/// <summary>
	/// AI가 표현하고 있는 캐릭터의 CharacterData를 가져오는 함수.
	/// AI.cs의 멤버인 csn으로 PvP / PvE를 구분해서 데이터를 가져온다.
	/// 펫 AI는 csn으로 Character / Pet을 구분하지 않는 상황이 발생해 IsPet()로 별도 처리.
	/// 스킬 레벨 적용 등을 위해 AI 생성 후라면 AI.cs보다는 이 함수를 사용하는것이 좋다.
	/// 주의! PvP에서 내가 공격한 대상의 데이터를 가져오기 위해선 pvpIndex 를 사용하지 않고 csn으로 구분해야한다.
	/// </summary>
	public CharacterData GetCharacterData()
	{
		CharacterData cData;
		
		// 펫
		if(IsPet())
		{
			// In guild PvP a pet is looked up in the ally deck first, then the enemy deck;
			// elsewhere in the player's pets, then the enemy's.
			if(SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild)
			{
				cData = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.deckInfo.GetPetData(csn);
				if(cData == null)
				{
					cData = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.deckInfo.GetPetData(csn);
				}
			}
			else
			{
				cData = FriendManager.instance.GetMyPetData(csn);
				if(cData == null)
				{
					cData = FriendManager.instance.GetEnemyPetData(csn);
				}
			}

			return cData;
		}
		// 상대 캐릭터
		else if(IsEnemy())
		{
			// The enemy branch checks only PVP_Mode.Guild, while the own-character branch below
			// also accepts Guild_3vs1.
			if(SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild)
			{
				cData = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(this.csn);
			}
			else
			{
				cData = FriendManager.instance.GetEnemyCharacterData(this.csn);
			}

			return cData;
		}
		// 내 캐릭터
		else
		{
			if(SharedData.GetGameMode() == GameMode.PvP)
			{
				if(SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1)
				{
					cData = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(csn);
				}
				else
				{
					cData = FriendManager.instance.GetMyCharacterData(csn);
				}
			}
			else
			{
				cData = FriendManager.instance.GetMyCharacterData(csn);
			}

			// Any branch can return null when no source holds this csn; callers check for that.
			return cData;
		}
	}

	/// <summary>
	/// Runs at most once and only for players, because the flag is set only inside the player
	/// branch. Each slot is applied in turn (weapon, armor, necklace, ring, orb), then the set
	/// bonus. Training characters skip this and instead get passives from their training equipment
	/// keys. passiveList is the manager's own list, so items added to it land in the manager.
	/// </summary>
	public void ApplyEquipmentSkill()
	{
		if( !m_isApplyEquipmentSkill )
		{
			if( IsPlayer() )
			{
				CharacterData charData = GetCharacterData();
				bool isTrainingChar = charData != null && charData.isTrainingCharacter;

				if ( charData != null && null != _skillManager && CommonUtil.IsApplyEquipmentStatus() && !isTrainingChar )
				{
					List<PassiveSkillData> passiveList = _skillManager.PassiveSkillList;

					EquipData equipData = EquipDataManager.GetEquipData(charData.weapon_item_id);
					
					this.ApplyPassiveSkillByEquipData(ref equipData, ref passiveList);
					this.ApplyExclusiveEquip(ref equipData);
					
					equipData = EquipDataManager.GetEquipData(charData.armor_item_id);
					
					this.ApplyPassiveSkillByEquipData(ref equipData, ref passiveList);
					this.ApplyExclusiveEquip(ref equipData);
					
					
					equipData = EquipDataManager.GetEquipData(charData.necklace_item_id);
					
					this.ApplyPassiveSkillByEquipData(ref equipData, ref passiveList);
					this.ApplyExclusiveEquip(ref equipData);
					
					
					equipData = EquipDataManager.GetEquipData(charData.ring_item_id);
					
					this.ApplyPassiveSkillByEquipData(ref equipData, ref passiveList);
					this.ApplyExclusiveEquip(ref equipData);
					
					equipData = EquipDataManager.GetEquipData(charData.orb_item_id);
					
					this.ApplyPassiveSkillByEquipData(ref equipData, ref passiveList);
					this.ApplyExclusiveEquip(ref equipData);
					
					//장비 세트 옵션 적용
					this.ApplySetItemPassive(charData.GetEquipSetInfo(EQUIP_ITEM_TYPE.NONE), ref passiveList);
				}

                // ApplyExclusiveEquip 을 사용하고 난 이후에는 _aniCtrl 의 SignalDataList를 참조하고 있다.
                // Culling 세팅을 ApplyExclusiveEquip 사용 이전으로 이동 시킬때
                // 1. ApplyExclusiveEquip 에서 _aniCtrl.SignalDataList을 Remove -> Insert 시키면서 culling 관련 signal 데이터 내용이 모두 초기화 된다
                // 2. culling 세팅을 ApplyExclusiveEquip 이전으ㅡ로 이동시켜 줌으로써 culling 세팅을 내용없는 signal 리스트에 넣어주게 된다
				_aniCtrl.SetAnimationCullingType( AnimationCullingType.AlwaysAnimate );

				// Set even when charData is null, so a later call will not retry.
				m_isApplyEquipmentSkill = true;

				if ( charData != null && null != _skillManager && isTrainingChar )
				{
					List<PassiveSkillData> passiveList = _skillManager.PassiveSkillList;

					List<int> trainingEquipKeyList = CommonUtil.GetTrainingEquipSkillKey(charData);
					PassiveSkillData passiveSkillData = null;

					for (int i = 0, iMax = trainingEquipKeyList.Count; i < iMax; ++i)
					{
						passiveSkillData = SkillManager.commonPassive_.GetPassiveSkillData(trainingEquipKeyList[i]);

						if ( null != passiveSkillData )
						{
							// Only passives enabled for the current ability mode are added; each
							// is marked as an equipment passive before being appended.
							if ( SharedData.GetAbliltyMode(passiveSkillData.activeMode) == true )
							{
								passiveSkillData.bEquipmentPassive = true;
								passiveList.Add(passiveSkillData);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Goes through training entries for the character's enchant level. A skill entry levels the
	/// matching skill plus its chain through the skill manager, and a negative index means the
	/// skill is absent, so it is skipped. A passive entry sets one level on every passive.
	/// </summary>
	public void ApplySkillLevel()
	{
		CharacterData charData = GetCharacterData();

		List<CharTrainingData> trainingList = CharTrainingDataManager.Instance.GetAttachDataListWithType(charData.character, charData.enchant_lv);
		
		for (int i = 0, iMax = trainingList.Count; i < iMax; ++i)
		{
			CharTrainingData trainingData = trainingList[i];

			if ( null != trainingData )
			{
				if ( trainingData.training_type == TRAINING_TYPE.TYPE_SKILL )
				{
					int index = _skillManager.GetSkillListIndex(trainingData.id);
					if ( 0 <= index )
					{
						_skillManager.SetSkillLevelWithIndex(index, trainingData.value);
					}
				}
				else if ( trainingData.training_type == TRAINING_TYPE.TYPE_PASSIVE_SKILL )
				{
					SetPassiveSkillLevel(trainingData.value);
				}
			}
		}
	}

	/// <summary>
	/// Only unique-grade pets level their leader skills, and the level used is the pet's enchant
	/// level.
	/// </summary>
	public void ApplyLeaderSkillLevel()
	{
		CharacterData charData = GetCharacterData();

		if ( null != charData &&
			charData.characterClass == CHARACTER_CLASS.PET)
		{
			PetData petData = charData as PetData;

			if ( null != petData &&
				petData.rare_grade == PET_RARE_GRADE.UNIQUE )
			{
				SetLeaderSkillLevel(petData.enchant_lv);
			}
		}
	}

	/// <summary>
	/// The error is only logged; the value is stored either way.
	/// </summary>
	public void ApplyEffectOnOff(EffectOnOff data)
	{
		if (this.partyIndex != CommonData.NpcIndex || data == null)
			Debug.LogError("ApplyEffectOnOff is not CommonData.NpcIndex");

		effectOnOff = data;
	}

	/// <summary>
	/// Levels a skill and then follows nextAni and each nextAniList name, so a whole combo chain
	/// gets the same level. For example, if skill 0 leads to 3, and 3 lists 4 and 5, all four get
	/// the level. An index of -1 means no skill has that animation name.
	/// </summary>
	private void SetSkillLevelWithIndex(int index, int level)
	{
		SkillData skillData = _skillManager.GetSkillData(index);

		if ( null != skillData )
		{
			skillData.SetSkillLevel(level);

			index = _skillManager.GetSkillIndexFromAniName(skillData.nextAni);
			if ( -1 != index )
			{
				SetSkillLevelWithIndex(index, level);
			}

			// 다음 스킬을 추가할 수 있기 때문에 이곳에서 스킬리스트의 양을 항상 참조해주며 재귀호출 해줍니다
			for(int i = 0, max = skillData.nextAniList.Count; i < max; i++)
			{
				index = _skillManager.GetSkillIndexFromAniName(skillData.nextAniList[i].name);
				if ( -1 != index )
				{
					SetSkillLevelWithIndex(index, level);
				}
			}
		}
		else
		{
			Debug.LogError("has not find Skill index : " + index);
		}
	}

	/// <summary>
	/// Gives every non-null passive the same level.
	/// </summary>
	private void SetPassiveSkillLevel(int level)
	{
		for (int i = 0, iMax = _skillManager.PassiveSkillList.Count; i < iMax; ++i)
		{
			PassiveSkillData passiveSkillData = _skillManager.PassiveSkillList[i];

			if ( null != passiveSkillData )
			{
				passiveSkillData.SetSkillLevel(level);
			}
		}
	}

	private void SetLeaderSkillLevel(int level)
	{
		for (int i = 0, iMax = _skillManager.LeaderSkillList.Count; i < iMax; ++i)
		{
			PassiveSkillData passiveSkillData = _skillManager.LeaderSkillList[i];

			if ( null != passiveSkillData )
			{
				passiveSkillData.SetSkillLevel(level);
			}
		}
	}

	/// <summary>
	/// Each entry replaces the one at its replacementIndex by removing and then inserting, so list
	/// length and every other position stay the same. An index outside a list throws and is caught
	/// below. Lists already processed keep their changes, and the remaining lists are skipped.
	/// debugName and debugReplaceIdx record which list and index were in progress, for the log.
	/// </summary>
	private void ApplyExclusiveEquipData(CharacterEquipSkillData exclusiveEquipData, int LimitLv, int itemID)
	{
		string debugName = string.Empty;
		int debugReplaceIdx = -1;
		try
		{
			if ( null != exclusiveEquipData )
			{
				// The limit-level option is applied before any list is read.
				exclusiveEquipData.ApplyLimitLvOption(LimitLv);
					
				debugName = "AnimationSignal";
				foreach (EquipAnimationSignalData item in exclusiveEquipData.animationSignalDataList)
				{
					debugReplaceIdx = item.replacementIndex;
					_aniCtrl.SignalDataList.RemoveAt( item.replacementIndex );
					_aniCtrl.SignalDataList.Insert( item.replacementIndex, item );
				}

				debugName = "Effect List";
				// Controllers are looked up once under the root and kept in fields for later
				// equipment.
				if ( null == effectController )
				{
					effectController = this.cachedRootGameObject.GetComponentInChildren< EffectController >();
				}

				foreach (EquipEffectData item in exclusiveEquipData.effectList)
				{
					debugReplaceIdx = item.replacementIndex;
					effectController.EffectList.RemoveAt( item.replacementIndex );
					effectController.EffectList.Insert( item.replacementIndex, item );
				}

				debugName = "Sound List";
				if ( null == soundController )
				{
					soundController = this.cachedRootGameObject.GetComponentInChildren< SoundController >();
				}

				foreach (EquipSoundData item in exclusiveEquipData.soundList)
				{
					debugReplaceIdx = item.replacementIndex;
					soundController.SoundList.RemoveAt( item.replacementIndex );
					soundController.SoundList.Insert( item.replacementIndex, item );
				}
				
				debugName = "SkillList";
                foreach (EquipSkillData item in exclusiveEquipData.skillList)
				{
					debugReplaceIdx = item.replacementIndex;
					int replaceIdx = item.replacementIndex;
					_skillManager.SkillList.RemoveAt( replaceIdx );
					_skillManager.SkillList.Insert( replaceIdx, item );
					// Replaced skills, passives and leader skills are tagged with the item id that
					// supplied them.
					_skillManager.SkillList[replaceIdx].exclusiveItemID = itemID;
				}

				debugName = "Passive Skill List";
				foreach (EquipPassiveSkillData item in exclusiveEquipData.passiveSkillList)
				{
					debugReplaceIdx = item.replacementIndex;
					int replaceIdx = item.replacementIndex;
					if (item.buffData != null && _skillManager.PassiveSkillList[replaceIdx].buffData != null)
					{
						// A Shadow, Shadow2 or Shadow3 replacement inherits param1 from the entry
						// it replaces, but only when both have buff data.
						if( item.buffData.type == BuffType.Shadow ||
							item.buffData.type == BuffType.Shadow2 ||
							item.buffData.type == BuffType.Shadow3 )
						{
							item.buffData.param1 = _skillManager.PassiveSkillList[replaceIdx].buffData.param1;
						}
					}
					_skillManager.PassiveSkillList.RemoveAt( replaceIdx );
					_skillManager.PassiveSkillList.Insert( replaceIdx, item );
					_skillManager.PassiveSkillList[replaceIdx].exclusiveItemID = itemID;
				}

				debugName = "Leader Skill List";
				foreach (EquipPassiveSkillData item in exclusiveEquipData.leaderSkillList)
				{
					debugReplaceIdx = item.replacementIndex;
					int replaceIdx = item.replacementIndex;
					_skillManager.LeaderSkillList.RemoveAt( replaceIdx );
					_skillManager.LeaderSkillList.Insert( replaceIdx, item );
					_skillManager.LeaderSkillList[replaceIdx].exclusiveItemID = itemID;
				}

				debugName = "Projectile Lsit";
				foreach (EquipProjectileData item in exclusiveEquipData.projectileDataList)
				{
					debugReplaceIdx = item.replacementIndex;
					_skillManager.projMgr.ProjectileDataList.RemoveAt( item.replacementIndex );
					_skillManager.projMgr.ProjectileDataList.Insert( item.replacementIndex, item );
				}
			}
		}
		catch(System.Exception exp)
		{
			Debug.LogError(exp.ToString());

			// Writes the character's equipment ids and enchant levels with the exception; nothing
			// is written when the character data cannot be found.
			CharacterData charData = GetCharacterData();
			if (null != charData)
			{
				StringBuilder strBld = new StringBuilder(500);
				strBld.Append("AI.cs ApplyExclusiveEquipData() Exception. | ");
				strBld.AppendFormat(" | debugName : {0}, debugReplaceIdx : {1} | ", debugName, debugReplaceIdx);
				strBld.Append("CharacterIdx "       + charData.character);
				strBld.Append(", skinID "           + charData.skinIdx);
				strBld.Append(", level "            + charData.level);
				strBld.Append(", EnchantLv "        + charData.enchant_lv);
				strBld.Append(", WeaponId "         + charData.weapon_item_id);
				strBld.Append(", WeaponEnchantLv "  + charData.weapon_enchant_lv);
				strBld.Append(", ArmorId "          + charData.armor_item_id);
				strBld.Append(", ArmorEnchantLv "   + charData.armor_enchant_lv);
				strBld.Append(", NecklaceId "       + charData.necklace_item_id);
				strBld.Append(", NecklaceEnchantLv "+ charData.necklace_enchant_lv);
				strBld.Append(", RingId "           + charData.ring_item_id);
				strBld.Append(", RingEnchantLv "    + charData.ring_enchant_lv);
				strBld.Append(", OrbId "            + charData.orb_item_id);
				strBld.Append(", OrbEnchantLv "     + charData.orb_enchant_lv);
				strBld.Append(", exception "        + exp.ToString());
				CyraVan.DebugLog(strBld.ToString());
			}
		}
	}

	/// <summary>
	/// Order: passives, combo data, team buffs, then transform HP.
	/// </summary>
	public void SettingSkills()
	{
		this.SettingPassiveSkill();
		this.SettingComboData();
		this.CheckTeamBuff();
		this.UpdateTranformHp();
	}

	public void CheckTeamBuff()
	{
		// Characters flagged ignoreDeckBuff get no team buff check.
		if(!ignoreDeckBuff)
		{
			TeamBuffManager.instance.CheckTeamBuff(this);
		}
	}

	Vector2 prevPos = Vector2.zero;

    /// <summary>
    /// Forwards the argument, wrapped in an object array, to the passive check for the active-skill
    /// condition. This happens only while the object is active in the hierarchy and a die state
    /// exists that is not enabled.
    /// </summary>
    public void CheckActiveSkill(Hashtable arg)
	{
		if(gameObject.activeInHierarchy && dieState != null && !dieState.enabled)
		{			
			_skillManager.CheckPassiveCondition(_skillManager.passiveCondition_ActiveSkill, null, null, new object[]{ arg });
		}
	}
}
