/*
 * Runs one unit's active and passive skills: it starts skill animations, times movement, rotation,
 * hits and follow-up chains with coroutines, builds HitData for damage, spawns projectiles and
 * drop objects, applies buffs and keeps cooldown tables. Awake loads the shared prefab components
 * and registers the component through InitComponent, and InitSkillManager must then cache the AI,
 * animation controller and nav agent that nearly every other method dereferences. A cast goes
 * UseSkill, then OnSignal per animation signal, which runs SkillProcess directly or through
 * UpdateSkillProcess; when the animation stops, ManualUpdate calls CancelSkill, which chains to a
 * follow-up, waits in AfterDelayRoutine or ends in ResetSkill. Passives fire from UpdateCondition
 * or outside callers through UsePassiveSkill, ActivatePassiveSkill and PassiveSkillProcess, gated
 * by IsPassiveUseable. Outside PvP a player's cooldown lists are read from and written back to
 * CooltimeManager by csn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Monster;

/// <summary>
/// Relies on ComponentOwner, transform, gameObject and the coroutine methods reached through
/// IComponentBase; coroutines started here by string name can be stopped by that same name, which
/// CancelSkill and UseHeal depend on.
/// </summary>
public class SkillManager : IComponentBase
{
	/// <summary>
	/// Marks the unit as idle for IsUsingSkill and GetUsingSkill without touching the animation,
	/// flags, coroutines or nav agent, unlike ResetSkill.
	/// </summary>
	public void InitSkillIndex() { _skillIndex = -1; }
	
    // Delegate

    //CharacterCombo
    public CharacterCombo.Delegate_ComboCondition comboCondition_Strike;
    /// <summary>
    /// Combo delegate fields grow through AddComboCondition and run through CheckComboCondition,
    /// which passes this unit's AI first; within this class only comboCondition_SelfBuff is raised,
    /// by SkillProcess after a skill with unlimited range applies its sub buffs.
    /// </summary>
    public CharacterCombo.Delegate_ComboCondition comboCondition_Hit;
    public CharacterCombo.Delegate_ComboCondition comboCondition_Strike_Aw;
    public CharacterCombo.Delegate_ComboCondition comboCondition_SelfBuff;

    //PassiveCondition
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_None;
    /// <summary>
    /// Passive condition delegates are built with AddPassiveCondition. UpdateCondition raises
    /// _None, _HpDown, _HpUp, _HasDebuff and _HasBuff each time it runs, with _HpDown and _HpUp
    /// skipped while transformed, and UseSkill and OnSignal raise _UseSkill with the slot index
    /// mapped through TransformSkillChangeToSkillList; the other fields are only stored here.
    /// </summary>
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_HpUp;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_HpDown;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_Strike;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_StrikeCombo;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_Hit;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_UseSkill;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_HasDebuff;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_HasBuff;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_IsCritical;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_Polymorph;
    public PassiveBehavior.Delegate_PassiveCondition passiveCondition_ActiveSkill;

    //PassiveEvent
    public PassiveBehavior.Delegate_PassiveEvent passiveEvent_NoHit;
	
    #region Variable
    //CharacterCombo
    public List<SkillData> skillList;
    
    //Passive
    public List<PassiveSkillData> passiveSkillList = new List<PassiveSkillData>();
    //Leader
    public List<PassiveSkillData> leaderSkillList = null;
    //Effect(Attack)
    public Dictionary<float, GameObject> hitEffList = new Dictionary<float, GameObject>();

    /// <summary>
    /// Digit string taken from CharacterData by SortAndCustomizeSkillList: the character at
    /// position k-1 names the sorted slot whose skill now sits in slot k.
    /// TransformSkillChangeToSkillList reads it back, and the exact string "0" means no remapping.
    /// </summary>
    public string skillChange = string.Empty;
    
    /// <summary>
    /// Cached by InitSkillManager from the root object and this object; most methods dereference
    /// these without checks, so that call has to come first.
    /// </summary>
    private AI _ai;
    private Animation _animation;
    private AnimationState _aniState;
    private AnimationController _aniCtrl;
    private NavMeshAgent _navAgent;
	private Transform rootTransform;
    private ProjectileManager _projMgr;
    private CharacterDropObjectDataList _dropDataList;
	
    /// <summary>
    /// SkillList position of the cast in progress, or -1 when idle. UseSkill sets it only after the
    /// animation starts, so a failed Play leaves the unit idle.
    /// </summary>
    private int _skillIndex = -1;
    /// <summary>
    /// Animation name of the follow-up picked by GetNextSkillIndex when the cast started; empty
    /// makes CancelSkill and AfterDelayRoutine end the chain with ResetSkill.
    /// </summary>
    private string _nextAni = null;
    /// <summary>
    /// One entry per skill index still cooling down; IsUseable treats any entry for an index as
    /// blocking. For a non-PvP player UpdateCooltime replaces the list from CooltimeManager each
    /// tick and writes it back.
    /// </summary>
    private List<SkillTimeData> _timeTable = new List<SkillTimeData>();
    /// <summary>
    /// Passive cooldown entries keyed by PassiveSkillList index; IsPassiveUseable refuses an index
    /// while an entry exists, and UpdateCooltime removes entries at zero or below.
    /// </summary>
    private List<SkillTimeData> _passiveTimeTable = new List<SkillTimeData>();
    /// <summary>
    /// Direction attack movement follows. SetMoveSkill sets it, and UpdateAttackRotating copies
    /// _rotatingAngle into it so a unit that turns mid-skill also moves along its new facing.
    /// </summary>
    private Vector3 _movingAngle = Vector3.zero;
    private Vector3 _rotatingAngle = Vector3.zero;
    private bool _isMoving = false;
    private bool _isRotating = false;
    /// <summary>
    /// Signed degrees per second at atk_speed 1, and unsigned degrees still to turn, for the fixed
    /// rotate modes; SetRotateAngleValue fills both and UpdateAttackRotating spends the remainder.
    /// </summary>
    private float attackRotateAngleSpeed = 0f;
    private float attackRotateAngleRemain = 0f;
    /// <summary>
    /// True while AfterDelayRoutine waits; CancelSkill does nothing then and ManualUpdate does not
    /// treat the stopped animation as the end of the skill.
    /// </summary>
    private bool _isAfterDelay = false;
    /// <summary>
    /// Keeps OnSignal from starting a second UpdateSkillProcess loop while one is still running.
    /// </summary>
    private bool _isSkillProcessing = false;
    /// <summary>
    /// Makes the signal-started cooldown in OnSignal happen once per cast; UseSkill and ResetSkill
    /// clear it.
    /// </summary>
    private bool _isReceiveSignal = false;
    /// <summary>
    /// Set by UseSkill, where slot 0 is always normal; CancelSkill uses the status atk_delay for
    /// normal skills and the skill's afterDelay otherwise.
    /// </summary>
    private bool _isNormalSkill = false;
    /// <summary>
    /// _hitCount counts repeat hits in UpdateSkillProcess and limits projectile creation in
    /// SkillProcess to the first; _passiveHitCount plays the same role for passive projectiles;
    /// _signalCnt counts OnSignal calls in this cast and numbers drop object and projectile names.
    /// </summary>
    private int _hitCount = 0;
    private int _passiveHitCount = 0;
    private int _signalCnt = 0;

    /// <summary>
    /// MoveToTarget segment state: total seconds, fraction covered so far and the full offset.
    /// UpdateAttackMoving computes the offset only while moveOffsetTotalTime is zero or below, and
    /// only UseSkill and InitSkillManager set it back to zero.
    /// </summary>
    private float moveOffsetTotalTime;
    private float moveOffsetTotalAlpha;
    private Vector3 moveOffsetPosition = Vector3.zero;

    /// <summary>
    /// Scratch vectors reused by LookTarget and SetMoveSkill when flattening two positions to y = 0
    /// before taking a direction.
    /// </summary>
    private Vector3 tempVec3 = Vector3.zero;
    private Vector3 tempVec3_1 = Vector3.zero;
    private Vector3 tempVec3_2 = Vector3.zero;

    /// <summary>
    /// Keys gathered while UpdateCleanHitEffect enumerates hitEffList and removed afterwards,
    /// because changing a Dictionary during enumeration throws; the list is cleared after each
    /// pass.
    /// </summary>
    private List<float> _removeHitEffList = new List<float>();

    //singleton
    public static CommonPassive commonPassive_ = null;
    /// <summary>
    /// Shared by all instances: Awake loads each prefab component when the field is null and counts
    /// instances in refCount_, and OnDestroy drops both references when the count returns to zero,
    /// so the next Awake loads them again.
    /// </summary>
    public static CommonBuff commonBuff_ = null;
    public static int refCount_ = 0;

	/// <summary>
	/// fixedTargetPos holds the target position captured by UseSkill or SendSaveTargetPosSignal and
	/// is copied into every HitData; fixedPos and fixedRotate hold a pose saved by
	/// SendSavePosSignal for SendWarpToSavePos.
	/// </summary>
	[HideInInspector] 
	public Vector3 fixedTargetPos;
	[HideInInspector] 
	public Vector3 fixedPos;
	[HideInInspector] 
	public Quaternion fixedRotate;
	
    // key : 하나의 스킬에서 여러 번 피격에 대한 체크.
    [HideInInspector]
    private Dictionary<AI, int> hitCheckList_ = new Dictionary<AI, int>();


    #endregion


    #region Property
    /// <summary>
    /// The unit's root is this object's parent; it is looked up on first use and cached, and
    /// InitComponent and most positioning code go through it.
    /// </summary>
    public Transform RootTransform 
		{
		    get {
		        if (rootTransform == null) {
		            rootTransform = transform.parent;
		        }
		 
		        return rootTransform;
		    }
		}
    public List<SkillData> SkillList { get { return skillList; } }
    /// <summary>
    /// The setter swaps in another list object; passive indices held in cooldown tables keep
    /// referring to positions in whatever list is current.
    /// </summary>
    public List<PassiveSkillData> PassiveSkillList { get { return passiveSkillList; } set { passiveSkillList = value; } }
    public List<PassiveSkillData> LeaderSkillList { get { return leaderSkillList; } }
    /// <summary>
    /// Null until InitSkillManager finds a ProjectileManager on this object; GetSkillHitData and
    /// GetPassiveSkillHitData test for that.
    /// </summary>
    public ProjectileManager projMgr
    {
        get
        {
            return _projMgr;
        }
    }

    /// <summary>
    /// Same value as GetUsingSkillIndex: -1 when idle.
    /// </summary>
    public int GetCurrSkillIndex() { return _skillIndex; }
    #endregion


    #region Function

    //CharacterCombo
    public void AddComboCondition(ref CharacterCombo.Delegate_ComboCondition _delegate, CharacterCombo.Delegate_ComboCondition add)
    {
        // Delegates are immutable, so Delegate.Combine builds a new multicast instance and ref
        // stores it in the caller's field; a null field gets a delegate wrapping add alone. Adding
        // a handler twice makes it run twice.
        if (_delegate == null)
            _delegate = new CharacterCombo.Delegate_ComboCondition(add);
        else
            _delegate = (CharacterCombo.Delegate_ComboCondition)Delegate.Combine(_delegate, add);
    }

    /// <summary>
    /// A null field means no handlers and is skipped; otherwise every combined handler runs in
    /// order with this unit's AI as the source.
    /// </summary>
    public void CheckComboCondition(CharacterCombo.Delegate_ComboCondition _delegate, AI targetAI, int skillIndex, CharacterCombo.ComboType type)
    {
        if (_delegate != null)
            _delegate(_ai, targetAI, skillIndex, type);
    }

    //Passive
    public void AddPassiveCondition(ref PassiveBehavior.Delegate_PassiveCondition _delegate, PassiveBehavior.Delegate_PassiveCondition add)
    {
        // Same combine-and-store pattern as AddComboCondition; callers can use
        // IsExistPassiveCondition first to keep a handler from being added twice.
        if (_delegate == null)
            _delegate = new PassiveBehavior.Delegate_PassiveCondition(add);
        else
            _delegate = (PassiveBehavior.Delegate_PassiveCondition)Delegate.Combine(_delegate, add);        
    }

    /// <summary>
    /// Walks the invocation list with delegate equality, which matches the same method on the same
    /// target object, so a lambda built anew each time does not match an earlier one.
    /// </summary>
    public bool IsExistPassiveCondition(PassiveBehavior.Delegate_PassiveCondition _delegate, PassiveBehavior.Delegate_PassiveCondition check_delegate)
    {
        if (_delegate != null)
        {
            Delegate[] delegates = _delegate.GetInvocationList();

            for( int i = 0, count = delegates.Length; i < count; ++i )
            {
                if( check_delegate == (PassiveBehavior.Delegate_PassiveCondition)delegates[i] )
                {
                    return true;
                }
            }
            
        }
        return false;
    }

    /// <summary>
    /// targetAI and hitData pass straight through; _params carries extras such as the mapped skill
    /// index that UseSkill and OnSignal send.
    /// </summary>
    public void CheckPassiveCondition(PassiveBehavior.Delegate_PassiveCondition _delegate, AI targetAI, HitData hitData, params object[] _params)
    {
        if (_delegate != null)
            _delegate(targetAI, hitData, _params);
    }
    //PassiveEvent
    public void AddPassiveEvent(ref PassiveBehavior.Delegate_PassiveEvent _delegate, PassiveBehavior.Delegate_PassiveEvent add)
    {
        // Same combine-and-store pattern for the event delegate.
        if (_delegate == null)
            _delegate = new PassiveBehavior.Delegate_PassiveEvent(add);
        else
            _delegate = (PassiveBehavior.Delegate_PassiveEvent)Delegate.Combine(_delegate, add);
    }

    /// <summary>
    /// Invokes every combined handler with the same parameter array; a null field is skipped.
    /// </summary>
    public void CheckPassiveEvent(PassiveBehavior.Delegate_PassiveEvent _delegate, params object[] _params)
    {
        if (_delegate != null)
            _delegate( _params);
    }

    /// <summary>
    /// Exposes the live passive cooldown list rather than a copy, so changes by callers affect
    /// IsPassiveUseable.
    /// </summary>
    public List<SkillTimeData> passiveTimeTable { get { return _passiveTimeTable; } }

    #region InitComponent

    /// <summary>
    /// Finds the Unit on the root (this object's parent) and registers this component with it;
    /// Awake calls this, so the parent needs its Unit by then or the registration is skipped.
    /// </summary>
    public override void InitComponent()
    {
        ComponentOwner = RootTransform.GetComponent<Unit>();
        if (null != ComponentOwner)
        {
            ComponentOwner.SetCompoent<SkillManager>(this);
        }      
    }

    #endregion

	/// <summary>
	/// Counts how many of skill indices 1, 2, 3 ... in a row are present in the cooldown table,
	/// bounded by the table size. With entries for indices 1, 2 and 4 the passes find 1, find 2,
	/// then miss 3 twice, leaving itemValue 3 and a result of 2. A csn of -1 returns -1.
	/// </summary>
	public static int GetUsableSkillIndex(long csn, GameObject player){
		int itemValue = 1;
		if(csn != -1){
			List<SkillTimeData> skillCoolTimeDataList = new List<SkillTimeData>();
			skillCoolTimeDataList = CooltimeManager.instance.GetMySkillCooltime(csn);
			for(int i = 0,Max = skillCoolTimeDataList.Count; i < Max; i++){
				SkillTimeData SkilldataList = skillCoolTimeDataList.Find(data => data.skillIndex == itemValue);
				if(SkilldataList != null){
					itemValue++;
				}
			}
			return itemValue-1;
		}else{
			return -1;
		}
	}

    #region Skill Sort(UseSkill)
    /// <summary>
    /// Sorts the manager's skills by their skillIndex field and returns the same list object; a
    /// null manager returns null.
    /// </summary>
    private static List<SkillData> SortSkillList(GameObject monster, SkillManager skillMgr)
    {
        if (skillMgr == null)
            return null;

        // The sort runs on an array copy and the result is written back with Clear and AddRange,
        // so anyone holding SkillList sees the new order in the same list.
        SkillData[] tempSkillList = skillMgr.skillList.ToArray();
        // The loop only decides whether to sort: the first entry with skillIndex other than -1
        // triggers one sort of the whole array, then break. If every entry is -1 the order stays.
        for (int i = 0, count = tempSkillList.Length; i < count; i++)
        {
            if (tempSkillList[i].skillIndex != -1)
            {
                Array.Sort(tempSkillList, delegate(SkillData l_value, SkillData r_value)
                {
                    // Ascending by skillIndex with every -1 moved to the end: [-1, 3, 1] becomes
                    // [1, 3, -1]. Array.Sort is not stable, so entries with equal index may trade
                    // places.
                    if (l_value.skillIndex == r_value.skillIndex) return 0;
                    if (r_value.skillIndex == -1) return -1;
                    if (l_value.skillIndex == -1) return 1;
                    return l_value.skillIndex - r_value.skillIndex;
                });
                break;
            }
        }
        skillMgr.SkillList.Clear();
        skillMgr.SkillList.AddRange(tempSkillList);

        return skillMgr.SkillList;
    }

    /// <summary>
    /// Convenience entry for a monster: finds the manager in the children and sorts; nothing
    /// happens without one.
    /// </summary>
    public static void SortSkillList(GameObject monster)
    {
        SkillManager skill = monster.GetComponentInChildren<SkillManager>();
        if (skill == null)
        {
            return;
        }

        SortSkillList(monster, skill);

    }
    /// <summary>
    /// Sorts the skills, then rearranges slots from 1 upward according to the character's
    /// skillChange digits. A csn of -1 or no SkillManager in the children returns before sorting.
    /// </summary>
    public static void SortAndCustomizeSkillList(long csn, GameObject player)
    {
        if (csn == -1)
        {
            return;
        }

        SkillManager skill = player.GetComponentInChildren<SkillManager>();
        
        if (skill == null)
        {
            return;
        }

        List<SkillData> sortList = SortSkillList(player, skill); // 스킬 순서 정렬 후 커스터마이징

        // The CharacterData source depends on side and mode: allies on the Character layer read
        // the guild deck, the guild occupation roster or friend data; enemies read the enemy guild
        // deck only in plain Guild PvP and friend data otherwise. Other tags or layers leave
        // charData null and skip the remapping.
        CharacterData charData = null;
        if (player.CompareTag("Player") && player.layer == LayerMask.NameToLayer("Character"))
        {
            if (SharedData.GetGameMode() == GameMode.PvP)
            {
                if (SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1)
                {
                    charData = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(csn);
                }
                else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                {
                    charData = SharedData.GetMyGuildOccupyMember(csn);
                }
                else
                {
                    charData = FriendManager.instance.GetMyCharacterData(csn);
                }
            }
            else
            {
                charData = FriendManager.instance.GetMyCharacterData(csn);
            }
        }
        else if (player.CompareTag("Enemy") && player.layer == LayerMask.NameToLayer("Character"))
        {
            if (SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild)
            {
                charData = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(csn);
            }
            else
            {
                charData = FriendManager.instance.GetEnemyCharacterData(csn);
            }
        }

        // Passes for any string except exactly "0". Each digit d picks sortList[d], zeros are
        // skipped, and the picks fill slots 1, 2 ... in order: with [a, b, c, d] and "312" the
        // picks are d, b, c, so slots 1 to 3 become d, b, c. Slot 0 is never written.
        if (charData != null && sortList != null && (charData.skillChange.Length != 1 || charData.skillChange != "0"))
        {
            skill.skillChange = charData.skillChange;
            List<SkillData> newSkillList = new List<SkillData>(charData.skillChange.Length); // NULL 이 아닌 스킬 리스트
            for (int i = 0, count = charData.skillChange.Length; i < count; i++)
            {
                // int.Parse of one character throws FormatException for a non-digit. A digit at or
                // past the list size returns at once, after skillChange was stored but before any
                // slot changes.
                int index = int.Parse(charData.skillChange[i].ToString());
                if (index >= sortList.Count)
                {
                    return;
                }

                if (index == 0)
                {
                    continue;
                }
                else
                {
                    newSkillList.Add(sortList[index]);
                }
            }

            // All picks are gathered before any slot is written, so overwriting a slot cannot
            // change a later pick; picks that would land past the end of the list are dropped.
            for( int i = 0, count = newSkillList.Count; i < count; ++i )
            {
                if( sortList.Count > i + 1 )
                {
                    sortList[i + 1] = newSkillList[i];
                }
            }
        }
    }
    
    #endregion

    #region SkillLevel
    /// <summary>
    /// One step of a reflection walk: reads the field fi from data, retargets fi to the field named
    /// lv.subFieldName on that value, lets CommonUtil.SetObjectFieldData write it, and hands back
    /// the sub-object as data so the next call can go one level deeper.
    /// </summary>
    public static void SkillLevelOption_Base<T>(SkillLevelElement lv, ref System.Reflection.FieldInfo fi, ref object data)
    {
        T subData = (T)fi.GetValue(data);
        fi = subData.GetType().GetField(lv.subFieldName);
        CommonUtil.SetObjectFieldData(fi, subData, lv);
        data = subData;
    }

    /// <summary>
    /// List variant of the step above: the field must hold a List&lt;T&gt; and
    /// lv.selectedSubElement picks the element. When the list is null or the index fails Valid, fi
    /// and data stay unchanged.
    /// </summary>
    public static void SkillLevelOption_List<T>(SkillLevelElement lv, ref System.Reflection.FieldInfo fi, ref object data)
    {
        List<T> list = (List<T>)fi.GetValue(data);
        if (list != null && list.Valid(lv.selectedSubElement))
        {
            T subData = list[lv.selectedSubElement];
            fi = subData.GetType().GetField(lv.subFieldName);
            CommonUtil.SetObjectFieldData(fi, subData, lv);
            data = subData;
        }
    }
    
    #endregion
    #endregion

    #region Unity Function

    /// <summary>
    /// Loads each shared prefab component only when its static is null, then counts this instance
    /// so OnDestroy can tell when the last one goes.
    /// </summary>
    void Awake()
    {
        if (null == commonPassive_)
        {
            GameObject  prefab = AssetBundleLoader.Load<GameObject>("common/common_passive.prefab");
            commonPassive_ = prefab.GetComponent<CommonPassive>();
        }

        if (null == commonBuff_)
        {
            GameObject prefab = AssetBundleLoader.Load<GameObject>("common/common_buff.prefab");
            commonBuff_ = prefab.GetComponent<CommonBuff>();
        }

        ++refCount_;

        InitComponent();
    }

    /// <summary>
    /// Must run before casting or ticking: it clears per-cast state and caches the AI from
    /// ComponentOwner, the Animation and AnimationController from the root's children, the
    /// NavMeshAgent on the root, and ProjectileManager and drop data from this object.
    /// </summary>
    public void InitSkillManager()
    {
        _skillIndex = -1;
        _nextAni = string.Empty;

        _ai = ComponentOwner.AI;
        _animation = RootTransform.gameObject.GetComponentInChildren<Animation>();
        _aniCtrl = RootTransform.gameObject.GetComponentInChildren<AnimationController>();
        _navAgent = RootTransform.gameObject.GetComponent<NavMeshAgent>();
        _projMgr = this.gameObject.GetComponent<ProjectileManager>();
        _dropDataList = this.gameObject.GetComponent<CharacterDropObjectDataList>();

        _movingAngle = Vector3.zero;
        _rotatingAngle = Vector3.zero;
        _isMoving = false;
        _isRotating = false;
        _isAfterDelay = false;
        _isSkillProcessing = false;
        _isNormalSkill = false;
        _isReceiveSignal = false;
        _hitCount = 0;
        _passiveHitCount = 0;
        _signalCnt = 0;

        moveOffsetTotalTime = 0.0f;

        // Outside PvP the local player's tables are taken from CooltimeManager by csn; in other
        // cases the lists already held by the fields stay in use.
        if (SharedData.GetGameMode() != GameMode.PvP)
        {
            if (null != _ai && _ai.IsMyPlayer() == true)
            {
                _timeTable = CooltimeManager.instance.GetMySkillCooltime(_ai.csn);
                _passiveTimeTable = CooltimeManager.instance.GetMyPassiveSkillCooltime(_ai.csn);
            }
        }
    }

    /// <summary>
    /// Prepares skill timing and effects once the controller is cached: fills each skill's
    /// firstHitFrame and cancelTime, and in game registers per-skill hit effects and the buff
    /// effect names of active, passive and leader skills with the animation controller.
    /// </summary>
    public void PreCachingSkillEffect()
    {
        for( int index = 0, cnt = SkillList.Count; index < cnt; ++index )
        {
            SkillData skill = SkillList[index];
            // First Skill signal frame of the skill's animation; IsMovable compares it with the
            // animation time to decide when moving may interrupt the skill.
            skill.firstHitFrame = _aniCtrl.GetFirstSignalFrame(skill.aniName, SignalType.Skill);
            
            // A zero cancelTime becomes the full animation length. Otherwise the value is read as
            // frames at 30 per second and scaled by the animation speed: 15 frames at speed 1
            // gives 0.5, at speed 2 gives 1.0. The result is written back into the SkillData.
            if( skill.cancelTime == 0 )
            {
                skill.cancelTime = _aniCtrl.GetAnimationLength( skill.aniName );
            }
            else
            {
                skill.cancelTime = skill.cancelTime / 30f * _aniCtrl.GetAnimationSpeed( skill.aniName );
            }

            if( CommonUtil.IsInGame() )
            {
                if( skill.normalHit.hitEffect != null && skill.normalHit.hitEffect.prefab != null )
                {
                    // Ids are the character id plus the slot index, with "_Cri" added for the
                    // critical effect, so every slot of every character gets its own entry.
                    skill.normalHit.hitEffect.id = _ai.characterId.ToString() + "_" + index;
                    _aniCtrl.SetSpcialHitEffect(skill.normalHit.hitEffect);
                }
                if (skill.criticalHit.hitEffect != null && skill.criticalHit.hitEffect.prefab != null)
                {
                    skill.criticalHit.hitEffect.id = _ai.characterId.ToString() + "_" + index + "_Cri";
                    _aniCtrl.SetSpcialHitEffect(skill.criticalHit.hitEffect);
                }

                AddBuffEffectWithBuffData( skill.buffData );
                AddBuffEffectWithBuffData( skill.buffData2 );
                for( int sub=0, subCnt = skill.subBuffDatas.Count; sub < subCnt; ++sub )
                {
                    AddBuffEffectWithBuffData( skill.subBuffDatas[sub] );
                }
            }
        }

        // Passive skills register their own effect name plus up to two names per buff that
        // BuffManager.parserBuff_Text writes; displayEffect is off when the buff hides its effect
        // or the AI hides buff effects.
        if (CommonUtil.IsInGame())
        {
            for (int passiveIndex = 0; passiveIndex < PassiveSkillList.Count; ++passiveIndex)
            {
                PassiveSkillData passiveSkillData = PassiveSkillList[passiveIndex];
                
                if (!string.IsNullOrEmpty(passiveSkillData.effectName))
                {
                    _aniCtrl.AddBuffEffect(passiveSkillData.effectName);
                }

                if( passiveSkillData.buffData.type != BuffType.None )
                {
                    System.Text.StringBuilder am1Output = new System.Text.StringBuilder(128);
                    System.Text.StringBuilder am2Output = new System.Text.StringBuilder(128);
                    bool displayEffect = passiveSkillData.buffData.displayEff && (!_ai.hide_buffEffect);
                    // parserBuff_Text fills up to two effect names into the builders; each
                    // non-empty one is registered, an empty one is ignored.
                    BuffManager.parserBuff_Text(passiveSkillData.buffData.type, displayEffect, passiveSkillData.buffData.displayTxt, ref am1Output, ref am2Output);

                    if (!string.IsNullOrEmpty(am1Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am1Output.ToString());
                    }
                    if (!string.IsNullOrEmpty(am2Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am2Output.ToString());
                    }
                }
                if ( passiveSkillData.buffData2.type != BuffType.None )
                {
                    System.Text.StringBuilder am1Output = new System.Text.StringBuilder(128);
                    System.Text.StringBuilder am2Output = new System.Text.StringBuilder(128);
                    bool displayEffect = passiveSkillData.buffData2.displayEff && (!_ai.hide_buffEffect);
                    BuffManager.parserBuff_Text(passiveSkillData.buffData2.type, displayEffect, passiveSkillData.buffData2.displayTxt, ref am1Output, ref am2Output);

                    if (!string.IsNullOrEmpty(am1Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am1Output.ToString());
                    }
                    if (!string.IsNullOrEmpty(am2Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am2Output.ToString());
                    }
                }
            }
        }

        // Leader skills go through the same registration as the passive list above.
        if (CommonUtil.IsInGame())
        {
            for (int leaderSkillIndex = 0, leaderSkillCount = LeaderSkillList.Count; leaderSkillIndex < leaderSkillCount; ++leaderSkillIndex)
            {
                PassiveSkillData passiveSkillData = LeaderSkillList[leaderSkillIndex];
                
                if (!string.IsNullOrEmpty(passiveSkillData.effectName))
                {
                    _aniCtrl.AddBuffEffect(passiveSkillData.effectName);
                }

                if( passiveSkillData.buffData.type != BuffType.None )
                {
                    System.Text.StringBuilder am1Output = new System.Text.StringBuilder(128);
                    System.Text.StringBuilder am2Output = new System.Text.StringBuilder(128);
                    bool displayEffect = passiveSkillData.buffData.displayEff && (!_ai.hide_buffEffect);
                    BuffManager.parserBuff_Text(passiveSkillData.buffData.type, displayEffect, passiveSkillData.buffData.displayTxt, ref am1Output, ref am2Output);

                    if (!string.IsNullOrEmpty(am1Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am1Output.ToString());
                    }
                    if (!string.IsNullOrEmpty(am2Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am2Output.ToString());
                    }
                }
                if ( passiveSkillData.buffData2.type != BuffType.None )
                {
                    System.Text.StringBuilder am1Output = new System.Text.StringBuilder(128);
                    System.Text.StringBuilder am2Output = new System.Text.StringBuilder(128);
                    bool displayEffect = passiveSkillData.buffData2.displayEff && (!_ai.hide_buffEffect);
                    BuffManager.parserBuff_Text(passiveSkillData.buffData2.type, displayEffect, passiveSkillData.buffData2.displayTxt, ref am1Output, ref am2Output);

                    if (!string.IsNullOrEmpty(am1Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am1Output.ToString());
                    }
                    if (!string.IsNullOrEmpty(am2Output.ToString()))
                    {
                        _aniCtrl.AddBuffEffect(am2Output.ToString());
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Registers the effect names derived from one buff definition; BuffType.None registers
    /// nothing.
    /// </summary>
    void AddBuffEffectWithBuffData( BuffData2 buffData )
    {
        if ( buffData.type != BuffType.None )
        {
            System.Text.StringBuilder am1Output = new System.Text.StringBuilder(128);
            System.Text.StringBuilder am2Output = new System.Text.StringBuilder(128);
            bool displayEffect = buffData.displayEff && (!_ai.hide_buffEffect);
            BuffManager.parserBuff_Text(buffData.type, displayEffect, buffData.displayTxt, ref am1Output, ref am2Output);

            if (!string.IsNullOrEmpty(am1Output.ToString()))
            {
                _aniCtrl.AddBuffEffect(am1Output.ToString());
            }
            if (!string.IsNullOrEmpty(am2Output.ToString()))
            {
                _aniCtrl.AddBuffEffect(am2Output.ToString());
            }
        }
    }

    void Start()
    {
    }
	
    /// <summary>
    /// Last instance out releases the shared prefab components; Awake of the next instance reloads
    /// them.
    /// </summary>
    void OnDestroy()
    {
        if( (--refCount_) == 0 )
        {
            commonPassive_ = null;
            commonBuff_ = null;
        }
    }

    /// <summary>
    /// Finds the list position by reference equality; returns -1 for null or a passive not in this
    /// list.
    /// </summary>
    public int GetPassiveIndex( PassiveSkillData skillData )
    {
        int passiveSkillIndex = -1;
        if( skillData != null )
        {        
            for (int i = 0, end = PassiveSkillList.Count; i < end; ++i)
            {
                if (PassiveSkillList[i] == skillData)
                {
                    passiveSkillIndex = i;
                    break;
                }
            }   
        }
        return passiveSkillIndex;
    }

    /// <summary>
    /// Index form: an index at or past the list end returns false without doing anything.
    /// </summary>
    public bool UsePassiveSkill( int skillIndex, AI targetAI = null, HitData hitData = null )
    {
        if( PassiveSkillList.Count > skillIndex )
        {
            return UsePassiveSkill( PassiveSkillList[skillIndex], skillIndex, targetAI, hitData );
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Resets the passive hit counter, then fires now or after the passive's delay; returns true
    /// whether or not the delayed passive later fires.
    /// </summary>
    public bool UsePassiveSkill(PassiveSkillData _data, int skillIndex, AI targetAI = null, HitData hitData = null)
    {
        _passiveHitCount = 0;
        
        if (_data.delay > 0.0f)
        {
            StartCoroutine(DelayedPassiveSkill(skillIndex, targetAI, hitData));
        }
        else
        {
            ActivatePassiveSkill(skillIndex, targetAI, hitData);
        }
        return true;
    }

    /// <summary>
    /// Waits the delay read again from the list, then rechecks IsPassiveUseable, so cooldown, locks
    /// and the useRate roll are applied at fire time and the passive can be dropped.
    /// </summary>
    IEnumerator DelayedPassiveSkill(int skillIndex, AI targetAI = null, HitData hitData = null)
    {
		yield return new WaitForSeconds(PassiveSkillList[skillIndex].delay);
        if (IsPassiveUseable(skillIndex) == true)
        {
            ActivatePassiveSkill(skillIndex, targetAI, hitData);
        }
    }

    /// <summary>
    /// Fires a passive: start effect, sound, record log, cooldown entry, effect signal, then
    /// PassiveSkillProcess; damage lists and the buff icon are sent only when that process reports
    /// success. Returns true in every case.
    /// </summary>
    public bool ActivatePassiveSkill(int skillIndex, AI targetAI = null, HitData hitData = null)
    {
        _passiveHitCount = 0;
        PassiveSkillData skillData = PassiveSkillList[skillIndex];

        if (skillData.enablePassiveStartEffect == true)
        {
            _ai._aniCtrl.SendEffectSignal("passive_start", 0);
        }

        if (!string.IsNullOrEmpty(skillData.audioName))
        {

            AudioClip audio = AudioClipCache.GetAudioClip(skillData.audioName);
            if (audio)
                AudioManager.PlaySFX(_ai._audioSource, audio);
        }

        // Target slot written to the record log; 9 is what is logged when no target was given.
        int TargetindexPvP = 9;
        if (targetAI != null)
        {
            TargetindexPvP = targetAI.pvpIndex;
        }
        if (SharedData.recordMode == RecordMode.Record)
        {
            PvPLogRecorder.UsePassive(LevelManager.instance.ElapsedPlayTime, _ai.pvpIndex, TargetindexPvP, skillIndex);
        }

        // A coolTime of -999 becomes infinity, so the entry's remainTime never reaches zero and
        // the passive stays blocked until ClearPermanentPassive or a reset removes it.
        float coolTime = skillData.coolTime;
		float delayTime = skillData.GetDelayTime_byBuffData();
        if (coolTime == -999f)
            coolTime = float.PositiveInfinity;
        if (coolTime > 0f)
        {
            // Only RefDebuff passives keep the incoming hit data for PassiveSkillProcess; it is
            // discarded for others only when a cooldown applies.
            if (skillData.condition != SkillCondition.RefDebuff)
            {
                hitData = null;
            }
            SkillTimeData timeData = new SkillTimeData();
            timeData.skillIndex = skillIndex;
            // The entry covers the delay as well: coolTime 10 with delayTime 2 gives remainTime
            // 12.
            timeData.remainTime = coolTime + delayTime;
			timeData.delayTime = delayTime;
            timeData.passiveOff = false;
            _passiveTimeTable.Add(timeData);
            if (SharedData.GetGameMode() != GameMode.PvP && _ai.IsPlayer())
            {
                CooltimeManager.instance.SetMyPassiveSkillCooltime(_ai.csn, _passiveTimeTable);
            }
        }

        if (!string.IsNullOrEmpty(skillData.effectName))
        {
            _ai._aniCtrl.SendEffectSignal(skillData.effectName, 0);
        }

        // PassiveSkillProcess returns false only when a hitting path ran and hit nothing, so a
        // passive that missed sends no damage list and shows no icon.
        if (PassiveSkillProcess(skillIndex, targetAI, hitData))
        {
            SendHitList();
            if (_ai.IsPlayer())
            {
                LevelUIManager.instance.SetBuffIcon(skillData, _ai.csn, skillIndex, _passiveTimeTable, true);
            }
        }

        // Raised after every activation, including ones whose process reported no hit.
        this.DispatchActiveSkillEvent<PassiveSkillData>( skillData );

        return true;
    }
    
    /// <summary>
    /// Starts the skill in slot skillIndex: stops every coroutine on this component, restarts the
    /// animation and, when Play succeeds, resets per-cast state, picks the follow-up, applies
    /// facing, starts the cooldown unless it waits for the first signal, and starts move, rotate
    /// and end timers. Returns true even when Play fails.
    /// </summary>
    public bool UseSkill(int skillIndex, bool normal = false)
    {
        if (SharedData.recordMode == RecordMode.Record)
        {
            PvPLogRecorder.UseSkill(LevelManager.instance.ElapsedPlayTime, _ai.pvpIndex, skillIndex);
        }
        
        if( _ai.targetObject != null )
        {
            fixedTargetPos = _ai._targetTM.position;
        }
        else
        {
            fixedTargetPos = Vector3.zero;
        }

        // Stops every coroutine on this component, including the previous cast's move, rotate,
        // end, hit and after-delay routines and any UpdateHeal in progress.
        StopAllCoroutines();

        SkillData _skillData = SkillList[skillIndex];
        _aniState = null;

        // Cleared before Play so a failed Play leaves the unit idle rather than still in the
        // previous skill.
        _skillIndex = -1;
        _aniCtrl.Stop();
        bool blend = false;
        // Only the "transform_end" animation is blended in; all others start without blending.
        if(string.Equals(_skillData.aniName, "transform_end"))
        {
            blend = true;
        }
        if (_aniCtrl.Play(_skillData.aniName, true, blend))
        {
            _aniState = _animation[_skillData.aniName];
            _skillIndex = skillIndex;
            _movingAngle = Vector3.zero;
            _rotatingAngle = Vector3.zero;
            _isMoving = false;
            _isRotating = false;
            _isAfterDelay = false;
            _isSkillProcessing = false;
            _isReceiveSignal = false;
            // Slot 0 counts as normal whatever the caller passes; this changes which after-delay
            // CancelSkill applies.
            _isNormalSkill = (skillIndex == 0) ? true : normal;
            _hitCount = 0;
            _signalCnt = 0;
            // GetNextSkillIndex reads the skill at _skillIndex, which was just set to skillIndex,
            // and may roll to decide the follow-up once per cast.
            _nextAni = GetNextSkillIndex(skillIndex);
            moveOffsetTotalTime = 0.0f;
            
            if (_skillData.lookTarget == true)
            {
                LookTarget();
            }

            // A positive _enforceRotateY sets an absolute local yaw in degrees, replacing any
            // facing set by LookTarget just above.
            if (_skillData._enforceRotateY > 0.0f)
            {
                _ai.cachedRootTransform.localRotation = Quaternion.Euler(0,_skillData._enforceRotateY,0);
            }

            // Heal skills get a shorter cooldown, percentage first, else seconds: coolTime 20 with
            // reduceHealSkillCool 25 gives 20 * 0.75 = 15; with reduceHealSkillCoolSec 5 instead
            // it gives 15; results below zero become 0.
            float realCoolTime = _skillData.coolTime;
            if ( _skillData.IsUsingHealSkill() )
            {
                if ( _ai.status.reduceHealSkillCool > 0.0f )
                {
                    realCoolTime = _skillData.coolTime * ((100f - (_ai.status.reduceHealSkillCool)) * 0.01f);
                }
                else if ( _ai.status.reduceHealSkillCoolSec > 0 )
                {
                    realCoolTime = _skillData.coolTime - _ai.status.reduceHealSkillCoolSec;
                }
                if (realCoolTime < 0.0f)
                {
                    realCoolTime = 0.0f;
                }
            }
            // Cooldown starts here only for skills with an icon that do not wait for their first
            // signal; signalBeginCooltime skills get theirs in OnSignal.
            if (_skillData.signalBeginCooltime == false && IsActiveSkill(skillIndex))
            {
                if (realCoolTime > 0.0f)
				{
					float cooltimeRate = _ai.cooltimeRate;
					SkillTimeData timeData = new SkillTimeData();
					timeData.skillIndex = _skillIndex;
					// For other control types the entry is added without setting remainTime here.
					if ( _ai.data.controlType == 0 ) // remote 캐릭은 cooltimeRate 사용 안해야 한다.
					{
						timeData.remainTime = (realCoolTime * cooltimeRate);
					}
                    _timeTable.Add(timeData);
                    if (SharedData.IsPvPMode() == false && _ai.IsPlayer())
					{
                        CooltimeManager.instance.SetMySkillCooltime(_ai.csn, _timeTable);
                    }
                }

				// Passive handlers get the slot mapped back through skillChange, so they see the
				// pre-customisation index.
				if( skillIndex == 0 || IsActiveSkill(skillIndex) ) // 패시브 체크
				{
					int compIndex = skillIndex;
					compIndex = TransformSkillChangeToSkillList(skillIndex);
					CheckPassiveCondition( passiveCondition_UseSkill, null, null, compIndex );
				}
            }
            
            if (_skillData.HasMove() == true)
            {
                StartCoroutine(SkillMoveRoutine());
            }

            if (_skillData.HasRotate() == true)
            {
                StartCoroutine(SkillRotateRoutine());
            }

            // Started by name so it can be stopped by name; endFrame 0 or below lets the animation
            // run to its own end.
            if( _skillData.endFrame > 0 )
            {
                StartCoroutine( "SkillEndRoutine" );
            }

            // A cast made out of a dash also fires the dash attack effect.
            if( _aniCtrl.IsPlaying( "dash" ) )
            {
                _aniCtrl.SendEffectSignal( "dash_atk", 0 );
            }
        }


        return true;
    }

    /// <summary>
    /// Cancels the skill after endFrame frames at 30 per second divided by attack speed: endFrame
    /// 45 at atk_speed 1.5 waits 1 second. CancelSkill(true) may then chain into the follow-up.
    /// </summary>
    IEnumerator SkillEndRoutine()
    {
        if( IsUsingSkill() )
        {
            if( SkillList[_skillIndex].endFrame > 0 )
            {
                yield return new WaitForSeconds( SkillList[_skillIndex].endFrame / ( 30.0f * _ai.status.atk_speed ) );
                CancelSkill( true );
            }
        }
    }

    /// <summary>
    /// Walks the skill's move segments through moveInfoIndex until HasMove turns false.
    /// SkillRotateRoutine walks the rotate segments through rotateInfoIndex alongside it.
    /// </summary>
    IEnumerator SkillMoveRoutine()
    {
        if (IsUsingSkill())
        {
            SkillData skillData = SkillList[_skillIndex];
            // moveInfoIndex lives on the shared SkillData, so it is rewound here and again after
            // the last segment for the next cast.
            skillData.moveInfoIndex = 0;
            
            while( skillData.HasMove() == true )
            {
                if( skillData.MoveStartFrame > 0 )
                {
                    // Each segment waits its own MoveStartFrame, converted like endFrame: 15
                    // frames at atk_speed 1 is 0.5 seconds.
                    yield return new WaitForSeconds(skillData.MoveStartFrame / (30.0f * _ai.status.atk_speed));
                }

                SetMoveSkill(true);
                
                // With MoveEndFrame 0 or below, or when the skill ended during the wait, movement
                // is left switched on and the loop goes to the next segment.
                if (IsUsingSkill() && skillData.MoveEndFrame > 0)
                {
                    yield return new WaitForSeconds((skillData.MoveEndFrame - skillData.MoveStartFrame) / (30.0f * _ai.status.atk_speed));
                    SetMoveSkill(false);
                }

                ++skillData.moveInfoIndex;
            }
            skillData.moveInfoIndex = 0;
        }
    }

    /// <summary>
    /// Walks the rotate segments the same way SkillMoveRoutine walks move segments, switching
    /// rotation on, computing its speed for each segment and switching it off at its end frame.
    /// </summary>
    IEnumerator SkillRotateRoutine()
    {
        if (IsUsingSkill())
        {
            SkillData skillData = SkillList[_skillIndex];
            skillData.rotateInfoIndex = 0;

            while( skillData.HasRotate() )
            {
                if (skillData.rotateStartFrame > 0)
                {
                    yield return new WaitForSeconds(skillData.rotateStartFrame / (30.0f * _ai.status.atk_speed));
                }

                SetRotateSkill(true);
                // Must follow SetRotateSkill(true), which resets _rotatingAngle to the current
                // forward before speeds are computed.
                SetRotateAngleValue(skillData);

                if (IsUsingSkill() && skillData.rotateEndFrame > 0)
                {
                    yield return new WaitForSeconds((skillData.rotateEndFrame - skillData.rotateStartFrame) / (30.0f * _ai.status.atk_speed));
                    SetRotateSkill(false);
                }

                ++skillData.rotateInfoIndex;
            }

            skillData.rotateInfoIndex = 0;
        }
    }

    /// <summary>
    /// A Transform_Ready buff also counts as using a skill even with no slot set, which blocks
    /// CancelSkill and makes IsMovable checks skip their early exits.
    /// </summary>
    public bool IsUsingSkill()
    {
        return _skillIndex != -1 || _ai._buffManager.IsExist(BuffType.Transform_Ready);
    }

    /// <summary>
    /// IsUsingNormalSkill and IsUsingActiveSkill split the same state on _isNormalSkill.
    /// </summary>
    public bool IsUsingNormalSkill()
    {
        return IsUsingSkill() && _isNormalSkill == true;
    }

    public bool IsUsingActiveSkill()
    {
        return IsUsingSkill() && _isNormalSkill == false;
    }
    
    public int GetUsingSkillIndex()
    {
        return _skillIndex;
    }

    /// <summary>
    /// Range the AI should close to for the current skill: 0 when idle or when the range is
    /// unlimited, the plain range for single-target skills, otherwise the larger of range and area
    /// radius.
    /// </summary>
    public float GetUsingSkillRange()
    {
        if (_skillIndex == -1)
        {
            return 0.0f;
        }

        float range = GetSkillRange(_skillIndex);
        if (range == float.PositiveInfinity)
        {
            return 0.0f;
        }

	    if (SkillList[_skillIndex].multiTargetType == MultiTargetType.Target)
        {
            return range;
	    }

        return Mathf.Max(range, SkillList[_skillIndex].MultiTargetRange);
    }

    /// <summary>
    /// Area radius of the current skill; 0 when idle or when it hits a single target.
    /// </summary>
    public float GetUsingSkillMultiTargetRange()
    {
        if (_skillIndex == -1)
        {
            return 0.0f;
        }

        if (SkillList[_skillIndex].multiTargetType == MultiTargetType.Target)
        {
            return 0.0f;
        }
        return SkillList[_skillIndex].MultiTargetRange;
    }

    /// <summary>
    /// Current SkillData, or null when idle.
    /// </summary>
    public SkillData GetUsingSkill()
    {
        if (_skillIndex == -1)
        {
            return null;
        }

        return SkillList[_skillIndex];
    }

    /// <summary>
    /// Effective range after buffs. An empty list returns 1; a non-positive range, or a missing AI
    /// or buff manager, returns infinity, which callers read as unlimited.
    /// </summary>
    public float GetSkillRange(int skillIndex)
    {
        if (SkillList.Count <= 0)
        {
            return 1.0f;
        }

        float range = SkillList[skillIndex].Range;
        if (range > 0.0f && null != _ai && null != _ai._buffManager)
        {
            float skl_rst = 0.0f;

            // Each buff scales the base range by its first parameter and is only applied when the
            // base range exceeds 2.
            if (2.0f < range   && _ai._buffManager.IsExist(BuffType.RangeReduce)  == true)
            {
                skl_rst = (range * _ai._buffManager.GetBuffParam(BuffType.RangeReduce , 1));
            }

            float skl_ext = 0.0f;

            if (2.0f < range && _ai._buffManager.IsExist(BuffType.RangeExpand) == true)
            {
                skl_ext = (range * _ai._buffManager.GetBuffParam(BuffType.RangeExpand, 1));
            }

            float skl_rst2 = 0.0f;

            if (2.0f < range && _ai._buffManager.IsExist(BuffType.RangeReduce2) == true)
            {
                skl_rst2 = (range * _ai._buffManager.GetBuffParam(BuffType.RangeReduce2, 1));
            }

            float skl_slow = 0.0f;

            if (2.0f < range && _ai._buffManager.IsExist(BuffType.SlowDown) == true)
            {
                skl_slow = (range * _ai._buffManager.GetBuffParam(BuffType.SlowDown, 1));
            }

            // Range 10 with RangeReduce 0.2 and RangeExpand 0.1 gives 10 - 2 + 1 = 9. The floor is
            // the smaller of 2 and the base: range 4 with SlowDown 0.8 gives 0.8, raised to 2.
            float rst = skl_rst + skl_rst2 + skl_slow;

            float realrange = (range - rst) + skl_ext;

            return Mathf.Max(Mathf.Min(2.0f, range), realrange);
        }

        return float.PositiveInfinity;
    }
    
    /// <summary>
    /// Null for an index outside the list; otherwise the skill's icon, which may itself be null for
    /// skills without one.
    /// </summary>
    public Texture GetSkillIcon(int skillIndex)
    {
        if (!IsSkillExist(skillIndex))
        {
            return null;
        }

        return SkillList[skillIndex].skillIcon;
    }

    /// <summary>
    /// Bounds check used by IsUseable, GetSkillCoolTime and GetSkillIcon.
    /// </summary>
    public bool IsSkillExist(int skillIndex)
    {
        if (skillIndex < 0 || SkillList.Count <= skillIndex)
        {
            return false;
        }

        return true;
    }

    public bool IsPassiveSkillExist(int passiveSkillIndex)
    {
        if (passiveSkillIndex < 0 || PassiveSkillList.Count <= passiveSkillIndex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when any active skill carries the buff type in buffData, buffData2 or a sub buff;
    /// &amp;&amp; binds tighter than ||, so each pair is checked on its own.
    /// </summary>
    public bool IsSkillExistBuffType(BuffType type)
    {
        if (SkillList != null)
        {
            for (int i = 0, count = SkillList.Count; i < count; ++i)
            {
                BuffData2 buffData = SkillList[i].buffData;
                BuffData2 buffData2 = SkillList[i].buffData2;

                if( buffData != null &&  type == buffData.type ||
                    buffData2 != null && type == buffData2.type )
                {
                    return true;
                }

                BuffData2 subBuffData = SkillList[i].subBuffDatas.Find( arg => arg.type == type );
                if( subBuffData != null )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Passive counterpart; only buffData and buffData2 are checked, not sub buffs.
    /// </summary>
    public bool IsPassiveSkillExistBuffType(BuffType type)
    {
        if (PassiveSkillList != null)
        {
            for (int i = 0, count = PassiveSkillList.Count; i < count; ++i)
            {
                BuffData2 buffData = PassiveSkillList[i].buffData;
                BuffData2 buffData2 = PassiveSkillList[i].buffData2;

                if( buffData != null &&  type == buffData.type ||
                    buffData2 != null && type == buffData2.type )
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 버프 타입을 갖고 있는 BuffData를 리턴 받는다.
    public List<BuffData2> GetBuffDataList( BuffType type )
    {
        // Collects matching buff definitions from active skills and then passives, returning null
        // when neither list has the type. Per active skill only the first matching sub buff is
        // added, because Find stops there.
        if( IsSkillExistBuffType(type) == false && IsPassiveSkillExistBuffType(type) == false )
        {
            return null;
        }
        
        BuffData2 buffData;
        BuffData2 buffData2;
        BuffData2 subBuffData;
        List<BuffData2> datalist = new List<BuffData2>();
        // skill
        for( int i = 0, count = SkillList.Count; i < count; ++i )
        {
            buffData = SkillList[i].buffData;
            if( type == buffData.type )
            {
                datalist.Add( buffData );
            }
            
            buffData2 = SkillList[i].buffData2;
            if( type == buffData2.type )
            {
                datalist.Add( buffData2 );
            }

            subBuffData = SkillList[i].subBuffDatas.Find(arg => arg.type == type);
            if (subBuffData != null)
            {
                datalist.Add( subBuffData );
            }
        }

        // passive
        for( int i = 0, count = PassiveSkillList.Count; i < count; ++i )
        {
            buffData = PassiveSkillList[i].buffData;
            if( type == buffData.type )
            {
                datalist.Add( buffData );
            }
            
            buffData2 = PassiveSkillList[i].buffData2;
            if( type == buffData2.type )
            {
                datalist.Add( buffData2 );
            }
        }

        return datalist;
    }

    public bool IsAfterDelay()
    {
        return _isAfterDelay;
    }

    /// <summary>
    /// Ends or continues the current skill when its animation finished or endFrame passed. Nothing
    /// happens for a missing or dead AI, during Transform_Ready, or while an after-delay is already
    /// running.
    /// </summary>
    public void CancelSkill(bool isSkill = false)
    {
        if( null == _ai || _ai.IsDead() == true || _ai._buffManager.IsExist(BuffType.Transform_Ready) )
        {
            return;
        }
        
        // Order of choices: a normal skill with atk_delay waits that delay, any skill with
        // afterDelay waits that, a skill end chains to the follow-up when in range, and every
        // other case resets.
        if (IsAfterDelay() == false)
        {
            if (IsUsingNormalSkill() && _ai.status.atk_delay > 0)
            {
                StopCoroutine("UpdateSkillProcess");
                StartCoroutine("AfterDelayRoutine", _ai.status.atk_delay);
            }
            else if (IsUsingSkill() && SkillList[_skillIndex].afterDelay > 0)
            {
                StopCoroutine("UpdateSkillProcess");
                StartCoroutine("AfterDelayRoutine", SkillList[_skillIndex].afterDelay);
            }
            else if (isSkill == true)
            {
                int nextSkillIndex = -1;
                // The follow-up comes from _nextAni, chosen when the skill started; a name not
                // found in SkillList counts as no follow-up.
                if (IsUsingSkill() && _nextAni != string.Empty)
                {
                    nextSkillIndex = GetSkillIndexFromAniName(_nextAni);
                }

                if (nextSkillIndex != -1)
                {
                    float nextSkillRange = GetSkillRange(nextSkillIndex);

                    // With no target, the closest one within the follow-up's range is picked first
                    // so the distance check has something to measure.
                    if (_ai.targetObject == null)
                    {
                        _ai.SetTargetObject(_ai.FindClosestTarget(nextSkillRange), -1);
                    }

                    if (_ai.CheckTargetDistance(nextSkillRange) == true)
                    {
						// The cutscene flag is raised only around the chained UseSkill call so the
						// cutscene controller can tell a chained cast from a fresh one.
						if (CutSceneController.IsCreate && CutSceneController.Instance.IsNowCutSceneAI(_ai)){
							CutSceneController.Instance.UseNextSkill = true;
							UseSkill(nextSkillIndex, _isNormalSkill);
							CutSceneController.Instance.UseNextSkill = false;
						}else{
							UseSkill(nextSkillIndex, _isNormalSkill);
						}
                    }
                    else
                    {
                        ResetSkill();
                    }
                }
                else
                {
                    ResetSkill();
                }
            }
            else
            {
                ResetSkill();
            }
        }
    }

    /// <summary>
    /// Holds the unit in place in a wait or idle pose, then chains to the follow-up or resets.
    /// Started by name from CancelSkill with the delay as argument.
    /// </summary>
    IEnumerator AfterDelayRoutine(float afterDelay)
    {
        if (IsUsingSkill())
        {
            _isAfterDelay = true;
            SetMoveSkill(false);
            if (null != _navAgent)
            {
                if (_navAgent.enabled)
                {
                    _ai.StopNavMeshAgent();
                    _navAgent.SetDestination(RootTransform.position);
                }
            }
            if(_aniCtrl.IsExist( "wait" ))
            {
                _aniCtrl.PlayWithCheckLoop("wait", false);
            }else{
                _aniCtrl.PlayWithCheckLoop("idle", false);
            }
            

            // Attack speed can shorten the delay but never lengthen it: 1.2 seconds at atk_speed 2
            // waits 0.6, at atk_speed 0.5 it still waits 1.2.
            float atkSpeed = Mathf.Max(1f, _ai.status.atk_speed);

            yield return new WaitForSeconds(afterDelay / atkSpeed);
            // The distance check here uses the current skill's range, and the follow-up is only
            // cast when its animation name is in SkillList.
            if (IsUsingSkill() && _nextAni != string.Empty &&
                GetSkillIndexFromAniName(_nextAni) != -1 && _ai.CheckTargetDistance(GetSkillRange(_skillIndex)) == true)
            {
                UseSkill(GetSkillIndexFromAniName(_nextAni), _isNormalSkill);
            }
            else
            {
                ResetSkill();
            }
        }
    }

    /// <summary>
    /// Returns the unit to idle without stopping the animation or coroutines; the move and rotate
    /// routines see IsUsingSkill false at their next check.
    /// </summary>
    public void ResetSkill()
    {
        _skillIndex = -1;
        _nextAni = string.Empty;
        _aniState = null;
        _isAfterDelay = false;
        _isSkillProcessing = false;
        _isReceiveSignal = false;
        _isNormalSkill = false;
        _hitCount = 0;
        _passiveHitCount = 0;

        SetMoveSkill(false);
        if (null != _navAgent)
        {
            if (_navAgent.enabled)
            {
                _ai.StopNavMeshAgent();
                // Gives rotation back to the nav agent, which LookTarget took away for the
                // duration of the skill.
                _navAgent.updateRotation = true;
            }
        }

        CutSceneController.ResetWithAI(_ai);
    }

    /// <summary>
    /// Restarts UpdateHeal by name, so a second call during a heal starts the sequence over; fails
    /// only for a missing or dead AI.
    /// </summary>
    public bool UseHeal()
    {
        if ( null == _ai || _ai.IsDead() == true )
        {
            return false;
        }
        StopCoroutine("UpdateHeal");
        StartCoroutine("UpdateHeal");

        return true;
    }
    
    /// <summary>
    /// Three gains of 10 HP, at once, after 1 second and after 2 seconds; UseSkill's
    /// StopAllCoroutines cuts it short.
    /// </summary>
    IEnumerator UpdateHeal()
    {
        _ai.AddHP( 10f );

        yield return new WaitForSeconds(1f);

        _ai.AddHP( 10f );

        yield return new WaitForSeconds(1f);

        _ai.AddHP( 10f );
    }

    /// <summary>
    /// False when the AI is not usable or no valid skill is running; otherwise the skill's
    /// ignoreHit flag.
    /// </summary>
    public bool IsHitIgnore()
    {
        if( _ai.IsUseable() == false || _skillIndex == -1 || SkillList.Count <= _skillIndex )
        {
            return false;
        }

        return SkillList[_skillIndex].ignoreHit;
    }

    /// <summary>
    /// Movable when idle; an ignoreHit skill locks movement for its whole length; otherwise
    /// movement may interrupt once the animation time reaches firstHitFrame.
    /// </summary>
    public bool IsMovable()
    {
        if (_skillIndex == -1 || SkillList.Count <= _skillIndex)
        {
            return true;
        }
        
        if (IsUsingSkill() == false)
        {
            return true;
        }

        if (SkillList[_skillIndex].ignoreHit)
        {
            return false;
        }

        float firstHitFrame = SkillList[_skillIndex].firstHitFrame;
        return _aniState.time >= firstHitFrame;
    }

    /// <summary>
    /// Same idea with the cancelTime that PreCachingSkillEffect derived: movable once the animation
    /// time reaches it.
    /// </summary>
    public bool IsMovableByCancelTime()
    {
        if (SkillList.Count <= _skillIndex)
        {
            return true;
        }
        
        if (IsUsingSkill() == false)
        {
            return true;
        }

        return _aniState.time >= SkillList[_skillIndex].cancelTime;
    }

    /// <summary>
    /// Lists slot indices of icon-bearing, non-"atk" skills that match the lock category; for
    /// Optional, tokens hold BuffType values as ints and any match on the skill or its follow-ups
    /// counts.
    /// </summary>
    public List<int> GetSkillIdxList(LockedSkillType skillType, List<int> tokens = null)
    {
        List<int> skillIdxList = new List<int>();

        for (int i = 0, count = SkillList.Count; i < count; ++i)
        {
            SkillData skill = SkillList[i];

            if (skill.aniName == "atk")
            {
                continue;
            }


            if (skill == null)
            {
                continue;
            }

            if (skill.skillIcon == null)
            {
                continue;
            }

            bool isOk = false;
            if (skillType == LockedSkillType.Normal)
            {
                isOk = true;
            }
            else if (skillType == LockedSkillType.Buff)
            {

                // Buff counts skills whose buffData, buffData2 or any sub buff BuffManager.IsSelf
                // accepts; DeBuff does the same with BuffManager.IsDebuff on wrapped copies.
                if (BuffManager.IsSelf(ref skill.buffData) || BuffManager.IsSelf(ref skill.buffData2)) // buffData, buffData2
                {
                    isOk = true;
                }
                else
                {
                    for (int k = 0, subBuffDataCount = skill.subBuffDatas.Count; k < subBuffDataCount; ++k) // subBuffDatas
                    {
                        BuffData2 subBuffData = skill.subBuffDatas[k];
                        if (BuffManager.IsSelf(ref subBuffData))
                        {
                            isOk = true;
                            break;
                        }
                    }
                }
            }
            else if (skillType == LockedSkillType.DeBuff)
            {
                if (BuffManager.IsDebuff(new BuffData(skill.buffData)) || BuffManager.IsDebuff(new BuffData(skill.buffData2))) // buffData, buffData2
                {
                    isOk = true;
                }
                else
                {
                    for (int k = 0, subBuffDataCount = skill.subBuffDatas.Count; k < subBuffDataCount; ++k) // subBuffDatas
                    {
                        BuffData2 subBuffData = skill.subBuffDatas[k];
                        if (BuffManager.IsDebuff(new BuffData(subBuffData)))
                        {
                            isOk = true;
                            break;
                        }
                    }
                }
            }
            else if (skillType == LockedSkillType.Optional)
            {
                if (tokens != null)
                {
                    for (int k = 0, tokenscount = tokens.Count; k < tokenscount; ++k)
                    {
                        BuffType tokenType = (BuffType)tokens[k];
                        isOk = HasBuffType(skill, tokenType);
                        if (isOk)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError("tokens has null.");
                }
            }
            else if (skillType == LockedSkillType.FirstSkill)
            {
                // FirstSkill takes skills whose animation name contains "skill".
                if (skill.aniName.Contains("skill"))
                {
                    isOk = true;
                }
            }
            
            // Contains keeps each slot once. In Ordeal mode FirstSkill stops at the first match
            // after calling SetChangeOff, so the list holds a single index.
            if (isOk && !skillIdxList.Contains(i))
                skillIdxList.Add(i);
			if (skillType == LockedSkillType.FirstSkill && SharedData.GetGameMode() == GameMode.Ordeal
				&& isOk == true ) {
				LevelUIManager.instance.SetChangeOff();
				break;
			}
        }

        return skillIdxList;
    }

    /// <summary>
    /// Active skills other than "atk" whose buffs, or whose follow-up chain's buffs, include the
    /// type.
    /// </summary>
    public List<SkillData> GetSkillDataWithBuffType( BuffType type )
    {
        List<SkillData> list = new List<SkillData>();

        for (int i = 0, count = SkillList.Count; i < count; ++i)
        {
            if( SkillList[i].aniName != "atk")
            {
                if( HasBuffType( SkillList[i],type) )
                {
                    list.Add(SkillList[i]);
                }
            }
        }

        return list;
    }
    
    /// <summary>
    /// Returns false for a null skill or BuffType.None. In the follow-up loop, ret takes each
    /// follow-up's result in turn. A follow-up that is the skill itself returns false at once, and
    /// a skill already on the chain is not followed again.
    /// </summary>
    bool HasBuffType(SkillData skill, BuffType type, HashSet<SkillData> visited = null)
    {
        if( skill == null )
        {
            Debug.LogError("skill has null.");
            return false;
        }

        if( type == BuffType.None )
        {
            return false;
        }

        bool ret = skill.hasBuffType(type);
        if( visited == null )
        {
            visited = new HashSet<SkillData>();
        }
        // visited holds only the chain being walked and loses the skill on the way back, so a
        // skill reached through two branches is checked on each while a loop back into the chain
        // stops.
        if( ret == false && visited.Add( skill ) )
        {
            SkillData nextSkill = null;
            if( string.IsNullOrEmpty( skill.nextAni ) == false )
            {
                nextSkill = GetSkillData( skill.nextAni );
                ret = HasBuffType(nextSkill,type,visited);
            }
            else if(skill.nextAniList.Count > 0)
            {
                for(int i = 0, count =skill.nextAniList.Count; i < count; ++i)
                {
                    nextSkill = GetSkillData( skill.nextAniList[i].name );
                    if(nextSkill == skill)
                    {
                        return false;
                    }
                    ret =  HasBuffType( nextSkill, type, visited);
                }
            }
            visited.Remove( skill );
        }
        return ret;
    }

    /// <summary>
    /// Turns the root to face the target on the ground plane. Units whose data has isRotate false
    /// keep their facing.
    /// </summary>
    void LookTarget()
    {
        if (_ai.data.isRotate == false)
        {
            return;
        }

        if (null == _ai || null == _ai.targetObject)
        {
            return;
        }
		tempVec3 = _ai._targetTM.position;
		tempVec3_1 = RootTransform.position;

		// Both heights are zeroed so the turn is a pure yaw with no tilt toward a higher or lower
		// target.
		tempVec3.y = tempVec3_1.y = 0f;

		tempVec3_2 = tempVec3 - tempVec3_1;
		RootTransform.rotation = Quaternion.LookRotation(tempVec3_2.normalized);
        // Turning off updateRotation keeps the agent from rotating the unit back during the skill;
        // ResetSkill turns it on again.
        if (null != _navAgent)
        {
            if (_navAgent.enabled)
            {
                _ai.StopNavMeshAgent();
                _navAgent.updateRotation = false;
            }
        }
    }


    /// <summary>
    /// One tick of skill work. In game it does nothing while LevelManager has control disabled.
    /// Otherwise: cooldowns, conditions (skipped while a heal skill runs), hit effect cleanup, then
    /// end-of-skill handling or attack rotation and movement.
    /// </summary>
    public void ManualUpdate()
    {
        if (CommonUtil.IsInGame() && null != LevelManager.instance && !LevelManager.instance.isControlEnabled())
        {
            return;
        }
        

        UpdateCooltime();
        if (IsUsingHealSkill() == false)
        {
            UpdateCondition();
        }

        UpdateCleanHitEffect();

        // No animation state means no skill started, so there is nothing to end, rotate or move.
        if (default(AnimationState) == _aniState)
        {
            return;
        }

        // A skill whose animation stopped ends through CancelSkill(true), which can chain; during
        // an after-delay the wait pose plays instead and is left alone.
        if (_aniCtrl.IsPlaying(_aniState.name) == false && IsAfterDelay() == false)
        {
            CancelSkill(true);
        }
        else
        {
            // Rotation runs before movement so movement uses the direction the rotation just set.
            UpdateAttackRotating();
            UpdateAttackMoving();
        }
    }

    /// <summary>
    /// Rescales every remaining cooldown when the cooldown rate changes: 10 seconds left going from
    /// rate 1.0 to 0.8 becomes 8.
    /// </summary>
    public void SetRemainCooltime(float fromCooltimeRate, float toCooltimeRate)
    {
        if (null == _ai || _ai.gameObject.activeSelf == false)
        {
            return;
        }

        bool isPVP = SharedData.IsPvPMode();
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            _timeTable = CooltimeManager.instance.GetMySkillCooltime(_ai.csn);
        }
        for (int i = 0, count = _timeTable.Count; i < count; ++i)
        {
            float remainTime = _timeTable[i].remainTime * toCooltimeRate / fromCooltimeRate;
            _timeTable[i].remainTime = remainTime;
        }
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            CooltimeManager.instance.SetMySkillCooltime(_ai.csn, _timeTable);
        }
    }

    /// <summary>
    /// Shortens cooldowns for listed slots, or all of them when the list holds -1. Each value
    /// becomes remain * (1 - reduceRateCurr) - coolTime * redueceRateTotal - reduceTime.
    /// </summary>
    public void ReduceCooltime(int[] indexArray, float reduceRateCurr, float redueceRateTotal, float reduceTime)
    {
        if (null == _ai || _ai.gameObject.activeSelf == false)
        {
            return;
        }

        bool isPVP = SharedData.IsPvPMode();
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            _timeTable = CooltimeManager.instance.GetMySkillCooltime(_ai.csn);
			_passiveTimeTable = CooltimeManager.instance.GetMyPassiveSkillCooltime( _ai.csn );
        }
        for (int i = 0, count = _timeTable.Count; i < count; ++i)
        {
            // With -1 the new value is not clamped; a negative result is cleared by the next
            // UpdateCooltime, which removes entries at or below zero.
            if (Array.Exists(indexArray, index => (index == -1)))
            {
                _timeTable[i].remainTime = _timeTable[i].remainTime * (1f - reduceRateCurr) - SkillList[_timeTable[i].skillIndex].coolTime * redueceRateTotal - reduceTime;
            }
            else
            {
                int compIndex = _timeTable[i].skillIndex;
                // Slots are compared after mapping through skillChange, so indexArray uses
                // pre-customisation indices.
                compIndex = TransformSkillChangeToSkillList(compIndex);
                if (Array.Exists(indexArray, index => (index == compIndex)))
                {
                    // Remain 10, coolTime 20, reduceRateCurr 0.1, redueceRateTotal 0.05,
                    // reduceTime 1 gives 9 - 1 - 1 = 7; results below zero become 0.
                    float remainTime = _timeTable[i].remainTime * (1f - reduceRateCurr) - SkillList[_timeTable[i].skillIndex].coolTime * redueceRateTotal - reduceTime;
                    if (remainTime < 0f)
                    {
                        remainTime = 0f;
                    }
                    _timeTable[i].remainTime = remainTime;
                }
            }                
        }
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            CooltimeManager.instance.SetMySkillCooltime(_ai.csn, _timeTable);
        }
    }

    /// <summary>
    /// Ages cooldowns, reports each one's remaining fraction to the HUD, drops finished entries,
    /// and writes the tables back for a non-PvP player.
    /// </summary>
    void UpdateCooltime()
    {
        if (null == _ai || _ai.gameObject.activeSelf == false)
        {
            return;
        }

        bool isPVP = SharedData.IsPvPMode();
        bool isMyPlayer = (_ai == LevelManager.instance.GetMyPlayerAI());
        bool isPlayer = _ai.IsPlayer();
        long csn = _ai.csn;
        if (isPVP == false && isPlayer == true)
        {
            _timeTable = CooltimeManager.instance.GetMySkillCooltime(csn);
            _passiveTimeTable = CooltimeManager.instance.GetMyPassiveSkillCooltime(csn);
        }
        bool isClear = false;
        for (int i = 0, count = _timeTable.Count; i < count; ++i)
        {
            SkillTimeData timeData = _timeTable[i];
            float remainTime = timeData.remainTime;

            // Time is subtracted here only in PvP or for non-players; a non-PvP player's values
            // come from CooltimeManager and are only clamped and pruned here.
            if( isPVP == true || isPlayer == false )
            {
                remainTime -= Time.deltaTime;
            }
            
            int skillIdx = timeData.skillIndex;
            float cooltime = 0.0f;
            if (remainTime <= 0.0f)
            {
                cooltime = 0.0f;
                timeData.remainTime = 0.0f;
                isClear = true;
            }
            else
            {
                timeData.remainTime = remainTime;
                
                if (skillIdx > -1)
                {
                    // Fraction shown on the HUD: 9 seconds left of coolTime 20 at cooltimeRate 0.9
                    // gives 9 / 18 = 0.5. A finished entry reports 0 once before removal.
                    cooltime = remainTime / (SkillList[skillIdx].coolTime * _ai.cooltimeRate);
                }
            }
            // Shadow copies of a unit report nothing. The HUD target depends on mode and side:
            // enemy panel for enemies and mobs, party panel for allies, and the level UI for the
            // local player outside PvP.
            if (null == _ai.shadowOwnAI)
            {
                if (SharedData.IsPvPMode())
                {
                    if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                    {
                        if (_ai.IsEnemy())
                        {
                            HUDManager.instance.UpdateEnemyCooltime(_ai.partyIndex, skillIdx, cooltime);
                        }
                        else
                        {
							// In guild occupation, allies with a party index of 3 or more report
							// under index 5.
							int tempPartyIndex = (_ai.partyIndex >= 3)? 5 : _ai.partyIndex;
                            HUDManager.instance.UpdatePvPCooltime(tempPartyIndex, skillIdx, cooltime);
                        }
                    }
                    else
                    {
                        if (_ai.IsEnemy())
                        {
                            HUDManager.instance.UpdateEnemyCooltime(_ai.partyIndex, skillIdx, cooltime);
                        }
                        else
                        {
                            HUDManager.instance.UpdatePvPCooltime(_ai.partyIndex, skillIdx, cooltime);
                        }
                    }
                }
                else if( SharedData.IsPvEMode() )
                {
                    if (_ai.IsEnemy() || _ai.IsMob())
                    {
                        HUDManager.instance.UpdateEnemyCooltime(_ai.partyIndex, skillIdx, cooltime);
                    }
                    else
                    {
                        HUDManager.instance.UpdatePvPCooltime(_ai.partyIndex, skillIdx, cooltime);
                    }

                    LevelUIManager.instance.UpdateSkillCooltime(skillIdx, cooltime);
                }
                else if (isMyPlayer == true)
                {
                    LevelUIManager.instance.UpdateSkillCooltime(skillIdx, cooltime);
                }                
            }            
        }               
        // RemoveAll runs after the loop because removing inside it would shift the indices being
        // walked.
        if (isClear)
        {
            _timeTable.RemoveAll(timeData => timeData.remainTime <= 0.0f);
        }

        isClear = false;

        // Passive entries are aged the same way and removed when they reach zero or below.
        for (int i = 0, count = _passiveTimeTable.Count; i < count; ++i)
        {
            if( isPVP == true || isPlayer == false )
            {
                _passiveTimeTable[i].remainTime -= Time.deltaTime;
            }

            if (_passiveTimeTable[i].remainTime <= 0.0f)
            {
                isClear = true;
            }
        }
        if (isClear)
        {
            _passiveTimeTable.RemoveAll(timeData => timeData.remainTime <= 0.0f);
        }
        
        if (isPVP == false && isPlayer == true)
        {
            CooltimeManager.instance.SetMySkillCooltime(csn, _timeTable);
            CooltimeManager.instance.SetMyPassiveSkillCooltime(csn, _passiveTimeTable);
        }
    }

    /// <summary>
    /// Clears active cooldowns. In PvP the local table is emptied after zeroing each HUD slot;
    /// otherwise the local player's UI slots are zeroed and CooltimeManager resets the stored table
    /// for csn.
    /// </summary>
    public void ResetSkillCoolTime(bool isPVP, long csn )
    {
        if (isPVP == true)
        {
            for (int i = 0, count = _timeTable.Count; i < count; ++i)
            {
                if( null == _ai.shadowOwnAI )
                {
                    if (_ai.IsEnemy())
                    {
                        HUDManager.instance.UpdateEnemyCooltime(_ai.partyIndex, _timeTable[i].skillIndex, 0f);
                    }
                    else
                    {
                        HUDManager.instance.UpdatePvPCooltime(_ai.partyIndex, _timeTable[i].skillIndex, 0f);
                    }
                }
            }
            _timeTable.Clear();
        }
        else
        {
            bool isMyPlayer = (_ai == LevelManager.instance.GetMyPlayerAI());
            if (isMyPlayer == true)
            {
                List<SkillTimeData> iCoolTime = CooltimeManager.instance.GetMySkillCooltime(csn);
                for (int i = 0; i < iCoolTime.Count; i++)
                {
                    LevelUIManager.instance.UpdateSkillCooltime(iCoolTime[i].skillIndex, 0);
                }
            }
            CooltimeManager.instance.ResetMyActiveSkillCooltime(csn);
        }
    }

    /// <summary>
    /// Despite the name, a given index is the one kept: every other passive cooldown is removed. -1
    /// clears all of them.
    /// </summary>
    public void ResetPassiveSkillCoolTime_excludeByIndex(int excludeIndex = -1)
    {
        if (excludeIndex != -1)
        {
            _passiveTimeTable.RemoveAll(timeData => (timeData.skillIndex != excludeIndex));
        }
        else
        {
            _passiveTimeTable.Clear();
        }

        if (SharedData.GetGameMode() != GameMode.PvP && _ai.IsPlayer())
        {
            CooltimeManager.instance.SetMyPassiveSkillCooltime(_ai.csn, _passiveTimeTable);
        }
    }

    /// <summary>
    /// Re-evaluates conditions every call: fires passive skills whose condition holds now and
    /// rebuilds _ai.condSkillTable with the active skill slots whose condition holds, for the AI to
    /// choose from. Dead, reviving or inactive units are skipped.
    /// </summary>
    void UpdateCondition()
    {
        if(null == _ai || _ai.gameObject.activeSelf == false || _ai.IsDead() || _ai.IsReviveState())
        {
            return;
        }

        // The table is rebuilt from scratch each call, so a slot is listed only while its
        // condition currently holds.
        _ai.condSkillTable.Clear();

        // ContinueCanceled passives are attempted on every call; IsPassiveUseable and their
        // cooldown entries limit how often they fire.
        if (_ai.passiveTable.ContainsKey(SkillCondition.ContinueCanceled))
        {
            List<int> cntCloseList = _ai.passiveTable[SkillCondition.ContinueCanceled];
            for (int i = 0, count = cntCloseList.Count; i < count; ++i)
            {
                int index = cntCloseList[i];
                if (IsPassiveUseable(index))
                {
                    UsePassiveSkill(index);
                }
            }
        }

		if (!_ai.IsTransform)
			CheckPassiveCondition( passiveCondition_HpDown , null , null, null );
        // HpDown slots qualify when the HP rate is at or below condParam: 0.3 lists the skill from
        // 30 percent HP downward.
        if (_ai.skillTable.ContainsKey(SkillCondition.HpDown))
        {
            List<int> hpDownList = _ai.skillTable[SkillCondition.HpDown];
            for (int i = 0, count = hpDownList.Count; i < count; ++i)
            {
                int index = hpDownList[i];
                if (_ai.GetHPRate() <= SkillList[index].condParam)
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HpDown))
                    {
                        _ai.condSkillTable[SkillCondition.HpDown].Add(index);
                    }
                    else
                    {
                        List<int> hpDownIndexList = new List<int>();
                        hpDownIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HpDown, hpDownIndexList);
                    }
                }
            }
        }
		//변신 제외
		if( _ai.passiveTable.ContainsKey(SkillCondition.HpDown2) && !_ai.IsTransform )
        {
            // The rate is the lowest among living party members including this unit, starting from
            // its own; in party play an ally at 0.2 makes 0.2 the rate even if this unit is full.
            List<int> list = _ai.passiveTable[SkillCondition.HpDown2];
            float curRate = _ai.GetHPRate();

            //PVP파티원중 hp가 제일 적은 사람의 비율을 curRate에 대입
            if (SharedData.IsPartyPlayMode())
            {
                List<AI> partyList = _ai.GetPvPTeamAIList();
                for (int i = 0, count = partyList.Count; i < count; ++i)
                {
                    AI tmpAI = partyList[i];
                    if (tmpAI != null && !tmpAI.IsDead())
                    {
                        float tmpRate = ((float)tmpAI.status.hp / (float)tmpAI.status.maxhp);

                        if (tmpRate <= curRate)
                        {
                            curRate = tmpRate;
                        }
                    }
                }
            }

            for( int i = 0, count = list.Count; i < count; ++i )
            {
                int index = list[i];
                if( IsPassiveUseable( index ) && curRate <= PassiveSkillList[index].condParam )
                {
                    UsePassiveSkill( index );
                }
            }
		}

		//PvE_Guardian
		if( _ai.passiveTable.ContainsKey(SkillCondition.HpDown3) )
		{
			// Only other living members count and the start value is 1.0, so outside party play
			// the rate stays 1.0 and only a condParam of 1 or more fires.
			List<int> list = _ai.passiveTable[SkillCondition.HpDown3];
			float curRate = 1.0f;

			if (SharedData.IsPartyPlayMode())
			{
                List<AI> partyList = _ai.GetPvPTeamAIList();
				for (int i = 0, count = partyList.Count; i < count; ++i)
				{
					AI tmpAI = partyList[i];
                    if (tmpAI != null && !tmpAI.IsDead() && _ai != tmpAI)
					{
						float tmpRate = (tmpAI.GetHPRate());
						
						if (tmpRate <= curRate)
						{
							curRate = tmpRate;
						}
					}
				}
			}

			for( int i = 0, count = list.Count; i < count; ++i )
			{
				int index = list[i];
                if (IsPassiveUseable(index) && curRate <= PassiveSkillList[index].condParam)
				{
					UsePassiveSkill( index );
				}
			}
		}

		// Active HpDown2 slots use the same lowest-rate rule as the passive HpDown2 check above.
		if (_ai.skillTable.ContainsKey(SkillCondition.HpDown2))
        {
            List<int> hpDown2List = _ai.skillTable[SkillCondition.HpDown2];
            float curRate = _ai.GetHPRate();

            if (_ai.condSkillTable.ContainsKey(SkillCondition.HpDown2))
            {
                _ai.condSkillTable[SkillCondition.HpDown2].Clear();
            }

            //PVP파티원중 hp가 제일 적은 사람의 비율을 curRate에 대입
            if (SharedData.IsPartyPlayMode())
            {
                List<AI> partyList = _ai.GetPvPTeamAIList();
                for (int i = 0, count = partyList.Count; i < count; ++i)
                {
                    AI tmpAI = partyList[i];
                    if (tmpAI != null && !tmpAI.IsDead())
                    {
                        float tmpRate = ((float)tmpAI.status.hp / (float)tmpAI.status.maxhp);

                        if (tmpRate <= curRate)
                        {
                            curRate = tmpRate;
                        }
                    }
                }
            }


            for (int i = 0, count = hpDown2List.Count; i < count; ++i)
            {
                int index = hpDown2List[i];
                if (curRate <= SkillList[index].condParam)
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HpDown2))
                    {
                        _ai.condSkillTable[SkillCondition.HpDown2].Add(index);
                    }
                    else
                    {
                        List<int> hpDownIndexList2 = new List<int>();
                        hpDownIndexList2.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HpDown2, hpDownIndexList2);
                    }
                }
            }
        }

		//PvE_Guardian
		if (_ai.skillTable.ContainsKey(SkillCondition.HpDown3))
		{
			// Active HpDown3 slots use the same rule as the passive HpDown3 check, other members
			// only.
			List<int> hpDown3List = _ai.skillTable[SkillCondition.HpDown3];
			float curRate = 1.0f;
			
			if (_ai.condSkillTable.ContainsKey(SkillCondition.HpDown3))
			{
				_ai.condSkillTable[SkillCondition.HpDown3].Clear();
			}
			
			if (SharedData.IsPartyPlayMode())
			{
                List<AI> partyList = _ai.GetPvPTeamAIList();
				for (int i = 0, count = partyList.Count; i < count; ++i)
				{
					AI tmpAI = partyList[i];
                    if (tmpAI != null && !tmpAI.IsDead() && _ai != tmpAI)
					{
						float tmpRate = (tmpAI.GetHPRate());
						
						if (tmpRate <= curRate)
						{
							curRate = tmpRate;
						}
					}
				}
			}
			
			for (int i = 0, count = hpDown3List.Count; i < count; ++i)
			{
				int index = hpDown3List[i];
				if (curRate <= SkillList[index].condParam)
				{
					if (_ai.condSkillTable.ContainsKey(SkillCondition.HpDown3))
					{
						_ai.condSkillTable[SkillCondition.HpDown3].Add(index);
					}
					else
					{
						List<int> hpDownIndexList3 = new List<int>();
						hpDownIndexList3.Add(index);
						_ai.condSkillTable.Add(SkillCondition.HpDown3, hpDownIndexList3);
					}
				}
			}
		}

		CheckPassiveCondition( passiveCondition_None , null , null, null );
        
		if (!_ai.IsTransform)
			CheckPassiveCondition( passiveCondition_HpUp , null , null, null );
		// HpUp slots qualify when the HP rate is at or above condParam.
		if (_ai.skillTable.ContainsKey(SkillCondition.HpUp))
        {
            List<int> hpUpList = _ai.skillTable[SkillCondition.HpUp];
            for (int i = 0, count = hpUpList.Count; i < count; ++i)
            {
                int index = hpUpList[i];
                if (_ai.GetHPRate() >= SkillList[index].condParam)
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HpUp))
                    {
                        _ai.condSkillTable[SkillCondition.HpUp].Add(index);
                    }
                    else
                    {
                        List<int> hpUpIndexList = new List<int>();
                        hpUpIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HpUp, hpUpIndexList);
                    }
                }
            }
        }


        // HasDebuff and HasBuff list their slots when BuffManager reports any debuff or buff for
        // the 0 argument; the passive delegates run first either way.
        CheckPassiveCondition( passiveCondition_HasDebuff , null , null, null );
        if (_ai._buffManager.HasDebuff(0f) == true)
        {
            if (_ai.skillTable.ContainsKey(SkillCondition.HasDebuff))
            {
                List<int> hasDebuffList = _ai.skillTable[SkillCondition.HasDebuff];
                for (int i = 0, count = hasDebuffList.Count; i < count; ++i)
                {
                    int index = hasDebuffList[i];
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HasDebuff))
                    {
                        _ai.condSkillTable[SkillCondition.HasDebuff].Add(index);
                    }
                    else
                    {
                        List<int> hasDebuffIndexList = new List<int>();
                        hasDebuffIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HasDebuff, hasDebuffIndexList);
                    }
                }
            }
        }

        CheckPassiveCondition( passiveCondition_HasBuff , null , null, null );
        if (_ai._buffManager.HasBuff(0f) == true)
        {
            if (_ai.skillTable.ContainsKey(SkillCondition.HasBuff))
            {
                List<int> hasBuffList = _ai.skillTable[SkillCondition.HasBuff];
                for (int i = 0, count = hasBuffList.Count; i < count; ++i)
                {
                    int index = hasBuffList[i];
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HasBuff))
                    {
                        _ai.condSkillTable[SkillCondition.HasBuff].Add(index);
                    }
                    else
                    {
                        List<int> hasBuffIndexList = new List<int>();
                        hasBuffIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HasBuff, hasBuffIndexList);
                    }
                }
            }
        }

        // A damage-over-time effect on this unit fires HasDot passives and lists HasDot active
        // slots.
        if (_ai._buffManager.HasDot() == true)
        {
            if (_ai.passiveTable.ContainsKey(SkillCondition.HasDot))
            {
                List<int> hasDotList = _ai.passiveTable[SkillCondition.HasDot];
                for (int i = 0, count = hasDotList.Count; i < count; ++i)
                {
                    int index = hasDotList[i];
                    if (IsPassiveUseable(index))
                    {
                        UsePassiveSkill(index);
                    }
                }
            }
            if (_ai.skillTable.ContainsKey(SkillCondition.HasDot))
            {
                List<int> hasDotList = _ai.skillTable[SkillCondition.HasDot];
                for (int i = 0, count = hasDotList.Count; i < count; ++i)
                {
                    int index = hasDotList[i];
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.HasDot))
                    {
                        _ai.condSkillTable[SkillCondition.HasDot].Add(index);
                    }
                    else
                    {
                        List<int> hasDotIndexList = new List<int>();
                        hasDotIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.HasDot, hasDotIndexList);
                    }
                }
            }
        }

        // condParam holds a BuffType value as a number; Convert.ToInt32 rounds it to the nearest
        // integer before the cast.
        if (_ai.passiveTable.ContainsKey(SkillCondition.IsBuff))
        {
            List<int> isBuffList = _ai.passiveTable[SkillCondition.IsBuff];
            for (int i = 0, count = isBuffList.Count; i < count; ++i)
            {
                int index = isBuffList[i];
                if (IsPassiveUseable(index) && _ai._buffManager.IsExist((BuffType)Convert.ToInt32(PassiveSkillList[index].condParam)))
                {
                    UsePassiveSkill(index);
                }
            }
        }
        if (_ai.skillTable.ContainsKey(SkillCondition.IsBuff))
        {
            List<int> isBuffList = _ai.skillTable[SkillCondition.IsBuff];
            for (int i = 0, count = isBuffList.Count; i < count; ++i)
            {
                int index = isBuffList[i];
                if (_ai._buffManager.IsExist((BuffType)Convert.ToInt32(SkillList[index].condParam)))
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.IsBuff))
                    {
                        _ai.condSkillTable[SkillCondition.IsBuff].Add(index);
                    }
                    else
                    {
                        List<int> hasBuffIndexList = new List<int>();
                        hasBuffIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.IsBuff, hasBuffIndexList);
                    }
                }
            }
        }

        // condParam is a distance here; a passive fires on the closest target within it and
        // receives that target's AI.
        if (_ai.passiveTable.ContainsKey(SkillCondition.InRange))
        {
            List<int> inRangeList = _ai.passiveTable[SkillCondition.InRange];
            for (int i = 0, count = inRangeList.Count; i < count; ++i)
            {
                int index = inRangeList[i];
                float dist = float.PositiveInfinity;
                float range = Convert.ToSingle(PassiveSkillList[index].condParam);
                GameObject closestTarget = null;
                if (IsPassiveUseable(index) && _ai.FindClosestTarget(ref dist, ref closestTarget, range))
                {
                    UsePassiveSkill(index, closestTarget.GetComponent<Unit>().AI);
                }
            }
        }
        if (_ai.skillTable.ContainsKey(SkillCondition.InRange))
        {
            List<int> inRangeList = _ai.skillTable[SkillCondition.InRange];
            for (int i = 0, count = inRangeList.Count; i < count; ++i)
            {
                int index = inRangeList[i];
                float dist = float.PositiveInfinity;
                float range = Convert.ToSingle(SkillList[index].condParam);
                GameObject closestTarget = null;
                if (_ai.FindClosestTarget(ref dist, ref closestTarget, range))
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.InRange))
                    {
                        _ai.condSkillTable[SkillCondition.InRange].Add(index);
                    }
                    else
                    {
                        List<int> inRangeIndexList = new List<int>();
                        inRangeIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.InRange, inRangeIndexList);
                    }
                }
            }
        }

        // OutRange fires when nothing is within condParam; the closest target can be null then,
        // and the passive gets a null target.
        if (_ai.passiveTable.ContainsKey(SkillCondition.OutRange))
        {
            List<int> outRangeList = _ai.passiveTable[SkillCondition.OutRange];
            for (int i = 0, count = outRangeList.Count; i < count; ++i)
            {
                int index = outRangeList[i];
                float dist = float.PositiveInfinity;
                float range = Convert.ToSingle(PassiveSkillList[index].condParam);
                GameObject closestTarget = null;
                if (IsPassiveUseable(index) && !_ai.FindClosestTarget(ref dist, ref closestTarget, range))
                {
                    UsePassiveSkill(index, null != closestTarget ? closestTarget.GetComponent<Unit>().AI : null);
                }
            }
        }
        if (_ai.skillTable.ContainsKey(SkillCondition.OutRange))
        {
            List<int> outRangeList = _ai.skillTable[SkillCondition.OutRange];
            for (int i = 0, count = outRangeList.Count; i < count; ++i)
            {
                int index = outRangeList[i];
                float dist = float.PositiveInfinity;
                float range = Convert.ToSingle(SkillList[index].condParam);
                GameObject closestTarget = null;
                if (!_ai.FindClosestTarget(ref dist, ref closestTarget, range))
                {
                    if (_ai.condSkillTable.ContainsKey(SkillCondition.OutRange))
                    {
                        _ai.condSkillTable[SkillCondition.OutRange].Add(index);
                    }
                    else
                    {
                        List<int> outRangeIndexList = new List<int>();
                        outRangeIndexList.Add(index);
                        _ai.condSkillTable.Add(SkillCondition.OutRange, outRangeIndexList);
                    }
                }
            }
        }


    }
    
    /// <summary>
    /// Moves the unit during a move segment, either along a precomputed offset toward the target or
    /// at a set speed along _movingAngle, through the nav agent so it stays on the mesh.
    /// </summary>
    void UpdateAttackMoving()
    {
        if (_isMoving == false || _skillIndex == -1 || null == _navAgent)
        {
            return;
        }
		
        if (_navAgent.enabled)
        {
            Vector3 movingAmount = Vector3.zero;
            SkillData skillData = SkillList[_skillIndex];

            if( skillData.MoveToTarget == true )
            {
                // The offset runs from one unit in front of this unit to the target, shortened to
                // the skill Range: a target 5 units ahead gives 4 forward, and with Range 3 it
                // becomes 3.
                if( moveOffsetTotalTime <= 0.0f )
                {
                    if (null == _ai.targetObject)
                    {
                        return;
                    }

                    moveOffsetPosition = _ai._targetAI.cachedRootTransform.position - ( RootTransform.position + RootTransform.rotation * Vector3.forward );
                    
                    float distance = Vector3.Distance( Vector3.zero, moveOffsetPosition );
                    if( ( skillData.Range ) < distance )
                    {
                        distance = Mathf.Min( distance, skillData.Range );
                        moveOffsetPosition = Vector3.Normalize( moveOffsetPosition ) * distance;
                    }

                    Vector3 moveTargetVec = _ai._targetAI.cachedRootTransform.position - RootTransform.position;
                    // 좌우 . 바라보는 방향 0,0,0 에서 x축을 틀어준다.
                    if( skillData.MoveToTargetPivotX != 0.0f )
                    {
                        // (z, 0, -x) is the target direction turned 90 degrees clockwise about y,
                        // so a positive MoveToTargetPivotX shifts the end point to the right of
                        // the line to the target.
                        Vector3 offsetX = new Vector3( moveTargetVec.z, 0, -moveTargetVec.x );
                        moveOffsetPosition += Vector3.Normalize( offsetX ) * skillData.MoveToTargetPivotX;
                    }
                    // 앞 뒤 . 바라보는 방향 0,0,1 에서 z축을 틀어준다.
                    if( skillData.MoveToTargetPivotZ != 0.0f )
                    {
                        moveOffsetPosition += Vector3.Normalize( moveTargetVec ) * skillData.MoveToTargetPivotZ;
                    }

                    // Segment length in seconds, shortened by attack speed. 15 frames at
                    // atk_speed 1 gives 0.5 seconds; at atk_speed 2 it gives 0.25 seconds.
                    moveOffsetTotalTime = ( skillData.MoveEndFrame - skillData.MoveStartFrame ) / ( 30.0f * _ai.status.atk_speed );
                    moveOffsetTotalAlpha = 0.0f;
                }
                else if( moveOffsetTotalAlpha >= 1.0f )
                {
                    return;
                }
                
                // Each frame moves the share deltaTime / totalTime of the offset: 0.5 seconds at
                // 0.02 per frame is 4 percent a frame. The share that would overshoot 1 is cut so
                // the total is exactly the offset.
                float alpha = Time.deltaTime / moveOffsetTotalTime;
                moveOffsetTotalAlpha += alpha;
                if( moveOffsetTotalAlpha > 1.0f )
                {
                    alpha -= ( moveOffsetTotalAlpha - 1.0f );
                }
                movingAmount = moveOffsetPosition * alpha;
            }
            else
            {
                // Frame time is capped at 0.1 seconds so one slow frame cannot throw the unit far.
                // Speed is forward speed plus sideways speed along _movingAngle turned 90 degrees,
                // both scaled by attack speed.
                var delta = Mathf.Min(0.1f, Time.deltaTime);
                float moveSpeed = skillData.MoveSpeed * _ai.status.atk_speed;
                float horzSpeed = skillData.MoveXSpeed * _ai.status.atk_speed;
                movingAmount = (_movingAngle * moveSpeed + Quaternion.Euler(0, 90, 0) * _movingAngle * horzSpeed) * delta;                
            }

            _ai.StopNavMeshAgent();

            _navAgent.updatePosition = true;

            // When the agent is within 0.01 of a nav mesh edge and _movingAngle points against
            // that edge's normal, this frame's move is skipped.
            NavMeshHit closestEdge;
            if( _navAgent.FindClosestEdge( out closestEdge ) && closestEdge.distance < 0.01f && Vector3.Dot( closestEdge.normal, _movingAngle ) < 0.0f )
                return;
            _navAgent.Move(movingAmount);

            RootTransform.rotation = Quaternion.LookRotation(_movingAngle);
        }        
    }

    /// <summary>
    /// Turns the unit during a rotate segment, either toward the target at a capped speed or by a
    /// fixed angle, and keeps _movingAngle matching the new facing.
    /// </summary>
    void UpdateAttackRotating()
    {
        if (_isRotating == false)
        {
            return;
        }

        if( _skillIndex == -1 )
        {
            return;
        }

        if (null == _navAgent)
        {
            return;
        }

        SkillData skillData = SkillList[_skillIndex];

        if (_navAgent.enabled)
        {
            Quaternion rot = Quaternion.identity;

            if (skillData.RotateToTarget == true || skillData.MoveToTarget == true )
            {
                if (null != _ai.targetObject)
                {
                    //타겟쪽으로 회전
                    var desiredAngle = (_ai.targetObject.transform.position - RootTransform.position).normalized;
                    rot = Quaternion.FromToRotation(_movingAngle, desiredAngle);
                    if (skillData.MaxRotateAngleSpeed > 0.0f)
                    {
                        // MaxRotateAngleSpeed caps the turn in degrees per second: 180 with a 0.02
                        // second frame allows 3.6 degrees that frame. Without a cap the unit snaps
                        // to the target direction.
                        rot = Quaternion.RotateTowards(Quaternion.identity, rot, (skillData.MaxRotateAngleSpeed * Time.deltaTime));
                    }
                    _rotatingAngle = rot * _rotatingAngle;
                    _rotatingAngle.y = 0.0f;

                    RootTransform.rotation = QuaternionWrapper.LookRotation(_rotatingAngle);
                    _movingAngle = _rotatingAngle; //움직이며 회전 하도록
                }
            }
            else
            {
                if (attackRotateAngleRemain <= 0)
                {
                    return;
                }
                // Speed 180 degrees per second at atk_speed 1 and frame 0.02 turns 3.6 degrees; a
                // 90 degree remainder takes 25 frames, and the last step is cut to what remains,
                // keeping the sign of the speed.
                float rotateAngle = attackRotateAngleSpeed * _ai.status.atk_speed * Time.deltaTime;
                float angle = Mathf.Abs(rotateAngle);
                if (attackRotateAngleRemain < angle)
                {
                    rotateAngle = rotateAngle < 0f ? -attackRotateAngleRemain : attackRotateAngleRemain;
                }
                attackRotateAngleRemain -= angle;

                rot = Quaternion.Euler(new Vector3(0, rotateAngle, 0));
                _rotatingAngle = rot * _rotatingAngle;
                _rotatingAngle.y = 0.0f;

                RootTransform.rotation = QuaternionWrapper.LookRotation(_rotatingAngle);
                _movingAngle = _rotatingAngle;
            }            
        }
    }

    /// <summary>
    /// Destroys hit effect objects from passive skills: hitEffList keys are spawn times, and
    /// entries older than 10 seconds, already destroyed or inactive are removed.
    /// </summary>
    void UpdateCleanHitEffect()
    {
        var itr = hitEffList.GetEnumerator();

        while (itr.MoveNext() == true)
        {
            if (Time.time > (itr.Current.Key + 10f) ||
                itr.Current.Value == null || itr.Current.Value.activeSelf == false)
            {
                _removeHitEffList.Add(itr.Current.Key);
            }
        }
        for (int i = 0, count = _removeHitEffList.Count; i < count; ++i)
        {
            var key = _removeHitEffList[i];
            GameObject.Destroy(hitEffList[key]);
            hitEffList.Remove(key);
        }

        _removeHitEffList.Clear();
    }
    
    /// <summary>
    /// Usable means the slot exists and has no cooldown entry; buffs, masks and range are not
    /// checked here.
    /// </summary>
    public bool IsUseable(int skillIndex)
    {
        if (!IsSkillExist(skillIndex))
            return false;

        for (int i = 0, count = _timeTable.Count; i < count; ++i)
        {
            if (_timeTable[i].skillIndex == skillIndex)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Remaining seconds from the first cooldown entry for the slot, or 0 when none or the slot
    /// does not exist.
    /// </summary>
    public float GetSkillCoolTime(int skillIndex)
    {
        if (!IsSkillExist(skillIndex))
        {
            return 0f;
        }
        for (int i = 0, count = _timeTable.Count; i < count; ++i)
        {
            if (_timeTable[i].skillIndex == skillIndex)
            {
                return _timeTable[i].remainTime;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Checks in order: skill mask, record playback, index in range, cooldown, equipment passive
    /// lock, boss transform wait, Ordeal passive lock, then the useRate roll. Each call rolls anew,
    /// so repeated checks over frames each get a fresh chance.
    /// </summary>
    public bool IsPassiveUseable(int skillIndex)
    {
        if( _ai.CheckMask( MASK.SKILL ) || SharedData.recordMode == RecordMode.Play || !IsPassiveSkillExist(skillIndex))
        {
            return false;
        }

        for (int i = 0, count = _passiveTimeTable.Count; i < count; ++i)
        {
            if (_passiveTimeTable[i].skillIndex == skillIndex)
            {
                return false;
            }
        }

        if( _ai._buffManager.IsExistEquipPassiveLock() )
        {
            if( PassiveSkillList[skillIndex].bEquipmentPassive )
            {
                return false;
            }
        }

        if( _ai.CheckMask( MASK.BOSS_TRANSFORM_WAIT ) == true && PassiveSkillList[skillIndex].IsTransformSkill() == true )
        {
            return false;
        }

		if (SharedData.GetGameMode() == GameMode.Ordeal && null != _ai) {
			if( _ai.IsLockPassive( PassiveSkillList[skillIndex] ) == true ) {
				return false;
			}
		}

		if (PassiveSkillList[skillIndex].useRate >= 1.0f)
		{
		    return true;
		}

        // Random.Range(1, 101) yields 1 to 100, so useRate 0.35 becomes 35 and passes 35 times in
        // 100.
        return Random.Range(1, 101) <= Convert.ToInt32(PassiveSkillList[skillIndex].useRate * 100f);
    }

    /// <summary>
    /// A skill counts as active when it has an icon; index 0 and icon-less follow-ups count as not
    /// active here.
    /// </summary>
    public bool IsActiveSkill(int skillIndex)
    {
        return SkillList[skillIndex].skillIcon != null;
    }

    /// <summary>
    /// Range-checked form of IsActiveSkill used when refreshing cooldowns by index.
    /// </summary>
    public bool IsActiveSkillCoolTime2Buff(int skillIndex)
    {
        if (SkillList.Count - 1 < skillIndex)
            return false;

        return SkillList[skillIndex].skillIcon != null;
    }

    /// <summary>
    /// Handles one hit signal from the skill animation: starts a signal-timed cooldown once, finds
    /// a target when needed, may reset when checkTarget fails, counts the signal, clears per-target
    /// hit counts, then hits once or starts the repeat-hit loop.
    /// </summary>
    public void OnSignal(string signalParam, bool isLastHit)
    {
        if (null == _ai)
        {
            return;
        }

        if (IsUsingSkill())
        {
            SkillData skillData = SkillList[_skillIndex];
            // Only the first signal of a cast starts the cooldown here; preview mode marks the
            // signal without starting one.
            if (skillData.signalBeginCooltime == true && _isReceiveSignal == false)
            {
				if (SharedData.GetGameMode() != GameMode.Preview) {
					float realCoolTime = skillData.coolTime;
					if (skillData.IsUsingHealSkill()) {
						if (_ai.status.reduceHealSkillCool > 0.0f) {
							realCoolTime = skillData.coolTime * ((100f - (_ai.status.reduceHealSkillCool)) * 0.01f);
						} else if (_ai.status.reduceHealSkillCoolSec > 0) {
							realCoolTime = skillData.coolTime - _ai.status.reduceHealSkillCoolSec;
						}
						if (realCoolTime < 0.0f) {
							realCoolTime = 0.0f;
						}
					}
					//액티브
					if (IsActiveSkill(_skillIndex)) {
						if (realCoolTime > 0.0f) {
							float cooltimeRate = _ai.cooltimeRate;
							SkillTimeData timeData = new SkillTimeData();
							timeData.skillIndex = _skillIndex;
							if (_ai.data.controlType == 0) {
								timeData.remainTime = (realCoolTime * cooltimeRate);
							}

							_timeTable.Add(timeData);
							if (SharedData.GetGameMode() != GameMode.PvP && _ai.IsPlayer()) {
								CooltimeManager.instance.SetMySkillCooltime(_ai.csn, _timeTable);
							}
						}

						if (_skillIndex == 0 || IsActiveSkill(_skillIndex)) // 패시브 체크
						{
							int compIndex = _skillIndex;
							compIndex = TransformSkillChangeToSkillList(_skillIndex);
							CheckPassiveCondition(passiveCondition_UseSkill, null, null, compIndex);
						}

					}
				}
                _isReceiveSignal = true;
            }

            float range = GetSkillRange(_skillIndex);

            // A target is searched only for a finite positive range; unlimited-range skills go on
            // without one.
            if (_ai.targetObject == null && range > 0.0f && range < float.PositiveInfinity)
            {
                _ai.SetTargetObject(_ai.FindClosestTarget(range), -1);
            }

            if (skillData.checkTarget == true)
            {
                if (_ai.targetObject == null || _ai.CheckTargetDistance(range) != true)
                {
                    ResetSkill();
                }
            }

            // The count starts at 0 in UseSkill, so the first signal makes it 1, matching names
            // such as "<ani>.1" in SkillProcess.
            ++_signalCnt;

            // Hit counts per target restart with every signal, so a target can be hit again on the
            // next signal.
            hitCheckList_.Clear();

            // Single-hit skills resolve now; others loop in UpdateSkillProcess unless a loop from
            // an earlier signal is still running.
            if (skillData.maxHitCount == 1)
            {
                SkillProcess(isLastHit);
                this.DispatchActiveSkillEvent<SkillData>( skillData );
            }
            else if (false == _isSkillProcessing)
            {
                StartCoroutine("UpdateSkillProcess");
            }
        }
    }
	
	/// <summary>
	/// Stores the target position for HitData.fixedTargetPos; nothing changes without a target.
	/// </summary>
	public void SendSaveTargetPosSignal()
	{
        if (null == _ai || null == _ai.targetObject )
            return;

		fixedTargetPos = _ai._targetTM.position;
	}

	/// <summary>
	/// Saves position and, when asked, rotation for a later SendWarpToSavePos.
	/// </summary>
	public void SendSavePosSignal(bool withRotation)
	{
		if( null == _ai  )
			return;
		
		fixedPos = _ai.GetPosition();
		
		if( withRotation == true )
		{
			fixedRotate = _ai.GetRotation();
		}
	}
	
	/// <summary>
	/// Teleports back to the saved pose through the nav agent; a disabled or missing agent means no
	/// warp and no rotation change.
	/// </summary>
	public void SendWarpToSavePos(bool withRotation)
	{
		if( null == _ai  )
			return;
		
		if( null != _ai._navAgent )
		{
			if( _ai._navAgent.enabled )
			{
				if( withRotation == true )
				{
					_ai.SetRotation(fixedRotate);
				}
				_ai._navAgent.Warp( fixedPos );
			}
		}
	}
	
	/// <summary>
	/// Repeats SkillProcess maxHitCount times, spaced hitInterval frames at 30 per second divided
	/// by attack speed; maxHitCount 0 or below runs one hit and stops.
	/// </summary>
	IEnumerator UpdateSkillProcess()
    {
        if (IsUsingSkill())
        {
            SkillData skillData = SkillList[_skillIndex];

            _isSkillProcessing = true;

            while (skillData.maxHitCount <= 0 || _hitCount < skillData.maxHitCount)
            {
                if (IsUsingSkill() == false)
                {
                    break;
                }

                // isLastHit is true on the final repeat: with maxHitCount 3 the hits at _hitCount
                // 0, 1 and 2 pass false, false, true.
                SkillProcess(_hitCount == skillData.maxHitCount - 1);
                this.DispatchActiveSkillEvent<SkillData>( skillData );

                if (skillData.maxHitCount <= 0)
                {
                    break;
                }
                ++_hitCount;

                if (skillData.hitInterval > 0)
                {
                    // maxHitCount 3 with hitInterval 6 at atk_speed 1 hits at 0, 0.2 and 0.4
                    // seconds; the loop also waits after the last hit before finishing.
                    yield return new WaitForSeconds(skillData.hitInterval / (30f * _ai.status.atk_speed));
                }
            }

            _isSkillProcessing = false;
        }
    }

    /// <summary>
    /// Fills a HitData from a SkillData and this unit's state; null arguments return with nothing
    /// changed.
    /// </summary>
    public void SetSkillHitData(ref HitData hitData, SkillData skillData, int skillIndex)
    {
        if( hitData == null || skillData == null )
        {
            return;
        }

        float ExtraDamage = 0f;
        float ExtraDamage_byMaxHP = 0f;

        // An ExtraDamage buff adds its param1 to the damage multiplier and its param2 to the
        // max-HP damage rate: damageMul 1.5 with param1 0.2 gives 1.7.
        if( _ai._buffManager.IsExist(BuffType.ExtraDamage) )
        {
            BuffData exBuff = _ai._buffManager.GetBuffData(BuffType.ExtraDamage);
            ExtraDamage = exBuff.param1;
            ExtraDamage_byMaxHP = exBuff.param2;
        }

        hitData.damageMul = skillData.damageMul + ExtraDamage;
        hitData.damageRate_byMaxHP = skillData.damageRate_byMaxHP + ExtraDamage_byMaxHP;
        hitData.addDamageByAttackType = skillData.addDamageByAttackType != null ? new AddDamageByAttackType(skillData.addDamageByAttackType) : null;
        hitData.addDamageByShadow = skillData.addDamageByShadow != null ? new AddDamageByShadow(skillData.addDamageByShadow) : null;
        hitData.addDamageByClassType = skillData.addDamageByClassType != null ? new AddDamageByClassType(skillData.addDamageByClassType) : null;

        hitData.multiTargetType = skillData.multiTargetType;
        hitData.atkType = skillData.atkType;
        hitData.skillIndex = skillIndex;
        hitData.skillType = SkillType.Skill;
        hitData.angle = skillData.angle;
        hitData.width = skillData.width;
        hitData.multiTargetRange = skillData.MultiTargetRange;
        
        hitData.collisionPivotX = skillData.collisionPivotX;
        hitData.collisionPivotZ = skillData.collisionPivotZ;
        
        hitData.projectile = skillData.projectile;
        hitData.useProjectileObject = skillData.useProjectileObject;

        // Sub buffs are rebuilt from the skill each time, then tagged with this unit as caster and
        // the slot index below.
        hitData.subBuffDatas.Clear();
        hitData.AddSkillBuffData( skillData );

        hitData.targetHitType = skillData.targetHitType;
        hitData.onHitBuff = skillData.onHitBuff;

        if (string.IsNullOrEmpty(skillData.hitSoundName) == false)
        {
            hitData.hitSound = AudioClipCache.GetAudioClip(skillData.hitSoundName);
        }

        hitData.hitInterval = skillData.hitInterval;
        hitData.maxHitCount = skillData.maxHitCount;

        // Animation length in seconds for the receiver's timing.
        hitData.aniLength = _aniCtrl.GetAnimationLength(skillData.aniName);

        hitData.fixedTargetPos = fixedTargetPos;

        for( int i = 0, subBuffDataCount = hitData.subBuffDatas.Count; i < subBuffDataCount; ++i )
        {
            BuffData subBuffData = hitData.subBuffDatas[i];

            subBuffData.SetCaster( _ai );
            subBuffData.skillIndex = skillIndex;
            subBuffData.isPassiveBuff = false;
        }

        hitData.projData = GetProjectileData(skillIndex);
        
        // Fills the hit's attachment list from the skill's comma-separated string when this unit
        // has attachments.
        this.SetAtkChildProp( ref skillData.atkChildProp, ref hitData.atkChildProp );

        hitData.maxCheckHitCount = skillData.maxCheckHitCount;
        hitData.ai = _ai;

        for( int i = 0, subBuffDataCount = hitData.subBuffDatas.Count; i < subBuffDataCount; ++i )
        {
            BuffData subBuffData = hitData.subBuffDatas[i];
            // A SkillLock sub buff records the slot of the cast in progress.
            if( subBuffData.type == BuffType.SkillLock )
            {
                subBuffData.tempParam1 = _skillIndex;
            }
        }

        // Without an explicit attack type, non-projectile skills count as melee and projectile
        // skills as ranged.
        if (hitData.projectile == false)
        {
            if( hitData.atkType == AtkType.None )
            {
                hitData.atkType = AtkType.Melee;
            }
        }
        else
        {
            if (hitData.atkType == AtkType.None)
            {
                hitData.atkType = AtkType.Range;
            }
        }
    }

    /// <summary>
    /// Refreshes both the normal and critical HitData stored on the skill and returns the one the
    /// roll chose; both carry the projectile's trigger flag when a projectile named after the
    /// animation exists.
    /// </summary>
    public HitData GetSkillHitData(SkillData skillData, int skillIndex, bool isCritical)
    {
        if (skillData == null)
        {
            return null;
        }

        HitData normalHit = skillData.normalHit;
        HitData criticalHit = skillData.criticalHit;

        normalHit.isCritical = false;
        criticalHit.isCritical = true;

        SetSkillHitData(ref normalHit, skillData, skillIndex);
        SetSkillHitData(ref criticalHit, skillData, skillIndex);

        bool projectileTrigger = false;

        if (skillData.projectile == true && null != projMgr)
        {
            ProjectileData projData = projMgr.FindData(skillData.aniName);
            if (projData != null)
            {
                projectileTrigger = projData.trigger;
            }
        }

        normalHit.isTrigger = projectileTrigger;
        criticalHit.isTrigger = projectileTrigger;

        if (isCritical)
        {
            return criticalHit;
        }

        return normalHit;
    }

    /// <summary>
    /// Applies one hit of the current skill through one of four paths: drop objects, team buff,
    /// party team buff, or a direct attack with critical rolls, range check, projectiles and self
    /// sub buffs.
    /// </summary>
    public void SkillProcess(bool isLastHit)
    {
        if (_skillIndex == -1)
        {
            return;
        }

        SkillData skillData = SkillList[_skillIndex];
        if (skillData.useDropObject == true)
        {
            if (skillData.dropObjectDataList != null && skillData.dropObjectDataList.Count > 0)
            {
                // Each entry names drop data and a frame; the frame divided by 30 is passed on,
                // the same 30-per-second rate used for the other skill timings.
                for (int i = 0, dropListCnt = skillData.dropObjectDataList.Count; i < dropListCnt; ++i)
                {
                    FrameCharacterDropObjectData frameDrop = skillData.dropObjectDataList[i];
                    if (frameDrop != null)
                    {
                        CharacterDropObjectData objectData = _dropDataList.GetDropData(frameDrop.dropObjectDataName);
                        if (objectData != null)
                        {
                            CharacterDropObjectManager.instance.Add(objectData, _ai, frameDrop.frame / 30.0f);
                        }
                    }
                }
            }
            else
            {
                DropObjectServerInfo serverInfo;
                serverInfo = new DropObjectServerInfo();
                serverInfo.Init();

                // Without a frame list: a multi count of 0 spawns the drop named after the
                // animation once, multiCreateDropObjectOnSignal spawns it multiDropObjectCnt
                // times, otherwise the drop for this signal number is spawned.
                if( skillData.multiDropObjectCnt == 0 )
                {
                    CharacterDropObjectData objectData = _dropDataList.GetDropData(skillData.aniName);
                
                    if (objectData != null)
                    {
                        CharacterDropObjectManager.instance.Add(objectData, _ai, ref serverInfo);
                    }
                }
                else if (skillData.multiCreateDropObjectOnSignal == true)
                {
                    CharacterDropObjectData objectData = _dropDataList.GetDropData(skillData.aniName);
                    if (objectData != null)
                    {
                        for(int i = 0, count = skillData.multiDropObjectCnt; i < count; ++i)
                        {
                            CharacterDropObjectManager.instance.Add(objectData, _ai, ref serverInfo);
                        }
                    }
                    else
                    {
                        Debug.LogError(skillData.aniName + " is Null");
                    }
                }
                else
                {
                    // Second signal of animation "skill1" looks up "skill1.2".
                    string findName = string.Format("{0}.{1}", skillData.aniName, _signalCnt);
                    CharacterDropObjectData objectData = _dropDataList.GetDropData(findName);
                
                    if (objectData != null)
                    {
                        CharacterDropObjectManager.instance.Add(objectData, _ai, ref serverInfo);
                    }
                    else
                    {
                        Debug.LogError(findName + " is Null");
                    }
                }
            }

            // The drop path applies only buffData and buffData2 as self buffs, not sub buffs.
            AddDropObjectBuffWithBuffData(skillData.buffData);
            AddDropObjectBuffWithBuffData(skillData.buffData2);
        }
        else if (skillData.useTeamBuff == true)
        {
            // Team buffs go to TeamBuffManager for every buff entry of the skill, without a range
            // check.
            AddTeamBuffWithBuffData(skillData.buffData);
            AddTeamBuffWithBuffData(skillData.buffData2);
            for (int i = 0, count = skillData.subBuffDatas.Count; i < count; ++i)
            {
                AddTeamBuffWithBuffData(skillData.subBuffDatas[i]);
            }
        }
        else if (skillData.usePartyPlayTeambuff == true)
        {
            // Party team buffs apply only in party play; the list is the caster's side, chosen by
            // PvP side or by player versus monster.
            if (SharedData.IsPartyPlayMode())
            {
                List<AI> targetAIList = null;

                if (SharedData.IsPvPMode())
                {
                    if (_ai.IsEnemy() == true)
                    {
                        targetAIList = LevelManager.instance.GetEnemyAIList();
                    }
                    else
                    {
                        targetAIList = LevelManager.instance.GetPvPAIList();
                    }
                }
                else
                {
                    if (_ai.IsPlayer() == true)
                    {
                        targetAIList = LevelManager.instance.GetPlayerAIList();
                    }
                    else
                    {
                        targetAIList = LevelManager.instance.GetMonsterAIList();
                    }
                }

                if (targetAIList != null && 0 < targetAIList.Count)
                {
                    for (int i = 0, count = targetAIList.Count; i < count; ++i)
                    {
                        AddPartyPlayTeamBuffWithBuffData(targetAIList[i], skillData.buffData);
                        AddPartyPlayTeamBuffWithBuffData(targetAIList[i], skillData.buffData2);
                        for (int sub = 0, subBuffCount = skillData.subBuffDatas.Count; sub < subBuffCount; ++sub)
                        {
                            AddPartyPlayTeamBuffWithBuffData(targetAIList[i], skillData.subBuffDatas[sub]);
                        }
                    }
                }
            }
        }
        else
        {
			//Manual 확률 계산.-----------------------------------
            HitData hitData;
			// Critical rates are percentages rolled against 1 to 100. WeakDebuff hits skip every
			// roll, so they stay non-critical with rates at 0.
			bool isCritical = false, isBeyondCritical = false, isWeaknessCritical = false;
			
			float criticalRate = 0, beyondCriticalRate = 0, weakCriticalRate = 0;

			//상태이상 공격은 크리 없음.
			if ( skillData.normalHit.hitType != HitType.WeakDebuff )
			{
				//스킬크리
				if( _ai._buffManager.IsExist( BuffType.Critical_Rate_0_L ) )
				{
					// Critical_Rate_0_L forces the base rate to 0 and skips the equipment and buff
					// bonuses.
					criticalRate = 0.0f;
					isCritical = false;
				}
				else
				{
					//스킬에 기본 크리값 있으면~~ 사용
					if( IsUsingNormalSkill() && _ai.status.critical>0)
					{
						criticalRate = _ai.status.critical;
					}
					else if ( IsUsingSkill() && _ai.status.critical>0)
					{
						criticalRate = _ai.status.critical;
					}
					else
					{
						//기본 스킬 크리율만 계산
					}
					//장비, 펫 크리
					criticalRate += _ai.status.equipCritical + _ai.status.buffCriticalRate;
				}

				//초월
                CharacterData characterData = _ai.GetCharacterData();
                // Beyond critical is rolled only for characters CharacterDataManager marks as
                // beyond; others keep 0.
                if ( null != characterData && CharacterDataManager.IsBeyondCharacter(characterData.character) )
				{
					beyondCriticalRate = _ai.status.beyond_critical + _ai.status.equipBeyondCritical + _ai.status.buffBeyondCriticalRate;
				}
				
                //약점 공격 (상태이상, 상태이상 치명 병행가능)
                weakCriticalRate = _ai.status.wcritical;

				//최대치 조사
				TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitValue( EquipAbilityType.CRI, ref criticalRate);
				TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitValue( EquipAbilityType.BEYOND_CRI, ref beyondCriticalRate);
                // Each rate is capped by the equipment ability table before use.
                TableData<TableEquipAbility, DataEquipAbility>.instance.SetLimitValue(EquipAbilityType.WEAKNESS_CRITICAL_HIT, ref weakCriticalRate);

                if (null != _ai && null != _ai._buffManager && _ai._buffManager.IsExist(BuffType.Debuff_Critical))
                {
                    if (0.0f < criticalRate)
                    {
                        // Debuff_Critical removes a rounded share: rate 30 with parameter 0.5
                        // loses 15, leaving 15; beyond critical uses the second parameter.
                        criticalRate -= Mathf.RoundToInt(criticalRate * _ai._buffManager.GetBuffParam(BuffType.Debuff_Critical, 1));
                    }
                    if (0.0f < beyondCriticalRate)
                    {
                        beyondCriticalRate -= Mathf.RoundToInt(beyondCriticalRate * _ai._buffManager.GetBuffParam(BuffType.Debuff_Critical, 2));
                    }
                }
                // Random.Range(1, 101) yields 1 to 100, so a rate of 30 passes for 30 values of
                // 100.
                isCritical = Random.Range(1, 101) <= criticalRate;
				isBeyondCritical = Random.Range(1, 101) <= beyondCriticalRate;
				isWeaknessCritical = (Random.Range(1, 101) <= weakCriticalRate);
			}
           
            hitData = GetSkillHitData(skillData, _skillIndex, isCritical);
			hitData.isBeyondCritical = isBeyondCritical;
            // The expression reduces to isWeaknessCritical && isCritical: a weakness roll only
            // counts when the normal critical also landed.
            hitData.isWeaknessCritical = (isWeaknessCritical) ? ((isBeyondCritical && isCritical)||(isCritical==true)? true : false) : (false);
            
            if (hitData.projectile == false)
            {
                float range = GetSkillRange(_skillIndex);
                bool isRangeIn = true;

                // Outside PvP a target out of range means no hit and no critical effect.
                if (SharedData.GetGameMode() != GameMode.PvP)
                {
                    if (!_ai.CheckTargetDistance(range))
                    {
                        isRangeIn = false;
                    }
                }

                if (isRangeIn)
                {
                    if (isCritical == true)
                    {
                        _aniCtrl.SendEffectSignal("atk_critical", 0f);
                        _aniCtrl.SendSoundSignal("atk_critical");
                    }

                    // Unlimited-range skills send no hit message; they act only through the buff
                    // handling below.
                    if (range != float.PositiveInfinity )
                    {
                        _ai.SendHitMessage(hitData, _ai.targetObject);
                    }
                }
            }
            else
            {
                // Projectiles spawn only on the first hit of a repeat-hit skill; later hits return
                // at once, skipping the sub buff handling too.
                if (_hitCount != 0)
                {
                    return;
                }
                // multiProjectile 0 spawns one projectile named after the animation with the
                // skill's stored HitData.
                if (skillData.multiProjectile == 0)
                {
                    _projMgr.Create(skillData.aniName, skillData.normalHit, skillData.criticalHit, 
						criticalRate, beyondCriticalRate, _ai.cachedRootGameObject, _ai.targetObject);
                }
                else
                {
                    hitData.projData = _projMgr.FindData(skillData.aniName + ".1");
                    if (skillData.multiProjectile > 0)
                    {
                        if (skillData.multiCreateOnSignal == true)
                        {
                            // Positive with multiCreateOnSignal spawns N at once named "<ani>.1"
                            // to "<ani>.N", each with its own HitData copies so buff types are
                            // randomised per projectile.
                            for (int i = 0; i < skillData.multiProjectile; ++i)
                            {
                                HitData new_normal = new HitData(hitData);
                                new_normal.SetBuffTypeAtRandomValue();
                                new_normal.isCritical = false;
                                HitData new_critical = new HitData(hitData);
                                new_critical.SetBuffTypeAtRandomValue();
                                new_critical.isCritical = true;
                                _projMgr.Create(skillData.aniName + "." + (i + 1).ToString(), new_normal, new_critical, 
                                    criticalRate, beyondCriticalRate, _ai.cachedRootGameObject, _ai.targetObject);
                            }
                        }
                        else
                        {
                            // Positive without multiCreateOnSignal spawns one projectile named for
                            // this signal, "<ani>.2" on the second signal.
                            HitData new_normal = new HitData(hitData);
                            new_normal.SetBuffTypeAtRandomValue();
                            new_normal.isCritical = false;
                            HitData new_critical = new HitData(hitData);
                            new_critical.SetBuffTypeAtRandomValue();
                            new_critical.isCritical = true;
                            _projMgr.Create(skillData.aniName + "." + (_signalCnt).ToString(), new_normal, new_critical, 
                                criticalRate, beyondCriticalRate, _ai.cachedRootGameObject, _ai.targetObject);
                        }
                    }
                    else if (skillData.multiProjectile < 0)
                    {
                        // A negative count spawns that many copies of the plain animation's
                        // projectile: -3 spawns 3.
                        for (int i = 0; i < (skillData.multiProjectile * -1); ++i)
                        {
                            HitData new_normal = new HitData(hitData);
                            new_normal.SetBuffTypeAtRandomValue();
                            new_normal.isCritical = false;
                            HitData new_critical = new HitData(hitData);
                            new_critical.SetBuffTypeAtRandomValue();
                            new_critical.isCritical = true;
                            _projMgr.Create(skillData.aniName, new_normal, new_critical, 
                                criticalRate, beyondCriticalRate, _ai.cachedRootGameObject, _ai.targetObject);
                        }
                    }
                }
            }
            
            // trigger 일 경우 triggerRange + buff 에 의한 이펙트, 히트 모션 제외 처리하면서 버프도 제외 됨
            if (hitData.projData != null && hitData.projData.trigger == true)
            {
                // Trigger projectiles stop here, so no self sub buffs are applied.
                return;
            }

            // subbuff 는 타격에 성공한 경우만 걸리기 때문에 이곳에서 처리한다.
            if (hitData.onHitBuff == false)
            {
                // Only sub buffs meeting their target condition with no target pass; AddBuff
                // applies only self buffs, others are ignored here.
                int subBuffCount = hitData.subBuffDatas.Count;
                for (int i = 0; i < subBuffCount; ++i)
                {
                    BuffData subBuffData = hitData.subBuffDatas[i];
                    if (subBuffData.CheckTargetCodition(hitData.ai, null) == false)
                    {
                        continue;
                    }

                    AddBuff(ref subBuffData);
                }

                if (subBuffCount > 0)
                {
                    // A skill with unlimited range that applied sub buffs raises the self-buff
                    // combo with the slot mapped back through skillChange.
                    float range = GetSkillRange(_skillIndex);
                    if (range == float.PositiveInfinity)
                    {
                        int compIndex = -1;
                        if (hitData != null && hitData.skillType == SkillType.Skill)
                        {
                            compIndex = TransformSkillChangeToSkillList(_skillIndex);
                        }
                        CheckComboCondition(comboCondition_SelfBuff, null, compIndex, CharacterCombo.ComboType.SelfBuff);
                    }
                }
            }
        }
    }

    // 드랍오브젝트의 버프는 범위 공격으로 적용한다.
    void AddDropObjectBuffWithBuffData(BuffData2 buffData)
    {
        // Copies the definition so the skill's own data is not tagged with a caster; BuffType.None
        // is skipped.
        if (buffData != null)
        {
            if (buffData.type != BuffType.None)
            {
                BuffData newBuff = new BuffData(buffData);
                newBuff.SetCaster(_ai);
                AddBuff(ref newBuff);
            }
        }
    }

    // 팀버프는 특정 위치를 기점으로 사용하므로, 스킬의 유효범위를 체크하지 않는다.
    void AddTeamBuffWithBuffData(BuffData2 buffData)
    {
        if (buffData == null)
        {
            Debug.LogError("buffData has null.");
            return;
        }

        // Non-players, and players on the enemy side, count as the enemy side.
        bool isEnemy = false;
        if (_ai.IsPlayer())
        {
            if (_ai.IsEnemy())
            {
                isEnemy = true;
            }
        }
        else
        {
            isEnemy = true;
        }

        if (buffData.type != BuffType.None)
        {
            BuffData newBuff = new BuffData(buffData);
            newBuff.skillIndex = _skillIndex;

            // Self buffs go to the caster's side and others to the opposing side: an enemy's self
            // buff goes to Team.Enemy, its debuff to Team.Ally.
            TeamBuffManager.Team buffTeam = TeamBuffManager.Team.Ally;
            if (BuffManager.IsSelf(ref newBuff))
            {
                if (isEnemy)
                {
                    buffTeam = TeamBuffManager.Team.Enemy;
                }
            }
            else
            {
                if (isEnemy == false)
                {
                    buffTeam = TeamBuffManager.Team.Enemy;
                }
            }
            TeamBuffManager.instance.AddTeamBuff(buffTeam, newBuff, _ai);
        }
    }

    /// <summary>
    /// Gives one party member a copy of the buff when alive and the buff's target condition accepts
    /// it.
    /// </summary>
    void AddPartyPlayTeamBuffWithBuffData(AI targetAI, BuffData2 buffData)
    {
        if (buffData == null)
        {
            Debug.LogError("AddPartyPlayTeamBuffWithBuffData : buffData has null.");
            return;
        }

        if (buffData.type != BuffType.None)
        {
            BuffData newBuff = new BuffData(buffData);
            newBuff.skillIndex = _skillIndex;
            newBuff.SetCaster(_ai);

            if (!targetAI.IsDead())
            {
                if( newBuff.CheckTargetCodition(_ai, targetAI) )
                {
                    targetAI._buffManager.AddBuff(newBuff, false, null, false);
                }
            }
        }
    }

    /// <summary>
    /// Sends the damage list for guild occupation and clears it; enemy units send nothing.
    /// </summary>
    public void SendHitList_GuildOcc()
    {
        if( _ai.IsEnemy() == true )
        {
            return;
        }

        List<long> hitList = _ai.GetHitDamageList();
        if(hitList != null && hitList.Count > 0)
        {
            Monster.TManager<GuildOccupyClient>.Instance.SendDamageList(hitList);
            _ai.ClearHitDamageList();
        }
    }

    /// <summary>
    /// Sums the damage list into one total for the raid and clears the list; a total of 0 or less
    /// is not sent.
    /// </summary>
    public void SendHitList_BossRaid()
    {
        if (_ai.IsEnemy() == true)
        {
            return;
        }

        List<long> hitList = _ai.GetHitDamageList();
        if (hitList != null && hitList.Count > 0)
        {
            long totalDamage = 0;
            for(int i = 0, Max = hitList.Count; i < Max; i++)
            {
                totalDamage += hitList[i];
            }

            if(totalDamage > 0)
                Monster.TManager<BossRaidClient>.Instance.StackInGameAddDamage(totalDamage);
            _ai.ClearHitDamageList();
        }
    }

    /// <summary>
    /// Chooses where this unit's damage list goes by mode; other modes leave the list alone.
    /// </summary>
    public void SendHitList()
    {
        if (SharedData.isGuildOccupy == true)
        {
            SendHitList_GuildOcc();
        }
        else if (SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid )
        {
            SendHitList_BossRaid();
        }
    }

    /// <summary>
    /// Applies a buff only when BuffManager.IsSelf accepts it; other buffs do nothing here.
    /// </summary>
    public void AddBuff(ref BuffData buffData)
    {
        if (BuffManager.IsSelf(ref buffData))
        {
            // Heal2 heals in party play go to the living member with the lowest HP rate; with
            // maintainTag the caster keeps a copy and is left out of that search.
            if (buffData.type == BuffType.Heal2 || buffData.type == BuffType.Heal2_Cleanse)
            {
                if (SharedData.IsPartyPlayMode())
                {
                    if(buffData.maintainTag == true)
                    {
                        _ai._buffManager.AddBuff(buffData, false, null, false);
                    }
                    List<AI> partyList = _ai.GetPvPTeamAIList();
                    float curRate = 1f;
                    int index = -1;
                    float tempRate = 0.0f;

                    // The walk runs backward with <=, so on a tie the lowest index wins: rates
                    // 0.5, 0.3, 0.3 pick index 1.
                    for (int i = partyList.Count - 1; i >= 0; i--)
                    {
                        AI tmpAI = partyList[i];

                        if (buffData.maintainTag == true && tmpAI == _ai)
                        {
                            continue;
                        }

                        if (!tmpAI.IsDead())
                        {
                            tempRate = tmpAI.GetHPRate();
                            if (tempRate <= curRate)
                            {
                                curRate = tempRate;
                                index = i;
                            }
                        }
                    }
                    if (index != -1)
                    {
                        partyList[index]._buffManager.AddBuff(buffData, false, null, false);
                    }
                }
                else
                {
                    // Outside party play only the local player applies the heal.
                    if (_ai.IsMyPlayer() == true)
                    {
                        _ai._buffManager.AddBuff(buffData, false, null, false);
                    }
                }
            }
            else
            {
                if (BuffManager.IsSelfDot(buffData.type))
                {
                    if (buffData.param1 > 0)
                    {
                        // A self damage-over-time amount is param1 percent of attack, at least 1,
                        // passed through GetLimitDamage: param1 50 with atk 3000 gives 1500.
                        // param2 works the same from max HP.
                        buffData.tempParam1 = (int)(buffData.param1 * _ai.status.atk / 100f);
                        if (buffData.tempParam1 < 1f)
                            buffData.tempParam1 = 1;
                        if (null != _ai && _ai.GetLimitDamage(buffData.tempParam1) >= int.MaxValue)
                        {
                            Debug.LogError("GetLimitDamage is over of int.Max");
                        }

						buffData.tempParam1 = (int)_ai.GetLimitDamage( buffData.tempParam1 );
					}
					else if (buffData.param2 > 0)
					{
						buffData.tempParam2 = (int)(buffData.param2 * _ai.status.maxhp / 100f);
						if( buffData.tempParam2 < 1f )
							buffData.tempParam2 = 1;
						if (null != _ai && _ai.GetLimitDamage(buffData.tempParam2) >= int.MaxValue)
						{
							Debug.LogError("GetLimitDamage is over of int.Max");
						}

						buffData.tempParam2 = (int)_ai.GetLimitDamage( buffData.tempParam2 );
					}
                    else
                    {
                        Debug.LogError("buffData not have params. DotSkill must have param1 or param2.");
                    }
                }
                // maintainTag buffs in party play go to every living member, or to the caster
                // alone when no party list exists.
                if (SharedData.IsPartyPlayMode() && buffData.maintainTag == true)
                {
                    List<AI> partyList = _ai.GetPvPTeamAIList();
                    if (partyList == null)
                    {
                        _ai._buffManager.AddBuff(buffData, false, null, false);
                    }
                    else
                    {
                        for (int i = 0, count = partyList.Count; i < count; ++i)
                        {
                            AI tmpAI = partyList[i];
                            if (!tmpAI.IsDead())
                            {
                                tmpAI._buffManager.AddBuff(buffData, false, null, false);
                            }
                        }
                    }
                }
                else
                {
                    // Group buffs also reach the rest of the caster's mob group.
                    _ai._buffManager.AddBuff(buffData, false, null, false);
                    ProcessGroupBuff(buffData);
                }
            }
        }
    }

    /// <summary>
    /// Only mobs spread group buffs, to every living member of their mob group other than the
    /// caster.
    /// </summary>
    void ProcessGroupBuff(BuffData buffData)
    {
        if( buffData.groupBuf == false )
            return;

        if( _ai.IsMob() )
        {
            List<AI> mobAIs = LevelRoundData.instance.GetMobGroupAIList(_ai.data.mobGroup);
            
            for( int i = 0, cnt = mobAIs.Count; i < cnt; ++i)
            {
                AI mobAI = mobAIs[i];

                if( _ai != mobAI && mobAI.IsDead() == false )
                {
                    mobAI._buffManager.AddBuff(buffData, false, null, false);
                }
            }
        }
    }
     
    /// <summary>
    /// Compares squared distances, adding the target's nav agent radius to the range: range 3 with
    /// radius 0.5 passes up to a squared distance of 12.25.
    /// </summary>
    bool CheckDistance(ref AI targetAI, Vector3 pos, float range)
    {
        if( null == targetAI )
        {
            Debug.LogError("tagetAI has null.");
            CyraVan.DebugLog("SkillManager.cs CheckDistance() - targetAI has null.");
            return false;
        }
        Vector3 dist = pos - targetAI.GetPosition();
        var temp = targetAI.cachedRootGameObject.GetComponent<NavMeshAgent>();

        if (null != temp)
        {
            range += temp.radius;
        }
        return dist.sqrMagnitude <= (range * range);
    }

    /// <summary>
    /// Fills a passive's HitData. Sub buffs are exactly buffData and buffData2; index 0 is flagged
    /// buff1, and all carry caster, passive, leader and condition tags.
    /// </summary>
    void SetPassiveSkillHitData( ref HitData hitData, PassiveSkillData passiveSkillData, int skillIndex, AI ai )
    {
        if( hitData == null )
        {
            return;
        }
        if (passiveSkillData == null)
        {
            return;
        }

        hitData.damageMul = passiveSkillData.damageMul;
        hitData.damageRate_byMaxHP = passiveSkillData.damageRate_byMaxHP;
        hitData.multiTargetType = passiveSkillData.multiTargetType;
        // Passive hits report skill index 0 and SkillType.Passive; the passive index travels on
        // the sub buffs instead.
        hitData.skillIndex = 0;
        hitData.skillType = SkillType.Passive;
        hitData.multiTargetRange = passiveSkillData.MultiTargetRange;
        hitData.projectile = passiveSkillData.projectile;

        hitData.subBuffDatas.Clear();
        hitData.subBuffDatas.Add(new BuffData(passiveSkillData.buffData));
        hitData.subBuffDatas.Add(new BuffData(passiveSkillData.buffData2));

        hitData.targetHitType = passiveSkillData.targetHitType;
        hitData.onHitBuff = passiveSkillData.onHitBuff;

        if (string.IsNullOrEmpty(passiveSkillData.hitSoundName) == false)
        {
            hitData.hitSound = AudioClipCache.GetAudioClip(passiveSkillData.hitSoundName);
        }
        
        hitData.hitInterval = passiveSkillData.hitInterval;
        hitData.maxHitCount = passiveSkillData.maxHitCount;
        
        for( int i = 0, subBuffDataCount = hitData.subBuffDatas.Count; i < subBuffDataCount; ++i )
        {
            BuffData subBuffData = hitData.subBuffDatas[i];

            subBuffData.SetCaster(_ai);
            subBuffData.skillIndex = skillIndex;
            subBuffData.isPassiveBuff = true;
            subBuffData.isLeaderBuff = passiveSkillData.isLeaderSkill;
            subBuffData.subBuffIndex = i;
            subBuffData.skillCondition = passiveSkillData.condition;
            if( 2 > i )
            {
                subBuffData.isSubBuff = false;
                subBuffData.buff1 = ( i == 0 );
            }
            else
            {
                subBuffData.isSubBuff = true;
                subBuffData.buff1 = false;
            }
        }

        hitData.ai = _ai;

        // Non-projectile passives count as melee and carry no projectile data.
        if (hitData.projectile == false)
        {
            if (hitData.atkType == AtkType.None)
            {
                hitData.atkType = AtkType.Melee;
            }
            hitData.projData = null;
        }
        else
        {
			// Projectile data is looked up as "passive" plus the index, "passive2" for index 2,
			// and attached only for trigger projectiles that target the player.
			ProjectileData projData = _projMgr.FindData(string.Format("{0}{1}", "passive", skillIndex));

			AI owner = null;
			if( projData != null && projData.trigger && projData.targetType == TargetType.Player ) 
			{
				owner = _ai;
			}

			if( owner != null )
			{
				if (hitData.atkType == AtkType.None)
				{
					hitData.atkType = AtkType.Range;
				}
				hitData.projData = GetPassiveProjectileData(skillIndex);
			}
		}
    }

    /// <summary>
    /// Refreshes both stored HitData objects on the passive and returns the one the roll chose.
    /// </summary>
    public HitData GetPassiveSkillHitData(PassiveSkillData passiveSkillData, int skillIndex, bool isCritical, AI ai )
    {
        if (passiveSkillData == null)
        {
            return null;
        }

        HitData normalHit = passiveSkillData.normalHit;
        HitData criticalHit = passiveSkillData.criticalHit;

        normalHit.isCritical = false;
        criticalHit.isCritical = true;

        SetPassiveSkillHitData(ref normalHit, passiveSkillData, skillIndex,ai);
        SetPassiveSkillHitData(ref criticalHit, passiveSkillData, skillIndex,ai);

        bool projectileTrigger = false;

        if (null != projMgr)
        {
			ProjectileData projData = projMgr.FindData( string.Format("{0}{1}", "passive", skillIndex) );
            if (projData != null)
            {
                projectileTrigger = projData.trigger;
            }
        }

        if (isCritical)
        {
            return criticalHit;
        }

        return normalHit;
    }

    /// <summary>
    /// Spawns a drop object at positions supplied by the server instead of local ones; an unknown
    /// name does nothing.
    /// </summary>
    public void ProcessCharacterDroObject_ByServer( AI a_ownerAI, Vector3 a_originPos, Vector3 a_finalPos,string a_dropObjectName  )
    {
        CharacterDropObjectData objectData = _dropDataList.GetDropData(a_dropObjectName);

        if (objectData != null)
        {
            DropObjectServerInfo serverInfo;
            serverInfo = new DropObjectServerInfo();

            serverInfo.m_originPos = a_originPos;
            serverInfo.m_finalpos = a_finalPos;
            
            CharacterDropObjectManager.instance.Add(objectData, a_ownerAI, ref serverInfo);
        }
    }

    /// <summary>
    /// Resolves one passive firing. Drop and team-buff passives return true after their work;
    /// otherwise it rolls criticals, picks a target, then runs prop attacks, a projectile, area or
    /// single hits, reflection and self buffs. It returns true when something was hit or when no
    /// hitting path ran.
    /// </summary>
    public bool PassiveSkillProcess(int index, AI targetAI = null, HitData hittedData = null)
    {
        HitData hitData;
        PassiveSkillData skillData = PassiveSkillList[index];

        // Drop passives need a frame list; without one nothing spawns and an error is logged, but
        // the result is still true.
        if (skillData.useDropObject == true)    //드랍 오브젝트 생성
        {
            if (skillData.dropObjectDataList != null && skillData.dropObjectDataList.Count > 0)
            {
                for (int i = 0, dropListCnt = skillData.dropObjectDataList.Count; i < dropListCnt; ++i)
                {
                    passiveCharacterDropObjectData frameDrop = skillData.dropObjectDataList[i];

                    if( frameDrop != null )
                    {
                        CharacterDropObjectData objectData = _dropDataList.GetDropData(frameDrop.dropObjectDataName);
                        if( objectData != null )
                        {
                            CharacterDropObjectManager.instance.Add(objectData, _ai, frameDrop.frame / 30.0f);
                        }
                    }
                }
            }
            else
            {
                Debug.LogError( "dropObjectDataList 문제." );
            }

            return true;
        }
        else if (skillData.useTeamBuff == true)
        {
            // Team passives use the same side rule as AddTeamBuffWithBuffData for both buff
            // entries.
            bool isEnemy = false;
            if (_ai.IsPlayer())
            {
                if (_ai.IsEnemy())
                {
                    isEnemy = true;
                }
            }
            else
            {
                isEnemy = true;
            }

            if (skillData.buffData.type != BuffType.None)
            {
                BuffData newBuff = new BuffData(skillData.buffData);
                newBuff.skillIndex = index;
                newBuff.isPassiveBuff = true;
                newBuff.isLeaderBuff = skillData.isLeaderSkill;
                TeamBuffManager.Team buffTeam = TeamBuffManager.Team.Ally;
                if (BuffManager.IsSelf(ref newBuff))
                {
                    if (isEnemy)
                    {
                        buffTeam = TeamBuffManager.Team.Enemy;
                    }
                }
                else
                {
                    if (isEnemy == false)
                    {
                        buffTeam = TeamBuffManager.Team.Enemy;
                    }
                }
                TeamBuffManager.instance.AddTeamBuff(buffTeam, newBuff, _ai);
            }
            if (skillData.buffData2.type != BuffType.None)
            {
                BuffData newBuff = new BuffData(skillData.buffData2);
                newBuff.skillIndex = index;
                newBuff.isPassiveBuff = true;
                newBuff.isLeaderBuff = skillData.isLeaderSkill;
                TeamBuffManager.Team buffTeam = TeamBuffManager.Team.Ally;
                if (BuffManager.IsSelf(ref newBuff))
                {
                    if (isEnemy)
                    {
                        buffTeam = TeamBuffManager.Team.Enemy;
                    }
                }
                else
                {
                    if (isEnemy == false)
                    {
                        buffTeam = TeamBuffManager.Team.Enemy;
                    }
                }
                TeamBuffManager.instance.AddTeamBuff(buffTeam, newBuff, _ai);
            }
            return true;
        }


		// The passive's own critical rate is raised by critical buffs; Critical_Rate_0_L forces no
		// critical.
		bool isCritical = false, isBeyondCritical = false, isWeaknessCritical = false;

		int criticalAdd = 0;
		float criticalRate = skillData.criticalRate;
		float beyondCriticalRate = skillData.beyondCriticalRate;
		
		///패시브 버프 크리티컬.
		if(_ai._buffManager.IsExist(BuffType.Critical_Rate_0_L))
		{
			isCritical = false;
			criticalRate = 0;
			
		}else{	
			//Buff------------
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical))
			{
				// Each buff adds param1 as a percentage: a skill rate 10 with Buff_Critical 0.15
				// rolls against 25.
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical).param1*100f);
			}
			//변신 스킬중 크리 변신 혹은 크리 작아지기.
			if(_ai._buffManager.IsExist(BuffType.illusion))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.illusion).param1*100f);
			}
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical_L))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical_L).param1*100f);
			}
			if(_ai._buffManager.IsExist(BuffType.Seriesatk))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Seriesatk).param1*100f);
			}
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical_P))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical_P).param1*100f);
			}
			//펫으로 크리추가
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical_Pet))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical_Pet).param1*100f);
			}
			//장비 강제 크리!
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical_E))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical_E).param1*100f);
			}
			if(_ai._buffManager.IsExist(BuffType.Buff_Critical_Ani))
			{
				criticalAdd += System.Convert.ToInt32(_ai._buffManager.GetBuffData(BuffType.Buff_Critical_Ani).param1*100f);
			}
			isCritical = Random.Range(1, 101) <= (skillData.criticalRate + criticalAdd);
		}
        
		// Beyond critical uses only the passive's own rate.
		isBeyondCritical = Random.Range(1, 101) <= skillData.beyondCriticalRate;

        hitData = GetPassiveSkillHitData(skillData, index, isCritical, _ai );
        
        // Without a target, or for owner-target passives, the current target is taken when alive
        // and within Range; Range 0 means any distance.
        if (null == targetAI || skillData.isOwnerTarget == true )
        {
            AI tmpTarget = null;
            if (null != _ai.targetObject && _ai.targetObject.activeSelf == true)
            {
                float dist = float.PositiveInfinity;
                float range = skillData.Range;
                if (range != 0f)
                {
                    dist = range * range;
                }
                float fDist = (_ai.GetPosition() - _ai._targetAI.GetPosition()).sqrMagnitude;
                if (fDist < dist)
                {
                    tmpTarget = _ai._targetAI;
                    if (tmpTarget.IsDead() == false)
                    {
                        targetAI = tmpTarget;
                    }
                }
            }
        }

        // Otherwise the closest living target within Range is used.
        if (null == targetAI)
        {
            GameObject tmpTarget = _ai.FindClosestTarget(skillData.Range);
            AI tmpTargetAI = null;
            if (null != tmpTarget && tmpTarget.activeSelf == true)
            {
                tmpTargetAI = tmpTarget.GetComponent<Unit>().AI;
                if (tmpTargetAI.IsDead() == false)
                {
                    targetAI = tmpTargetAI;
                }
            }
        }

        bool triggered = false;

        // isNoPropAtk marks that a hitting path ran, so the final result reports a miss when
        // nothing was hit.
        bool isNoPropAtk = false;

        //할퀴는 여러타겟 등록
        if (skillData.useAtkProp )
        {
            // Prop attacks fire over time through SendPropAttackSignal and count as triggered once
            // a target exists.
            if( skillData.propAttackList != null && skillData.propAttackList.Count > 0 )
            {
                isNoPropAtk = true;
                if( null != targetAI )
                {
                    triggered = true;

                    StartCoroutine( SendPropAttackSignal( skillData.propAttackList, targetAI.cachedRootGameObject, index ) );
                }
            }
        }
        else
        {
            ProjectileData projData = null;

            if (hitData.projectile == true)
            {
				projData = _projMgr.FindData( string.Format("{0}{1}", "passive", index) );
				// A trigger projectile aimed at the player side is sent to this unit itself.
				if(projData!=null && projData.trigger && projData.targetType == TargetType.Player) 
				{
					targetAI = _ai; 
				}

                if (targetAI != null)
                {
                    hitData.projData = GetPassiveProjectileData(index);
                    // Only the first firing since the counter was reset creates the projectile.
                    if (_passiveHitCount == 0)
                    {
						_projMgr.Create( "passive" + index.ToString(), 
					 		skillData.normalHit, skillData.criticalHit, criticalRate, beyondCriticalRate, 
					 					_ai.cachedRootGameObject, targetAI.cachedRootGameObject );
                        isNoPropAtk = true;
                        triggered = true;
                    }
                }
            }

            // Area centre is this unit, or the target for single-target passives.
            Vector3 pos = _ai.GetPosition();
            if (null != targetAI && skillData.multiTargetType == MultiTargetType.Target)
            {
                pos = targetAI.GetPosition();
            }

            float multiTargetRange = PassiveSkillList[index].MultiTargetRange;
            float range = PassiveSkillList[index].Range;

            // The hit effect is placed on the ground under the centre and faces from this unit
            // toward the target.
            if (null != PassiveSkillList[index].hitPrefab)
            {
                GameObject passiveHit = MonoBehaviour.Instantiate(PassiveSkillList[index].hitPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                passiveHit.transform.position = LevelManager.instance.GetGroundPosition(pos);
                if (null != targetAI)
                {
                    Vector3 dist = targetAI.GetPosition() - _ai.GetPosition();
                    dist.y = 0.0f;
                    passiveHit.transform.localRotation = Quaternion.LookRotation(dist);
                }
                // The key is the spawn time and must be unique, so a taken time is nudged
                // forward, by at least a millionth of it: a late Time.time rounds 0.001 away.
                // Dictionary.Add throws ArgumentException on a repeated key.
                float hitEffKey = Time.time;
                while (hitEffList.ContainsKey(hitEffKey))
                {
                    hitEffKey += Mathf.Max(0.001f, hitEffKey * 0.000001f);
                }
                hitEffList.Add(hitEffKey, passiveHit);
            }

            // Area hits go to every living, counterable unit of the opposing list within the
            // radius; projectiles skip this path.
            if (multiTargetRange > 0f && skillData.multiTargetType != MultiTargetType.None && !hitData.projectile)
            {
                isNoPropAtk = true;
                List<AI> aiList;
                if (SharedData.GetGameMode() != GameMode.PvP)
                {
                    if (_ai.IsPlayer() == true)
                    {
                        aiList = LevelManager.instance.GetMonsterAIList();
                    }
                    else
                    {
                        aiList = LevelManager.instance.GetPlayerAIList();
                    }
                }
                else
                {
                    if (_ai.IsPvPPlayer() == true)
                    {
                        aiList = LevelManager.instance.GetEnemyAIList();
                    }
                    else
                    {
                        aiList = LevelManager.instance.GetPvPAIList();
                    }
                }
                

                bool effect_effAfterDmg = false;
                if (null != aiList)
                {
                    for( int i = 0, Max = aiList.Count; i < Max; i++ )
                    {
                        AI desAI = aiList[i];
                        if (desAI.IsDead() || desAI.IsNoCounter())
                        {
                            continue;
                        }

                        if (CheckDistance(ref desAI, pos, multiTargetRange))
                        {
                            // With isOwnerTarget, the first unit hit gets the full hit call and
                            // the rest get the variant with the extra flag.
                            if (effect_effAfterDmg == false && null != targetAI && skillData.isOwnerTarget)
                            {
                                desAI.GotoHitState(_ai.cachedRootGameObject,hitData,true, null, null, -1, false);
                                effect_effAfterDmg = true;
                            }
                            else
                            {
                                desAI.GotoHitState(_ai.cachedRootGameObject,hitData,true, null, null, -1, false, true);
                            }
                            triggered = true;
                        }

                        // Attached parts are checked on their own distance and hit through their
                        // owner with the part's index.
                        if (null != desAI.attachInfoList && desAI.attachInfoList.Length > 0)
                        {
                            int attachInfoCnt = desAI.attachInfoList.Length;
                            for (int j = 0; j < attachInfoCnt; ++j)
                            {
                                AI aattachAI = desAI.attachInfoList[j].ai;

                                if (CheckDistance(ref aattachAI, pos, multiTargetRange))
                                {
                                    if (effect_effAfterDmg == false && skillData.isOwnerTarget)
                                    {
                                        desAI.GotoHitState(_ai.cachedRootGameObject, hitData, true, null, aattachAI, j, false);
                                        effect_effAfterDmg = true;
                                    }
                                    else
                                    {
                                        desAI.GotoHitState(_ai.cachedRootGameObject, hitData, true, null, null, -1, false, true);
                                    }
                                    triggered = true;
                                }
                            }
                        }
                    }
                }
            }
            else if ((range > 0f) && (null != targetAI) && (!hitData.projectile))
            {
                // Single-target hits need the target within Range; attached targets are hit
                // through their owner with their attachment index.
                isNoPropAtk = true;
                if (CheckDistance(ref targetAI, pos, range))
                {
                    if(null == targetAI.GetOwnerAI())
                    {                        
                        targetAI.GotoHitState(_ai.cachedRootGameObject, hitData, true);
                    }
                    else
                    {
                        AI ParentAI = targetAI.GetOwnerAI();
                        if(null != ParentAI)
                        {
                            int nParentAttachIdx = -1;
                            for (int n = 0, Max = ParentAI.attachInfoList.Length; n < Max; n++)
                            {
                                if (targetAI == ParentAI.attachInfoList[n].ai)
                                {
                                    nParentAttachIdx = n;
                                    break;
                                }
                            }
                            ParentAI.GotoHitState(_ai.cachedRootGameObject, hitData, true, null, targetAI, nParentAttachIdx);
                        }
                    }
                    triggered = true;
                }
            }

            // No hit landed: with neither Range nor radius, each passing sub buff goes through the
            // reflection roll; with incoming hit data, debuffs go to the attacker without a roll.
            if (null != targetAI && !triggered)
            {
                if (range == 0 && multiTargetRange == 0 )
                {
                    int subBuffCount = hitData.subBuffDatas.Count;
                    for (int i = 0; i < subBuffCount; ++i)
                    {
                        BuffData subBuffData = hitData.subBuffDatas[i];
                        if (subBuffData.CheckTargetCodition(hitData.ai, targetAI) == false)
                        {
                            continue;
                        }
                        ProcessReflection( subBuffData, targetAI );
                    }
                }
                if (hittedData != null)
                {
                    int subBuffCount = hitData.subBuffDatas.Count;
                    for (int i = 0; i < subBuffCount; ++i)
                    {
                        BuffData subBuffData = hitData.subBuffDatas[i];
                        if (subBuffData.CheckTargetCodition(hitData.ai, targetAI) == false)
                        {
                            continue;
                        }
                        ProcessReflectionDebuff(subBuffData, targetAI);
                    }
                }
            }

            // trigger 일 경우 triggerRange + buff 에 의한 이펙트, 히트 모션 제외 처리하면서 버프도 제외 됨
            if (projData == null || projData.trigger == false)
            {
                // subbuff 는 타격에 성공한 경우만 걸리기 때문에 이곳에서 처리한다.
                if (hitData.onHitBuff == false)
                {
                    // Self buffs are applied unless a trigger projectile handles the passive or
                    // buffs only apply on hit.
                    int subBuffCount = hitData.subBuffDatas.Count;
                    for (int i = 0; i < subBuffCount; ++i)
                    {
                        BuffData subBuffData = hitData.subBuffDatas[i];
                        if (subBuffData.CheckTargetCodition(hitData.ai, targetAI) == false)
                        {
                            continue;
                        }

                        AddBuff(ref subBuffData);
                    }
                }
            }
        }

        // Drop or team passives returned earlier. Here false means a hitting path ran and hit
        // nothing.
        return triggered || !isNoPropAtk;
    }
    
    /// <summary>
    /// Plays the passive's prop attacks at their frames, all with the facing captured when the
    /// coroutine starts.
    /// </summary>
    IEnumerator SendPropAttackSignal(List<passivePropAttackData> propAttackList, GameObject target, int passiveSkillIndex )
    {
        if( propAttackList != null )
        {
            // Sorts the caller's list itself by frame so waits can be taken as differences.
            propAttackList.Sort( delegate( passivePropAttackData l_value, passivePropAttackData r_value)
                {
                    return l_value.frame - r_value.frame;
                }
            );

            int prevframe = 0;
            float fixedAngleY = _ai.cachedRootTransform.eulerAngles.y;
            for( int i = 0, count = propAttackList.Count; i < count; ++i)
            {
                passivePropAttackData data = propAttackList[i];
                if( data != null )
                {
                    if( 0 < data.frame - prevframe )
                    {
                        // Frames at 30 per second between entries: frames 0, 15 and 45 wait 0, 0.5
                        // and 1.0 seconds.
                        yield return new WaitForSeconds( ( data.frame - prevframe ) / 30.0f );
                    }
                    _ai._aniCtrl.SendPropAttackSignalByPassive( data.propAniName, target, fixedAngleY, passiveSkillIndex );
                    prevframe = data.frame;
                }
            }
        }

        yield return null;
    }
    

    /// <summary>
    /// Applies a non-self buff to the target, or reflects it onto this unit when the target has
    /// reflection and the buff is a debuff.
    /// </summary>
    void ProcessReflection( BuffData buffData, AI targetAI )
    {
        if( buffData == null )
            return;

        if (buffData.type != BuffType.None && false==BuffManager.IsSelf(ref buffData) )
        {
            bool isReflect = false;
            if (targetAI._buffManager.IsExistReflection() && BuffManager.IsDebuff(buffData))
            {
                BuffData reflectBuff = targetAI._buffManager.GetReflectionData();
                // Random.Range(0, 101) yields 0 to 100, so reflection param2 0.3 reflects on 31 of
                // 101 values.
                int final_rate = Random.Range(0, 101);
                if (_ai != null && final_rate <= (reflectBuff.param2 * 100f) && buffData.type != BuffType.None)
                {

                    if (SharedData.recordMode != RecordMode.Play)
                    {
                        if (SharedData.recordMode == RecordMode.Record)
                        {
                            PvPLogRecorder.Reflect(LevelManager.instance.ElapsedPlayTime, targetAI.pvpIndex);
                        }
                    }
                    // A reflected debuff does not land on this unit while it is invincible or
                    // immune, but it still counts as reflected and misses the target.
                    if (false == _ai._buffManager.IsExistInvincible() && false == _ai.isImmune(buffData.type))
                    {
                        _ai._buffManager.AddBuff(buffData, false, null, false);
                    }
                    isReflect = true;
                }

            }
            // Damage-over-time buffs get their damage computed from caster and target first; an
            // immune target takes nothing.
            if (false == isReflect && false == targetAI.isImmune(buffData.type))
            {
				if( BuffManager.IsDot( buffData.type )){
					BuffManager.CalcDamageByDotBuff(buffData, _ai, targetAI);
				}
				if (buffData.type != BuffType.None ){
					targetAI._buffManager.AddBuff(buffData, false, null, false);
				}
            }
        }
    }

    /// <summary>
    /// Applies a non-self buff to the target, with no reflection roll, unless the target is immune.
    /// </summary>
    void ProcessReflectionDebuff(BuffData buffData, AI targetAI)
    {
        if (buffData == null)
            return;

        if (false == BuffManager.IsSelf(ref buffData) && false == targetAI.isImmune(buffData.type))
        {
			if( BuffManager.IsDot( buffData.type )){
				BuffManager.CalcDamageByDotBuff(buffData, _ai, targetAI);
			}
			targetAI._buffManager.AddBuff(buffData, false, null, false);
        }
    }

    /// <summary>
    /// On: picks the move direction. Forward without a target; toward the target unflattened when
    /// idle; forward for OffensiveLine skills; otherwise toward the target on the ground plane.
    /// Off: stops the agent and zeroes the direction.
    /// </summary>
    void SetMoveSkill(bool bEnable)
    {        
        if (bEnable == true)
        {
            _isMoving = true;

            if (null == _ai.targetObject)
            {
                _movingAngle = RootTransform.forward;
            }
            else
            {
                if( _skillIndex == -1 )
                {
                    _movingAngle = ( _ai.targetObject.transform.position - RootTransform.position ).normalized;
                }
                else if( SkillList[_skillIndex].OffensiveLine == true )
                {
                    _movingAngle = RootTransform.forward;
                }
                else
                {
					tempVec3 = _ai.targetObject.transform.position;
					tempVec3_1 = RootTransform.position;
					tempVec3_1.y = tempVec3.y = 0f;
					
					_movingAngle = ( tempVec3 - tempVec3_1 ).normalized;
                }
            }
        }
        else
        {
            _isMoving = false;
            _ai.StopNavMeshAgent();            

            _movingAngle = Vector3.zero;
        }
    }

    /// <summary>
    /// Rotation starts from the current facing; UpdateAttackRotating turns this vector.
    /// </summary>
    void SetRotateSkill(bool bEnable)
    {
        if (bEnable)
        {
            _isRotating = true;
            _rotatingAngle = RootTransform.forward;
        }
        else
        {
            _isRotating = false;
        }
    }

    /// <summary>
    /// Computes turn speed and remaining angle for the fixed rotate modes; target-following modes
    /// are handled each frame by UpdateAttackRotating.
    /// </summary>
    public void SetRotateAngleValue( SkillData _curSkillData)
    {
        if(_curSkillData == null)
        {
            return;
        }
        
        if (_curSkillData.RotateToTarget == true || _curSkillData.MoveToTarget == true )
        {
            return;
        }

        SkillRotateType type = _curSkillData.RotateType;
        int duation = _curSkillData.RotateDurationFrame;
        if (type == SkillRotateType.RotateTargetLeft || type == SkillRotateType.RotateTargetRight)
        {
            if (null == _ai.targetObject)
            {
                attackRotateAngleSpeed = 0f;
                return;
            }

            Vector3 target = (_ai.targetObject.transform.position - RootTransform.position).normalized;
            float angle = Vector3.Angle(RootTransform.forward, target);
            // The y of the cross product is positive when the target is to the right.
            float s = Vector3.Cross(RootTransform.forward, target).y;

            if (type == SkillRotateType.RotateTargetLeft)
            {
                // Turning left toward a target on the right goes the long way: 90 degrees right
                // becomes 270 to the left.
                if (s > 0f)
                {
                    angle = 360f - angle;
                }
                attackRotateAngleRemain = Mathf.Abs(angle);
                // Degrees over the duration in frames at 30 per second: 90 over 15 frames gives
                // 180 degrees per second, negative for left.
                attackRotateAngleSpeed = -angle / duation * 30f;
            }
            else
            {
                if (s < 0f)
                {
                    angle = 360f - angle;
                }
                attackRotateAngleRemain = Mathf.Abs(angle);
                attackRotateAngleSpeed = angle / duation * 30f;
            }
        }
        else if( type == SkillRotateType.RotateAngleValue )
        {
            // The angle's sign sets the direction; its magnitude is the amount to turn.
            attackRotateAngleSpeed = _curSkillData.RotateAngle;
            attackRotateAngleRemain = Mathf.Abs(attackRotateAngleSpeed);
            attackRotateAngleSpeed = attackRotateAngleSpeed / duation * 30f;
        }
    }

    /// <summary>
    /// First slot whose animation name matches, or -1; follow-ups are resolved this way.
    /// </summary>
    public int GetSkillIndexFromAniName(string aniName)
    {
        for (int i = 0, count = SkillList.Count; i < count; ++i)
        {
            SkillData skill = SkillList[i];
            if (skill.aniName == aniName)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Matches passives on their name field; -1 when none matches.
    /// </summary>
    public int GetPassiveIndexFromAniName( string a_aniName )
    {
        for( int i = 0, count = PassiveSkillList.Count; i < count; ++i )
        {
            PassiveSkillData passive = PassiveSkillList[i];
            if( passive.name == a_aniName )
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Projectile data is keyed by the skill's animation name; null without a ProjectileManager.
    /// </summary>
    public ProjectileData GetProjectileData(int skillIndex)
    {
        if (null == _projMgr)
        {
            return null;
        }
        return _projMgr.FindData(SkillList[skillIndex].aniName);
    }

    /// <summary>
    /// Passive projectiles are keyed "passive" plus the index.
    /// </summary>
    public ProjectileData GetPassiveProjectileData(int skillIndex)
    {
		return _projMgr.FindData("passive" + skillIndex.ToString());
    }

    public bool isSkillHasBuff(int skillIndex, BuffType _buffType)
    {
        return SkillList[skillIndex].hasBuffType(_buffType);
    }

	public bool isSkillHasMaintainBuff(int skillIndex)
	{
		return SkillList[skillIndex].buffData.maintainTag;
	}

    /// <summary>
    /// False when idle; otherwise asks the current skill.
    /// </summary>
    public bool IsUsingHealSkill()
    {
        SkillData currSkill = GetUsingSkill();
        if (currSkill != null)
            return currSkill.IsUsingHealSkill(); 
        return false;
    }


	/// <summary>
	/// Returns a copy of the first buff definition of that type, from buffData, buffData2 or the
	/// sub buffs; null for an out-of-range slot or no match.
	/// </summary>
	public BuffData GetBuffData( int skillIndex, BuffType _buffType)
	{
        if( skillIndex < 0 || skillIndex >= SkillList.Count )
        {
            return null;
        }

		if( SkillList[skillIndex].buffData.type == _buffType )
		{
			return new BuffData(SkillList[skillIndex].buffData);
		}
		else if( SkillList[skillIndex].buffData2.type == _buffType  )
		{
			return new BuffData(SkillList[skillIndex].buffData2);
		}
		else
		{
			for(int i = 0, dataCount = SkillList[skillIndex].subBuffDatas.Count; i < dataCount; ++i)
			{
                BuffData2 subBuff = SkillList[skillIndex].subBuffDatas[i];
				if( subBuff.type == _buffType )
				{
					return new BuffData(subBuff);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Null past the end of the list.
	/// </summary>
	public SkillData GetSkillData(int skillListIdx)
    {
        if (skillListIdx < SkillList.Count)
            return SkillList[skillListIdx];
		
		return null;
	}

	/// <summary>
	/// Finds the list position of the skill whose skillIndex field matches; -2 when none does.
	/// </summary>
	public int GetSkillListIndex(int skillIndex)
    {
		int result = -2;
        for (int i = 0, count = SkillList.Count; i < count; ++i)
        {
            if (skillIndex == SkillList[i].skillIndex)
                return i;
        }

		return result;
	}

    /// <summary>
    /// First skill whose animation name matches, or null.
    /// </summary>
    public SkillData GetSkillData(string aniName)
    {
        for (int i = 0, count = SkillList.Count; i < count; ++i)
        {
            SkillData skill = SkillList[i];
            if (skill.aniName == aniName)
            {
                return skill;
            }
        }

        return null;
    }

    /// <summary>
    /// Parses comma-separated integers into propList: "1,,3" gives [1, 3]. The list keeps its old
    /// contents when the string is empty or this unit has no attachments; int.Parse throws on a
    /// non-number.
    /// </summary>
    void SetAtkChildProp(ref string propData, ref List<int> propList)
    {
        if (string.IsNullOrEmpty(propData) == true)
            return;

        if (null == _ai.attachInfoList)
            return;

        string[] splitCode = new string[] { "," };
        string[] tokens = propData.Split(splitCode, System.StringSplitOptions.RemoveEmptyEntries);

        propList.Clear();
        for (int i = 0, count = tokens.Length; i < count; ++i)
        {
            int value = int.Parse(tokens[i]);
            propList.Add(value);
        }
    }

    /// <summary>
    /// Removes cooldown entries of passives with a negative cooldown other than Once ones, which
    /// covers the -999 entries ActivatePassiveSkill made permanent.
    /// </summary>
    public void ClearPermanentPassive()
    {
        if (null == _ai || _ai.gameObject.activeSelf == false)
        {
            return;
        }

        bool isPVP = SharedData.IsPvPMode();
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            _passiveTimeTable = CooltimeManager.instance.GetMyPassiveSkillCooltime(_ai.csn);
        }

        _passiveTimeTable.RemoveAll(timeData => 
            {
                PassiveSkillData data = PassiveSkillList[timeData.skillIndex];
                if (data != null && data.condition != SkillCondition.Once && data.coolTime < 0f)
                {
                    return true;
                }
                return false;
            }
        );   
        if (isPVP == false && _ai.IsPlayer() == true)
        {
            CooltimeManager.instance.SetMyPassiveSkillCooltime(_ai.csn, _passiveTimeTable);
        }
    }

	/// <summary>
	/// Only the local player's stored cooldowns are reset, and only while active unless
	/// includeDisable is set.
	/// </summary>
	public void CooltimeReset( bool includeDisable = false )
	{
		if(null != _ai && _ai.IsMyPlayer())
		{
			if( includeDisable || _ai.cachedRootGameObject.activeSelf )
			{
				CooltimeManager.instance.ResetMySkillCooltime(_ai.csn);
			}
		}
	}

	/// <summary>
	/// Same live list as the passiveTimeTable property.
	/// </summary>
	public List<SkillTimeData> GetPassiveTimeTable()
    {
        return _passiveTimeTable;
    }

	/// <summary>
	/// First passive cooldown entry for the index, or null.
	/// </summary>
	public SkillTimeData GetPassiveTimeData( int index  )
	{
        return _passiveTimeTable.Find( delegate(SkillTimeData item) 
                {
			        return ( item.skillIndex == index );
			    }
		    );
	}

    /// <summary>
    /// Passes caching on to the projectile manager when there is one.
    /// </summary>
    public void Cache()
    {
        if( null != _projMgr )
        {
            _projMgr.Cache();
        }
    }

	/// <summary>
	/// Flags are checked in order buff1, buff2, sub buff; returns a copy, or null when no flag
	/// applies or the sub index is past the end.
	/// </summary>
	public BuffData GetBuffData(int a_skillIndex, bool a_IsBuff1 , bool a_IsBuff2, bool a_isSubBuff , int sub_buff_index )
	{
		SkillData data = SkillList[a_skillIndex];
		if( null != data )
		{
			if(a_IsBuff1)
			{
				return new BuffData(data.buffData);
			}else if(a_IsBuff2)
			{
				return new BuffData(data.buffData2);
			}else if(a_isSubBuff && data.subBuffDatas.Count > sub_buff_index)
			{
				return new BuffData(data.subBuffDatas[sub_buff_index]);
			}
		}

		return null;
	}

	public SkillCondition GetSkillCondition(int a_pssiveIndex )
	{
		if( PassiveSkillList.Count < a_pssiveIndex )
		{
			return SkillCondition.None;
		}

		return PassiveSkillList[a_pssiveIndex].condition;
	}

	/// <summary>
	/// Returns a copy of the passive's first or second buff.
	/// </summary>
	public BuffData GetPassiveBuffData( int a_passiveIndex, bool a_IsBuff1 )
	{
        if( a_IsBuff1 )
        {
		    return new BuffData( PassiveSkillList[a_passiveIndex].buffData);
        }
        else
        {
            return new BuffData(PassiveSkillList[a_passiveIndex].buffData2);
        }
	}

    /// <summary>
    /// Range-checked lookup; null outside the list.
    /// </summary>
    public PassiveSkillData GetPassiveSkillData( int a_passiveIndex )
    {
        if (0 <= a_passiveIndex && PassiveSkillList.Count > a_passiveIndex)
        {
            return PassiveSkillList[a_passiveIndex];
        }
        return null;
    }
	
	/// <summary>
	/// List position of the passive with that name, or -1.
	/// </summary>
	public int GetPassiveSKillIndex( string _name )
	{                             
		return PassiveSkillList.FindIndex(delegate(PassiveSkillData data) 
                {
			    return (data.name == _name);
            }
		);
	}

    /// <summary>
    /// Counts hits per target within the current signal; OnSignal clears the counts on each signal.
    /// </summary>
    public void AddHitCount( AI ai )
    {
        int count = 0;
        if( hitCheckList_.TryGetValue( ai, out count ) )
        {
            hitCheckList_[ ai ]++;
        }
        else
        {
            hitCheckList_.Add(ai, ++count);
        }
    }

    /// <summary>
    /// 0 for a target not hit during this signal.
    /// </summary>
    public int GetHitCount( AI ai )
    {
        int count = 0;
        if( hitCheckList_.TryGetValue( ai, out count ) )
        {
            return hitCheckList_[ ai ];
        }
        return 0;
    }

	/// <summary>
	/// Picks the follow-up animation once per cast: a single nextAni by chance, or a weighted
	/// choice from nextAniList. It reads the skill at _skillIndex.
	/// </summary>
	public string GetNextSkillIndex(int skillindex)
	{
        SkillData skillData = SkillList[_skillIndex];
		if (skillData != null)
		{
			if (string.Empty != skillData.nextAni)
			{
				// nextAniRate 0.7 becomes 70, so a roll of 1 to 100 passes 70 times in 100; rates
				// above 1 are clamped to always pass.
				float nextRate = Mathf.Clamp(skillData.nextAniRate * 100f, 0f, 100f);
				bool isValid = Random.Range(1, 101) <= nextRate;
				if (isValid)
				{
					return skillData.nextAni;
				}
			}
			else
			{
				List<OptionableNextAniData> outResult = skillData.nextAniList;

				if (outResult != null && outResult.Count > 0)
				{
					int totalPercent = 0;
					int count = outResult.Count;
					for (int i = 0; i < count; ++i)
					{
						totalPercent = totalPercent + outResult[i].percent;
					}

					// Weighted pick. Random.Range(int, int) excludes the upper bound, so rand runs
					// from 0 to total minus 1. An entry wins as soon as rand drops below zero, so
					// with weights 30 and 70 the first wins 30 of 100 draws. A total of 0 picks none.
					int rand = Random.Range(0, totalPercent);

					for (int i = 0; i < count; i++)
					{
						OptionableNextAniData data = outResult[i];

						rand = rand - data.percent;

						if (rand < 0)
							return data.name;
					}
				}
			}
		}
		return string.Empty;
	}

    /// <summary>
    /// Replaces the contents while keeping the same list object; null leaves it unchanged.
    /// </summary>
    public void SyncPassiveTimeTable( List<SkillTimeData> timeData )
    {
        if( timeData != null )
        {
            _passiveTimeTable.Clear();
            _passiveTimeTable.AddRange( timeData );
        }
    }

    /// <summary>
    /// Leader, Ordeal and pet passives are flagged and appended, so their indices follow the
    /// existing passives.
    /// </summary>
    public void AddLeaderSkillList( PassiveSkillData[] data )
    {
        for( int i = 0, cnt = data.Length; i < cnt; ++i )
        {
            data[i].isLeaderSkill = true;
        }
        PassiveSkillList.AddRange( data );
    }
    public void AddOrdealSkillList(PassiveSkillData[] data)
    {
        for (int i = 0, cnt = data.Length; i < cnt; ++i)
        {
            data[i].IsOrdealSkill = true;
        }
        PassiveSkillList.AddRange(data);
    }
	public void AddPetSkillList(PassiveSkillData[] data)
	{
		for (int i = 0, cnt = data.Length; i < cnt; ++i) 
		{
			data[i].isPetSkill = true;
		}
        PassiveSkillList.AddRange(data); 
	}

    /// <summary>
    /// Walks backward so removals do not skip entries; passives after a removed one move to lower
    /// indices.
    /// </summary>
    public void RemoveLeaderSkillList()
    {
        for( int i = PassiveSkillList.Count - 1; i >= 0; --i )
        {
            PassiveSkillData passiveSkill = PassiveSkillList[i];
            if (passiveSkill != null && passiveSkill.isLeaderSkill == true)
            {
                PassiveSkillList.Remove(passiveSkill);
            }
        }
    }

    /// <summary>
    /// Maps a customised slot back to its pre-customisation index: with skillChange "312", slot 2
    /// reads the second digit and gives 1. Slot 0, icon-less skills, slots past the string or the
    /// string "0" return the index as given.
    /// </summary>
    public int TransformSkillChangeToSkillList(int changeIndex)
    {
        int compIndex = changeIndex;
        if (changeIndex != 0 && IsActiveSkill(changeIndex))
		{
			if(changeIndex <= skillChange.Length)
			{
				if( skillChange.Length != 1 || skillChange != "0" )
				{
					compIndex = int.Parse(skillChange[changeIndex-1].ToString());
				}
			}
        }
        return compIndex;
    }
	
	/// <summary>
	/// Raises an active skill event with a Hashtable holding the data under its type name and the
	/// caster under "casterAI"; nothing is sent without a LevelManager.
	/// </summary>
	public void DispatchActiveSkillEvent<T>( T data ) where T : new()
 	{
		if( null == data )
			return;
		
		if( null != LevelManager.instance)
		{
			System.Collections.Hashtable param = new System.Collections.Hashtable();
			
			param.Add( typeof(T).ToString(), data );
			param.Add( "casterAI", _ai );
			LevelManager.instance.DispatchActiveSkill( param );
		}
	}
	
    /// <summary>
    /// Follow-ups reached through nextAni and nextAniList are levelled too, each skill once.
    /// </summary>
    public void SetSkillLevelWithIndex(int index, int level, HashSet<int> visited = null)
    {
        SkillData skill = GetSkillData(index);
        if (skill != null)
        {
            if (visited == null)
            {
                visited = new HashSet<int>();
            }
            // visited stops cycles: with A following into B and B back into A, each is levelled
            // once.
            visited.Add(index);
            skill.SetSkillLevel(level);
            int nextSkillIndex = GetSkillIndexFromAniName(skill.nextAni);
            if (nextSkillIndex != -1 && !visited.Contains(nextSkillIndex))
            {
                SetSkillLevelWithIndex(nextSkillIndex, level, visited);
            }
            //다음 시전
            for (int i = 0, count = skill.nextAniList.Count; i < count; ++i)
            {
                nextSkillIndex = GetSkillIndexFromAniName(skill.nextAniList[i].name);
                if (nextSkillIndex != -1 && !visited.Contains(nextSkillIndex))
                {
                    SetSkillLevelWithIndex(nextSkillIndex, level, visited);
                }
            }

        }

        else
        {
            Debug.LogError("has not find Skill index : " + index);
        }
    }

    /// <summary>
    /// Levels every passive in the list, including appended leader, Ordeal and pet passives.
    /// </summary>
    public void SetPassiveSkillLevel(int level)
    {
        for (int i=0, count = PassiveSkillList.Count; i < count; ++i)
        {
            PassiveSkillData skill = PassiveSkillList[i];
            if (skill != null)
            {
                skill.SetSkillLevel(level);
            } 
        }
    }

    /// <summary>
    /// Restarts full cooldowns for listed slots; -1 means slots 1 to 4. "2,3" restarts slots 2 and
    /// 3, and a non-number throws in int.Parse.
    /// </summary>
    public void SetCooltimeUp2(string StrParam)
    {
        string[] terms = StrParam.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
        int[] parsedParam = System.Array.ConvertAll(terms, int.Parse);
        if (0 >= parsedParam.Length)
        {
            return;			
		}
        for(int i = 0, cnt = parsedParam.Length; i < cnt; ++i)
        {
            int index = parsedParam[i];


            if (index == -1)
            {
                for (int j = 1; j < 5; ++j)
                {
                    SetRemainCooltime2(j);
                }
            }
            else
            {
                SetRemainCooltime2(index);
            }
        }


        LevelUIManager.instance.SetCoolTimeBuffIcon(PassiveSkillList, _ai.csn, GetPassiveTimeTable());
			
    }

    /// <summary>
    /// Outside Ordeal, sets or creates a full cooldown entry for an icon-bearing slot: coolTime 20
    /// at cooltimeRate 0.9 gives 18. Heal skill reductions apply as in UseSkill.
    /// </summary>
    void SetRemainCooltime2(int index)
    {
        if (SharedData.GetGameMode() != GameMode.Ordeal && IsActiveSkillCoolTime2Buff(index))
        {
            SkillData data = SkillList[index];
				
            if (data != null)
            {
                float realCoolTime = data.coolTime;
                if (data.IsUsingHealSkill())
                {
                    if (_ai.status.reduceHealSkillCool > 0.0f)
                    {
                        realCoolTime = data.coolTime * ((100f - (_ai.status.reduceHealSkillCool)) * 0.01f);
                    }
                    else if (_ai.status.reduceHealSkillCoolSec > 0)
                    {
                        realCoolTime = data.coolTime - _ai.status.reduceHealSkillCoolSec;
                    }
                    if (realCoolTime < 0.0f)
                    {
                        realCoolTime = 0.0f;
                    }
                }
                if (realCoolTime > 0.0f)
                {
                    float cooltimeRate = _ai.cooltimeRate;
                    float remainTime = 0.0f;
                    // For other control types remainTime stays 0, and UpdateCooltime drops that
                    // entry on its next pass.
                    if (_ai.data.controlType == 0) // remote 캐릭은 cooltimeRate 사용 안해야 한다.
                    {
                        remainTime = (realCoolTime * cooltimeRate);
                    }
                    SkillTimeData find = _timeTable.Find(delegate (SkillTimeData _data)
                    {
                        return _data.skillIndex == index;
                    });
                    if (find != null)
						find.remainTime = remainTime;
					else {

						SkillTimeData timeData = new SkillTimeData();
						timeData.skillIndex = index;
						timeData.remainTime = remainTime;
						_timeTable.Add(timeData);                    
                    }
                    if (SharedData.IsPvPMode() == false && _ai.IsPlayer() == true)
                    {
                        CooltimeManager.instance.SetMySkillCooltime(_ai.csn, _timeTable);
                    }
                }
            }
        }
    }
    #endregion
}
