/*
 * Runs the in-level HUD for a Unity scene built with NGUI. For each game mode it hides or shows
 * labels and panels, spawns skill, tag and buff icon buttons under pivot objects, and forwards
 * combat events such as passive cooldowns, cancels, locks and HP rates to those icons by matching
 * csn and skill index. The static instance is registered in InitStageInfo, which OnEnable and
 * ShowStartPanel call, and it is cleared in OnDestroy, so static helpers like IsFading answer
 * false before the first enable. The buff icon grid uses the running counters addbuffIdx_ and
 * addEnemybuffIdx_: AddBuffIcons sets them to the number of fixed icons placed, the passive
 * AddBuffIcon overloads add icons from that slot onward, and the destroy methods count them back
 * down. Fade coroutines drive the fade textures' alpha and report to LevelManager by SendMessage,
 * while Restart clears and rebuilds button and icon state between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Monster;

[AddComponentMenu("Script/Level/LevelUIManager")]
public class LevelUIManager : MonoBehaviour {

	/// <summary>
	/// Every dust effect spawned by ShowDustEffect is appended here and never reused or removed;
	/// the list exists so OnDestroy can destroy the instances. The 6 is only the starting capacity.
	/// </summary>
	private List<GameObject> dustEffect_ = new List<GameObject>(6);
    /// <summary>
    /// Pool of summon effect instances keyed by prefab name; ShowSummonEffect reuses an entry whose
    /// particle system has stopped playing before it creates a new one.
    /// </summary>
    private MultiMap<GameObject> summonEffectMap = new MultiMap<GameObject>();
    /// <summary>
    /// Set in InitStageInfo rather than Awake, and reset to null in OnDestroy.
    /// </summary>
    protected static LevelUIManager _instance;

    /// <summary>
    /// SetMonsterTarget only ever instantiates element 0; a null or empty array turns the enemy
    /// marker off entirely.
    /// </summary>
    public GameObject[] enemyTargetPrefab;
    public GameObject enemyTargetBottomPrefab;
    public GameObject moveTargetPrefab;
    public GameObject dustEffectPrefab;
	public UITexture fade;
	public GameObject levelClear;
	public StageRevivalUIPanel revivalPane;
	public UIPanel pausePanel;
	public GameObject skillButtonPivot;
	public GameObject tagButtonPivot;
	public GameObject buffIconPivot;
	public GameObject buffEnemyIconPivot;
    /// <summary>
    /// Matched by index with the three counters in addRaidbuffIdx_.
    /// </summary>
    public GameObject[] buffRaidIconPivot;
	public GameObject autoButton;
	public GameObject autoButtonReplay;
	public GameObject summonButton;
	public GameObject zoomButton;
	public GameObject guildRaidScoreObj;
	public GameObject guildRaidRankListObj;

	/// <summary>
	/// InitStageInfo hides most of these labels by deactivating transform.parent, so each label
	/// must sit under a parent object whose visibility can be toggled on its own.
	/// </summary>
	public UILabel roundLabel;
	public UILabel scoreLabel;
	public UILabel guildRaidScoreLabel;
	public UILabel todayScoreLabel;
	public UILabel stageLabel;
	public UILabel coinLabel;
	public UILabel timerLabel;
	public UILabel cameraDescLabel;
	public UILabel tower_timerLabel;
	public UISprite themeSprite;
	public BossHPBar bossHPBar;
	public BossHPBar ChaosHPBar;
	public BossWeeklyTimeBar bossWeeklyTimeBar;
	public SurvivalBossHPBar survivalBossHPBar;
	public LevelRoundUIPanel roundPanel;
	public LevelStartUIPanel startPanel;
	public BossRaidStartPanel bossRaidStartPanel;
	public LevelPowerUpUIPanel powerUpPanel;
	public LevelChangeBossPhaseUIPanel changeBossPhasePanel;
	public UISprite warningSprite;
	public GameObject chatBtn;
	public GameObject pauseButton;
	public InGameToolTipPanel inGameToolTipPanel;
	public GameObject stageIcon;
	public UITexture tower_fade;
	public UICamera baseLayerCamera;
	public UICamera hudCameara;
	public GameObject Fevermode;
	public PVPCharacterView pvpCharacterView;
	public GameObject objCharacterCameraBG;
	public UILabel bossTimeLabel;
	/// <summary>
	/// ArenaRoundMark reads elements 0 to 2 and also the element at SharedData.arenaRound, so at
	/// least three marks are needed; InitStageInfo toggles the whole row through the parent of
	/// element 0.
	/// </summary>
	public UISprite[] arenaRoundMark;
	/// <summary>
	/// Element 0 is the win effect and element 1 the draw effect; each needs a parent transform and
	/// a CustomEffectComponent in its children.
	/// </summary>
	public GameObject[] arenaRoundEff;
	/// <summary>
	/// Element 0 is the local side and element 1 the enemy side; InitStageInfo and SetPvPRound
	/// index both, so PvP scenes need two entries.
	/// </summary>
	public UISprite[] _pvpRoundMark;
	public GameObject chatButton;
	public UILabel batteryLevel;
	public Animation[] pvpHUDAnimation;	
	public Animation _summonHUDAnimation;
	public GuildOccupyRound _guildRoundMark;
	public UILabel _guildAttackArea;
	public GuildNotice _guildNotice;
	public NewPvPCharacterCam _newPvPCharacterCam;

	public GameObject timeAttackTimerObj;
	public UILabel timeAttackTimerLabel;

	public GameObject objAwRaidAnchor;

	/// <summary>
	/// One counter per raid pivot in buffRaidIconPivot; DestroyBuffIcon_Raid lowers the matching
	/// counter once for each icon it destroys.
	/// </summary>
	private int[] addRaidbuffIdx_ = new int[3];
	/// <summary>
	/// -1 means no warning change is pending. ShowWarning stores 1 for on or 0 for off, and the
	/// next Update handles that value once and then resets it to -1.
	/// </summary>
	private int showWarning_  = -1;

	/// <summary>
	/// Target markers are created lazily with no parent and destroyed explicitly in OnDestroy,
	/// because they live outside this object's hierarchy (enemyTarget_ is later reparented under
	/// the current target).
	/// </summary>
	private GameObject enemyTarget_;
	private GameObject enemyTarget_Raid;
	private GameObject enemyTargetBottom_;
	private GameObject moveTarget_;
	/// <summary>
	/// Next free slot in the buffIconPivot grid. AddBuffIcons_My sets it to the count of fixed
	/// icons, and AddBuffIcon(PassiveSkillData, ...) places each passive icon at this slot and then
	/// increments it.
	/// </summary>
	private int addbuffIdx_ = 0;
	/// <summary>
	/// Same role for buffEnemyIconPivot: AddBuffIcons_Enemy seeds it and AddEnemyBuffIcon advances
	/// it.
	/// </summary>
	private int addEnemybuffIdx_ = 0;

	/// <summary>
	/// Indexed by slot in the order buttons were appended; AddSkillButton and UpdateSkillCooltime
	/// turn a skill index into a position in this list.
	/// </summary>
	private List<GameObject> _skillButtonList = new List<GameObject>();
	/// <summary>
	/// Indexed by tag index; AddTagButton appends, so the list position matches tagIndex only when
	/// tags are added as 0, 1, 2 in order.
	/// </summary>
	private List<GameObject> _tagButtonList = new List<GameObject>();

	/// <summary>
	/// Update lowers this by Time.deltaTime while it is positive, so it can end slightly below
	/// zero; Restart sets it back to 0.
	/// </summary>
	public float _tagDelay = 0;
	public float TagDelay {
		get{ return _tagDelay;}
		set{ _tagDelay = value;}
	}

	/// <summary>
	/// Null until the first InitStageInfo and again after OnDestroy; callers such as IsFading check
	/// for that.
	/// </summary>
	public static LevelUIManager instance
	{
		get
		{
			return _instance;
		}
	}

	public List<GameObject> skillButtonList
	{
		get{ return _skillButtonList; }
	}

	public List<GameObject> tagButtonList
	{
		get{ return _tagButtonList; }
	}

	/// <summary>
	/// In the tutorial and costume preview the chat button is hidden before the first frame, and
	/// InitStageInfo then hides the score rows.
	/// </summary>
	void Awake()
	{
		if(SharedData.IsTutorial() || SharedData.IsCostumePreview())
		{
			if(chatButton != null)
				chatButton.SetActive(false);
		}
	}

	/// <summary>
	/// Every enable reruns the mode-specific HUD setup and adds the fixed buff icons again. The
	/// battery coroutine is stopped by name first so that re-enabling does not leave two refresh
	/// loops running.
	/// </summary>
	void OnEnable()
	{
		InitStageInfo();
		AddBuffIcons();
		StopCoroutine("UpdateBatteryLevel");
		StartCoroutine("UpdateBatteryLevel");
	}


	/// <summary>
	/// Exactly one branch of the chain below runs. Tutorial or costume preview and event defence
	/// are tested before the game mode, so they take priority over any mode. The method mostly
	/// hides things and reshows only a few (the Chaos coin row, the Ordeal round row and some PvP
	/// marks), so calling it again from ShowStartPanel does not bring back rows an earlier call
	/// hid.
	/// </summary>
	public void InitStageInfo()
	{
		_instance = this;

		GameMode g_mode = SharedData.GetGameMode();

		// Fade, pause panel and AW raid anchor start hidden in every mode; the AW raid branch
		// below shows its anchor again.
		if(null != fade){
			fade.gameObject.SetActive(false);
		}
		if (null != pausePanel){
			NGUITools.SetActive(pausePanel.gameObject, false);
		}
		if (null != objAwRaidAnchor){
			NGUITools.SetActive(objAwRaidAnchor.gameObject, false);
		}

		// The tutorial and costume preview hide every progress row: stage, score, coin, round,
		// boss time and battery.
		if (SharedData.IsTutorial() || SharedData.IsCostumePreview()) { // tutorial scene: current stage, score, coin, round hide

			if (null != stageLabel) {
				NGUITools.SetActive(stageLabel.transform.parent.gameObject, false);
			}
			if (null != scoreLabel) {
				NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
			}
			if (null != coinLabel) {
				NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
			}
			if (null != roundLabel) {
				NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
			}
			if (null != bossTimeLabel) {
				NGUITools.SetActive(bossTimeLabel.transform.parent.gameObject, false);
			}
			if (null != batteryLevel) {
				NGUITools.SetActive(batteryLevel.transform.parent.gameObject, false);
			}
		}
		else if (SharedData.IsEventDefence()) {			

			if (null != scoreLabel) {
				NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
			}

			if (null != roundLabel) {
				NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
			}

			if (null != bossTimeLabel) {
				NGUITools.SetActive(bossTimeLabel.transform.parent.gameObject, false);
			}

			if (null != themeSprite) {
				NGUITools.SetActive(themeSprite.gameObject, false);
			}

			// With the theme sprite hidden, the stage icon is moved to local x -220.
			CommonUtil.SetLocalPositionX(stageIcon, -220);
		}
        else if (g_mode == GameMode.CHANCELAND) { // 찬스랜드 모드
            // 라운드 숨김
            if (null != coinLabel) {
                NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
            }
            if (null != scoreLabel) {
                NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
            }
            if (null != roundLabel) {
                NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
            }            

            // 배경화면 
            UpdateThemeSprite();
        }
        else if (g_mode == GameMode.Crack || g_mode == GameMode.GoldCrack) { 
            // 점수, 라운드 숨김
            if (null != scoreLabel) {
				NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
			}
			if (null != roundLabel) {
				NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
			}
			if (null != bossTimeLabel) {
				NGUITools.SetActive(bossTimeLabel.transform.parent.gameObject, false);
			}
            // 크랙 모드에서는 코인을 숨김
            if (null != coinLabel) {
                NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
            }
            // 배경화면 
            UpdateThemeSprite();
		}
	    else if( SharedData.IsWorldDungeonStage(g_mode) == true ) { // 월드던젼 모드

			// Chaos hides the timer and forces the coin row on even though no earlier step hid it,
			// then moves the stage icon to x -295.
			if (g_mode == GameMode.Chaos) {
				if (null != timerLabel) {
					NGUITools.SetActive(timerLabel.gameObject, false);
				}
				if (null != coinLabel) {
					NGUITools.SetActive(coinLabel.transform.parent.gameObject, true);
				}

                CommonUtil.SetLocalPositionX(stageIcon, -295);
			}
            else if(g_mode == GameMode.GUILD_RAID) {
                if (null != scoreLabel) {
                    NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
                }   
                if (null != stageLabel) {
                    NGUITools.SetActive(stageLabel.transform.parent.gameObject, false);
                }      
                if (null != roundLabel) {
                    NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
                }      
                if (null != coinLabel) {
                    NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
                }                
                if (null != bossTimeLabel) {
                    NGUITools.SetActive(bossTimeLabel.transform.parent.gameObject, false);
                }           
                //길드 레이드에서는 소환 버튼, 줌버튼 숨김
                if (null != summonButton) {
                    NGUITools.SetActive(summonButton.transform.gameObject, false);
                }                       
                if (null != zoomButton) {
                    NGUITools.SetActive(zoomButton.transform.gameObject, false);
                }
                if (null != guildRaidScoreObj) {
                    NGUITools.SetActive(guildRaidScoreObj, true);
                }
                if (null != guildRaidRankListObj) {
                    NGUITools.SetActive(guildRaidRankListObj, true);
                }
            }
            else {
				if (null != scoreLabel) {
					NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
				}

				if (null != roundLabel) {
					NGUITools.SetActive(roundLabel.transform.parent.gameObject, false);
				}

				if (null != bossTimeLabel) {
					NGUITools.SetActive(bossTimeLabel.transform.parent.gameObject, false);
				}

				UpdateThemeSprite();
			}
		}
		else if( g_mode == GameMode.PvP ){ // PVP 모드
			// Grand arena hides both per-side round marks and shows the three-win row.
			// arenaRoundMark must hold at least one element here; the null test only covers an
			// unassigned slot.
			if ( SharedData.pvpMode == PVP_Mode.GrandArena )
			{
                // 임시
                if (null != _pvpRoundMark[0])
                    _pvpRoundMark[0].gameObject.SetActive(false);
                if (null != _pvpRoundMark[1])
                    _pvpRoundMark[1].gameObject.SetActive(false);


                // 전당 상단 3승 UI
                if ( null != arenaRoundMark[0] ) {
					NGUITools.SetActive(arenaRoundMark[0].transform.parent.gameObject, true);
				}
				// 전당 점수 UI
				if (null != scoreLabel) {
					NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
				}

			}
			else if ( SharedData.pvpMode == PVP_Mode.Shadow ) // 섬슈 인 경우
			{
				// 임시 
				if (null != _pvpRoundMark[0])
					_pvpRoundMark[0].gameObject.SetActive(true);
				if (null != _pvpRoundMark[1])
					_pvpRoundMark[1].gameObject.SetActive(true);

				// Sets the local mark first and then the enemy mark, each from its loading start
				// point (see SetPvPRound).
				SetPvPRound(false);

				SetPvPRound(true);
				 
				// 전당 상단 3승 UI
				if ( null != arenaRoundMark[0] ) {
					NGUITools.SetActive(arenaRoundMark[0].transform.parent.gameObject, false);
				}

				// 전당 점수 UI
				if (null != scoreLabel) {
					NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
				}				
			}

			// 길드점령전 AI 싸움일 때 UI 처리
			else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
			{
				// 임시
				if (null != _pvpRoundMark[0])
					_pvpRoundMark[0].gameObject.SetActive(false);
				if (null != _pvpRoundMark[1])
					_pvpRoundMark[1].gameObject.SetActive(false);


				// 전당 상단 3승 UI
				if (null != arenaRoundMark[0])
				{
					NGUITools.SetActive(arenaRoundMark[0].transform.parent.gameObject, false);
				}
			}
			// 길드점령전 
			else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
			{

			}
			else 
			{
				// 임시
				if (null != _pvpRoundMark[0])
					_pvpRoundMark[0].gameObject.SetActive(false);
				if (null != _pvpRoundMark[1])
					_pvpRoundMark[1].gameObject.SetActive(false);

				// 전당 상단 3승 UI
				if ( null != arenaRoundMark[0] ) {
					NGUITools.SetActive(arenaRoundMark[0].transform.parent.gameObject, false);
				}

				// 전당 점수 UI
				if (null != scoreLabel) {
					NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
				}			
			}
		}
		else if( g_mode == GameMode.Ordeal) { // 시련 모드
			if (null != stageLabel) {
				NGUITools.SetActive(stageLabel.transform.parent.gameObject, false);
			}
			if (null != scoreLabel) {
				NGUITools.SetActive(scoreLabel.transform.parent.gameObject, false);
			}
			if (null != coinLabel) {
				NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
			}
			if (null != roundLabel) {
				// The round row is visible only on the Ordeal bonus stage; on every other Ordeal
				// stage it is hidden.
				NGUITools.SetActive(roundLabel.transform.parent.gameObject, SharedData.stageIndex == CommonData.OrdealBonus_stage);
			}
		}
		else if( g_mode == GameMode.UnderTemple || g_mode == GameMode.BossRaid || 
			g_mode == GameMode.EventDescent || g_mode == GameMode.LiPin || SharedData.GetGameMode() == GameMode.AWRaid) { // 거목 모드
			if (null != coinLabel) {
				NGUITools.SetActive(coinLabel.transform.parent.gameObject, false);
			}
			if (null != objAwRaidAnchor && SharedData.GetGameMode() == GameMode.AWRaid){
				NGUITools.SetActive(objAwRaidAnchor.gameObject, true);
			}
		}
		else{
			// Any mode not matched above keeps everything except the stage row.
			if (null != stageLabel) {
				NGUITools.SetActive(stageLabel.transform.parent.gameObject, false);
			}
		}
	}

	/// <summary>
	/// Cleans up objects that were instantiated outside this hierarchy: markers (enemyTarget_ may
	/// be parented under a monster), dust effects and pooled summon effects under EffectRootObject.
	/// It then drops the static instance.
	/// </summary>
	void OnDestroy()
	{
		if (null != enemyTarget_) {
			UnityEngine.Object.Destroy(enemyTarget_);
		}

		if (null != enemyTarget_Raid) {
			UnityEngine.Object.Destroy(enemyTarget_Raid);
		}

		if (null != enemyTargetBottom_) {
			UnityEngine.Object.Destroy(enemyTargetBottom_);
		}

		if (null != moveTarget_) {
			UnityEngine.Object.Destroy(moveTarget_);
		}

		for(int i = 0; i < dustEffect_.Count; ++i) {
			if (null != dustEffect_[i]) {
				UnityEngine.Object.Destroy(dustEffect_[i]);
			}
		}

		IEnumerator<List<GameObject>> iter = summonEffectMap.Values.GetEnumerator();
		while (iter.MoveNext()) {
			for (int i = 0; i < iter.Current.Count; i++) {
				GameObject summonEffect = iter.Current[i];
				if (null != summonEffect) {
					UnityEngine.Object.Destroy(summonEffect);
				}
			}
		}

		_instance = null;
	}

	//use while castle occupy war
	public void RemoveOneShotItem()
	{
		for(int i = 0; i < buffIconPivot.transform.childCount; ++i)
		{
			GameObject itemIcon =  buffIconPivot.transform.GetChild(i).gameObject;
			if(itemIcon)
			{
				OneShotItem item = itemIcon.GetComponent<OneShotItem>();
				if(item && item.isOneshotItem)
					GameObject.Destroy(itemIcon);
			}
		}
	}


	/// <summary>
	/// Clears round-specific HUD state and rebuilds the fixed buff icons. In PvP only one-shot
	/// items are removed from buffIconPivot; other modes destroy every child of it.
	/// </summary>
	public void Restart()
	{
		showWarning_ = -1;
		TagDelay = 0;
		// 태그 아이콘 정리
		CommonUtil.DestroyAllChildren(tagButtonPivot);
		// 공성전 에서 자동으로 돌아가는 자동 버프 아이콘 정리 
		if(SharedData.GetGameMode() != GameMode.PvP)
			CommonUtil.DestroyAllChildren(buffIconPivot);
		else
			RemoveOneShotItem();

		// 길드버프 아이콘 삭제
		DestroyBuffIcon_My();
		DestroyBuffIcon_Raid();

		// Both lists are cleared after their pivots' children are destroyed, so later
		// AddSkillButton and AddTagButton calls rebuild them from position 0.
		CommonUtil.DestroyAllChildren(skillButtonPivot);
		skillButtonList.Clear();
		tagButtonList.Clear();

		if (summonButton != null)
		{
			var summonButtonScript = summonButton.GetComponent<ClickSummon>();
			if (null != summonButtonScript)
			{
				summonButtonScript.UpdateSummonBtn();
			}
		}

		AddBuffIcons();

		// restart coin
		SetCoin(0);

		if (bossHPBar != null) {
			bossHPBar.InitStart();
		}

		if (null != revivalPane) {
			revivalPane.Restart();
		}

		if (null != ChaosHPBar) {
			ChaosHPBar.InitStart();
		}
	}

	/// <summary>
	/// Three per-frame jobs: count down the tag delay, handle a pending warning change exactly
	/// once, and refresh the boss time label from elapsed time rounded to whole seconds (59.6 s
	/// becomes 60).
	/// </summary>
	void Update()
	{
		if(TagDelay > 0)
			TagDelay -= Time.deltaTime;

		if(showWarning_ != -1) {

			// The tag tutorial is considered only when a warning was switched on, auto play is off
			// and the stage is a world dungeon. Every other pending value, including a warning
			// switched off, hides the tutorial description instead. If the outer test passes but
			// an inner test fails, nothing is done.
			if(showWarning_ == 1 && !SharedData.autoPlay && SharedData.IsWorldDungeonStage()) { // 오토모드에서는 태그 튜토리얼 보여주지 않음
				if(!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.INGAMETAG) && IsTagEnabled()) {
					// The result is used without a null check, so a player AI must exist whenever
					// the warning turns on in this state.
					var player = LevelManager.instance.GetMyPlayerAI();
					// 리더몬이 죽은 라운드라면 튜토리얼 띄우지 않음
					if(player.IsDead() == false && player.IsReviveState() == false) {
						TutorialUI.Show(ConstTutorialStep.TS_INGAMETAG, gameObject);
						FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.INGAMETAG);
					}
				}
			}
			else {
                TutorialUI.HideDesc(); // DragDrop.dragged is  sometimes left dragging. so do hide tutorial box.
			}

			showWarning_ = -1; // 한번만 호출하도록
		}

		if (null != bossTimeLabel) {
			int getTime = Mathf.RoundToInt(LevelScoreData.instance.elapsedTime);
			bossTimeLabel.text = TimerManager.GetTimeString(getTime);
		}
	}		

	/// <summary>
	/// v must be null or a boxed Vector3; any other type throws on the unboxing cast. The marker is
	/// created even on a null call, and showing it hides the enemy marker through
	/// SetMonsterTarget(null). The point is lifted 0.1 on y.
	/// </summary>
	public void SetMoveTarget(object v)
	{
		if (null == moveTargetPrefab)
			return;

		if(null == moveTarget_)
			moveTarget_ = UnityEngine.Object.Instantiate(moveTargetPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		if (null != v )
		{
			SetMonsterTarget(null);
			moveTarget_.SetActive(true);
			moveTarget_.transform.position = new Vector3(((Vector3)v).x, ((Vector3)v).y+0.1f, ((Vector3)v).z);
		}
		else
		{
			moveTarget_.SetActive(false);
		}
	}		

	/// <summary>
	/// A null target hides both enemy markers. Otherwise the marker height is max(0.5, half the
	/// NavMeshAgent height): an agent 3 tall gives 1.5, an agent 0.8 tall gives 0.5. With
	/// isViewMark false the method returns before touching the marker, so a marker already attached
	/// to an earlier target stays there.
	/// </summary>
	public void SetMonsterTarget(GameObject targetObject, bool isViewMark = true)
	{
		if (null == enemyTargetPrefab || enemyTargetPrefab.Length == 0)
			return;
		
		if(null == targetObject) {
			if (null != enemyTarget_) {
				enemyTarget_.SetActive(false);
			}
			if (null != enemyTarget_Raid) {
				enemyTarget_Raid.SetActive(false);
			}
			return;
		}
		
		float targetOffsetY = 0.5f;
		var nav = targetObject.GetComponent<NavMeshAgent>();
		if (null != nav) {
			targetOffsetY = Mathf.Max(targetOffsetY, nav.height * 0.5f);
		}			

        if(!isViewMark) {
            return;
        }

        if (null == enemyTarget_) {
			enemyTarget_ = UnityEngine.Object.Instantiate(enemyTargetPrefab[0], Vector3.zero, Quaternion.identity) as GameObject;
		}	

		if (null != enemyTarget_Raid && enemyTarget_Raid.activeInHierarchy) {
			enemyTarget_Raid.SetActive(false);
		}	

		enemyTarget_.SetActive(true);
		// Parenting makes the marker follow the target. If the target is destroyed the marker is
		// destroyed with it, enemyTarget_ then compares equal to null, and the next call
		// instantiates a fresh one.
		enemyTarget_.transform.parent = targetObject.transform;
		enemyTarget_.transform.localPosition = new Vector3(0.0f, targetOffsetY, 0.0f);
	}		

	/// <summary>
	/// A new instance is made on every call and is never pooled, unlike ShowSummonEffect. Because
	/// the instance has no parent, local and world space coincide: the position copied from the
	/// prefab is overwritten below, and only the prefab's rotation remains. position is a copy, so
	/// adding 0.5 to y does not affect the caller.
	/// </summary>
	public void ShowDustEffect(Vector3 position, GameObject prefab=null) {
		if (null == prefab) {
			prefab = dustEffectPrefab;
		}
		GameObject dustEffect = null;
		dustEffect = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		dustEffect.transform.localPosition = prefab.transform.position;
		dustEffect.transform.localRotation = prefab.transform.rotation;
		position.y += 0.5f;
		dustEffect.transform.position = position;
		// Deactivating and then reactivating fires OnDisable and OnEnable on the effect's
		// components, so it starts again from the beginning.
		dustEffect.SetActive(false);
		dustEffect.SetActive(true);

		dustEffect_.Add(dustEffect);
	}

    /// <summary>
    /// Pooling by prefab name. If the map yields no list, a new instance is created and added. An
    /// empty list also gets a new instance. Otherwise the first live entry whose ParticleSystem is
    /// not playing is reused; for example, three entries that are all still playing lead to a
    /// fourth instance. The reused or new object is moved to the position, placed under
    /// EffectRootObject and restarted.
    /// </summary>
    public void ShowSummonEffect(Vector3 position, GameObject prefab=null) {
        if (null == prefab) {
            prefab = dustEffectPrefab;
        }
        GameObject dustEffect = null;
        List<GameObject> list = summonEffectMap[prefab.name];
        if (null == list) {
            dustEffect = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            summonEffectMap.Add(prefab.name, dustEffect);
        }
        else if (list.Count == 0) {
            dustEffect = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            list.Add(dustEffect);
        }
        else {
            for(int i = 0; i < list.Count; ++i) {
                GameObject pooledEffect = list[i];
                // Entries without a ParticleSystem on their root object are never picked for
                // reuse.
                if (null != pooledEffect && null != pooledEffect.particleSystem && !pooledEffect.particleSystem.isPlaying) {
                    dustEffect = pooledEffect;
                    break;
                }
            }
            // Destroyed entries are pruned after the search. The chosen effect is alive, so it
            // stays in the list.
            list.RemoveAll(delegate(GameObject item) {
                return item == null;
            });
            if (null == dustEffect) {
                dustEffect = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                list.Add(dustEffect);
            }
        }
        position.y += 0.5f;
        dustEffect.transform.position = position;
        dustEffect.transform.parent = EffectRootObject.Instance.transform;
        dustEffect.SetActive(false);
        dustEffect.SetActive(true);
    }

    /// <summary>
    /// Only forgets the pooled objects; they are not destroyed and remain under EffectRootObject,
    /// and OnDestroy can no longer reach them.
    /// </summary>
    public void ClearSummonEffectObjs() {
        summonEffectMap.Clear();
    }

	/// <summary>
	/// Covers the screen at once by showing the fade texture at full alpha; FadeIn later animates
	/// it back to 0 and hides it.
	/// </summary>
	public void FadeInNow() {
		fade.gameObject.SetActive(true);
		fade.alpha = 1.0f;
	}

    /// <summary>
    /// Shows the tower fade texture opaque and hides the regular fade, so only one of the two
    /// overlays is up.
    /// </summary>
    public void TowerFadeInNow() {
        tower_fade.gameObject.SetActive(true);
        fade.gameObject.SetActive(false);
        tower_fade.alpha = 1.0f;
    }

	/// <summary>
	/// Animates alpha from 1 to 0 over 0.5 s; at the end FadeAlpha hides the texture and calls
	/// OnFadeInComplete.
	/// </summary>
	public void FadeIn() {
		StartCoroutine(FadeAlpha(1.0f, 0.0f, 0.5f));
	}

	public void FadeIn(float duration) {
		StartCoroutine(FadeAlpha(1.0f, 0.0f, duration));
	}

    public void TowerFadeIn(float duration) {
        StartCoroutine(TowerFadeAlpha(1.0f, 0.0f, duration));
    }

	/// <summary>
	/// Does nothing while the fade texture is already active, whether it is opaque or
	/// mid-animation, so no second fade-out coroutine starts from here.
	/// </summary>
	public void FadeOut() {
		if (fade.gameObject.activeSelf){
			return;
		}
		fade.gameObject.SetActive(true);
        StartCoroutine(FadeAlpha(0.0f, 1.0f, 0.5f));
    }

    /// <summary>
    /// True only after a fade-out has fully reached alpha 1 with the texture still active.
    /// </summary>
    public bool IsFadeOutComplete() {
        return fade.gameObject.activeSelf && fade.alpha >= 1.0f;
    }

	/// <summary>
	/// Static so other systems can ask without a reference; with no registered instance it answers
	/// false.
	/// </summary>
	public static bool IsFading() {
		if (instance == null) {
			return false;
		}

		return instance.CheckFade();
	}

	/// <summary>
	/// An active fade texture counts as fading even while it sits fully opaque between FadeOut and
	/// FadeIn.
	/// </summary>
	public virtual bool CheckFade() {
		if (null == fade) {
			return false;
		}


		if (fade.gameObject.activeSelf) {
			return true;
		}

		return false;
	}

    /// <summary>
    /// Reads tower_fade without a null check, so it must be assigned whenever an instance exists.
    /// </summary>
    public static bool IsTowerFading() {
        if (instance == null) {
            return false;
        }

        if (instance.tower_fade.gameObject.activeSelf) {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Interpolates on Time.time, which is scaled time, so a fade started while timeScale is 0
	/// makes no progress. Example: from 1 to 0 over 0.5 s, at 0.2 s alpha is 1 - 0.2/0.5 = 0.6.
	/// yield return 0 waits one frame. When the target is 0 the texture is hidden and the buff
	/// icons refresh; when it is 1, LevelManager gets two completion messages by name. Targets
	/// strictly between 0 and 1 notify nobody.
	/// </summary>
	IEnumerator FadeAlpha (float from, float to, float duration) {
		fade.gameObject.SetActive(true);

		var startTime = Time.time;
		fade.alpha = from;
		while(Time.time - startTime < duration) {
			fade.alpha = Mathf.Lerp(from, to, (Time.time - startTime) / duration);
			yield return 0;
		}
		fade.alpha = to;
		if (to <= 0.0f) {
			fade.gameObject.SetActive(false);
			OnFadeInComplete();
		}
        else if(to >= 1.0f) {
            LevelManager.instance.SendMessage("OnFadeOutComplete");
            LevelManager.instance.SendMessage(LevelManager.Delegates.OnFadeOutCompleteDelegate.ToString());
        }
	}

    /// <summary>
    /// Same animation for the tower overlay. The two end checks are separate ifs, but a target
    /// cannot be both ≤0 and ≥1, so at most one runs.
    /// </summary>
    IEnumerator TowerFadeAlpha(float from, float to, float duration) {
        tower_fade.gameObject.SetActive(true);

        var startTime = Time.time;
        tower_fade.alpha = from;
        while(Time.time - startTime < duration) {
            tower_fade.alpha = Mathf.Lerp(from, to, (Time.time - startTime) / duration);
            yield return 0;
        }
        tower_fade.alpha = to;
        if(to <= 0.0f) {
            tower_fade.gameObject.SetActive(false);
            OnFadeInComplete();
        }
        if (to >= 1.0f) {
            LevelManager.instance.SendMessage("OnFadeOutComplete");
            LevelManager.instance.SendMessage(LevelManager.Delegates.OnFadeOutCompleteDelegate.ToString());
        }
    }

	/// <summary>
	/// After a fade-in, every buff icon under buffIconPivot refreshes its cooldown display, except
	/// in grand arena.
	/// </summary>
	void OnFadeInComplete() {
		if(SharedData.pvpMode == PVP_Mode.GrandArena){
			return;
		}

		UpdateBuffIcon();  //Tagbutton Fadein cool time.
	}

    /// <summary>
    /// Unpauses, saves the revival pane's cash total into SharedData.continue_cash, marks the level
    /// cleared, hides the virtual pad and shows the level clear object. The pad is hidden after
    /// PauseGame(false), which had enabled it.
    /// </summary>
    private void OnLevelClear(){
		PauseGame (false);
		if (null != revivalPane) {
			SharedData.continue_cash = revivalPane.GetTotalCash();
		}
        LevelScoreData.instance.isCleared = true;
		if (ControlUIManager.instance) {
			ControlUIManager.instance.HideVirtualPad();
		}
        ProcessingLevelClear();
    }

    /// <summary>
    /// Same sequence as OnLevelClear but records the level as not cleared.
    /// </summary>
    void OnEventGameOver(){
		PauseGame (false);
		if (null != revivalPane) {
			SharedData.continue_cash = revivalPane.GetTotalCash();
		}
        LevelScoreData.instance.isCleared = false;
		if (ControlUIManager.instance) {
			ControlUIManager.instance.HideVirtualPad();
		}
        ProcessingLevelClear();
	}

    /// <summary>
    /// A draw records isCleared false and isDrawed true. Unlike the other end handlers it neither
    /// stores continue cash nor hides the virtual pad.
    /// </summary>
    void OnDraw() {
		PauseGame (false);
        LevelScoreData.instance.isCleared = false;
        LevelScoreData.instance.isDrawed = true;
        ProcessingLevelClear();
	}

	/// <summary>
	/// revivalPane and warningSprite must be assigned. When SetTime returns false the revival is
	/// declined through LevelManager; otherwise the warning overlay is hidden.
	/// </summary>
	private void SetRevivalTime() {
		if (ControlUIManager.instance) {
			ControlUIManager.instance.HideVirtualPad();
		}

		if (!revivalPane.SetTime()) {
			LevelManager.instance.OnRevival(false);
		}
		else {
			warningSprite.gameObject.SetActive(false);
		}
	}

	IEnumerator OnSetRevivalTime() {
		yield return new WaitForSeconds(4);
	}

    /// <summary>
    /// Shows the warning overlay and records a loss. PauseGame(false) re-enables the virtual pad,
    /// and this path does not hide it again.
    /// </summary>
    private void OnGameOver() {
		PauseGame (false);
		if (warningSprite != null) {
			warningSprite.gameObject.SetActive(true);
		}
        LevelScoreData.instance.isCleared = false;		
		if (null != revivalPane) {
			SharedData.continue_cash = revivalPane.GetTotalCash();
		}
        ProcessingLevelClear();
	}

	public void RevivalUIHide(){
		NGUITools.SetActiveSelf(revivalPane.gameObject, false);
	}

	/// <summary>
	/// Returns 0 when the scene has no revival pane, so callers need not check for one.
	/// </summary>
	public int GetRevivalTotalCash()
	{
		if (revivalPane == null) {
			return 0;
		}
		return revivalPane.GetTotalCash();	
	}

	/// <summary>
	/// Turns a skill index into a list slot. With the virtual pad (IsVirtualPad 1) the slot equals
	/// skillIndex, giving five slots 0 to 4, with slot 0 larger. Without it the slot is skillIndex
	/// - 1, so skill 1 lands in slot 0 at (6,-14). An existing button in that slot is reused. A new
	/// button is always appended, so slots must be added in ascending order for list positions to
	/// match slots.
	/// </summary>
	public virtual void AddSkillButton(int skillIndex, Texture texture)
	{
		if (null == skillButtonPivot)
			return;

		GameObject button = null;
		int iskillIndex = skillIndex - 1;
		if (TManager<GameConfig>.Instance.IsVirtualPad == 1)
		{
			iskillIndex = skillIndex;
		}
		if (iskillIndex < skillButtonList.Count)
		{
			button = skillButtonList[iskillIndex];
		}

		if (TManager<GameConfig>.Instance.IsVirtualPad == 1)
		{
			if (null == button)
			{
				// Pad layout indexed by skillIndex 0 to 4: slot 0 at full scale and the rest at
				// 0.71. An index outside that range throws.
				Vector3[] positions = new Vector3[5] {
					new Vector3(-15, 24, 0)
					, new Vector3(15, 115, 0)
					, new Vector3(-58, 109, 0)
					, new Vector3(-106, 54, 0)
					, new Vector3(-98, -19, 0)
				};
				Vector3[] scales = new Vector3[5] {
					new Vector3(1.0f, 1.0f, 1)
					, new Vector3(0.71f, 0.71f, 1)
					, new Vector3(0.71f, 0.71f, 1)
					, new Vector3(0.71f, 0.71f, 1)
					, new Vector3(0.71f, 0.71f, 1)
				};

				GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/SkillButton.prefab");
				button = (GameObject)GameObject.Instantiate(prefab);
				button.transform.parent = skillButtonPivot.transform;
				button.transform.localPosition = positions[skillIndex];
				button.transform.localScale = scales[skillIndex];
				skillButtonList.Add(button);
			}

			// In Chaos the auto and replay buttons are moved next to the skill buttons: x 354 and
			// 436 in the pad layout, x 45 and 123 below.
			if (SharedData.GetGameMode() == GameMode.Chaos) {
				if (null != autoButton) {
					autoButton.transform.localPosition = new Vector3(354, 50, 0);
					autoButton.transform.localScale = new Vector3(1, 1, 1);
				}
				if (null != autoButtonReplay) {
					autoButtonReplay.transform.localPosition = new Vector3(436, 50, 0);
					autoButtonReplay.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		else
		{
			if (null == button)
			{
				// Non-pad layout indexed by skillIndex - 1, so valid skill indices are 1 to 5; the
				// fifth slot sits at the pivot origin.
				Vector3[] positions = new Vector3[5] {
					new Vector3(6, -14, 0)
					, new Vector3(-71, -14, 0)
					, new Vector3(-147, -14, 0)
					, new Vector3(-223, -14, 0)
					, Vector3.zero
				};

				GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/SkillButton.prefab");
				button = (GameObject)GameObject.Instantiate(prefab);
				button.transform.parent = skillButtonPivot.transform;
				button.transform.localPosition = positions[iskillIndex];
				button.transform.localScale = new Vector3(0.71f, 0.71f, 1);
				skillButtonList.Add(button);
			}
			
			if (SharedData.GetGameMode() == GameMode.Chaos) {
				if (null != autoButton) {
					autoButton.transform.localPosition = new Vector3(45, 50, 0);
					autoButton.transform.localScale = new Vector3(1, 1, 1);
				}
				if (null != autoButtonReplay) {
					autoButtonReplay.transform.localPosition = new Vector3(123, 50, 0);
					autoButtonReplay.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}

		// Sent after creation or reuse so a reused button also gets the new icon and index;
		// DontRequireReceiver keeps a button without these handlers from logging errors.
		button.SendMessage("ChangeSkillIcon", texture, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("SetSkillIndex", skillIndex, SendMessageOptions.DontRequireReceiver);
	}		

	/// <summary>
	/// Uses the pad flag (0 or 1) as the list position. Both values point at the button for skill
	/// index 1: slot 1 with the pad, slot 0 without. The Count &gt; 0 check only guarantees slot 0,
	/// so with the pad at least two buttons must exist.
	/// </summary>
	public void SetChangeOff()
	{
		if (skillButtonList.Count > 0) {
			int index = TManager<GameConfig>.Instance.IsVirtualPad;
			if(null != skillButtonList[index]){
				skillButtonList [index].SendMessage ("SetChangeOff" , SendMessageOptions.DontRequireReceiver);
			}
		}
	}		

	public void ClearSkillButton()
	{
		for(int i=0; i<skillButtonList.Count; i++)
		{
			GameObject sb = skillButtonList[i];
			if(null != sb)
			{
				GameObject.Destroy(sb);
			}
		}
		skillButtonList.Clear();
	}

	/// <summary>
	/// Preview shows no fixed buff icons at all. The local side is always filled; the enemy pivot
	/// is filled only in PvP.
	/// </summary>
	public void AddBuffIcons() {
		var gameMode = SharedData.GetGameMode();
		if(gameMode == GameMode.Preview) {
			return; // 카드 미리보기에서는 버프아이콘 표시 안함
		}
		AddBuffIcons_My(gameMode);

		if(gameMode == GameMode.PvP) {
			AddBuffIcons_Enemy(gameMode);
		}
	}

	/// <summary>
	/// Chooses the guild apply data (the ally deck in guild PvP modes, the player's own guild
	/// otherwise), then adds fixed icons in a set order at index++. The final index is stored in
	/// addbuffIdx_, so passive icons continue after them: with three fixed icons the first passive
	/// icon goes to slot 3 (column 3, row 0).
	/// </summary>
	private void AddBuffIcons_My(GameMode gameMode) {
		GameObject icons = buffIconPivot;
        GuildApplyData _guildApplyData = null;

        if(gameMode == GameMode.PvP) {
			if(SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1) {
				_guildApplyData = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.guildApplyData;
			}
			else {
                _guildApplyData = FriendManager.instance.myData.guildData.GetApplyData();
			}
        }
        else {
            _guildApplyData = FriendManager.instance.myData.guildData.GetApplyData();
        }        

		int oneshotItem = SharedData.GetSelectedRandomItemId();
		int index = 0;

		if ( TimerManager.instance.ApplyStageTimeBuff(TimerManager.instance.atkdefBuffData) == true ) {
			AddBuffIcon(index++, icons, "ico_buff16", true);
		}

		if( SharedData.minaBuff == true && SharedData.IsWorldDungeonStage() == true ) {
			AddBuffIcon(index++, icons, "ico_buff17", true);
		}

		if( SharedData.CheckActiveAdvBoost() == true ) {
			AddBuffIcon(index++, icons, "ico_buff20_G", true);
		}

		if( SharedData.freepass == true && SharedData.IsFreePassStage() == true) {
			AddBuffIcon(index++, icons, "ico_buff13", true);
		}

		if( SharedData.crackBlessBuff== true && gameMode == GameMode.Crack) {
			AddBuffIcon(index++, icons, "ico_buff21", true);
		}

		if(SharedData.autoEnchant == true && SharedData.IsAutoEnchantStage() == true) {
			AddBuffIcon(index++, icons, "ico_buff23", true);
		}

        if (gameMode == GameMode.CHANCELAND) {
            if (0 < ChanceLandDataManager.instance.GetCountBuffATK()) {
                AddBuffIcon(index++, icons, "ico_buff_chancelnad_1", true);
            }
            if (0 < ChanceLandDataManager.instance.GetCountBuffDEF()) {
                AddBuffIcon(index++, icons, "ico_buff_chancelnad_2", true);
            }
            if (0 < ChanceLandDataManager.instance.GetCountBuffHP()) {
                AddBuffIcon(index++, icons, "ico_buff_chancelnad_3", true);
            }
        }
			
		// The consumable and boost icons below appear only in modes where IsAddBuffIcon allows
		// them.
		if( IsAddBuffIcon() == true ) {

			if( SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.VIT_5) == true) {
				AddBuffIcon(index++, icons, "ico_buff22", true);
			}

	        // Each icon shows when either the selected random item matches or the matching stage
	        // time buff is active.
	        if(oneshotItem == 102 || TimerManager.instance.ApplyStageTimeBuff(TimerManager.instance.atkBuffData) == true ) {
				AddBuffIcon(index++, icons, "ico_buff1", true);
			}

	        if(oneshotItem == 101 || TimerManager.instance.ApplyStageTimeBuff(TimerManager.instance.defBuffData) == true) {
				AddBuffIcon(index++, icons, "ico_buff2", true);
			}

			if(SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY) == true && gameMode != GameMode.PvP) {
				AddBuffIcon(index++, icons, "ico_buff15", true);
			}

	        if(oneshotItem == 103) {
				AddBuffIcon(index++, icons, "ico_buff4", true);
			}

			// 경험치 2배 버프
			if(SharedData.exp50_boosted == true || SharedData.exp_boosted == true) {
				// The experience icon needs both a boost flag and an experience stage.
				if(SharedData.IsExp() == true)	// 경험치 스테이지에서만 
					AddBuffIcon(index++, icons, "ico_buff5_exp", true);
			}
		}

        AddBuffIconByGuildData(ref index, _guildApplyData, icons);

		// The shared guild buff icon is never shown in PvP. In the listed dungeon modes and on
		// daily stages it is also suppressed when its sub group is one of the listed gathering
		// types.
		if(GuildBuffManager.Instance.IsCommonCheckRemain() == true && gameMode != GameMode.PvP) { // [이벤트] 수호석 탐색량 증가  추가
			GuildBuff tmp = GuildBuffManager.Instance.GetData(GUILD_BUFF_GROUP.COMMON);
			if(tmp != null) {

				bool isShowGuildIcon = true;   // 거대몬스터도 등록안함

				if(gameMode == GameMode.UnderTemple ||
					gameMode == GameMode.EventDescent ||
					gameMode == GameMode.Ordeal ||
					gameMode == GameMode.Crack ||
					gameMode == GameMode.BossRaid ||
					gameMode == GameMode.AWRaid ||
					gameMode == GameMode.LiPin ||
                    SharedData.IsDailyStage(SharedData.stageIndex) == true ) { // Daily 거목월드 제외

					if (tmp.subGroup == GUILD_BUFF_SUB_GROUP.GOLD || 
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.CRACK || 
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.WATER ||
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.OCCULT_CRYSTAL ||
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.GOLD_DUST ||
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.ORIENTAL_TILE ||
						tmp.subGroup == GUILD_BUFF_SUB_GROUP.DIMETION_EYE 
						)
						isShowGuildIcon = false;
				}

				if(isShowGuildIcon) {
					AddBuffIcon(index++, icons, tmp.buffIcon, true);
				}
			}
		}

		if (GuildBuffManager.Instance.IsPrivateCheckRemain() && gameMode != GameMode.PvP) {// 특별 지급 전설 사제 재사용 대기시간 감소
			AddBuffIcon(index++, icons, "ico_buff_Gshop_0s", true);
		}

        // Applies only in dungeon modes other than Chance Land and Crack, and uses the buff's
        // raid-specific icon name.
        if (SharedData.IsDungeonMode() == true && gameMode != GameMode.CHANCELAND && gameMode != GameMode.Crack
            && GuildBuffManager.Instance.IsCheckRemain(GUILD_BUFF_SUB_GROUP.ATK_AND_SPEED) ) 
        { // [길드레이드] 최대 체력 50％ 추가 ATK 10% 이속25%
			GuildBuff tmp = GuildBuffManager.Instance.GetData(GUILD_BUFF_SUB_GROUP.ATK_AND_SPEED);
			if(tmp != null) {
				AddBuffIcon(index++, icons, tmp.guildRaidBuffIcon, true);
			}
		}
        // Added last so the magic book icon follows every guild and item icon; AddMagicBookIcon
        // does nothing outside guild occupation.
        AddMagicBookIcon(ref index, SharedData.magicBookData_Our, icons, false);
		addbuffIdx_ = index;
	}

	/// <summary>
	/// Guild 3 vs 1 shows no enemy icons. Otherwise the guild data comes from the enemy deck in
	/// guild PvP, else from the enemy's profile, and the icons are right-aligned. Magic books
	/// appear only when an attack team is set. The final count seeds addEnemybuffIdx_.
	/// </summary>
	private void AddBuffIcons_Enemy(GameMode gameMode) {
		if(SharedData.pvpMode == PVP_Mode.Guild_3vs1) {
			return;
		}

		GameObject icons_enemy = buffEnemyIconPivot;
        GuildApplyData _guildApplyData = null;

        if(gameMode == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild) {
            _guildApplyData = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.guildApplyData;
        }
        else {
			_guildApplyData = FriendManager.instance.enemyData.guild_apply_data;
        }

		int index = 0;
        AddBuffIconByGuildData(ref index, _guildApplyData, icons_enemy, TextAlignment.Right);
        if(SharedData.attackTeam != AttackTeam.NONE) {
            AddMagicBookIcon(ref index, SharedData.magicBookData_Enemy, icons_enemy, true, TextAlignment.Right);
        }

		addEnemybuffIdx_ = index;
	}
    
    /// <summary>
    /// Adds at most two icons: one when the monster grade is above 0, and one for the first lab
    /// skill with an active level. The loop stops at that first hit, so several active lab skills
    /// still give a single icon. i is by ref, so the caller's slot counter advances. Null data adds
    /// nothing.
    /// </summary>
    private void AddBuffIconByGuildData(ref int i, GuildApplyData guildApplyData, GameObject pivot, TextAlignment alignment = TextAlignment.Left) {
        if(guildApplyData != null) {
            if(0 < guildApplyData.monster_grade) {
                AddBuffIcon(i++, pivot, "ico_buff24_G", true, alignment);
            }
            if(0 < guildApplyData.laboratory_skills.Count) {
                var iter = guildApplyData.laboratory_skills.GetEnumerator();
                while(iter.MoveNext()) {
                    int id  = iter.Current.Key;
                    int disableTime = iter.Current.Value;
                    GuildLabData.LevelData labData = GuildDataManager.Instance.GetLabLevelDataActive(id, disableTime, guildApplyData.laboratory_level);
                    if(labData != null && 0 < labData.level) {
                        AddBuffIcon(i++, pivot, "ico_buff19_G", true, alignment);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works only during guild occupation. The local side counts in-game books of group 1 and the
    /// enemy side group 2. All matches share one icon with a count label when there is more than
    /// one: three matching books give one icon marked "x3". No icon is added when none match.
    /// </summary>
    private void AddMagicBookIcon(ref int a_index, List<MagicBookData> a_magicBookData, GameObject a_pivot, bool a_isEnemy, TextAlignment a_align = TextAlignment.Left) {
        if( !SharedData.isGuildOccupy ) {        
            return;
        }

        if( a_magicBookData == null ) {
            return;
        }

        int bookCnt = 0;
        string bufIconSpriteName = string.Empty;
        for( int i = 0; i < a_magicBookData.Count; i ++ ) {
            if( a_magicBookData[i] != null ) {
                if( a_isEnemy == false ){
                    if( a_magicBookData[i].group == 1 && a_magicBookData[i].ingame == true ) {
                        bookCnt ++;
                        bufIconSpriteName = SpriteDefine._GUILD_MAGICBOOK_BUFFICON_ATK;
                    }
                } else {
                    if( a_magicBookData[i].group == 2 && a_magicBookData[i].ingame == true ) {
                        bookCnt ++;
                        bufIconSpriteName = SpriteDefine._GUILD_MAGICBOOK_BUFFICON_DEF;
                    }
                }
            }
        }               

        if( bookCnt > 0 ) {
            AddBuffIcon(a_index ++, a_pivot, bufIconSpriteName, false, a_align, bookCnt );
        }
    }

	/// <summary>
	/// False for the raid-style modes and for grand arena and guild PvP modes; those skip the
	/// consumable icons in AddBuffIcons_My.
	/// </summary>
	public bool IsAddBuffIcon() {
		GameMode mode = SharedData.GetGameMode();
		return ( mode != GameMode.UnderTemple && mode != GameMode.EventDescent &&
			mode != GameMode.BossRaid && mode != GameMode.AWRaid &&
			!(mode == GameMode.PvP && (SharedData.pvpMode == PVP_Mode.GrandArena || SharedData.pvpMode == PVP_Mode.Guild ||
				SharedData.pvpMode == PVP_Mode.Guild_3vs1 || SharedData.pvpMode == PVP_Mode.Guild_Occupation)) );
	}

	/// <summary>
	/// Places one icon in a five-column grid of 37-unit cells. Left alignment: slot 7 goes to
	/// (74,-37). Right alignment mirrors x around 70: slot 0 at 70, slot 2 at 70 - 74 = -4. With
	/// a_randomItem set, the prefab must carry a OneShotItem in its children, since it is used
	/// without a null check. The count label is written only for counts above 1.
	/// </summary>
	public void AddBuffIcon(int index, GameObject pivot, string spriteName, bool a_randomItem = false, TextAlignment alignment = TextAlignment.Left, int a_count = 0 ){
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/buffIcon.prefab");		
		GameObject button = (GameObject)GameObject.Instantiate(prefab);

		Vector2 buffIconOffset = new Vector2(37.0f, -37.0f);
		button.transform.parent = pivot.transform;
        if(alignment == TextAlignment.Left) {
            button.transform.localPosition = new Vector3((index % 5) * buffIconOffset.x, (index / 5) * buffIconOffset.y, 0.0f);
        }
        else if(alignment == TextAlignment.Right) {
            button.transform.localPosition = new Vector3((buffIconOffset.x * (index % 5) * -1) + 70.0f, (index / 5) * buffIconOffset.y, 0.0f);
        }
		button.transform.localScale = Vector3.one;

		UISprite sprite = button.GetComponent<UISprite>();
		if(sprite) {
			sprite.width = 38;
			sprite.height = 38;
			sprite.spriteName = spriteName;
		}

		if (a_randomItem) {
			var oneShotItem = button.GetComponentInChildren<OneShotItem>();
			oneShotItem.SetOneShotItem();
        }

        if(a_count > 1) {
            UILabel label = button.GetComponentInChildren<UILabel>();
            if(null != label) {
                label.text = "x" + a_count.ToString();
            }
        }
    }

	/// <summary>
	/// Places a passive icon at addbuffIdx_ on the same five-column grid as the fixed icons, at 48
	/// units. The counter advances only when an icon was actually created, so a missing skill icon
	/// or prefab leaves the next slot unchanged.
	/// </summary>
	public void AddBuffIcon(PassiveSkillData data, long csn, int skillIndex ) {
		int index = addbuffIdx_;

		if( null != data.skillIcon )
		{
			GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/passiveIcon.prefab");
			if(null != prefab)
			{
				GameObject button = (GameObject)GameObject.Instantiate(prefab);

				Vector2 buffIconOffset = new Vector2(37.0f, -37.0f);
				button.transform.parent = buffIconPivot.transform;
				button.transform.localPosition = new Vector3((index % 5) * buffIconOffset.x, (index / 5) * buffIconOffset.y, 0.0f);
				button.transform.localScale = new Vector3(1, 1, 1);

				BuffIcon buffIcon = button.GetComponentInChildren<BuffIcon>();
				if (buffIcon) {
					buffIcon.SetWidthHeight(48, 48);
					buffIcon.SetData(data, csn, skillIndex);
				}

				addbuffIdx_++;
			}
			else
			{
				Debug.LogError("prefab has null.");
			}
		}
	}

	/// <summary>
	/// The enemy grid is three columns wide, so slot 4 lands at (37,-37). A missing skill icon or
	/// pivot adds nothing and leaves the counter unchanged.
	/// </summary>
	public void AddEnemyBuffIcon(PassiveSkillData data, long csn, int skillIndex) {
		int index = addEnemybuffIdx_;

		if( null != data.skillIcon && buffEnemyIconPivot != null) {
			GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/passiveIcon.prefab");
			GameObject button = (GameObject)GameObject.Instantiate(prefab);
			
			Vector2 buffIconOffset = new Vector2(37.0f, -37.0f);
			button.transform.parent = buffEnemyIconPivot.transform;
			button.transform.localPosition = new Vector3((index % 3) * buffIconOffset.x, (index / 3) * buffIconOffset.y, 0.0f);
			button.transform.localScale = Vector3.one;
			
			BuffIcon buffIcon = button.GetComponentInChildren<BuffIcon>();
			if (buffIcon) {
				buffIcon.SetWidthHeight(48, 48);
				buffIcon.SetData(data, csn, skillIndex);
			}
			
			addEnemybuffIdx_++;
			
		}
	}

	// 쿨타임 도는 스킬 아이콘은 사라지게 한다.
	public void OffBuffIcon(PassiveSkillData data, long csn, int skillIndex) {
		if(null != buffIconPivot) {
			BuffIcon[] iconList = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			foreach(BuffIcon iter in iconList) {
				if(null != iter) {
					if(iter.csn == csn && iter.skillIndex == skillIndex) {
						iter.OffPassiveIcon();
						return;
					}
				}
			}
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}

		if(null != buffEnemyIconPivot) {
			BuffIcon[] buffIconEnemies = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null == buffIconEnemies) return;

			for(int i=0;i<buffIconEnemies.Length;++i) {
				BuffIcon iter = buffIconEnemies[i];
				if(null != iter) {
					if(iter.csn == csn && iter.skillIndex == skillIndex) {
						iter.OffPassiveIcon();
						break;
					}
				}
			}
		}
	}

	// lock state now used for hide progress-bar
	public void SetLockIcon() {
		if(null == buffIconPivot) {			
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
			return;
		}
	}
	
	/// <summary>
	/// Unlike OffBuffIcon, every icon on both pivots that matches csn, index and data gets the lock
	/// state, inactive icons included.
	/// </summary>
	public virtual void SetLockBuffIcon(PassiveSkillData data, long csn, int skillIndex, bool isLock, float lockSec)
	{
		if(null != buffIconPivot)
		{
			BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			foreach (BuffIcon each in list) {
				if (null != each && each.SameBuffData(csn, skillIndex, data)) {
					each.SetLockSkill(isLock, lockSec);
				}
			}
		}
		else
		{
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}
		
		if(null != buffEnemyIconPivot)
		{
			BuffIcon[] list = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null == list) return;
			
			foreach(BuffIcon each in list)
			{
				if (null != each && each.SameBuffData(csn, skillIndex, data)) {
					each.SetLockSkill(isLock, lockSec);
				}
			}
		}
	}

	//VictoryUI에서 빌딩 패시브가 끝났음을 알려주는데 쓰인다.
	public virtual void SetBuffIcon(PassiveSkillData data, long csn, int skillIndex, List<SkillTimeData> passiveTimeTable, bool playeffect = true, bool isDeadChar = false) {
		if(null != buffIconPivot) {
			BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);	// show hide items
			foreach(BuffIcon each in list) {
				if (null != each && each.SameBuffData(csn, skillIndex, data)) {
					each.PassiveStart(passiveTimeTable, playeffect, isDeadChar);
				}
			}
		}
		else {
			Debug.LogError("SetBuffIcon::buffIconPivot is null");
		}

		if(null != buffEnemyIconPivot) {
			BuffIcon[] list = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null == list) return;
			
			foreach(BuffIcon each in list) {
				if (null != each && each.SameBuffData(csn, skillIndex, data)) {
					each.PassiveStart(passiveTimeTable, playeffect, isDeadChar);
				}
			}
		}
	}

	/// <summary>
	/// passiveSkill supplies only its count. For each i below Count, icons with this csn and
	/// skillIndex i get the cooldown. With two passives, icons with index 0 and 1 are updated and
	/// higher indices are left alone.
	/// </summary>
	public void SetCoolTimeBuffIcon(List<PassiveSkillData> passiveSkill, long csn, List<SkillTimeData> passiveTimeTable, bool isPassiveOff = false)
	{
		if(null != buffIconPivot)
		{			
			BuffIcon[] iconList = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			for(int i=0; i<passiveSkill.Count; ++i) {
				for (int k=0;k<iconList.Length;++k) {
					BuffIcon iter = iconList[k];
					if(null != iter) {
						if (iter.csn == csn && iter.skillIndex == i) {
							iter.PassiveSetCooltime(passiveTimeTable, isPassiveOff);
						}
					}
				}
			}
		}
		else
		{
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}

		if(null != buffEnemyIconPivot)
		{			
			BuffIcon[] iconEnemyList = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null == iconEnemyList) return;

			for(int i=0; i<passiveSkill.Count; ++i) {
				for(int k=0;k<iconEnemyList.Length;++k) {
					BuffIcon iter = iconEnemyList[k];
					if(null != iter) {
						if (iter.csn == csn && iter.skillIndex == i) {
							iter.PassiveSetCooltime(passiveTimeTable, isPassiveOff);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Single-index form of SetCoolTimeBuffIcon: every icon on both pivots with this csn and index
	/// gets the cooldown.
	/// </summary>
	public void SetCoolTimeBuffIconWithCsn(long csn, int index, List<SkillTimeData> passiveTimeTable, bool isPassiveOff) {
		if(null != buffIconPivot) {	
			BuffIcon[] iconList = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			foreach(BuffIcon iter in iconList) {
				if (iter.csn == csn && iter.skillIndex == index) {
					iter.PassiveSetCooltime(passiveTimeTable, isPassiveOff);
				}
			}
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}

		if(null != buffEnemyIconPivot) {			
			BuffIcon[] iconEnemyList = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null == iconEnemyList) return;

			foreach(BuffIcon iconEnemy in iconEnemyList) {
				if (iconEnemy.csn == csn && iconEnemy.skillIndex == index) {
					iconEnemy.PassiveSetCooltime(passiveTimeTable, isPassiveOff);
				}
			}
		}
	}

    /// <summary>
    /// Runs the same cancel pass over the local pivot and then the enemy pivot.
    /// </summary>
    public void CancelBuffIcon(List<PassiveSkillData> passiveSkill, ProjectileManager projMgr, bool die, long csn, BuffType type = BuffType.NONE) {
		if (null != buffIconPivot) {
			BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			CancelBuffIconDie (list, passiveSkill, projMgr, die, csn, type);
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}
		
		if (null != buffEnemyIconPivot) {
			BuffIcon[] list = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			CancelBuffIconDie (list, passiveSkill, projMgr, die, csn, type);
		}
	}
	
	/// <summary>
	/// Every icon with this csn receives the cancel for every passive, because skillIndex is not
	/// compared; the icon has to decide which passive applies to it. A projectile passive i is
	/// looked up as "passive" + i (for example "passive1") and is cancelled on death or when its
	/// data exists with trigger false. Without a ProjectileManager, projectile passives are never
	/// cancelled, even on death.
	/// </summary>
	void CancelBuffIconDie(BuffIcon[] buffIconList, List<PassiveSkillData> passiveSkill, ProjectileManager projMgr, bool die, long csn, BuffType type) {
		if(null != buffIconList) {
			for(int i=0; i<passiveSkill.Count; ++i) {
				for (int j=0;j<buffIconList.Length;++j) {
					BuffIcon iter = buffIconList[j];
					if(null == iter) {continue;}
					if(iter.csn != csn) {continue;}
					if (passiveSkill[i].projectile) {
						if (null != projMgr) {
							ProjectileData data = projMgr.FindData(string.Format("{0}{1}", "passive", i));
							if(die || (null != data && data.trigger == false)) {
								iter.PassiveCancelTime(passiveSkill[i], die, type);
							}
						}
					}
					else {
						iter.PassiveCancelTime(passiveSkill[i], die, type);
					}
				}
			}
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}
	}

	/// <summary>
	/// The enemy pivot is processed only when the local pivot exists.
	/// </summary>
	public void CancelBuffIconGrade(List<PassiveSkillData> passiveSkill, ProjectileManager projMgr, float buffGrade, long csn)
	{
		if (null != buffIconPivot)
		{
			BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
			CancelBuffIconGrade (list, passiveSkill, projMgr, buffGrade, csn);
			
			if(null == buffEnemyIconPivot) {return;}
			
			list = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			CancelBuffIconGrade (list, passiveSkill, projMgr, buffGrade, csn);
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}
	}

	/// <summary>
	/// Same matching as CancelBuffIconDie, with no death override: a projectile passive is
	/// cancelled only when its data exists and trigger is false.
	/// </summary>
	void CancelBuffIconGrade(BuffIcon[] buffIconList, List<PassiveSkillData> passiveSkill, ProjectileManager projMgr, float buffGrade, long csn) {
		if(null != buffIconList) {
			for(int i=0; i<passiveSkill.Count; ++i) {
				for (int j=0;j<buffIconList.Length;++j) {
					BuffIcon iter = buffIconList[j];
					if(null == iter) {continue;}
					if(iter.csn != csn) {continue;}
					if (passiveSkill[i].projectile) {
						if (null != projMgr) {
							ProjectileData data = projMgr.FindData(string.Format("{0}{1}", "passive", i));
							if(null != data && data.trigger == false) {
								iter.PassiveCancelTime(passiveSkill[i], buffGrade);
							}
						}
					}
					else {
						iter.PassiveCancelTime(passiveSkill[i], buffGrade);
					}
				}
			}
		}
		else {
			Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
		}
	}

	// 레벨 리스타트시 PvE에서만 캐릭터를 바꾸기 때문에 모드를 체크 한 후 buffIcon을 체크한다.
	public void DestoryBuffIcon() {
        
        if (null != buffIconPivot) {
            BuffIcon[] icons = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
            if (null != icons) {
                for(int i = 0; i < icons.Length; ++i) {
                    icons[i].IconDestroy();
                    --addbuffIdx_;
                }
            }
        }
        else {
            Debug.LogError(MethodBase.GetCurrentMethod().Name + "::buffIconPivot is null");
        }

		HUDManager.instance.InitPlayerBuffIcons();
		
		if (null != buffEnemyIconPivot) {
			BuffIcon[] iconEnemies = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
			if (null != iconEnemies) {
				for(int i=0;i<iconEnemies.Length;++i) {
					iconEnemies[i].IconDestroy();
					-- addEnemybuffIdx_;
				}
				
				HUDManager.instance.InitEnemyBuffIcons();
			}
		}

        if(null != buffRaidIconPivot) {
          for(int j = 0; j < buffRaidIconPivot.Length; ++j) {
            BuffIcon[] icons = buffRaidIconPivot[j].GetComponentsInChildren<BuffIcon>(true);
            if(null != icons) {
                for(int i = 0; i < icons.Length; ++i) {
                  icons[i].IconDestroy();
                  if(addRaidbuffIdx_.Length > j) --addRaidbuffIdx_[j];
                }
            }
          }
        }
	}

	/// <summary>
	/// Lowers addbuffIdx_ once per BuffIcon; other children of the pivot, such as fixed item icons,
	/// are left in place.
	/// </summary>
	public void DestroyBuffIcon_My() {
		if (null == buffIconPivot) return;

		BuffIcon[] icons = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
		foreach(BuffIcon iter in icons) {
			if (null != iter) {
				iter.IconDestroy();
				--addbuffIdx_;
			}
		}

		HUDManager.instance.InitPlayerBuffIcons();
	}

	public void DestroyBuffIcon_Enemy() {
		if (null == buffEnemyIconPivot) return;

		BuffIcon[] icons = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
		if (null == icons) return;
		for(int i=0;i<icons.Length;++i) {
			BuffIcon iter = icons[i];
			if (null != iter) {
				iter.IconDestroy();
				-- addEnemybuffIdx_;
			}
		}

		HUDManager.instance.InitEnemyBuffIcons();
	}

	/// <summary>
	/// Both BuffIcon and OneShotItem components lower the counter, so an object that carries both
	/// counts twice. addRaidbuffIdx_ is indexed without a bounds check, so there must be no more
	/// than three raid pivots.
	/// </summary>
	public void DestroyBuffIcon_Raid() {
		if(null == buffRaidIconPivot) return;

		for(int i=0;i<buffRaidIconPivot.Length; ++i) {
			if (null == buffRaidIconPivot[i]) continue;
			OneShotItem[] oneshotitems = buffRaidIconPivot[i].GetComponentsInChildren<OneShotItem>(true);
			BuffIcon[] icons = buffRaidIconPivot[i].GetComponentsInChildren<BuffIcon>(true);
			if(null != icons) {
				for(int j = 0; j < icons.Length; ++j) {
					icons[j].IconDestroy();
					addRaidbuffIdx_[i]--;
				}
			}
			if(null != oneshotitems) {
				for(int j = 0; j < oneshotitems.Length; ++j) {
					oneshotitems[j].IconDestroy();
					addRaidbuffIdx_[i]--;
				}
			}
		}
	}

	/// <summary>
	/// STAGE튜토리얼이 끝나고 자동으로 SKILL아이콘들을 없앤다.
	/// </summary>
	public void DestoryBuffIcons() {
		for( int i =0; i < buffIconPivot.transform.childCount; ++i ) {
			Transform trans = buffIconPivot.transform.GetChild(i);
			if( null != trans ) {
				GameObject.Destroy( trans.gameObject );
			}
		}       
		addbuffIdx_ = 0;

		HUDManager.instance.InitPlayerBuffIcons();
	}

	/// <summary>
	/// Only destroys the raid icons; nothing is rebuilt here.
	/// </summary>
	public void ReCreateBuffIcon_Raid() {
		DestroyBuffIcon_Raid ();
	}

	// 커뮤니티 스킬 발동시 능력치 변경 그에 대한 버프아이콘 in-game에서 바꿔 줌
	public void SetBuffData(PassiveSkillData data, long csn, int skillIndex) {
		BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
		foreach(BuffIcon icon in list) {
			if(null != icon && icon.SameBuffData(csn, skillIndex, null)) {
				icon.SetBuffData(data);
			}
		}

		if(null == buffEnemyIconPivot) return;
		list = buffEnemyIconPivot.GetComponentsInChildren<BuffIcon>(true);
		if (null == list) return;
		foreach(BuffIcon icon in list) {
			if(null != icon && icon.SameBuffData(csn, skillIndex, null)) {
				icon.SetBuffData(data);
			}
		}
	}

	/// <summary>
	/// Searches only the local pivot, inactive icons included.
	/// </summary>
	public bool FindBuffIcon(long csn, int skillIndex) {
		BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
		foreach(BuffIcon icon in list) {
			if(null != icon && icon.SameBuffData(csn, skillIndex, null)) {
				return true;
			}
		}

		return false;
	}	

	private void UpdateBuffIcon() {
		BuffIcon[] list = buffIconPivot.GetComponentsInChildren<BuffIcon>(true);
		foreach(BuffIcon each in list) {
			if (null != each) {
				each.PassiveSetCooltime();
			}
		}
		
	}

	/// <summary>
	/// Stacks buttons downward 63 units per tag index (index 2 sits at y -126) and appends them to
	/// tagButtonList. PvE configures the ClickTag component directly; other modes configure through
	/// messages and also switch the HP bar to the raid sprite.
	/// </summary>
	public GameObject AddTagButton(int tagIndex, int characterId, long csn, bool a_isLoadingComplete = false) {
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/TagButton.prefab");
		GameObject button = (GameObject)GameObject.Instantiate(prefab);		
		button.transform.parent = tagButtonPivot.transform;
		button.transform.localPosition = new Vector3(0, -63*tagIndex, 0);
		button.transform.localScale = Vector3.one;
		tagButtonList.Add(button);

        // The csn is set before the mode branch so that FindTagButton can find the button in every
        // mode.
        var scriptTagButton = button.GetComponent<ClickTag>();
        if (null != scriptTagButton) {
            scriptTagButton.SetCSN(csn);
        }

		if (SharedData.IsPvEMode()) {
			ClickTag tagButton = button.GetComponent<ClickTag>();
			if (null != tagButton) {
				tagButton.ChangeTagButton(csn);
				tagButton.SetTagIndex(tagIndex);
				tagButton.SetCSN(csn);
                if (a_isLoadingComplete) {
                    tagButton.SetLoadingComplete();
                }
			}
		}
		else {
			button.SendMessage("ChangeTagButton", csn, SendMessageOptions.DontRequireReceiver);
			button.SendMessage("SetTagIndex", tagIndex, SendMessageOptions.DontRequireReceiver);
            button.SendMessage("SetDarkEnchantThumb", csn, SendMessageOptions.DontRequireReceiver);
            button.SendMessage("ChangeHPBarSprite", SpriteDefine._SPRITE_ID_RAID_SUMBAR_M_, SendMessageOptions.DontRequireReceiver);
        }

		return button;
	}

    /// <summary>
    /// Destroys every tag button and empties the list; Restart destroys the pivot's children the
    /// same way.
    /// </summary>
    public void ReCreateTagButton() {
        tagButtonList.ForEach(delegate(GameObject x) {
            NGUITools.Destroy(x.gameObject);
        });
        tagButtonList.Clear();
    }

	public void ResetTagTextureColor(long csn) {
		GameObject gameObj = FindTagButton(csn);
		if (gameObj) {
			gameObj.GetComponent<ClickTag>().SetGray(false);
		}
	}

    public void DisableTagLoadingIcon(long csn) {
        GameObject gameObj = FindTagButton(csn);
        if (gameObj) {
            gameObj.GetComponent<ClickTag>().SetLoadingComplete();
        }
    }

	/// <summary>
	/// Returns the first button whose ClickTag has this csn, or null. Every entry must be a live
	/// object with a ClickTag, because GetComponent results are used without checks.
	/// </summary>
	private GameObject FindTagButton(long csn) {
		GameObject item = tagButtonList.Find(delegate(GameObject x) {
			return x.GetComponent<ClickTag>().GetCSN() == csn;
		});

		return item;
	}

	public void SetBeyondEff(bool a_isTransform, long a_csn) {
		GameObject target = FindTagButton(a_csn);
		if(null != target) {
			ClickTag clickTarget = target.GetComponent<ClickTag>();
			if (null != clickTarget) {
				if(clickTarget.GetCSN() == a_csn) {
					clickTarget.SetBeyondState(a_isTransform);
				}
			}
		}
	}

    /// <summary>
    /// Turns the csn into a list position and forwards to UpdateTagHPbar; only the first matching
    /// button is updated.
    /// </summary>
    public void SetPartyMemberHP(long csn, float hpRate) {
        for(int i = 0; i < tagButtonList.Count; ++i) {
            GameObject button = tagButtonList[i];
            if(null != button) {
                ClickTag tag = button.GetComponent<ClickTag>();
                if (null != tag ) {
                    if (tag.GetCSN() == csn) {
                        UpdateTagHPbar(i, hpRate);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same lookup as SetPartyMemberHP, but adds to the HP rate through AddTagHPbar instead of
    /// replacing it.
    /// </summary>
    public void AddPartyMemeberHP(long csn, float hpRate) {
        for(int i = 0; i < tagButtonList.Count; ++i) {
            GameObject button = tagButtonList[i];
            if(null != button) {
                ClickTag tag = button.GetComponent<ClickTag>();
                if (null != tag ) {
                    if (tag.GetCSN() == csn) {
                        AddTagHPbar(i, hpRate);
                        return;
                    }
                }
            }
        }
    }

	//new pvp
	public void ChangeTextureByCsn(long csn, int characterID) {
		GameObject button = FindTagButton(csn);

		if(null == button)
		{
			return;
		}

		button.SendMessage("ChangeTagButtonByCharacterId", characterID, SendMessageOptions.DontRequireReceiver);
	}

	// new pvp
	public void ChangeTextureByCsn(long csn) {
		GameObject button = FindTagButton(csn);
		
		if(null == button)
		{
			return;
		}
		
		button.SendMessage("ChangeTagButton", csn, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A csn of -1 means the button is drawn from the character id; otherwise it is drawn from the
	/// csn. Either way the cooldown starts with hpRate.
	/// </summary>
	public void ChangeTextureAndHeal(int tagIndex, int characterId, float hpRate, long csn) {
		if (csn == -1) {
			tagButtonList[tagIndex].SendMessage("ChangeTagButtonByCharacterId", characterId, SendMessageOptions.DontRequireReceiver);
		}
		else {
			tagButtonList[tagIndex].SendMessage("ChangeTagButton", csn, SendMessageOptions.DontRequireReceiver);
		}

		tagButtonList[tagIndex].SendMessage("StartCool", hpRate, SendMessageOptions.DontRequireReceiver);
        tagButtonList[tagIndex].SendMessage("SetDarkEnchantThumb", csn, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only csn is applied to the button at tagIndex: its image and stored csn are updated.
	/// </summary>
	public void ChangeTagButton(int tagIndex, int characterId, float hpRate, long csn) {
		if (tagButtonList[tagIndex] != null)
		{
			ClickTag tagButton = tagButtonList[tagIndex].GetComponent<ClickTag>();
			if (null != tagButton)
			{
			    tagButton.ChangeTagButton(csn);
			    tagButton.SetCSN(csn);
			}
		}
	}

	/// <summary>
	/// Answers 1.0, a full bar, when tagIndex is past the end of the list or the button has no
	/// ClickTag.
	/// </summary>
	public float GetTagButtonHP(int tagIndex) {
		if (tagButtonList.Count > tagIndex) { 
			ClickTag tagButton = tagButtonList[tagIndex].GetComponent<ClickTag>();
			if (null != tagButton) {
				return tagButton.GetHPRate();
			}
		}

		return 1.0f;
	}

	/// <summary>
	/// Resets only the first two tag buttons, and only those whose shared slot value is above 0;
	/// the list needs at least two entries.
	/// </summary>
	public void TagRemainTimeReset() {
		for (int i=0;i<2;i++) {
			if (SharedData.slot[i].get() > 0) {
				tagButtonList[i].SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void UpdateLoadingComplete(int tagIndex) {
		tagButtonList[tagIndex].SendMessage("SetLoadingComplete", SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateTagHPbar(int tagIndex, float hpRate) {

		tagButtonList[tagIndex].SendMessage("SetHPRate", hpRate, SendMessageOptions.DontRequireReceiver);
	}

	public void AddTagHPbar(int tagIndex, float addRate) {

		tagButtonList[tagIndex].SendMessage("AddHPRate", addRate, SendMessageOptions.DontRequireReceiver);
	}

	public void AddTagHPBarByCSN(long a_csn, float addRate) {
		GameObject button = FindTagButton(a_csn);
		if (null != button) {
			ClickTag clickTag = button.GetComponent<ClickTag>();
			if (null != clickTag) {
				clickTag.SendMessage("AddHPRate", addRate, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// True when any tag button reports itself enabled; Update uses this to decide whether the tag
	/// tutorial can show.
	/// </summary>
	private bool IsTagEnabled() {
		for (int i = 0; i < tagButtonList.Count; i++) {
			GameObject button = tagButtonList[i];
			if (null != button) {
				ClickTag clickTag = button.GetComponent<ClickTag>();
				if (clickTag.IsEnabled()) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the same index mapping as AddSkillButton, but reads the pad flag from LevelManager
	/// instead of GameConfig. Out-of-range indices and inactive buttons are ignored. The message
	/// has no DontRequireReceiver, so the button must handle it.
	/// </summary>
	public virtual void UpdateSkillCooltime(int skillIndex, float delta) {

		int iskillIndex = skillIndex - 1;
		if (LevelManager.instance.IsVirtualPad)
		{
			iskillIndex = skillIndex;
		}

		if (iskillIndex < 0 ||
		    iskillIndex >= skillButtonList.Count)
		{
			return;
		}

		if(!skillButtonList[iskillIndex].activeInHierarchy)
		{
			return;
		}

		skillButtonList[iskillIndex].SendMessage("UpdateSkillCooltime", delta);
	}

	/// <summary>
	/// Sends a zero delta to every skill button.
	/// </summary>
	public void ResetSkillCooltime() {
		for(int s=0,n=skillButtonList.Count;s<n;++s) {
			skillButtonList[s].SendMessage("UpdateSkillCooltime", 0f);
		}
	}

	/// <summary>
	/// Only guild 3 vs 1 PvP and guild raid show a score. The format groups thousands: 1234567
	/// becomes "1,234,567" and 0 becomes "0". In 3 vs 1 the emblem is placed 4 units left of the
	/// printed text: a label at x 100 with text 60 wide puts it at x 36.
	/// </summary>
	public void SetScore(long score) {

		GameMode mode = SharedData.GetGameMode();
		if ( mode == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild_3vs1) {
			if (null != scoreLabel) 
			{
				scoreLabel.text = string.Format("{0:#,###0}", score);	

				Vector2 size = scoreLabel.printedSize;	

				var GuildPointEmblem = scoreLabel.transform.parent.GetComponentInChildren<UISprite>();
				if (null != GuildPointEmblem)
				{
					GuildPointEmblem.transform.localPosition = new Vector3(scoreLabel.transform.localPosition.x - size.x - 4.0f, 0, -5);
				}
			}
		} 
        else if (mode == GameMode.GUILD_RAID) {
            if (null != guildRaidScoreLabel) {
                guildRaidScoreLabel.text = string.Format("{0:#,###0}", score);
            }
        }
	}
    /// <summary>
    /// Shows the running score plus the stored guild raid total, and only when raid info is
    /// present.
    /// </summary>
    public void SetTodayScore(long score = 0) {
        if(SharedData.GetGameMode() == GameMode.GUILD_RAID && null != todayScoreLabel) {
            if(null != GuildRaidDataManager.instance.myGuildRaidInfo) {
                todayScoreLabel.text = string.Format("{0:#,###0}", (score + GuildRaidDataManager.instance.myGuildRaidInfo.total_score));
            }
        }
    }

	public void SetCoin(int coin) {
		if (null != coinLabel) {
			coinLabel.text = string.Format("{0:#,###0}", coin);
		}
	}

	/// <summary>
	/// Reactivates the label if needed and clamps negative time to 0. 125.7 s gives 2 minutes and 5
	/// seconds, shown as "2:05".
	/// </summary>
	public void SetTimer(float timer) {
		if (null == timerLabel) {
			return;
		}

		if (!timerLabel.gameObject.activeSelf) {
			NGUITools.SetActive(timerLabel.gameObject, true);
		}

		if (timer < 0) {
			timer = 0;
		}

		int minute = Mathf.FloorToInt(timer / 60.0f);
		int second = Mathf.FloorToInt(timer % 60.0f);

		timerLabel.text = minute.ToString() + ":" + string.Format("{0:00}", second);
	}

	/// <summary>
	/// Under 11 seconds the separate countdown object shows whole seconds (10.9 shows "10") and the
	/// main timer is blanked. From 11 seconds up the main timer shows m:ss and the countdown text
	/// is cleared.
	/// </summary>
	public void SetTimeAttackTimer(float remainTime) {
		var showTimeAttackTimer = (remainTime < 11.0f);
		if (timeAttackTimerObj != null) {
			timeAttackTimerObj.SetActive(showTimeAttackTimer);
		}
		if (timerLabel != null) {
			if (showTimeAttackTimer) {
				timerLabel.text = string.Empty;
			}
			else {
				SetTimer(remainTime);
			}
		}
		if (timeAttackTimerLabel != null) {
			if (showTimeAttackTimer) {
				timeAttackTimerLabel.text = ((int)remainTime).ToString();
			}
			else {
				timeAttackTimerLabel.text = string.Empty;
			}
		}
	}

    public void SetCameraDesc(bool enabled) {
        if (null == cameraDescLabel) {
            return;
        }

        cameraDescLabel.gameObject.SetActive(enabled);
    }

	/// <summary>
	/// Links the boss bar to the AI and registers it with the raid manager in boss and AW raids.
	/// Chaos and guild raid then shift the bar's position.
	/// </summary>
	public void ShowBossHPBar(AI ai) {
		
        GameMode gameMode = SharedData.GetGameMode();
		NGUITools.SetActive(bossHPBar.gameObject, true);
		bossHPBar.Link(ai);
		
        if(gameMode == GameMode.BossRaid || gameMode == GameMode.AWRaid) {
			TManager<BossRaidManager>.Instance.SetBossAI(ai);
		}
		
        if (SharedData.GetGameMode() == GameMode.Chaos) {
			bossHPBar.transform.localPosition = new Vector3(0f, -10.5f, 0f);
		}
        else if (SharedData.GetGameMode() == GameMode.GUILD_RAID) {
			bossHPBar.transform.SetLocalPositionY(12f);
        }
	}
	//융림 보스 체력바 연결
	public void ShowChaosHpBar(AI ai) {
		if(SharedData.GetGameMode() == GameMode.Chaos &&  null != ChaosHPBar ) {
			NGUITools.SetActive(ChaosHPBar.gameObject, true);
			ChaosHPBar.Link(ai);
		}		
	}

	public void SetBossHp(int hp) {
		if(null != ChaosHPBar) {
			ChaosHPBar.SetHp(hp);
		}		
	}

    /// <summary>
    /// Like ShowBossHPBar, but switches an already linked bar to a new AI and leaves its position
    /// alone.
    /// </summary>
    public void ChangeBossHPBar(AI ai) {
        
        GameMode gameMode = SharedData.GetGameMode();
        NGUITools.SetActive(bossHPBar.gameObject, true);
        bossHPBar.Change(ai);

        if(gameMode == GameMode.BossRaid || gameMode == GameMode.AWRaid) {
            TManager<BossRaidManager>.Instance.SetBossAI(ai);
        }
    }

	public void ShowBossWeeklyTimeBar() {
		NGUITools.SetActive(bossWeeklyTimeBar.gameObject, true);
	}

    /// <summary>
    /// Same m:ss formatting as SetTimer; tower_timerLabel must be assigned.
    /// </summary>
    public void SetTowerTimer(float time) {
        if (!tower_timerLabel.gameObject.activeSelf) {
            NGUITools.SetActive(tower_timerLabel.gameObject, true);
        }

        if (time < 0) {
            time = 0;
        }
        
        int minute = Mathf.FloorToInt(time / 60.0f);
        int second = Mathf.FloorToInt(time % 60.0f);

        tower_timerLabel.text = minute.ToString() + ":" + string.Format("{0:00}", second);
    }
	
	// round
	public void ShowRoundPanel(int round) {
		NGUITools.SetActive(roundPanel.gameObject, true);
		roundPanel.Show(round);
	}

	/// <summary>
	/// Outside the tutorial it reruns InitStageInfo, shows the start panel, plays the player's
	/// voice with suffix "_01" for grade 6 and up, and in Chaos or event defence schedules
	/// InGameToolTip by name 1.5 s later. The tutorial-step block after it runs in every case and
	/// forces the virtual pad on level 0.
	/// </summary>
	public void ShowStartPanel() {
		if( !SharedData.IsTutorial() ) {
            InitStageInfo();
			NGUITools.SetActive(startPanel.gameObject, true);
			startPanel.Show();

			AI player = LevelManager.instance.GetMyPlayerAI();
			int grade = CharacterDataManager.GetCharacterGrade(player.characterId);
			if (grade >= 6)
			{
				string voice = CharacterDataManager.GetCharacterVoice(player.characterId);
				AudioManager.PlayVoice(voice + "_01");
			}

			//인게임 카오스나 이벤트던전일 때만 출력 
			if(SharedData.IsEventDefence() || SharedData.GetGameMode() == GameMode.Chaos) {

				Invoke("InGameToolTip", 1.5f);
			}
		}

		//카오스에서는 가상패드로 설정 되어있기 때문에 주의
		if (false == ConstTutorialStep.TS_DUNGEON_EXTRA_END)
		{			
			if (LevelManager.instance.currentLevel == 0)
			{
				TManager<GameConfig>.Instance.IsVirtualPad = 1;
				TutorialUI.Show(ConstTutorialStep.TS_DUNGEON_SCENE_TOOLTIP, this.gameObject);
			}
		}
	}	

	// power-up
	public void ShowPowerUpPanel() {	
		NGUITools.SetActive(powerUpPanel.gameObject, true);
		powerUpPanel.Show();
	}

	/// <summary>
	/// Shows the localized CHAT12 text in the phase change panel.
	/// </summary>
	public void ShowChangeBossPhase(string messageID) {
		NGUITools.SetActive(changeBossPhasePanel.gameObject, true);
		changeBossPhasePanel.Show(Localization.Localize("CHAT12"));
	}

	/// <summary>
	/// Starts LevelScoreData's timer as the round panel appears, and the two round panel variants
	/// below do the same.
	/// </summary>
	public void ShowNewPvPRoundPanel(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick, string _enemyGuildName ) {
		NGUITools.SetActive(roundPanel.gameObject, true);
		LevelScoreData.instance.OnStartTime();
		roundPanel.ShowNewPvP (_myProfile, _myNick, _myGuildName, _enemyProfile, _enemyNick, _enemyGuildName ); 
	}

	public void ShowPVPRoundPanel(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick,string _enemyGuildName,
		int _myChar1, StrategyType _myStrategy1, int _myGrade1, int _myEnchantLv1,
		int _myChar2, StrategyType _myStrategy2, int _myGrade2, int _myEnchantLv2,
		int _myChar3, StrategyType _myStrategy3, int _myGrade3, int _myEnchantLv3,
		int _enemyChar1, StrategyType _enemyStrategy1, int _enemyGrade1, int _enemyEnchantLv1,
		int _enemyChar2, StrategyType _enemyStrategy2, int _enemyGrade2, int _enemyEnchantLv2,
		int _enemyChar3, StrategyType _enemyStrategy3, int _enemyGrade3, int _enemyEnchantLv3
		)
	{
		NGUITools.SetActive(roundPanel.gameObject, true);
		LevelScoreData.instance.OnStartTime();
		roundPanel.Show(_myProfile, _myNick, _myGuildName, _enemyProfile, _enemyNick, _enemyGuildName,
			_myChar1, _myStrategy1, _myGrade1, _myEnchantLv1,
			_myChar2, _myStrategy2, _myGrade2, _myEnchantLv2,
			_myChar3, _myStrategy3, _myGrade3, _myEnchantLv3,
			_enemyChar1, _enemyStrategy1, _enemyGrade1, _enemyEnchantLv1,
			_enemyChar2, _enemyStrategy2, _enemyGrade2, _enemyEnchantLv2,
			_enemyChar3, _enemyStrategy3, _enemyGrade3, _enemyEnchantLv3
			);
	}

	// 길드점령전 공격 방어 문구 and 팀 정보 보여줄 수 있도록
	public void ShowPVPRoundPanelForGuild3vs1(int allyGuildLevel, string allyGuildName, string allyName,
		int enemyGuildLevel, string enemyGuildName, string enemyName)
	{
		//ally (공격, 방어 만 보여줌)
		ShowPVPRoundPanelForGuild(allyGuildLevel, allyGuildName, allyName, enemyGuildLevel, enemyGuildName, enemyName,
				0, StrategyType.ATTACK_MAX, 0, 0,
				0, StrategyType.ATTACK_MAX, 0, 0,
				0, StrategyType.ATTACK_MAX, 0, 0,
				0, StrategyType.ATTACK_MAX, 0, 0,
				0, StrategyType.ATTACK_MAX, 0, 0,
				0, StrategyType.ATTACK_MAX, 0, 0
			);
	}

	// 길드점령전. 기존 Round패널을 조금만 바꿔서 사용하기로 결정
	public void ShowPVPRoundPanelForGuild(int allyGuildLevel, string allyGuildName, string allyName,
		int enemyGuildLevel, string enemyGuildName, string enemyName,
		int allyChar1, StrategyType allyStrategy1, int allyGrade1, int allyEnchantLv1,
		int allyChar2, StrategyType allyStrategy2, int allyGrade2, int allyEnchantLv2,
		int allyChar3, StrategyType allyStrategy3, int allyGrade3, int allyEnchantLv3,
		int enemyChar1, StrategyType enemyStrategy1, int enemyGrade1, int enemyEnchantLv1,
		int enemyChar2, StrategyType enemyStrategy2, int enemyGrade2, int enemyEnchantLv2,
		int enemyChar3, StrategyType enemyStrategy3, int enemyGrade3, int enemyEnchantLv3)
	{

		NGUITools.SetActive(roundPanel.gameObject, true);
		LevelScoreData.instance.OnStartTime();
		roundPanel.ShowForGuild(allyGuildLevel, allyGuildName, allyName,
			enemyGuildLevel, enemyGuildName, enemyName,
			allyChar1, allyStrategy1, allyGrade1, allyEnchantLv1,
			allyChar2, allyStrategy2, allyGrade2, allyEnchantLv2,
			allyChar3, allyStrategy3, allyGrade3, allyEnchantLv3,
			enemyChar1, enemyStrategy1, enemyGrade1, enemyEnchantLv1,
			enemyChar2, enemyStrategy2, enemyGrade2, enemyEnchantLv2,
			enemyChar3, enemyStrategy3, enemyGrade3, enemyEnchantLv3);
	}

	/// <summary>
	/// While connected to the boss raid in-game server, time scale and pad are left alone. Guild
	/// raid never pauses: a pause request there falls into the resume branch, sets timeScale to 1
	/// and enables the pad.
	/// </summary>
	private void _pauseGame(bool pause) {
		if(BossRaidClient.IsConnectInGameServer() == true) {
			return;
		}

        if(pause && SharedData.GetGameMode() != GameMode.GUILD_RAID) {
			Time.timeScale = 0;	
			if (ControlUIManager.instance) {
				ControlUIManager.instance.HideVirtualPad();
			}
		}
		else {
			Time.timeScale = 1;	
			if (ControlUIManager.instance) {
				ControlUIManager.instance.EnableVirtualPad();
			}
		}
	}

	/// <summary>
	/// A pause request after game over is refused entirely. Otherwise the pause panel follows the
	/// request even when _pauseGame left the time scale unchanged, so in guild raid the panel can
	/// show while time keeps running.
	/// </summary>
	public void PauseGame(bool pause){

		if (pause && LevelManager.instance.IsGameOver()) {
			return;
		}
		
		_pauseGame (pause);
		if (pausePanel != null) {		
			NGUITools.SetActive(pausePanel.gameObject, pause);
		}
	}

	public bool isPausePanel(){
		if (pausePanel != null) {
			return pausePanel.gameObject.activeSelf;
		}
		return false;
	}

	/// <summary>
	/// Hiding an active panel restores timeScale 1; showing the panel does not pause anything.
	/// </summary>
	public void ShowPauseMenu(bool a_show) {
		if (null != pausePanel) {
			if (NGUITools.GetActive(pausePanel.gameObject) && !a_show) {
				Time.timeScale = 1f;
			}
			NGUITools.SetActive(pausePanel.gameObject, a_show);
		}
	}	

    public void SendSummonStart(float timer) {
        if(summonButton != null) {
            summonButton.SendMessage("SummonStart", timer, SendMessageOptions.DontRequireReceiver);
        }
    }
    public void SendSummonEnd() {
        if(summonButton != null) {
            summonButton.SendMessage("SummonEnd", SendMessageOptions.DontRequireReceiver);
        }
    }

	/// <summary>
	/// Each tag button shows a warning only while the deck AI in its slot has more than half its
	/// max HP: with maxhp 1000, hp 501 shows it and hp 500 does not. When the warning is on, every
	/// button needs a ClickTag. The value stored in showWarning_ is handled in the next Update.
	/// </summary>
	public void ShowWarning(bool isWarning) {
		for(int i=0,n=tagButtonList.Count;i<n;++i) {
			GameObject button = tagButtonList[i];
			if(isWarning) {
				ClickTag tag = button.GetComponent<ClickTag>();
				AI ai = LevelManager.instance.GetDeckPlayerAI(tag.index);
				//HP의 50% 이상이라면
				if(null != ai && ai.status.hp > (ai.status.maxhp * 5 / 10)) {
					button.SendMessage("ShowWarning", true, SendMessageOptions.DontRequireReceiver);
				}
				else {
					button.SendMessage("ShowWarning", false, SendMessageOptions.DontRequireReceiver);
				}
			}
			else {
				button.SendMessage("ShowWarning", false, SendMessageOptions.DontRequireReceiver);
			}
		}

		warningSprite.gameObject.SetActive(isWarning);
		if(isWarning) {
			showWarning_ = 1;
		}
		else {
			showWarning_ = 0;
		}
	}

	public void ShowWarningSprite(bool a_show) {
		if (null != warningSprite) {
			warningSprite.gameObject.SetActive(a_show);
		}
	}

	/// <summary>
	/// Auto-pauses when the app goes to the background, unless one of the guards below applies.
	/// Only pause = true acts, so returning to the foreground leaves the game paused until the
	/// player resumes it.
	/// </summary>
	void OnApplicationPause(bool pause) {

        if(SharedData.IsTutorial() == true || SharedData.IsPvPMode() == true || SharedData.IsCostumePreview() == true) {
			return;
		}

		if (SharedData.autoReplay && CommonData.IsIgnoreBackgroundPause) {
			return;
		}

		if(StageAnimationUI.IsPlaying() == true) {
			return;
		}

		if(TutorialUI.IsPlaying() == true) {
			return;
		}

		if(IsFading() == true) {
			return;
		}
		
		if(Time.timeScale <= 0.0f) {			
			return;
		}

        if( null != revivalPane && revivalPane.isShowRevival() == true) {
            return;
        }

		if(IsTowerFading() == true) {
			return;
		}

		if(CharacterIntroPlayer.IsCreate == true) {
			if(CharacterIntroPlayer.instance.IsPlay() == true) {
				return;
			}
		}

        //PVE에서는 앱이 백그라운드 시에 타임스케일 조절의 이유가 없으므로 skip
        var gameMode = SharedData.GetGameMode();
		if (gameMode == GameMode.BossRaid || gameMode == GameMode.AWRaid) {
			return;
		}

        // Any camera state other than third person skips the auto-pause; with no PVECamera the
        // check passes.
        PVECamera thirdOrFirstCam = FindObjectOfType( typeof(PVECamera)) as PVECamera;
        if(null != thirdOrFirstCam && thirdOrFirstCam.GetState() != PVECamera.State.THRID_PERSON)
            return;

		if (pause) {
			PauseGame(true);
		}
	}

	/// <summary>
	/// Chance Land draws the theme icon at 0.7 scale and every other mode at 1.0. An empty icon
	/// name or Gold Crack hides the stage row, so stageLabel must be assigned.
	/// </summary>
	private void UpdateThemeSprite() {
		if (themeSprite == null) {
			Debug.LogWarning("themeSprite is Null");
			return;
		}

		string spriteName = CommonUtil.GetThemeIconName(SharedData.stageIndex);

		if (SharedData.GetGameMode() == GameMode.Frontier) 
			CommonUtil.SetSprite(themeSprite, spriteName, 1.0f);
        else if(SharedData.GetGameMode() == GameMode.CHANCELAND)
            CommonUtil.SetSprite(themeSprite, spriteName, 0.7f);
		else
            CommonUtil.SetSprite(themeSprite, spriteName, 1.0f);
		
        // 각인 전장에서는 숨김으로 보여지도록 수정
		if ( string.IsNullOrEmpty(spriteName) || SharedData.GetGameMode() == GameMode.GoldCrack) {
			NGUITools.SetActive(stageLabel.transform.parent.gameObject, false);
		}
	}

	/// <summary>
	/// Tutorial step hook: points the arrow or bubble at a button, shows the auto button, or sets
	/// timeScale to 0 for the steps that wait for the player.
	/// </summary>
	void OnStepStart(TutorialData data){
		switch (data.step) {
		case (int)TUTORIAL_STEP.SUMMON:
			MoveArrowToSummon();
			break;
		case (int)TUTORIAL_STEP.EFF_5sec_relive:
			UnityEngine.Time.timeScale = 0f;
			break;
		case (int)TUTORIAL_STEP.STAGE_AUTO:
			autoButton.SetActive(true);
			break;
		case (int)TUTORIAL_STEP.STAGE_AUTO_UI:
			MoveArrowToAuto();
			break;
		case (int)TUTORIAL_STEP.STAGE_SUMMON:
			SetBubblePosition(summonButton);
			break;
		case (int)TUTORIAL_STEP.STAGE_SKILL:
			SetBubblePosition(skillButtonPivot);
			break;
		case (int)TUTORIAL_STEP.INGAMETAG:
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.INGAMETAG);
			UnityEngine.Time.timeScale = 0f;
			break;
		}
	}

	void OnStepEnd(TutorialData data){
	}

	/// <summary>
	/// Converts the target's world position to viewport coordinates with the camera that renders
	/// layer 10; the tooltip bubble is placed in that space.
	/// </summary>
	void SetBubblePosition(GameObject target){
		if (null == target) {	
			return;
		}			
		Vector3 targetPosition = target.transform.position;

		var camera = NGUITools.FindCameraForLayer(10);	
		targetPosition = camera.WorldToViewportPoint(targetPosition);
		
		TooltipUI.SetBubblePosition(targetPosition);		
	}

	void MoveArrowToSummon()
	{
		Vector3 targetPosition = summonButton.transform.position;

		var camera = NGUITools.FindCameraForLayer(10);
		targetPosition = camera.WorldToViewportPoint(targetPosition);

		TutorialUI.SetArrowPosition(targetPosition);
	}

	void MoveArrowToAuto()
	{
		Vector3 targetPosition = autoButton.transform.position;

		var camera = NGUITools.FindCameraForLayer(10);
		targetPosition = camera.WorldToViewportPoint(targetPosition);

		TutorialUI.SetArrowPosition(targetPosition);
	}

	void onAutoplayTutorialEnd(){
		autoButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Leaves the marker unparented at the point's x and z, fixed at y 0.05.
	/// </summary>
	public void ShowBottomTarget(Vector3 pos) {

		if (null == enemyTargetBottom_) {
			enemyTargetBottom_ = UnityEngine.Object.Instantiate(enemyTargetBottomPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}	

		enemyTargetBottom_.SetActive(true);
		enemyTargetBottom_.transform.position = new Vector3(pos.x, 0.05f, pos.z);
	}

	/// <summary>
	/// Parents the marker to obj at its origin. A later call to the Vector3 overload keeps that
	/// parent and only sets the world position.
	/// </summary>
	public void ShowBottomTarget(GameObject obj) {

		if (null == enemyTargetBottom_) {
			enemyTargetBottom_ = UnityEngine.Object.Instantiate(enemyTargetBottomPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}	

		enemyTargetBottom_.SetActive(true);
		enemyTargetBottom_.transform.parent = obj.transform;
		enemyTargetBottom_.transform.localPosition = Vector3.zero;
	}

	public void HideBottomTarget() {
		if (null != enemyTargetBottom_) {
			enemyTargetBottom_.SetActive(false);
		}
	}

	/// <summary>
	/// Only the Ordeal HUD shows a round number, so other modes ignore the call.
	/// </summary>
	public void SetRound(int nRound) {
		if(SharedData.GetGameMode() != GameMode.Ordeal) {
			return;
		}
		
		roundLabel.text = string.Format("{0}", nRound);
    }

	/// <summary>
	/// Runs through Invoke from ShowStartPanel. Chaos takes its text key from CommonUtil, and event
	/// defence picks one of two event keys. An empty result leaves the panel untouched.
	/// </summary>
	public void InGameToolTip(){

		if (null == inGameToolTipPanel) {
			return;
		}

		string tooltip = string.Empty;
		//인게임 툴팁 설정 카오스, 이벤트 던전 별로 진행
		if( SharedData.GetGameMode() == GameMode.Chaos ){
			tooltip = Localization.Localize(CommonUtil.GetChaosInGameTooltip());
		}
		else if( SharedData.IsEventDefence() ){
			if( CommonData.IsChrismasEvent){ //크리스마스 ChristmasEvent 별도 업데이트 되어 행사 업데이트시 수정 필요 
				tooltip = Localization.Localize( "EVENT_CRISTMAS_TXT1");
			}else{ //SummerEvents  본 행사 업데이트시 수정 필요 
				tooltip = Localization.Localize("EVENT_SUMMER_TXT13");
			}

		}

		if( false == string.IsNullOrEmpty(tooltip) ){
			inGameToolTipPanel.gameObject.SetActive( true );
			inGameToolTipPanel.Show(tooltip);
		}
	}

	/// <summary>
	/// Switches collision on the base UI camera so it stops taking touch events;
	/// BaseCameraEventUnLock switches it back.
	/// </summary>
	public void BaseCameraEventLock() {
		if (null != baseLayerCamera) {
			baseLayerCamera.EnableCollision(false);
		}
	}

	public void BaseCameraEventUnLock() {
		if (null != baseLayerCamera) {
			baseLayerCamera.EnableCollision(true);
		}
	}

	public void OnFevermode(bool on)
	{
		Fevermode.SetActive(on);
	}
	
	public void SetActiveHUD(bool active)
	{
		if (null != hudCameara) {
			hudCameara.gameObject.SetActive(active);
		}
	}

	public void SetActivePvPBaseMainUI(bool active)
	{
		if (null != baseLayerCamera) {
			baseLayerCamera.gameObject.SetActive(active);
		}
	}

	public void SetActivePvPRoundPanel(bool active)
	{
		if (null != roundPanel) {
			roundPanel.gameObject.SetActive(active);
		}
	}	

	/// <summary>
	/// Shadow and SliverStar use the newer character camera with the same start sequence; other
	/// modes use pvpCharacterView when it is assigned.
	/// </summary>
	public void InitPvPCharacterView()
	{
		if(SharedData.pvpMode == PVP_Mode.Shadow)
		{
			this._newPvPCharacterCam.gameObject.SetActive(true);
			this._newPvPCharacterCam.OnStart ();
			this._newPvPCharacterCam.PlayMoveCamera ();
		}
		else if (SharedData.pvpMode == PVP_Mode.SliverStar)
		{
			this._newPvPCharacterCam.gameObject.SetActive(true);
			this._newPvPCharacterCam.OnStart ();
			this._newPvPCharacterCam.PlayMoveCamera ();
		}
		else if( null != pvpCharacterView)
		{
			pvpCharacterView.SetCameraPosition();
			pvpCharacterView.PlayMoveCamera();
		}
	}

	/// <summary>
	/// Waits one frame before toggling the base UI and HUD cameras, then yields one more frame so a
	/// caller that yields on it resumes after the change.
	/// </summary>
	public IEnumerator MainUIShow(bool show)
	{
        yield return null;
        SetActivePvPBaseMainUI(show);
        SetActiveHUD(show);
        yield return null;
	}

	/// <summary>
	/// Refreshes every 10 seconds; "{0:0%}" turns 0.87 into "87%". The loop ends only when the
	/// coroutine is stopped or the GameObject is deactivated or destroyed.
	/// </summary>
	private IEnumerator UpdateBatteryLevel() {
		if(null == batteryLevel) {
			yield break;
		}

		WaitForSeconds delay = new WaitForSeconds(10);

		while(true) {
			float percent = PlatformPlugins.instance.GetBatteryScale();
			batteryLevel.text = string.Format("{0:0%}", percent);
			yield return delay;
		}
	}

	/// <summary>
	/// Sets each of the three round marks from that round's result. Win and draw effects are always
	/// moved to the mark at SharedData.arenaRound, not to round i, and each case switches the other
	/// effect off, so the last win or draw in the loop decides which effect stays visible.
	/// </summary>
	public void ArenaRoundMark() {

		if( SharedData.pvpMode != PVP_Mode.GrandArena )
			return;

		for( int i = 0; i < 3; i ++ ) {
			switch( LevelManager.instance.GetArenaResultPvp(i)) {
			case ResultPvP.Win:
				arenaRoundMark[i].spriteName = "ga_icon_01";
				arenaRoundEff[0].transform.parent.localPosition = arenaRoundMark[SharedData.arenaRound].transform.localPosition;
				arenaRoundEff[0].transform.parent.gameObject.SetActive(true);
				arenaRoundEff[0].gameObject.SetActive(true);
				arenaRoundEff[0].GetComponentInChildren<CustomEffectComponent>().Play();

				arenaRoundEff[1].gameObject.SetActive(false);
				break ;
			case ResultPvP.Lose:
				arenaRoundMark[i].spriteName = "ga_icon_03";				
				arenaRoundEff[0].gameObject.SetActive(false);
				arenaRoundEff[1].gameObject.SetActive(false);
				break ;
			case ResultPvP.Draw:
				arenaRoundMark[i].spriteName = "ga_icon_02";
				arenaRoundEff[1].transform.parent.localPosition = arenaRoundMark[SharedData.arenaRound].transform.localPosition;
				arenaRoundEff[1].transform.parent.gameObject.SetActive(true);
				arenaRoundEff[1].gameObject.SetActive(true);
				arenaRoundEff[1].GetComponentInChildren<CustomEffectComponent>().Play();

				arenaRoundEff[0].gameObject.SetActive(false);
				break ;
			default:
				arenaRoundMark[i].spriteName = "ga_icon_04";
				break;
			}
		}
	}

	/// <summary>
	/// Round = loading start point / 3 with integer division: a start point of 4 gives round 1.
	/// Rounds 0 to 2 map to a sprite; 3 and above give an empty sprite name. Start points from -2
	/// up truncate to round 0 or more, so only -3 and below skip the update.
	/// </summary>
	public void SetPvPRound(bool a_isEnemy)
	{
		int curRound = 0;
		UISprite pvpRoundMark = null;

		if (false == a_isEnemy) {
			pvpRoundMark = this._pvpRoundMark[0];
			curRound = (SharedData.MyLoadingStartPoint / 3);
		}
		else {
			pvpRoundMark = this._pvpRoundMark[1];
			curRound = (SharedData.EnemyLoadingStartPoint / 3);
		}



		if (null != pvpRoundMark && curRound > -1) {
			pvpRoundMark.spriteName = GetSpriteID(curRound);
			pvpRoundMark.MakePixelPerfect ();
		}
	}

	string GetSpriteID(int a_round)
	{
		if (a_round == 0) {
			return SpriteDefine._SPRITE_ID_TAP_1_2;
		}
		else if (a_round == 1) {
			return SpriteDefine._SPRITE_ID_TAP_2_2;
		}
		else if (a_round == 2) {
			return SpriteDefine._SPRITE_ID_TAP_3_2;
		}

		return string.Empty;
	}

	/// <summary>
	/// PvP buff icons are built by HUDManager under the given pivot, so they do not use
	/// addbuffIdx_.
	/// </summary>
	public void AddBuffIconPvp(PassiveSkillData data, long csn, int skillIndex, int partyIndex) {
		HUDManager.instance.SetPlayerBuffIcon (data, csn, skillIndex, partyIndex, buffIconPivot.transform);
	}

	public void AddEnemyBuffIconPvp(PassiveSkillData data, long csn, int skillIndex, int partyIndex) {
		HUDManager.instance.SetEnemyBuffIcon (data, csn, skillIndex, partyIndex, buffEnemyIconPivot.transform);
	}

	public void SetActiveCameraCharacterBG(bool active) {
		if (null != objCharacterCameraBG) {
			objCharacterCameraBG.SetActive(active);
		}
	}

	/// <summary>
	/// Stopping first makes Play restart the clip from the beginning even while it is still
	/// running.
	/// </summary>
	public void SummonAnimationPlay() {
		_summonHUDAnimation.Stop ();
		_summonHUDAnimation.Play();
	}

	public void SetGuildOccupyRound(int a_currRound) {
		if( _guildRoundMark )
			_guildRoundMark.SetCurrentRound( a_currRound );
	}

	public void SetTotalRound(int a_totalRound) {
		_guildRoundMark.SetTotalRound( a_totalRound );
	}

	public void SetGuildAttackArea( string a_area ) {
		_guildAttackArea.text = a_area;
	}

	public void SetGuildNotice( string a_notice ) {
		_guildNotice.SetNotice( a_notice );
	}

	/// <summary>
	/// Only boss AIs (boss type other than -1) linked to the boss HP bar pass buff changes on to
	/// it; OnRemoveBuff applies the same filter.
	/// </summary>
	public virtual void OnAddBuff( AI ai, BuffData data ) {
		if(null == ai || null == data) {
			return;
		}

		if(ai.GetBossType() != -1 && null != bossHPBar && bossHPBar.IsLink(ai)) {
			bossHPBar.AddBuff(data.type);
		}
	}
	
	public virtual void OnRemoveBuff( AI ai, BuffData data ) {
		if(null == ai || null == data) {
			return;
		}

        if(ai.GetBossType() != -1 && null != bossHPBar && bossHPBar.IsLink(ai)) {
			bossHPBar.RemoveBuff(data.type);
		}
    }
	
	public void SetStartorRoundPanel( bool bFlag ) {
		if( null != startPanel )
			NGUITools.SetActive(startPanel.gameObject, bFlag);

		if( null != roundPanel ) 
			NGUITools.SetActive(roundPanel.gameObject, bFlag);
	}

	/// <summary>
	/// Returns every direct child of buffIconPivot, fixed item icons and passive icons alike.
	/// </summary>
	public List<GameObject> GetChangePlayer() {
		List<GameObject> list = new List<GameObject>();
		for( int i =0; i < buffIconPivot.transform.childCount; ++i ) {
			GameObject icon = buffIconPivot.transform.GetChild(i).gameObject;
			if(icon) {
				list.Add(icon);
			}
		}
		return list;
	}

    /// <summary>
    /// Shows the level clear object; every end handler calls this, and levelClear must be assigned.
    /// </summary>
    void ProcessingLevelClear()
    {
        NGUITools.SetActiveSelf(levelClear.gameObject, true); // this code is also enabled when checking reward list in pvp rank level.
    }
    bool CheckPlayForTestScene() {
        return false;
    }
}
