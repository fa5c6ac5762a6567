/*
 * Runs one play session of a stage as a singleton component: it parses the stage JSON into
 * levelList, loads each level in turn and moves the player from one level to the next. Awake
 * registers the instance, adds the helper managers and wires their lifecycle callbacks. Start and
 * EnableLevel ask LevelLoader to build a level, and OnLoadLevelStart/OnLoadLevelComplete then set
 * up the camera, lights, the controlled AI, buff icons and music. Each frame, Update checks
 * monster deaths to open gates, switches and the exit door, or to finish the stage. NextLevel and
 * Restart only fade out; OnFadeOutComplete does the reload or advance. The rest manages swaps of
 * the controlled AI (tagging, transforming, summons, shadows) through the shared _myPlayerAI,
 * _deckPlayerAI and enable flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GameStructType;
using CharacterCombo;

[AddComponentMenu("Script/Level/LevelManager")]
[DisallowMultipleComponent]
public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Parameterless callback type. Instances are combined into multicast lists, one per lifecycle
	/// moment.
	/// </summary>
	public delegate void OneAdventureLifeCycleManagerDelegate();


	/// <summary>
	/// Labels the four lifecycle callback lists kept in the fields below.
	/// </summary>
	public enum Delegates{
		OnLoadLevelStartDelegate,
		OnLoadLevelCompleteDelegate,
		OnFadeOutCompleteDelegate,
		OnRestartDelegate
	}

	/// <summary>
	/// Multicast callback lists that Awake fills. Restart fires onRestartDelegate through
	/// OnRestartDelegate, and the other private wrappers below fire the other three lists.
	/// </summary>
	protected OneAdventureLifeCycleManagerDelegate	onLoadLevelStartDelegate;
	protected OneAdventureLifeCycleManagerDelegate	onLoadLevelCompleteDelegate;
	protected OneAdventureLifeCycleManagerDelegate	onFadeOutCompleteDelegate;
	protected OneAdventureLifeCycleManagerDelegate 	onRestartDelegate;
	/// <summary>
	/// Takes the field by ref because delegates are immutable: Combine returns a new instance, and
	/// without ref the field would keep its old list. An empty field gets a delegate wrapping
	/// add.Invoke. Later additions are appended, so callbacks run in registration order.
	/// </summary>
	protected void AddDelegate( ref OneAdventureLifeCycleManagerDelegate del, OneAdventureLifeCycleManagerDelegate add )
	{
		if ( del == null )
		{
			del = add.Invoke;
		}
		else
		{
			del = (OneAdventureLifeCycleManagerDelegate)System.Delegate.Combine( del, add);
		}
	}
	/// <summary>
	/// An empty (null) list is a no-op. If one callback in a multicast list throws, the callbacks
	/// after it do not run.
	/// </summary>
	protected void CallDelegate( OneAdventureLifeCycleManagerDelegate del )
	{
		if ( del != null )
		{
			del.Invoke();
		}
		
	}
	/// <summary>
	/// Each wrapper fires exactly one list, named after the matching Delegates entry.
	/// </summary>
	private void OnLoadLevelStartDelegate()
	{
		CallDelegate(onLoadLevelStartDelegate);
	}
	private void OnLoadLevelCompleteDelegate()
	{
		CallDelegate(onLoadLevelCompleteDelegate);
	}
	private void OnFadeOutCompleteDelegate()
	{
		CallDelegate(onFadeOutCompleteDelegate);
	}
	private void OnRestartDelegate()
	{
		CallDelegate(onRestartDelegate);
	}
	
	
	/// <summary>
	/// The public field and the property read and write the same storage.
	/// </summary>
	public static LevelManager instance_ = null;
	public static LevelManager instance {
		get {return instance_;}
		set {instance_ = value;}
	}
	
	/// <summary>
	/// The getter lazily creates an empty "mobBase" container object.
	/// </summary>
	private GameObject mobBase_;
	public GameObject mobBase {
		get {
			if (null == mobBase_) {
				mobBase_ = new GameObject("mobBase");
			}
			return mobBase_;
		}
		// Only a null assignment has an effect: it destroys the existing container and forgets it.
		// A non-null value is ignored. OnDestroy uses this to tear the container down.
		set {
			if (null == value) {
				if (null != mobBase_) {
					Destroy(mobBase_);
				}
				mobBase_ = null;
			}
		}
	}
	
	/// <summary>
	/// One entry per top-level JSON object in the stage file, indexed by currentLevel. LoadStage
	/// replaces the whole array.
	/// </summary>
	public LevelListData[] levelList;

	public AudioClip portalAudioClip;
	public AudioClip doorAudioClip;

	/// <summary>
	/// Restart sets this to -1 outside PvP, so OnFadeOutComplete's currentLevel + 1 reloads level
	/// 0.
	/// </summary>
	[HideInInspector]
	public int currentLevel = 0;		// external and internal field

	/// <summary>
	/// Set by LoadStage(int) to the stage index. In PvP, Restart decrements it so that
	/// LoadStage(currentTheme + 1) reloads the same stage.
	/// </summary>
	[HideInInspector]
	public int currentTheme = 0;		// external and internal field

	/// <summary>
	/// _myPlayerAI is the AI under control. TagPlayer, SwitchCharacterAI and SetMyPlayerAI replace
	/// it, so cache it only with care.
	/// </summary>
	protected AI _myPlayerAI = null;
	protected AI _myPetAI = null;
	/// <summary>
	/// A reused buffer that GetPlayerAIList clears and refills on every call. A list held by a
	/// caller changes under it.
	/// </summary>
	private List<AI> _playerAIList = new List<AI>();
	/// <summary>
	/// Refreshed from LevelRoundData every enabled Update. NextLevel sets it to null until the next
	/// refresh.
	/// </summary>
	protected List<AI> _monsterAIList = new List<AI>();
	/// <summary>
	/// Keys encode the owning csn; GetOwnShadow recovers it as -(key / 10).
	/// </summary>
	protected Dictionary<long, GameObject> _shadowObjDic;
	protected AI _summonAI = null;
	private bool _isSummon = false;
	/// <summary>
	/// The two benched party members. TagPlayer swaps the outgoing character into the tagged slot,
	/// and OnLoadLevelStart empties both slots for the next level.
	/// </summary>
	private AI[] _deckPlayerAI = new AI[2]; 
	/// <summary>
	/// updateEnabled_ gates the round logic in Update. controlEnabled_ and skillClickEnabled_ are
	/// input gates read through the getters further down.
	/// </summary>
	protected bool updateEnabled_ = false;
	protected bool controlEnabled_ = false;
	protected bool skillClickEnabled_ = false;
	/// <summary>
	/// Once set, Update stops repeating the door or clear sequence for the current level.
	/// OnLoadLevelComplete clears it.
	/// </summary>
	protected bool isOpenDoor = false;
	protected bool isGameOver_ = false;
	/// <summary>
	/// Numbers of the gates and switches already opened. They are null until EnableLevel allocates
	/// them, so EnableLevel must run before UpdateGates or UpdateSwitches.
	/// </summary>
	protected List<int> openGates = null;
	protected List<int> openSwitchs = null;
	
	protected bool _bWaitNextRound = false;
	
	public bool waitNextRound
	{
		get{return _bWaitNextRound;}
	}
	
	/// <summary>
	/// Caches that EnableLevel refreshes with bUpdate=true lookups.
	/// </summary>
	private GameObject startPointObj_ = null;
	private GameObject endPointObj_ = null;

	#region CameraProperties
	public bool bSetZoomIn = false;
	#endregion
	
	public bool bTagging = false;
	
	public bool bTransforming = false;
	
	public bool IsVirtualPad = false;
	
	/// <summary>
	/// -100 means no height has been sampled yet. GetGroundPosition samples once and then reuses
	/// the value.
	/// </summary>
	public float terrainY_ = -100f;

	private bool _isChangingTeam = false;
	
	public bool ischangingTeam {
		get { return _isChangingTeam; }
		set { _isChangingTeam = value; }
	}

	/// <summary>
	/// Part number to list of animation steps, filled by CommonUtil.LoadStageAnimation. Update uses
	/// part 2 on stage clear, OnActionTriggerStep uses part 1, and SetBossAnimation builds part
	/// 1000.
	/// </summary>
	protected Dictionary<int, List<LevelAnimationData>> aniDic = new Dictionary<int, List<LevelAnimationData>>();

	/// <summary>
	/// A pending UI transition. OnSceneAnimationCallback sets it, and UpdateAnimation applies it
	/// once on the next unfaded Update and then returns it to NONE.
	/// </summary>
	protected enum UPDATE_UI_STATE
	{
		UI_STATE_NONE = 0,
		UI_STATE_SHOW,
		UI_STATE_HIDE,
		UI_STATE_END
	}

	private UPDATE_UI_STATE _updateUIState = UPDATE_UI_STATE.UI_STATE_NONE;

	/// <summary>
	/// LoadStageJson resets this to empty each time a stage file is parsed.
	/// </summary>
	private string _resultPanelImagePath = string.Empty;

	public string resultPanelImagePath
	{
		get{ return _resultPanelImagePath; }
		set { _resultPanelImagePath = value; }
	}

	/// <summary>
	/// Ignores an AI that is already present, so each AI receives a dispatch at most once.
	/// </summary>
	public void AddActiveSkillAI(AI ai)
	{
		if (!activeSkillCheckAIList.Contains(ai))
		{
			activeSkillCheckAIList.Add(ai);
		}
	}

	public void RemoveActiveSkillAI(AI ai)
	{
		activeSkillCheckAIList.Remove(ai);
	}

	/// <summary>
	/// A null entry is logged and removed. Then i and iMax both step back, so the element that
	/// shifted into slot i is still visited and the loop bound stays valid. Example: [A, null, B]:
	/// at i=1 the null is removed, leaving [A, B]; i becomes 0, then 1, and B is checked.
	/// </summary>
	public void DispatchActiveSkill(Hashtable table)
	{
		for (int i = 0, iMax = activeSkillCheckAIList.Count; i < iMax; ++i)
		{
			if (null != activeSkillCheckAIList[i])
			{
				activeSkillCheckAIList[i].CheckActiveSkill(table);
			}
			else
			{
				Debug.LogError("activeSkillCheckAIList[i] has null.");
				activeSkillCheckAIList.Remove(null);
				--i;
				--iMax;
			}
		}
	}

	/// <summary>
	/// True only for the event defence mode. On the final level, Update then runs ClearRoundData to
	/// kill whatever is left.
	/// </summary>
	private bool IsClearAllMonsterKill
	{
		get
		{
			if (SharedData.IsEventDefence())
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Looked up on every access; returns null when there is no main camera object or it lacks a
	/// CameraController.
	/// </summary>
	public CameraController cameraController
	{
		get
		{
			GameObject cameraObj = GetMainCameraObject();
			if (cameraObj != null)
			{
				CameraController controller = cameraObj.GetComponent<CameraController>();
				return controller;
			}
			return null;
		}
	}

	public void SetGameOver(bool a_gameOver)
	{
		isGameOver_ = a_gameOver;
	}

	/// <summary>
	/// One flag per deck slot (index 0 or 1). Restart clears both.
	/// </summary>
	private bool[] tagCooltime = new bool[2];		// 태그에 걸리는 쿨타임...

    [HideInInspector]
    public int playingIndex;                    // Play중인 캐릭터의 인덱스 ( 기본스킬시 필요 )

	// NPC 대사 관련
	public int NpcTextId;
	/// <summary>
	/// NpcTextTimer is the delay in seconds before the first line. NpcText picks NpcTextStart when
	/// NpcData_.character &gt; 0, and otherwise NpcSpeechStart when TextCharacter &gt; 0.
	/// </summary>
	public int NpcTextTimer;
	public CharacterData NpcData_ = new CharacterData();
	public int NpcTrigger = -1;
	public int TextCharacter;

	/// <summary>
	/// The helper components are added before the delegate wiring below, because that wiring reads
	/// their instance properties right away.
	/// </summary>
	protected virtual void Awake() {
		instance = this;		// singleton

		// add components
		gameObject.AddComponent<LevelRoundData>();
		gameObject.AddComponent<GimmickManager>();
		gameObject.AddComponent<CooltimeManager>();
		gameObject.AddComponent<DelayBuffScheduler>();
		gameObject.AddComponent<ComboManager>();
		gameObject.AddComponent<TeamBuffManager>();
		
		// The start and complete lists get the team-buff hooks. The restart list runs, in this
		// order: clear the buff order index, reset skill cooldowns, clear delayed buffs, restart
		// combos, restart team buffs.
		AddDelegate(ref onLoadLevelStartDelegate,new OneAdventureLifeCycleManagerDelegate(TeamBuffManager.instance.LoadLevelStart));
		AddDelegate(ref onLoadLevelCompleteDelegate,new OneAdventureLifeCycleManagerDelegate(TeamBuffManager.instance.LoadLevelComplete));
		AddDelegate(ref onRestartDelegate, new OneAdventureLifeCycleManagerDelegate(BuffManager.ClearOrderIndex));
		AddDelegate(ref onRestartDelegate, new OneAdventureLifeCycleManagerDelegate(CooltimeManager.instance.ResetAllSkillCooltime));
		AddDelegate(ref onRestartDelegate, new OneAdventureLifeCycleManagerDelegate(DelayBuffScheduler.instance.Clear));
		AddDelegate(ref onRestartDelegate, new OneAdventureLifeCycleManagerDelegate(ComboManager.instance.Restart));
		AddDelegate(ref onRestartDelegate, new OneAdventureLifeCycleManagerDelegate(TeamBuffManager.instance.Restart));

		// load stage
		int stage = SharedData.stageIndex;
		// LoadStage fills levelList and currentTheme. The animation table for the same stage goes
		// into aniDic, and cached platform responses are dropped.
		BuffManager.ClearOrderIndex();
		LoadStage(stage);
		CommonUtil.LoadStageAnimation(stage, ref aniDic);
		PlatformPlugins.instance.RemoveAllCachedResponses();
	}

	/// <summary>
	/// Assigning null to mobBase destroys the mob container through its setter. Shared session data
	/// is reset, and the cut scene is cleared only if its controller exists.
	/// </summary>
	void OnDestroy() {
		instance = null;
		mobBase = null;
		SharedData.Reset();
		if(CutSceneController.IsCreate)
		{
			CutSceneController.Instance.Clear();
		}
		
		
	}
	
	/// <summary>
	/// Does not reload anything itself. It sets SharedData.restarting, moves the indices, resets
	/// flags, fires the restart callbacks and starts a fade-out. OnFadeOutComplete then reloads the
	/// level and calls OnRestart. Example: outside PvP currentLevel becomes -1, and the reload
	/// enables level -1 + 1 = 0.
	/// </summary>
	public virtual void Restart() {
		SharedData.restarting = true;
		if (SharedData.GetGameMode() == GameMode.PvP) {
			currentLevel = 0;
			currentTheme--;	//아레나는 제자리에서 리스타트
		} else {
			currentLevel = -1;
		}
		_isSummon = false;
		updateEnabled_ = false;
		controlEnabled_ = false;
		skillClickEnabled_ = false;
		isOpenDoor = false;
		isGameOver_ = false;
		openGates = null;
		openSwitchs = null;
		for (int n=0; n<tagCooltime.Length; n++) {
			tagCooltime[n] = false;
		}
		
		OnRestartDelegate();
		
		// fade out begin
		LevelUIManager.instance.FadeOut();
		
		HUDManager.instance.SetBeyondEffect (false);
	    bTagging = false;
	
	}

    /// <summary>
    /// Clears the same gates as Restart but leaves isGameOver_ alone and starts no fade.
    /// </summary>
    public void StopGame()
    {
        _isSummon = false;
        updateEnabled_ = false;
        controlEnabled_ = false;
        skillClickEnabled_ = false;
        isOpenDoor = false;
    }

	/// <summary>
	/// Called from OnFadeOutComplete after EnableLevel while a restart is pending. In PvP the
	/// LevelBase and result panel resets are skipped.
	/// </summary>
	protected virtual void OnRestart() {
        if (SharedData.GetGameMode() != GameMode.PvP)
        {
            LevelBase.instance.Restart();
            LevelResultUI.RestartPanel();
        }
        LevelScoreData.instance.Restart();
		LevelRoundData.instance.Restart ();
		LevelUIManager.instance.Restart();
		HUDManager.instance.Restart();

		// Works because SummonParty starts the coroutine by name; StopCoroutine(string) only stops
		// coroutines started by string.
		StopCoroutine("SummonEndRoutine");
		
		// AI Init
		if (_myPlayerAI != null) {
			_myPlayerAI.InitCharacter();
		}

		if(null != _myPetAI)
		{
			_myPetAI.InitCharacter();
		}

		// Re-initialises each filled deck slot; empty slots are skipped.
		for (int i = 0, iMax = GetDeckPlayerAIList().Length ; i < iMax; ++i) {
			AI ai = GetDeckPlayerAIList()[i];
			if (ai != null) {
				ai.InitCharacter();
			}
		}
		Compass.instance.OnActive(false);
		SharedData.myPlayerBuffList.Clear();
		SharedData.friendBuffList.Clear();
		activeSkillCheckAIList.Clear();
		
		// Each value list is emptied in place and the keys stay, so enumerating Keys while
		// clearing the values is allowed.
		foreach(var key in SharedData.buffTriggerList.Keys)
		{
			var list = SharedData.buffTriggerList[key];
			list.Clear();
		}
		
		LevelUIManager.instance.ClearSummonEffectObjs();
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.LEVEL_OnRestart));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_INIT_CHANGE_INPUT));
	}
	/// <summary>
	/// Builds "text/level/&lt;index&gt;.txt", for example 101 gives "text/level/101.txt". Returns
	/// null when the asset cannot be loaded. The asset is loaded here only as a check;
	/// LoadStage(string) loads it again.
	/// </summary>
	public string GetStageName(int stageIndex) {
		string filename = "text/level/" + stageIndex;
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>(filename + ".txt");	
		
		if (textAsset == null) {
			return null;
		}
		return filename + ".txt";
	}
	/// <summary>
	/// currentTheme is updated after the file is parsed.
	/// </summary>
	protected void LoadStage(int stageIndex) {
		string filename = GetStageName(stageIndex);
		
		LoadStage(filename);

		currentTheme = stageIndex;
	}
	protected void LoadStage(string filename) {
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>(filename);	
		LoadStage(textAsset);
	}

	/// <summary>
	/// Virtual so subclasses can parse the stage differently. levelList is replaced with a fresh
	/// array.
	/// </summary>
	protected virtual void LoadStage(TextAsset textAsset) {
		List<LevelListData> list = new List<LevelListData>();

		LoadStageJson(textAsset, list);

		levelList = list.ToArray();
	}

	/// <summary>
	/// Streams the JSON tokens. Each object start begins a new LevelListData and each object end
	/// appends it to the list. A "detail" property hands the same reader to LoadRoundJson; any
	/// other property is parsed into the current entry.
	/// </summary>
	protected void LoadStageJson(TextAsset textAsset, List<LevelListData> list) {
		_resultPanelImagePath = string.Empty;

		LevelListData ld = null;
		JsonReader reader = new JsonReader(textAsset.text);

		while (reader.Read()) {
			if (JsonUtil.IsObjectStartToken(reader)) {
				ld = new LevelListData();
			} else if (JsonUtil.IsObjectEndToken(reader)) {
				list.Add(ld);
				ld = null;
			} else if (JsonUtil.IsPropertyToken(reader)) {
				if (JsonUtil.IsPropertyName(reader, "detail")) {
                    LoadRoundJson(reader);
				} else {
					ld.Parse(ld, reader);
				}
			}
			
		}
		// Closing the reader ends the parse.
		reader.Close();
	}

    protected virtual void LoadRoundJson(JsonReader reader)
    {
        LevelRoundData.instance.LoadJson(reader);
    }
	
	/// <summary>
	/// currentLevel must be a valid index. It is -1 between Restart and the reload, and indexing
	/// fails in that window.
	/// </summary>
	public LevelListData GetNowLevelListData() {
		return levelList[currentLevel];	
	}
	
	/// <summary>
	/// Shows the scene with an instant fade-in, then loads the first level.
	/// </summary>
	protected virtual void Start() {
		LevelUIManager.instance.FadeInNow();
		EnableLevel(0);
	} 
	
	/// <summary>
	/// If the dying AI is the one in the current cut scene, the cut scene is reset.
	/// </summary>
	public virtual void OnAIDie(AI ai) {
		Debug.Log(ai.name + " die.");
		if (CutSceneController.Instance.IsNowCutSceneAI(ai)) {
			CutSceneController.Instance.Reset();
		}
	}
	
	public void resetMobAIList(){
		_monsterAIList = LevelRoundData.instance.GetMobAIList();
	}
	
	/// <summary>
	/// true resumes play and resets the tag timer in the UI. false ends the game and closes the
	/// round score. In both cases the virtual pad is re-enabled if a ControlUIManager exists.
	/// </summary>
	public void OnRevival(bool isRevival) {
		if (isRevival) {
			updateEnabled_ = true;
			controlEnabled_ = true;
			skillClickEnabled_ = true;
            if (SharedData.autoPlay)
            {
                LevelUIManager.instance.SendMessage("onAutoplayTutorialEnd");
            }
            LevelUIManager.instance.SendMessage("TagRemainTimeReset");
		}
		else {
			updateEnabled_ = false;
			controlEnabled_ = false;
			skillClickEnabled_ = false;
			isGameOver_ = true;
			LevelUIManager.instance.SendMessage("OnGameOver");
            LevelScoreData.instance.OnEndRound();
		}
		if(ControlUIManager.instance)
			ControlUIManager.instance.EnableVirtualPad();
	}

	public virtual void OnForceClear(){
	}

	/// <summary>
	/// Order per frame: skip everything while fading, apply pending UI transitions, replay
	/// transform requests deferred during a fade, detect player death, then run round progression
	/// only while updateEnabled_ is set.
	/// </summary>
	protected virtual void Update () {
		if (LevelUIManager.IsFading()) {
			return;
		}

		UpdateAnimation();
		
		// Replays a TransformPlayer call that arrived mid-fade. The animation name comes from the
		// Transform_State buff's paramString. The flag is cleared even when that buff is gone.
		if(SharedData.bProcessTransform && false == GetMyPlayerAI().IsDead())
		{
			BuffData buffData = GetMyPlayerAI()._buffManager.GetBuffData(BuffType.Transform_State);
			if(null != buffData)
			{
				instance.TransformPlayer(GetMyPlayerAI(), buffData.paramString);
				instance.bTransforming = false;
			}	
			SharedData.bProcessTransform = false;
		}
		if(SharedData.bProcessRestoreTransform && false == GetMyPlayerAI().IsDead())
		{
			instance.RestoreTransformPlayer(GetMyPlayerAI(), true);
			SharedData.bProcessRestoreTransform = false;
		}
			
		AI myPlayerAI = GetMyPlayerAI();
		// Requiring controlEnabled_ makes this fire once: the branch clears it, and the revival
		// timer starts. A transformed player takes the empty branch, so the check repeats every
		// frame.
		if(null != myPlayerAI && myPlayerAI.IsDieState() && controlEnabled_)
		{
			if (true == myPlayerAI.IsTransform)
			{
				//부활 변신일때 
				
			}
			else
			{
				updateEnabled_ = false;
				controlEnabled_ = false;
				skillClickEnabled_ = false;
				LevelUIManager.instance.SendMessage("SetRevivalTime");
			}
			
		}
				
		if (!updateEnabled_) {
			return;
		}

		// The monster list is refreshed every frame before the death checks use it.
		_monsterAIList = LevelRoundData.instance.GetMobAIList();
		if (LevelRoundData.instance.IsAllKeyMonsterDead()) {
			GameMode gameMode = SharedData.GetGameMode();
			// World dungeons and Defence open the exit as soon as the key monsters die. Other
			// modes also wait until mob regeneration has ended.
			if (SharedData.IsWorldDungeonStage(gameMode) || gameMode == GameMode.Defence || LevelRoundData.instance.IsMobRegenEnded()) {
				// Latch: while key monsters stay dead, later frames return here and also skip gate
				// and switch updates until OnLoadLevelComplete clears isOpenDoor.
				if (isOpenDoor) {
					return;
				}
				isOpenDoor = true;
				
				// Update keeps running while non-key monsters are still alive.
				if(LevelRoundData.instance.IsAllMonsterDead())
					updateEnabled_ = false;
				
				// Final level: input is frozen and targets are dropped. Time runs at half speed
				// (0.5) until AnimationStart, OnAnimationEnd or ExitGame sets it back to 1.
				if (IsFinalLevel()) {	// goto hell door!!
					updateEnabled_ = false;
					controlEnabled_ = false;
					skillClickEnabled_ = false;
					LevelUIManager.instance.SetMoveTarget(null);
					LevelUIManager.instance.SetMonsterTarget(null, true);
					
					//라운드 종료시 몬스터 클리어
					if(IsClearAllMonsterKill)
						StartCoroutine("ClearRoundData");
						
					PlaySuccessAnimation(GetMyPlayer()); // 승리 모션 임시 처리
					PlaySuccessAnimation(GetPetAI()); // 승리 모션 임시 처리
                	isGameOver_ = true;
                	Time.timeScale = 0.5f;
					// With story animations enabled and part 2 defined, the clear cut scene plays
					// first and OnAnimationEnd later sends OnLevelClear. Otherwise OnLevelClear is
					// sent now.
					if (SharedData.story_ani_scene_enabled && aniDic.ContainsKey(2)) {
						StartCoroutine(ShowSceneAni(2, 1.7f));
					} else {
						LevelUIManager.instance.SendMessage("OnLevelClear");
					}

				} else {
                    //goto next door!!
					
						StartCoroutine("OpenDoor"); // open next door.
					
				}
			}
		} else {
			// Gates and switches are only checked while some key monster is alive.
			UpdateGates();
			UpdateSwitches ();
		}
	}

	/// <summary>
	/// Escape is polled per frame. The base EscapeMessage consumes nothing, so this returns false
	/// unless a subclass overrides it.
	/// </summary>
	protected bool CheckEscapeMessage() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			return EscapeMessage();
		}
		return false;
	}

	protected virtual bool EscapeMessage()
	{
		return false;
	}
	
	/// <summary>
	/// Each gate number opens at most once per level. It is added to openGates before its coroutine
	/// starts, so the next frame skips it even during the 0.5 s delay.
	/// </summary>
	protected virtual void UpdateGates() {
		int[] gates = LevelRoundData.instance.GetGates();
		if (gates == null) {
			return;
		}
		for (int i = 0, iMax = gates.Length ; i < iMax ; ++i) {
			if (openGates.Contains(gates[i])) {
				continue;
			}
			if (LevelRoundData.instance.IsAllGateKeeperDead(gates[i])) {
				openGates.Add(gates[i]);
				StartCoroutine("OpenGate", gates[i]);
			}
		}
	}
	/// <summary>
	/// The same once-per-level scheme as UpdateGates, using openSwitchs. SetOpenSwitchsListClear
	/// lets switches trigger again.
	/// </summary>
	protected void UpdateSwitches() {
		int[] switchs = LevelRoundData.instance.GetSwitchs();
		if (switchs == null) {
			return;
		}
		for (int i = 0, iMax = switchs.Length ; i < iMax ; ++i) {
			if (openSwitchs.Contains(switchs[i])) {
				continue;
			}
			if (LevelRoundData.instance.IsAllSwitchKeeperDead(switchs[i])) {
				openSwitchs.Add(switchs[i]);
				StartCoroutine("OpenSwitch", switchs[i]);
			}
		}
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so under the 0.5 time scale this takes longer in real time.
	/// A level without an end point sends nothing.
	/// </summary>
	IEnumerator OpenDoor() {
		GameObject door = GetEndPoint();
		if (null == door) {
			yield break;
		}
		
		yield return new WaitForSeconds(0.5f);
		door.SendMessage("OpenDoor");
	}
	
	/// <summary>
	/// Looks up "Gate&lt;n&gt;"; a missing object ends the coroutine without sending anything.
	/// </summary>
	IEnumerator OpenGate(int gateNo) {
		GameObject gate = GetGate(gateNo);
		if (null == gate) {
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		gate.SendMessage("OpenGate");
	}
	IEnumerator OpenSwitch(int switchNo) {
		GameObject switch_ = GetSwitch(switchNo);
		if (null == switch_) {
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		switch_.SendMessage("OpenSwitch");
	}
	
	/// <summary>
	/// Sends CloseBlocks to "TutorialTrigger&lt;n&gt;" after half a second, or does nothing if that
	/// object is absent.
	/// </summary>
	IEnumerator CloseBlocksFromTutorialTrigger(int tutorialNo) {
		GameObject _tutorial = GetTutorialTrigger(tutorialNo);
		if (null == _tutorial) {
			yield break;
		}
		yield return new WaitForSeconds(0.5f);
		_tutorial.SendMessage("CloseBlocks");
	}

	/// <summary>
	/// After a 0.5 s delay it clears pending regen entries and trigger monsters before killing the
	/// rest, so no new mobs appear after the stage ends.
	/// </summary>
	IEnumerator ClearRoundData() {
		yield return new WaitForSeconds(0.5f);
		LevelRoundData.instance.ClearRegenMobTable();
		LevelRoundData.instance.ClearPrevTriggerMonster();
		LevelRoundData.instance.AllMonsterKill();
	}

	/// <summary>
	/// Freezes updates and input, and moves the audio listener back onto the manager before the
	/// level is swapped.
	/// </summary>
	public void EnableLevel(int level) {
		updateEnabled_ = false;
		controlEnabled_ = false;
		skillClickEnabled_ = false;
		AttachAudioListener(false);
		
		CharacterCombo.ComboManager.instance.OnEnableLevel();
		
		// A level index past the end of levelList loads with null data and start point -1.
		if (levelList != null && levelList.Length > level) {
			LevelLoader.instance.LoadLevel(levelList[level].level, levelList[level].step, levelList[level].startpoint, gameObject);
		}
		else
		{
			LevelLoader.instance.LoadLevel(null, null, -1, gameObject);
		}
		// currentLevel must be set before the bUpdate lookups below, which index levelList with
		// it.
		currentLevel = level;
		startPointObj_ = GetStartPoint(true);
		endPointObj_ = GetEndPoint(true);
		// Fresh lists, so every gate and switch of the new level can open once.
		openGates = new List<int>();
		openSwitchs = new List<int>();
	}
	
	/// <summary>
	/// The first call casts a ray straight down from y=100 at pos's x and z, against layer mask
	/// 512, and caches the hit height. Later calls reuse that height for any x and z. Example: a
	/// hit at y=2.5 makes (3,0,5) return (3,2.5,5). A miss leaves the sentinel, returns y=-100, and
	/// the next call tries again.
	/// </summary>
	public Vector3 GetGroundPosition(Vector3 pos_) {
		Vector3 worldPos_ = pos_;
		if (terrainY_ == -100f) {
			worldPos_.y = 100;
			RaycastHit hit;
			
			if(Physics.Raycast(worldPos_, Vector3.down, out hit, Mathf.Infinity, 512)) {
				terrainY_ = hit.point.y;
			}
		}
		worldPos_.y = terrainY_;
		return worldPos_;
	}
	
	/// <summary>
	/// A refresh searches the scene by name: "Door"+startpoint (startpoint 3 gives "Door3"), or
	/// "StartPoint" when startpoint is -1 or currentLevel is past the list. The result is not
	/// stored here; EnableLevel stores it.
	/// </summary>
	public virtual GameObject GetStartPoint(bool bUpdate = false) {
		if (bUpdate || null == startPointObj_) {
            int doorNo = levelList.Length > currentLevel ? levelList[currentLevel].startpoint : -1;
            GameObject target = null;
            if (doorNo != -1)
            {
                target = GameObject.Find("Door" + doorNo);
            }
            else
            {
				target = GameObject.Find("StartPoint");
            }

            return target;
		}
		return startPointObj_;
	}

	/// <summary>
	/// Looks for "StartPoint" plus the slot's start index formatted to two digits, for example 4
	/// gives "StartPoint04". An out-of-range currentLevel logs an error and returns null.
	/// </summary>
	public GameObject GetStartPointWithSlot(int slot, bool bUpdate = false)
	{
		GameObject target = null;
		if(bUpdate || null == target)
		{
			if(levelList.Length > currentLevel)
			{
				int startIndex = levelList.Length > currentLevel ? levelList[currentLevel].GetStartIndex(slot) : -1;
				target = GameObject.Find("StartPoint" + String.Format("{0:00}", startIndex));
			}
			else
			{
				Debug.LogError(String.Format("out of range. levelList.Length : {0} slot : {1}", levelList.Length, slot));
			}
		}
		return target;
	}

	/// <summary>
	/// Offsets 1.5 units along the start point's forward axis. Example: a start point turned 90°
	/// about y gives an offset of (1.5,0,0). With no start point, (0,0,1.5) itself is returned.
	/// </summary>
	public Vector3 GetStartPointPosition() {
		Vector3 zPos = new Vector3(0, 0, 1.5f);
		GameObject target = GetStartPoint();
		if (null == target) {
			return zPos;
		}
		zPos = target.transform.rotation * zPos;
		return target.transform.position + zPos;
	}


	/// <summary>
	/// When refreshing: a negative currentLevel logs an error and returns null; endpoint -1 means
	/// the level has no exit door and returns null; otherwise it searches "Door&lt;n&gt;" and warns
	/// if that is missing.
	/// </summary>
	public GameObject GetEndPoint(bool bUpdate = false) {
		if (bUpdate || null == startPointObj_) {
			if (currentLevel < 0) {
				Debug.LogError("currentLevel < 0");
				return null;
			}
			
			int doorNo = levelList.Length > currentLevel ? levelList[currentLevel].endpoint : -1;
            if (doorNo == -1)
            {
                return null;
            }
			
			GameObject target = null;
            if (doorNo != -1)
            {
                target = GameObject.Find("Door" + doorNo);
            }

			if(null == target)
			{
                Debug.LogWarning(string.Format("GetEndPoint Is Obj Null.--{0}", SharedData.stageIndex));
			}

            return target;
		}

		// The cached path returns endPointObj_ and only warns when it is null.
		if(null == endPointObj_)
		{
			Debug.LogWarning(string.Format("local GetEndPoint Is Obj Null.--{0}", SharedData.stageIndex));
		}

		return endPointObj_;
	}
	
	/// <summary>
	/// Missing gates are left out of the result. Numbers must be distinct, because Dictionary.Add
	/// throws on a duplicate key.
	/// </summary>
	public Dictionary<int, GameObject> GetGates(int[] gateNos) {
		Dictionary<int, GameObject> gates = new Dictionary<int, GameObject>();
		
		if (null != gateNos) {
			for (int i = 0, iMax = gateNos.Length ; i < iMax ; ++i) {
				GameObject gate = GameObject.Find("Gate" + gateNos[i]);
				if (null != gate) {
					gates.Add(gateNos[i], gate);
				}
			}
		}
		return gates;
	}
	
	/// <summary>
	/// Searches the scene by name on every call; nothing is cached.
	/// </summary>
	public GameObject GetGate(int gateNo, bool bUpdate = false) {
		return GameObject.Find("Gate" + gateNo);
	}

	/// <summary>
	/// The same as GetGates for "Switch&lt;n&gt;" objects, including the rule that numbers must be
	/// distinct.
	/// </summary>
	public Dictionary<int, GameObject> GetSwitchs(int[] switchNos) {
		Dictionary<int, GameObject> switchs = new Dictionary<int, GameObject>();
		
		if (null != switchNos) {
			for (int i = 0, iMax = switchNos.Length ; i < iMax ; ++i) {
				GameObject switchObject = GameObject.Find("Switch" + switchNos[i]);
				if (null != switchObject) {
					switchs.Add(switchNos[i], switchObject);
				}
			}
		}
		return switchs;
	}
	
	public GameObject GetSwitch(int switchNo, bool bUpdate = false) {
		return GameObject.Find("Switch" + switchNo);
	}

	/// <summary>
	/// Resets the LevelSwitch on each opened switch that still exists. SetOpenSwitchsListClear
	/// calls it before emptying openSwitchs.
	/// </summary>
	private void SetSwitch()
	{
		for (int i = 0, iMax = openSwitchs.Count ; i < iMax ; ++i) {
			int switchNo = openSwitchs[i];
			GameObject switchObject = GameObject.Find("Switch" + switchNo);
			if(null != switchObject)
			{
				LevelSwitch _levelSwitch = switchObject.GetComponent<LevelSwitch>();
				if(null != _levelSwitch)
				{
					_levelSwitch.reset();
				}
			}
		}
	}

	/// <summary>
	/// Takes the last switch number of the current round and returns the first
	/// CustomEffectComponent under it, inactive children included. Returns null at any missing
	/// step.
	/// </summary>
	public GameObject GetLastSwitchEffect()
	{
		int[] switchs = LevelRoundData.instance.GetSwitchs();
		if(null != switchs && 0 < switchs.Length)
		{
			int switchNo = switchs[switchs.Length - 1];
			GameObject switchObject = GetSwitch(switchNo);
			if(null != switchObject)
			{
				CustomEffectComponent[] components = switchObject.GetComponentsInChildren<CustomEffectComponent>(true);
				if(null != components && 0 < components.Length)
				{
					return components[0].gameObject;
				}
			}
		}
		return null;
	}
	
	public GameObject GetTutorialTrigger(int triggerNo) {
		return GameObject.Find("TutorialTrigger" + triggerNo);
	}
	
	/// <summary>
	/// Empties both deck slots so the new level fills them again through SetDeckPlayerAI.
	/// </summary>
	protected virtual void OnLoadLevelStart() {
		LoadTargetCamera();
		SetEnvironment();
		Array.Clear(_deckPlayerAI, 0, _deckPlayerAI.Length);
	}

	/// <summary>
	/// Takes the controlled AI from the object LevelLoader spawned. A transformed player's passives
	/// are read from its previous form, because the icons belong to the original character.
	/// </summary>
	protected virtual void OnLoadLevelComplete() {
        // my ai setting..
		GameObject myPlayer = LevelLoader.instance.myPlayer;
        _myPlayerAI = myPlayer.GetComponent<Unit>().AI;
        
        SkillManager skillManager = null;
            
        // transform
        if(_myPlayerAI.IsTransform)
        {
        	skillManager = _myPlayerAI.previousAI._skillManager;
        }
        else
        {
        	skillManager = _myPlayerAI._skillManager;
        }
        // passiveIndex always equals i. An icon is added when none exists for that csn and index,
        // and otherwise the existing icon's data is updated.
        int passiveIndex = 0;
        for(int i = 0, iMax = skillManager.PassiveSkillList.Count; i < iMax; ++i)
        {
        	
            if (false == LevelUIManager.instance.FindBuffIcon(_myPlayerAI.csn, passiveIndex)){
                LevelUIManager.instance.AddBuffIcon(skillManager.PassiveSkillList[i], _myPlayerAI.csn, i);
        	}
        	else{        		
				LevelUIManager.instance.SetBuffData(skillManager.PassiveSkillList[i], _myPlayerAI.csn, i);
        	}			
			
			passiveIndex++;
        }

		// Outside PvP the camera follows the player; PvP passes null.
		if (SharedData.GetGameMode() != GameMode.PvP) {
			SetCameraAI(GetMyPlayerAI());
		} else {
			SetCameraAI(null);
		}
		
		AttachAudioListener(true);
		
		// The entrance message does not require a receiver, so start points without a handler are
		// fine.
		GameObject startPointObj = GetStartPoint();
		if (null != startPointObj) {
			startPointObj.SendMessage("SetAsEntrance", SendMessageOptions.DontRequireReceiver);
		}
		
		DisableLights();
		
		if (SharedData.GetGameMode() != GameMode.PvP) {
			LevelRoundData.instance.CreateCache();
		}
		
		// World dungeons start mob regeneration here. The zoom waits 0.5 s on the first level
		// (currentLevel <= 0) and has no delay on later ones.
		if(SharedData.IsWorldDungeonStage()){
			LevelRoundData.instance.StartMobRegen();
			if (currentLevel <= 0) {
				StartCoroutine("SetZoomIn", 0.5F);
			} else {
				StartCoroutine("SetZoomIn", 0.0F);
			}
		}

		PlayBGM();
		ComboManager.instance.OnLoadLevelComplete();
		LevelUIManager.instance.FadeIn();
		LevelUIManager.instance.ClearSummonEffectObjs();
		// Re-enabling updates and clearing the isOpenDoor latch lets Update's door logic run once
		// for this level.
		updateEnabled_ = true;
		isOpenDoor = false;
		ChatUI.Show(true);
		
		if(SharedData.IsWorldDungeonStage())
		{
			// Both alternatives require autoPlay off, so the navigation compass is attached only
			// for a manual player with IsVirtualPad 0 or 1.
			if( (SharedData.autoPlay == false && Monster.TManager<GameConfig>.Instance.IsVirtualPad == 0) ||
				(SharedData.autoPlay == false && Monster.TManager<GameConfig>.Instance.IsVirtualPad == 1)
			)
			{
				Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, _myPlayerAI);
			}		
		}
		
		if(null != OrdealBuffManager.instance)
		{
			OrdealBuffManager.instance.AddBuffPlayer(_myPlayerAI);
			OrdealBuffManager.instance.AddFirstBuffPlayer(_myPlayerAI);
		}
	}
	
	/// <summary>
	/// Applies the level's light setting; an index past the list changes nothing.
	/// </summary>
	public void SetEnvironment() {
		if (currentLevel >= levelList.Length) {
			return ;
		}
		LevelListData levelListData = levelList[currentLevel];
		Monster.TManager<LightSystem>.Instance.Setting(levelListData.lightsetting);
	}
	
	/// <summary>
	/// Scans every GameObject in the scene. Objects with a non-directional Light are destroyed
	/// whole, and only the first directional light found survives. Other objects lose their
	/// Animator and all shadow casting and receiving. Example: three directional lights keep the
	/// first, destroy two, and log 3.
	/// </summary>
	protected void DisableLights() {
		int directionalLightCount = 0;
		GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach (GameObject sceneObject in objs) {
			Light light = sceneObject.GetComponent<Light>();
			if (light != null) {
				if (light.type != LightType.Directional) {
					Destroy(sceneObject);
				} else {
					if (++directionalLightCount > 1) {
						Destroy(sceneObject);
					}
				}
			} else {
				Animator animator = sceneObject.GetComponent<Animator>();
				if (null != animator) {
					Destroy(animator);
				}
				
				Renderer renderer = sceneObject.GetComponent<Renderer>();
				if (null != renderer) {
					renderer.castShadows = renderer.receiveShadows = false;
				}
			}
		}
		Debug.Log(directionalLightCount);
	}
	
	/// <summary>
	/// Index 0 uses offset (-1, 0, -1), any other index uses (1, 0, -1), rotated by the player's
	/// rotation and added to the player's position.
	/// </summary>
	Vector3 GetSummonPosition(int partyIndex) {
		// Only index 1 mirrors x to +1. Index 0 and any index above 1 keep (-1,0,-1). Example:
		// index 1 on a player turned 180° gives (-1,0,1) plus the player position.
		Vector3 zPos = new Vector3(-1.0f, 0.0f, -1.0f);
		if(partyIndex == 1){
			zPos.x = -zPos.x;
		}
		
		Transform pTransform = _myPlayerAI.cachedRootTransform;
		zPos = pTransform.rotation * zPos;
		zPos += pTransform.position;
		return zPos;
	}

	/// <summary>
	/// Starts 1.5 units forward, turns that offset by angle about y, then by the source's rotation.
	/// Example: angle 90 with an unrotated source puts the shadow 1.5 units to its right. A null
	/// source gives Vector3.zero.
	/// </summary>
	protected Vector3 GetShadowPosition(float angle, AI sourceAI) {
		if(null == sourceAI)
		{
			return Vector3.zero;
		}
		Vector3 vecDir = new Vector3(0, 0, 1.5f);
		vecDir = Quaternion.Euler(0,angle,0) * vecDir;
		vecDir = sourceAI.GetRotation() * vecDir;
		vecDir += sourceAI.GetPosition();
		
		return vecDir;
	}

    /// <summary>
    /// Null is rejected with a warning, and the previous player stays in place.
    /// </summary>
    public void SetMyPlayerAI(AI myPlayerAI)
    {
        if (null != myPlayerAI)
            _myPlayerAI = myPlayerAI;
        else
            Debug.LogWarning("_myPlayerAI has null.");
    }

    //! 파티원 소환 연출
	public void SummonParty() {
		// Base duration is 20 s, or 30 s while the premium timer is still running. It is computed
		// before the fade and death checks, which return without summoning.
		float time = 20.0f;
		if(false == TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd())
		{
			time += 10;
		}
		if (LevelUIManager.IsFading()) {
			return;
		}
		if (GetMyPlayerAI().IsDead()) {
			return;
		}
		
		int idx = 0;
		// idx grows per linked object, so the second summon (idx 1) stands mirrored to the
		// player's right.
		for (int i = 0, iMax = _myPlayerAI.linkedObjects.Length ; i < iMax ; ++i) {
			GameObject summonObj = _myPlayerAI.linkedObjects[i];
			summonObj.SetActive(true);
			Vector3 newPos = GetSummonPosition(idx++);
			
			NavMeshHit hit;
			// NavMeshAgent.Raycast returns true when the path is blocked, and hit.position is
			// where it stops, so the summon is pulled back inside walkable space.
			if(_myPlayerAI._navAgent.isActiveAndEnabled && _myPlayerAI._navAgent.Raycast(newPos, out hit))
			{
				newPos = hit.position;
			}
			
			AI sourceAI = summonObj.GetComponent<Unit>().AI;
			// Warp moves the agent without pathing. The transform is set too, so the object and
			// agent agree at once.
			sourceAI._navAgent.Warp(newPos);
			
			summonObj.transform.position = newPos;
			
			LevelUIManager.instance.ShowDustEffect(summonObj.transform.position);
			sourceAI.Reset(0, CharacterType.Player, 0);
			
			_isSummon = true;
			
			int iGrade = CharacterDataManager.GetCharacterGrade(sourceAI.characterId);
			if(iGrade > 5)
			{
				string strVoice = CharacterDataManager.GetCharacterVoice(sourceAI.characterId);
				AudioManager.PlayVoice(strVoice + "_01", 0.0f);
			}
		}
		
        List<AI> mobAIList = GetMonsterAIList();
        for (int i = 0, iMax = mobAIList.Count ; i < iMax ; ++i) {
            AI ai = mobAIList[i];
            // Every listed monster gets OnTargetDead, whether or not it handles it.
            ai.SendMessage("OnTargetDead", SendMessageOptions.DontRequireReceiver);
        }
		
		LevelUIManager.instance.SendSummonStart(time);
		
		// Started by name so that EndSummon and OnRestart can cancel it with
		// StopCoroutine("SummonEndRoutine").
		StartCoroutine("SummonEndRoutine", time);
	}
	
	IEnumerator SummonEndRoutine(float timer_) {
		yield return new WaitForSeconds(timer_);
		EndSummon();
	}

	/// <summary>
	/// Cancels the timer first, so a manual end and the timed end cannot both run. Without a summon
	/// AI nothing else happens.
	/// </summary>
	public void EndSummon() {
		StopCoroutine("SummonEndRoutine");
		if (null == _summonAI) {
			return ;
		}
		
		// An inactive summon root means the summon's alternate form is the one showing, so that
		// form is hidden instead.
		if(false == _summonAI.cachedRootGameObject.activeInHierarchy)
		{
			GameObject oldAICache = null;
			
			if(null != _summonAI.transformAI)
			{
				oldAICache = _summonAI.transformAI.cachedRootGameObject;
			}
			
			if(null != oldAICache)
			{
				
				oldAICache.SetActive(false);
				LevelUIManager.instance.SendSummonEnd();
				LevelUIManager.instance.ShowDustEffect(oldAICache.transform.position);
			}
		}
		else
		{
			_summonAI.cachedRootGameObject.SetActive(false);
			
			if(null != _summonAI.shadowAI)
			{
				_summonAI.shadowAI.OnShadowEnd();
			}
			LevelUIManager.instance.SendSummonEnd();
			LevelUIManager.instance.ShowDustEffect(_summonAI.cachedRootTransform.position);
		}		
		_summonAI = null;
		_isSummon = false;
	}

	/// <summary>
	/// Builds a knockback hit with zero damage and force 100 within a 3-unit radius. Squared
	/// distances are compared with 9 to avoid square roots. Example: a mob at offset (2,0,2) has 8
	/// ≤ 9 and is hit; one at (3,0,1) has 10 and is not. Returns player unchanged when it is
	/// non-null.
	/// </summary>
	protected AI GetExplosionAI(GameObject party, AI player) {
		if (player == null) {
			return null;
		}
		
		List<AI> mobAIList = GetMonsterAIList();
		float effectiveDistance = 3.0f;
		float force = 100.0f;
		HitData exHitData = new HitData();
		exHitData.damageMul = 0;
		exHitData.hitType = HitType.KnockBack;
		exHitData.hitSound = null;
		exHitData.isCritical = false;
		exHitData.projectile = false;
		exHitData.skillIndex = 0;
		exHitData.force = force;
		exHitData.multiTargetType = MultiTargetType.Player;
		exHitData.multiTargetRange = effectiveDistance;
		exHitData.ai = player;
		
		Vector3 pos = player.GetPosition();
		
		if(mobAIList != null)
		{
			for (int i = 0, iMax = mobAIList.Count ; i < iMax ; ++i) {
				AI mobAI = mobAIList[i];
				if (false == mobAI.IsDead()) {
				
					float dis = (pos - mobAI.GetPosition()).sqrMagnitude;
					if (dis <= (effectiveDistance * effectiveDistance)) {
						mobAI.GotoHitStateByTagExplosion(party, exHitData);
						mobAI._skillManager.SendHitList();
					}
				}
			}
		}
		return player;
	}

	/// <summary>
	/// A non-null AI from GetExplosionAI means the knockback ran, and dust appears at that AI's
	/// position.
	/// </summary>
	public void TagExplosion(GameObject party, AI player) {
		AI ai = GetExplosionAI(party, player);
		if (ai != null) {
			LevelUIManager.instance.ShowDustEffect(ai.GetPosition());
			return ;
		}
		Debug.LogWarning ("ai has null.");
	}

	/// <summary>
	/// Refuses while another tag or transform runs, during fades, or when the player is missing,
	/// dead or reviving, or the deck slot is empty.
	/// </summary>
	public virtual bool TagPlayer(int index) {
		if (bTagging) {
			return false;
		}
		if (bTransforming) {
			return false;
		}
		if (LevelUIManager.IsFading()) {
			return false;
		}
		if (GetMyPlayerAI() != null && GetMyPlayerAI().IsDead()) {
			return false;
		}
		AI myAI = GetMyPlayerAI();
		if (myAI == null) {
			return false;
		}
		if (myAI.IsReviveState()) {
			return false;
		}
       AI partyAI = GetDeckPlayerAI(index);
       if (partyAI == null) {
            return false;
       }
	   
	   // Set before the try. The finally block clears it, so an exception cannot block tagging for
	   // good. A caught exception is only logged, and the method still returns true.
	   bTagging = true;
		try
		{
		// A transformed player is restored first (without sound), and its original form becomes
		// the character leaving.
		if(myAI.IsTransform)
		{
			RestoreTransformPlayer(myAI, false);
			myAI = myAI.previousAI;
		}
		
		// The listener moves to the manager while the two characters swap, and goes back to the
		// new player further down.
		instance.AttachAudioListener(false);
		
		SetCompassTarget(null);
		
		// Example: outside PvP with randomitemid 103, healRate becomes 1.15, so the outgoing
		// character gains 30 × 1.15 = 34.5 HP. The UI gets its HP ratio before the heal, for
		// example 50/200 = 0.25.
		float healRate = 1.0f;
		if(SharedData.GetGameMode () != GameMode.PvP &&
			FriendManager.instance.myData.randomitemid == 103
			)
		{
			healRate += 0.15f;
		}
		LevelUIManager.instance.ChangeTextureAndHeal(index, myAI.characterId, (float)myAI.status.hp / (float)myAI.status.maxhp, myAI.csn);
		myAI.AddHP(30.0f * healRate);
		SharedData.UpdatePartyHP(index, myAI.status.hp);

		// set target
		SharedData.UpdatePlayerHP(partyAI.status.hp);
		SharedData.UpdateTrsnformHp(partyAI.status.trsnformHp);
		CharacterData cd = FriendManager.instance.GetMyCharacterData(partyAI.csn);
		// A non-zero skin index is shown in place of the character id.
		if(cd.skinIdx != 0)
		{
			HUDManager.instance.SetMyPlayerImage(cd.skinIdx, cd.enchant_lv, partyAI.csn, partyAI.IsTransform);
		}
		else
		{
			HUDManager.instance.SetMyPlayerImage(partyAI.characterId, cd.enchant_lv, partyAI.csn, partyAI.IsTransform);
		}			
		HUDManager.instance.UpdateHP(partyAI.status.hp, partyAI.status.maxhp);

		// The incoming character appears at the outgoing one's position and starts on "wait", or
		// "idle" when there is no wait clip.
		GameObject partyObject = partyAI.cachedRootGameObject;
		partyObject.transform.position = myAI.GetPosition();
		partyObject.SetActive(true);
		if (partyAI._aniCtrl.IsExist ("wait")) {
			partyAI._aniCtrl.Play("wait");
		} else {
			partyAI._aniCtrl.Play("idle");
		}
		
		// set tag explosion
		TagExplosion(partyObject, myAI);
		
		LevelLoader.instance.myPlayer = partyObject;
		myAI.SetTargetObject(null, -1, false, false);

		// The swap: the outgoing character takes the tagged deck slot.
		SetDeckPlayerAI(index, myAI);

		// Maintained buffs are read before ClearBuffAtTag wipes them, then handed to the incoming
		// character after the outgoing one is hidden.
		BuffData[] mainTainBuffs = myAI._buffManager.GetMainTainBuff();
		myAI._skillManager.ResetSkill();
		myAI._buffManager.ClearBuffAtTag();
		myAI._skillManager.ClearPermanentPassive();
		myAI._aniCtrl.StopAllEffects();
		myAI.cachedRootGameObject.SetActive(false);
		partyAI._buffManager.AddBuff(mainTainBuffs, true);
		TeamBuffManager.instance.CheckTeamBuff(partyAI);

		if(null != myAI.shadowAI)
		{
			myAI.shadowAI.ShadowTimer.OnEnd(true);
		}
		SharedData.RemoveEnableOwnShadow(myAI.csn);

		// From here GetMyPlayerAI returns the incoming character, and the csn slots are swapped to
		// match.
		SetMyPlayerAI(partyAI);
        playingIndex = partyAI.partyIndex;
        partyAI.ChangeSkillIcon();
		
		SharedData.swapMyCsn(index);
		SetCameraAI(partyAI);
		
		instance.AttachAudioListener(true);
		
		int iGrade = CharacterDataManager.GetCharacterGrade(partyAI.characterId);
		if(iGrade > 5)
		{
			string strVoice = CharacterDataManager.GetCharacterVoice(partyAI.characterId);
			AudioManager.PlayVoice(strVoice + "_01", 0.0f);
		}

        // 0 means no tag has happened yet, so only the first tag records its round; every tag adds
        // to the count.
        if (LevelScoreData.instance.firsttaground == 0)
            LevelScoreData.instance.firsttaground = LevelRoundData.instance.GetCurrentRound();
        LevelScoreData.instance.tagCount++;

        //버프 아이콘 새로 만들기 
        LevelUIManager.instance.DestoryBuffIcon();
		// Passive icons are rebuilt from the new controlled character's skills.
		for(int i = 0 , iMax = _myPlayerAI._skillManager.PassiveSkillList.Count ; i < iMax ; ++i)
        {
            LevelUIManager.instance.AddBuffIcon(_myPlayerAI._skillManager.PassiveSkillList[i], _myPlayerAI.csn, i);
        }
		
		//오디세이 버프 처리
		if(null != OrdealBuffManager.instance)
		{
			OrdealBuffManager.instance.AddBuffPlayer(partyAI);
		}

	
		}
		catch(System.Exception e)
		{
			CyraVan.DebugLog(string.Format("TagPlayer : {0}, stack : {1}", e.Message, e.StackTrace));
		}
		finally
		{	//삑났을때 무한변신전환 확률 막기.
			bTagging = false;
		}
		
		return true;
	}

	/// <summary>
	/// Called during a fade, it only sets bProcessTransform, and Update replays it later with the
	/// Transform_State animation. partyIndex 2 (bNoSound) skips the skill reset, listener move,
	/// camera switch and icon change, which apply only to the controlled character.
	/// </summary>
	public virtual void TransformPlayer(AI sourceAI, string transformAniName)
	{
		if (LevelUIManager.IsFading()) {
			SharedData.bProcessTransform = true;
			return;
		}
		if (GetMyPlayerAI().IsDead()) {
			return;
		}
		if (null == sourceAI) {
			return;
		}

        SharedData.AddEnabledTransformCsn(sourceAI.csn);
		
		bool bNoSound = false;
		if(2 == sourceAI.partyIndex)
		{
			bNoSound = true;
		}

		if(false == bNoSound)
		{
			CutSceneController.Instance.UseNextSkill = true;
			sourceAI._skillManager.ResetSkill();
			CutSceneController.Instance.UseNextSkill = false;
			instance.AttachAudioListener(false);
		}
		
		GameObject oldAICache = null;
			
		// Works only when the source has a prebuilt alternate form; otherwise the method ends with
		// nothing changed.
		if(null != sourceAI.transformAI)
		{
			oldAICache = sourceAI.transformAI.cachedRootGameObject;
		}
		
		if(null != oldAICache)
		{						
			// Scale, polymorph and thunderbolt effects on the source are undone and its material
			// restored before it is hidden.
			if(sourceAI._buffManager.IsExist(BuffType.Polymorph))
			{
				//변신기능 끄기.
				sourceAI.EndPolymorph();
			}
			if(sourceAI._buffManager.IsExist(BuffType.ScaleUp))
			{
				//커지기 끄기
				sourceAI.ResetScaleUp(0);
			}
			if(sourceAI._buffManager.IsExist(BuffType.ScaleDown))
			{
				sourceAI.ResetScaleDown(0);
			}			

			if(sourceAI._buffManager.IsExist(BuffType.thunderbolt))
			{
				sourceAI.ResetScaleDown(0);
			}			

			if (null != sourceAI._charMaterial) {
				sourceAI._charMaterial.RestoreMaterial();
			}
			
			// Swap: the source is hidden, and the alternate form starts idle at full HP, warped to
			// the source's spot and facing, and knocks nearby mobs back.
			sourceAI.cachedRootGameObject.SetActive(false);
			
			Vector3 newPosition = sourceAI.GetPosition();
			AI transformAI = oldAICache.GetComponent<Unit>().AI;
			transformAI.EnforceIdleState();
			oldAICache.SetActive(true);
			transformAI.status.hp = transformAI.status.maxhp;

			transformAI._navAgent.Warp(newPosition);
			transformAI.cachedRootTransform.rotation = sourceAI.GetRotation();
			GetExplosionAI(oldAICache, transformAI);			

			//고스틀리 에니메이션 완료 후 작동 방식 
			Trsnform_Ghastly(transformAI);

			// 변신 상태에서만 취할 수 있는 버프들은 유지
			List<BuffData> buffs = new List<BuffData>();
			// Buffs are copied out before the source is cleared. The sort moves Transform_Ready
			// and Transform_State to the front. List.Sort is unstable, so the other buffs may
			// change their relative order.
			sourceAI._buffManager.GetBuffList(ref buffs);
			sourceAI._buffManager.ClearAllBuff();
	
			// 정렬순서 다시 정돈후 부여 BUG 미리 막는 코드.
			buffs.Sort(
				(x1, x2) =>
				{
					if( x1.type == BuffType.Transform_Ready || x1.type == BuffType.Transform_State )
						return ( x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State ) ? 0 : -1;
					else if( x2.type == BuffType.Transform_Ready
					|| x2.type == BuffType.Transform_State )
						return 1;
					
					return 0;
				}
			);			
					
			transformAI._buffManager.AddBuff(buffs.ToArray(), true, true);
			TeamBuffManager.instance.CheckTeamBuff(transformAI);
			// Passive 스킬 COOL TIME 도 없애준다!
			transformAI._skillManager.ResetSkillCoolTime(false, transformAI.csn);
			
			// Only the controlled character moves the camera, switches monster targets to the new
			// form and turns on the beyond effect.
			if(false == bNoSound)
			{
				transformAI.ChangeSkillIcon();
				SwitchCharacterAI(sourceAI, transformAI);
				SetCameraAI(sourceAI.transformAI);
                HUDManager.instance.SetBeyondEffect(true);
			}

			if(false == transformAI._buffManager.IsExistPetrification())
			{
				transformAI._buffManager.ClearPertification();
			}
			
			// 변신하는 소리는 들리도록한다.
			if(false == bNoSound)
			{
				instance.AttachAudioListener(true);
			}

            // 변신 효과적용.
            if (null != transformAI)
            {
                // The transform clip plays first and the idle clip is queued after it. The choice
                // between wait and idle checks the source's clips.
                transformAI._aniCtrl.Play(transformAniName);
                if (sourceAI._aniCtrl.IsExist("wait"))
                {
                    transformAI._aniCtrl.PlayQueued("wait");
                }
                else
                {
                    transformAI._aniCtrl.PlayQueued("idle");
                }
				if(CutSceneController.IsCreate)
				{
					CutSceneController.Instance.SetAI(transformAI);
				}
            }

			if (SharedData.IsWorldDungeonStage() && (SharedData.autoPlay == false)) {
				Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, instance.GetMyPlayerAI());
			}

            // hp 를 리필하고 HP 바도 리힐링 
            if( transformAI.hpBar )
            {
                transformAI.hpBar.SetPreviousHP(transformAI.previousAI.status.hp, transformAI.previousAI.status.maxhp);
                transformAI.hpBar.SetHP(transformAI.status.hp, transformAI.status.maxhp);
            }
		}
	}
	
	//고스틀리 버프 (변신 직후 시행)
	public virtual void Trsnform_Ghastly(AI appearanceAI)
	{
		// For each passive in the previous form's Transform_Ghastly table, maxhp becomes
		// condParam2 rounded (1234.6 gives 1235) and hp is filled to it. With several entries, the
		// last one wins. The previous form's trsnformHp is zeroed.
		if (null == appearanceAI)
		{
			return;
		}
		
		if (appearanceAI.IsTransform_Ghastly)
		{
			if((null == appearanceAI.previousAI) 		        ||									
			   (null == appearanceAI.previousAI.passiveTable)   || 
			   (null == appearanceAI.passiveTable) || 
			   (null == appearanceAI.passiveTable)		        || 
			   (null == appearanceAI._skillManager) 	        ||
			   (null == appearanceAI.previousAI.passiveTable)   || 
			   (null == appearanceAI.previousAI._skillManager) )
				return;
			
			//hp를 체크
			if(appearanceAI.previousAI.passiveTable.ContainsKey(SkillCondition.Transform_Ghastly))
			{
				List<int> passiveTable = appearanceAI.previousAI.passiveTable[SkillCondition.Transform_Ghastly];
				
				for(int i = 0, iMax = passiveTable.Count; i < iMax; ++i)
				{
					int passiveInt = passiveTable[i];
					if (null != appearanceAI.previousAI._skillManager)
					{
						appearanceAI.status.maxhp = Mathf.RoundToInt(appearanceAI.previousAI._skillManager.PassiveSkillList[passiveInt].condParam2);
						appearanceAI.status.hp = appearanceAI.status.maxhp;
						SharedData.UpdateTrsnformHp(appearanceAI.status.maxhp);
						appearanceAI.previousAI.status.trsnformHp = 0;
						
						if(null != appearanceAI.previousAI.hpBar)
						{
							appearanceAI.previousAI.hpBar.SetPreviousHP(0, 1);
						}
					}
				}
			}
			
			//hp를체크
			if(null != appearanceAI.passiveTable && appearanceAI.passiveTable.ContainsKey(SkillCondition.Transform_Ghastly))
			{
				List<int> passiveTable = appearanceAI.passiveTable[SkillCondition.Transform_Ghastly];
				for(int i = 0, iMax = passiveTable.Count; i < iMax; ++i)
				{
					int passiveInt = passiveTable[i];
					if (null != appearanceAI._skillManager)
					{
						appearanceAI.status.trsnformHp = Mathf.RoundToInt(appearanceAI.status.maxhp);
						appearanceAI.SetTransFormGhastlyCoroutine(appearanceAI._skillManager.PassiveSkillList[passiveInt].condParam3);
					}
				}
			}
		}			
	}
	
	/// <summary>
	/// Called during a fade, it defers through bProcessRestoreTransform. bTransforming stays true
	/// for the whole call, so TagPlayer refuses meanwhile.
	/// </summary>
	public virtual void RestoreTransformPlayer(AI transformAI, bool bSound = true)
	{
		if (LevelUIManager.IsFading())
		{
			SharedData.bProcessRestoreTransform = true;
			return;
		}
		if (null == transformAI) {
			return;
		}
		if (GetMyPlayerAI().IsDead()) {
			return;
		}
		
		bTransforming = true;
			
		bool bNoSound = false;
		if(2 == transformAI.partyIndex){
			bNoSound = true;
		}
		
		// The transformed csn is kept before the switch, because it is removed from the
		// enabled-transform set once the original is back.
		long nowCsn = transformAI.csn;	
		
		if(false == bNoSound)
		{
			transformAI._skillManager.ResetSkill();
			instance.AttachAudioListener(false);
		}
		
		GameObject oldAICache = null;
		
		if(null != transformAI.previousAI)
		{
			oldAICache = transformAI.previousAI.cachedRootGameObject;
		}
		
		if(null != oldAICache)
		{
			if(transformAI._buffManager.IsExist(BuffType.Polymorph))
			{
				//폴리 기능 끄기.
				transformAI.EndPolymorph();
			}
			if(transformAI._buffManager.IsExist(BuffType.ScaleUp))
			{
				//커지기 끄기
				transformAI.ResetScaleUp(0);
			}
			if(transformAI._buffManager.IsExist(BuffType.ScaleDown))
			{
				transformAI.ResetScaleDown(0);
			}
			
			if(transformAI._buffManager.IsExist(BuffType.thunderbolt))
			{
				transformAI.ResetScaleDown(0);
			}
					
			// Reverse swap: the form is hidden and the original is shown at the form's position
			// and facing.
			transformAI.cachedRootGameObject.SetActive(false);
			
			oldAICache.SetActive(true);
			transformAI.EnforceIdleState();
			Vector3 newPosition = transformAI.GetPosition();
			AI originalAI = oldAICache.GetComponent<Unit>().AI;

			originalAI._navAgent.Warp(newPosition);
			SharedData.RemoveEnableTransformCsn(nowCsn);
			originalAI.cachedRootTransform.rotation = transformAI.GetRotation();
			
			// The Transform_State buff's skill index tells which passive icon and cooldown to
			// switch off on the original.
			BuffData buffData = transformAI._buffManager.GetBuffData(BuffType.Transform_State);
			if (null != buffData){			
				PassiveSkillData pSkillData = originalAI._skillManager.GetPassiveSkillData(buffData.skillIndex);		
				if (null != pSkillData) {
					LevelUIManager.instance.OffBuffIcon(pSkillData, originalAI.csn, buffData.skillIndex);
					CooltimeManager.instance.SetMyPassiveSkillOff(originalAI.csn, buffData.skillIndex);
				}
			}

			// Transform buffs are dropped before the rest are copied, so the original does not
			// come back still marked as transformed.
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);
			List<BuffData> buffs = new List<BuffData>();
			transformAI._buffManager.GetBuffList(ref buffs);
			transformAI._buffManager.ClearAllBuff();
		
			originalAI._buffManager.AddBuff(buffs.ToArray(), true);
			
			//고스트리 초기화 예외시 버그 체크
			transformAI.status.trsnformHp = 0;
			originalAI.status.trsnformHp = 0;
			
			TeamBuffManager.instance.CheckTeamBuff(originalAI);			
			// Passive 스킬 COOL TIME 도 없애준다!
			originalAI._skillManager.ResetSkillCoolTime(false, originalAI.csn);
			
			if(false == bNoSound)
			{
				originalAI.ChangeSkillIcon();
				SwitchCharacterAI(transformAI, originalAI);
				SetCameraAI(originalAI);
                HUDManager.instance.SetBeyondEffect(false);
			}

			originalAI._aniCtrl.SendEffectSignal("transform_end", 0);
			if(CutSceneController.IsCreate)
			{
				CutSceneController.Instance.SetAI(originalAI);
			}

			
			if(false == bNoSound)
			{
				instance.AttachAudioListener(true);
			}
			
			// Update's deferred restore passes true for the sound; TagPlayer passes false.
			if(bSound){
				AudioManager.PlaySFX("summon_friend");
			}
		}

		// The compass is reattached even when no original form was found.
		if (SharedData.IsWorldDungeonStage() && (SharedData.autoPlay == false)) {
			Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NAVI, instance.GetMyPlayerAI());
		}
		bTransforming = false;
	}
	
	/// <summary>
	/// The mob version of TransformPlayer. The round's mob list gets the new form in place of the
	/// source. Stats come from the source, then atk, def and maxhp are set to the defaults scaled
	/// by param1, param2 and param3.
	/// </summary>
	public void TransformMob(AI sourceAI, ref BuffData buffData)
	{
		GameObject oldAICache = null;
		
		if(null != sourceAI.transformAI)
		{
			oldAICache = sourceAI.transformAI.cachedRootGameObject;
		}
		
		if(null != oldAICache)
		{				
			if(sourceAI._buffManager.IsExist(BuffType.Polymorph))
			{
				//변신기능 끄기.
				sourceAI.EndPolymorph();
			}
			if(sourceAI._buffManager.IsExist(BuffType.ScaleUp))
			{
				//커지기 끄기
				sourceAI.ResetScaleUp(0);
			}
			if(sourceAI._buffManager.IsExist(BuffType.ScaleDown))
			{
				sourceAI.ResetScaleDown(0);
			}			

			if(sourceAI._buffManager.IsExist(BuffType.thunderbolt))
			{
				sourceAI.ResetScaleDown(0);
			}			

			if (null != sourceAI._charMaterial) {
				sourceAI._charMaterial.RestoreMaterial();
			}
			
			sourceAI.cachedRootGameObject.SetActive(false);
			LevelRoundData.instance.RemoveMob(sourceAI);
			Vector3 newPosition = sourceAI.GetPosition();
			AI transformAI = oldAICache.GetComponent<Unit>().AI;
			transformAI.EnforceIdleState();
			oldAICache.SetActive(true);
			transformAI.AddComponents();
			LevelRoundData.instance.AddMob(transformAI);
			transformAI.status = new CharacterStatus(sourceAI.status, true);
			transformAI.status.setAI(transformAI);
			transformAI.status.level = sourceAI.status.level;
			
			//수치 계산
			transformAI.status.atk = System.Convert.ToInt32 (((float)transformAI.status.defalutAtk * buffData.param1));
			transformAI.status.def = System.Convert.ToInt32(((float)transformAI.status.defalutDef * buffData.param2));

			transformAI.status.maxhp = System.Convert.ToInt32(((float)transformAI.status.defalutMaxHp * buffData.param3));
			transformAI.status.hp = transformAI.status.maxhp;
			
			transformAI._navAgent.Warp(newPosition);
			transformAI.cachedRootTransform.rotation = sourceAI.GetRotation();
			List<BuffData> buffs = new List<BuffData>();
			sourceAI._buffManager.GetBuffList(ref buffs);
			sourceAI._buffManager.ClearAllBuff();
			sourceAI._skillManager.InitSkillIndex();
			
			// 정렬순서 다시 정돈후 부여 BUG 미리 막는 코드.
			buffs.Sort(
				(x1, x2) =>
				{
					if( x1.type == BuffType.Transform_Ready || x1.type == BuffType.Transform_State )
						return ( x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State ) ? 0 : -1;
					else if( x2.type == BuffType.Transform_Ready
					|| x2.type == BuffType.Transform_State )
						return 1;
					
					return 0;
				}
			);
			
			
			transformAI._buffManager.AddBuff(buffs.ToArray(), true, true);
						
			// The player, and the summon while one is active, retarget from the old mob to its new
			// form.
			SwitchTargetAI(_myPlayerAI, sourceAI, transformAI);
			if(_isSummon)
			{
				SwitchTargetAI(_summonAI, sourceAI, transformAI);
			}
			
			if(false == transformAI._buffManager.IsExistPetrification())
			{
				transformAI._buffManager.ClearPertification();
			}
			
			// 변신 애니팅 효과.
			if(null != transformAI)
			{
				transformAI._aniCtrl.Play(buffData.paramString);
                if (sourceAI._aniCtrl.IsExist("wait"))
                {
                    transformAI._aniCtrl.PlayQueued("wait");
                }
                else
                {
                    transformAI._aniCtrl.PlayQueued("idle");
                }
			}
		}
	}
	
	
	/// <summary>
	/// Reverses TransformMob without recomputing stats. Both forms are swapped in the round's mob
	/// list, and attackers retarget to the original.
	/// </summary>
	public void RestoreTransformMob(AI transformAI, bool bSound = true)
	{
		if (null == transformAI) {
			return;
		}
		
		GameObject oldAICache = null;
		
		if(null != transformAI.previousAI)
		{
			oldAICache = transformAI.previousAI.cachedRootGameObject;
		}
		
		if(null != oldAICache)
		{				
			if(transformAI._buffManager.IsExist(BuffType.Polymorph))
			{
				//폴리 기능 끄기.
				transformAI.EndPolymorph();
			}
			if(transformAI._buffManager.IsExist(BuffType.ScaleUp))
			{
				//커지기 끄기
				transformAI.ResetScaleUp(0);
			}
			if(transformAI._buffManager.IsExist(BuffType.ScaleDown))
			{
				transformAI.ResetScaleDown(0);
			}
			if(transformAI._buffManager.IsExist(BuffType.thunderbolt))
			{
				transformAI.ResetScaleDown(0);
			}
			
			transformAI.cachedRootGameObject.SetActive(false);
			LevelRoundData.instance.RemoveMob(transformAI);
			oldAICache.SetActive(true);
			transformAI.EnforceIdleState();
			Vector3 newPosition = transformAI.GetPosition();
			AI originalAI = oldAICache.GetComponent<Unit>().AI;
			LevelRoundData.instance.AddMob(originalAI);
			originalAI._navAgent.Warp(newPosition);
			originalAI.cachedRootTransform.rotation = transformAI.GetRotation();
			
			
			SwitchTargetAI(_myPlayerAI, transformAI, originalAI);
			if(_isSummon)
			{
				SwitchTargetAI(_summonAI, transformAI, originalAI);
			}
			
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);
			
			List<BuffData> buffs = new List<BuffData>();
			transformAI._buffManager.GetBuffList(ref buffs);
			transformAI._buffManager.ClearAllBuff();
		
			originalAI._buffManager.AddBuff(buffs.ToArray(), true);
			
			// 변신 돌아온 효과.
			originalAI._aniCtrl.SendEffectSignal("transform_end", 0);
		}
	}
	
	/// <summary>
	/// Retargets only a living targetAI whose target is the source. Its active shadow follows when
	/// it targeted the same source.
	/// </summary>
	private void SwitchTargetAI(AI targetAI, AI sourceAI, AI appearanceAI) {
		if (null == targetAI) {
			return;
		}
	
		if (targetAI.IsDead()) {
			return ;
		}
		if(targetAI.targetObject == sourceAI.cachedRootGameObject)
		{
			targetAI.SetTargetObject(appearanceAI.cachedRootGameObject, -1, false, true);
			if( null != targetAI.shadowAI &&
				targetAI.shadowAI.cachedRootGameObject.activeInHierarchy &&
				targetAI.shadowAI.targetObject == sourceAI.cachedRootGameObject )
			{
				targetAI.shadowAI.SetTargetObject(appearanceAI.cachedRootGameObject, -1, false, true);
			}
		}
	}
	
	/// <summary>
	/// Adds an icon for every passive of the controlled AI without checking for existing ones.
	/// </summary>
	public void AddPassiveIcons() {
		if (null == _myPlayerAI) {
			return;
		}
		//버프 스킬 = 패시브 추가 
		for(int i = 0, iMax = _myPlayerAI._skillManager.PassiveSkillList.Count ; i < iMax ; ++i)
        {
    		LevelUIManager.instance.AddBuffIcon(_myPlayerAI._skillManager.PassiveSkillList[i], _myPlayerAI.csn, i);
        }
	}
	
	/// <summary>
	/// Applies the current level's bonus stat for this buff type, if the level defines one.
	/// currentLevel must be valid.
	/// </summary>
	public void SetBonusBuff(ref BuffData buff) {
		LevelListData levelData = GetNowLevelListData();
		if (levelData != null) {
			BonusBuffData bonusBuffData = levelData.GetBonusBuffData(buff.type);
			if (null != bonusBuffData) {
				buff.SetBonusStat(bonusBuffData);
			}
		}
	}
	
	//------------------------- tag ---------------------
	private void SwitchCharacterAI(AI sourceAI, AI appearanceAI) {
		_myPlayerAI = appearanceAI;
		if (_monsterAIList != null) {
			for (int i = 0, iMax = _monsterAIList.Count ; i < iMax ; ++i) {
				AI mobAI = _monsterAIList[i];
				if (true != mobAI.IsDead() &&
					mobAI.targetObject == sourceAI.cachedRootGameObject) {
					mobAI.SetTargetObject(appearanceAI.cachedRootGameObject, -1, false, true);
				}
			}
		}
	}

	/// <summary>
	/// Indices 0 and 1 only; any other index throws.
	/// </summary>
	public bool isTagCooltime(int tagIndex) {
		return tagCooltime[tagIndex];
	}
	public void SetTagCooltime(int tagIndex, bool isCooltime) {
		tagCooltime[tagIndex] = isCooltime;
	}


	//------------------------- summon ------------------
	public bool isSummoning() {
		return _isSummon;
	}

	/// <summary>
	/// false when nothing is linked. Inactive linked objects are ignored, so the result is true
	/// when every active one is dead, and also when none is active.
	/// </summary>
	public bool IsAllPartyDead() {
		if (_myPlayerAI.linkedObjects == null) {
			return false;
		}
		if(_myPlayerAI.linkedObjects.Length == 0)
		{
			return false;
		}

		for (int i = 0, iMax = _myPlayerAI.linkedObjects.Length ; i < iMax ; ++i) {
			GameObject linkedObj = _myPlayerAI.linkedObjects[i];
			if (linkedObj.activeSelf) {
				if (false == linkedObj.GetComponent<Unit>().AI.IsDead()) {
					return false;
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// The level's own bgm name wins; an empty name falls back to the mode and theme table. Unused
	/// assets are unloaded afterwards.
	/// </summary>
	protected void PlayBGM() {
		AudioClip bgmClip = null;
		string bgmString = GetBgmString(currentLevel);
		
		if (string.IsNullOrEmpty(bgmString)) {
			bgmClip = PlayBGMOld();
		} else {
			bgmClip = BgmManager.GetBgmClip(bgmString);
		}
		AudioManager.PlayBGM(bgmClip, true);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// An out-of-range index, including -1 during a restart, gives an empty string, which selects
	/// the fallback table.
	/// </summary>
	private string GetBgmString(int a_index) {
		if (a_index < 0 || a_index >= levelList.Length) {
			return string.Empty;
		}
		
		return levelList[a_index].bgm;
	}

	protected AudioClip PlayBGMOld() {
		AudioClip bgmClip = null;
		GameMode gameMode = SharedData.GetGameMode();
		// The last level plays the boss variant. Example: with 3 levels, currentLevel 2 gives
		// isLastLevel true.
		bool isLastLevel = currentLevel >= (levelList.Length - 1);
		if (gameMode == GameMode.None) {
			if (CommonUtil.IsTutorialStage(SharedData.stageIndex)) {
				bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.TutorialStage);
			} else {
				switch (CommonUtil.GetStageTheme(SharedData.stageIndex)) {
					case StageTheme.Nature:
					default:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Nature:BgmManager.BgmIndex.NatureBoss);
						break;
					case StageTheme.Swamp:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Swamp:BgmManager.BgmIndex.SwampBoss);
						break;
					case StageTheme.Darkness:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Dark:BgmManager.BgmIndex.DarkBoss);
						break;
					case StageTheme.Fire:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Lava:BgmManager.BgmIndex.LavaBoss);
						break;
					case StageTheme.Star:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Ice:BgmManager.BgmIndex.IceBoss);
						break;
					case StageTheme.Daily:
						bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.Daily1:BgmManager.BgmIndex.Daily1Boss);
						break;
					case StageTheme.Event:
						// Specific event stages get their own track; any other event stage uses
						// Event4.
						if (SharedData.stageIndex == 90121) {
							bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Event1);
						} else if (SharedData.stageIndex == 90122) {
							bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Event2);
						} else if (SharedData.stageIndex == 90123) {
							bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Event3);
						} else if (SharedData.stageIndex == 90124) {// NewYear
							bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.NewYear);
						} else {
							bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Event4);
						}
						break;
				}
			}
		} else if (gameMode == GameMode.Hell) {
			switch (CommonUtil.GetHeroStageDungeonTheme(SharedData.stageIndex)) {
				case StageTheme.Nature:
				default:
					bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeroNature);
					break;
				case StageTheme.Swamp:
					bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeroSwamp);
					break;
				case StageTheme.Darkness:
					bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeroDark);
					break;
				case StageTheme.Fire:
					bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeroFire);
					break;
				case StageTheme.Star:
					bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeroStar);
					break;
			}
		} else if(gameMode == GameMode.Frontier){
			switch (CommonUtil.GetStageTheme(SharedData.stageIndex)) {
				case StageTheme.WorldFrontier:
				default:
					bgmClip = BgmManager.GetBgmClip((!isLastLevel) ? BgmManager.BgmIndex.WorldTown : BgmManager.BgmIndex.WorldTownBoss);
					break;
				case StageTheme.WorldSwamp:
					bgmClip = BgmManager.GetBgmClip((!isLastLevel) ? BgmManager.BgmIndex.WorldRuins : BgmManager.BgmIndex.WorldRuinsBoss);
					break;
				case StageTheme.WorldFortress:
					bgmClip = BgmManager.GetBgmClip((!isLastLevel) ? BgmManager.BgmIndex.WorldForest : BgmManager.BgmIndex.WorldForestBoss);
					break;
				case StageTheme.WorldLava:
					bgmClip = BgmManager.GetBgmClip((!isLastLevel) ? BgmManager.BgmIndex.WorldMonument : BgmManager.BgmIndex.WorldMonumentBoss);
					break;
				case StageTheme.WorldMineral:
					bgmClip = BgmManager.GetBgmClip((!isLastLevel) ? BgmManager.BgmIndex.WorldGolf : BgmManager.BgmIndex.WorldGolfBoss);
					break;
			}
	    } else if (gameMode == GameMode.DespairWorld) {
			bgmClip = BgmManager.GetBgmClip((!isLastLevel)?BgmManager.BgmIndex.ExpWorld: BgmManager.BgmIndex.ExpWorldBoss);
		} else if (gameMode == GameMode.Heaven) {
			bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.HeavenStage);
		}else if (gameMode == GameMode.Orient) {
			bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.OrientStage);
		}else if(gameMode == GameMode.PvP){			
			// Grand Arena uses the arena track; every other PvP mode uses the standard PvP track.
			if (SharedData.pvpMode != PVP_Mode.GrandArena)
			{
				bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.PVP);
			}
			else
			{
				bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Arena);
			}
		} else if(gameMode == GameMode.BossRaid) {
            bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Raid1);
        } else if(gameMode == GameMode.AWRaid) {
            bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.AWRaid_1);
        } else if(gameMode == GameMode.UnderTemple || gameMode == GameMode.EventDescent || gameMode == GameMode.LiPin) {
            bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Undertemple);
        } else {
			bgmClip = BgmManager.GetBgmClip(BgmManager.BgmIndex.Battle);
		}
		return bgmClip;
	}
	
	/// <summary>
	/// Example: with 3 levels, currentLevel 1 gives true and 2 gives false.
	/// </summary>
	public bool IsAbleLoadNextLevel(){
		return (levelList.Length > currentLevel + 1)?true:false;
	}

	/// <summary>
	/// In None and Hell modes it does nothing on the last level; other modes continue. The actual
	/// load happens in OnFadeOutComplete after the fade-out.
	/// </summary>
	public virtual void NextLevel() {
		GameMode gameMode = SharedData.GetGameMode();
		if (gameMode == GameMode.None || gameMode == GameMode.Hell) {
			if (currentLevel >= levelList.Length - 1) {
				return ;
			}
		}
		
		AI myPlayerAI = GetMyPlayerAI();
		// An active shadow's remaining time is saved so the next level can bring it back.
		if (null != myPlayerAI && null != myPlayerAI.shadowAI && myPlayerAI.shadowAI.cachedRootGameObject.activeInHierarchy)
		{
			SharedData.AddEnabledShadowCsn(myPlayerAI.shadowAI.csn, myPlayerAI.shadowAI.ShadowTimer.remainTime);
		}
		
		LevelUIManager.instance.FadeOut();
		_monsterAIList = null; 
		LevelRoundData.instance.ClearMobAIList();	
	}

	/// <summary>
	/// Runs after a fade-out. Game over goes to the lobby. Otherwise the player and summon buffs
	/// are saved to shared data before the level is replaced.
	/// </summary>
	private void OnFadeOutComplete() {
		activeSkillCheckAIList.Clear();
		if (!isGameOver_) {
			GameMode gameMode = SharedData.GetGameMode();
			if(null != _myPlayerAI)
			{
				_myPlayerAI._buffManager.GetBuffList(ref SharedData.myPlayerBuffList);
			}
			if(null != _summonAI)
			{
				_summonAI._buffManager.GetBuffList(ref SharedData.friendBuffList);
			}
			// Level-based modes advance within the stage. A restart (restarting with currentLevel
			// -1) first reloads the round data and stage and re-enables level 0, then calls
			// OnRestart.
			if (SharedData.IsWorldDungeonStage(gameMode) || SharedData.IsEventDefence() || gameMode == GameMode.LiPin) {
				if (SharedData.restarting && currentLevel == -1) {
					LevelRoundData.instance.ResetRoundDataList();
					LoadStage(SharedData.stageIndex);
					CommonUtil.LoadStageAnimation(SharedData.stageIndex, ref aniDic);
					EnableLevel(currentLevel + 1);
					OnRestart();
				} else {
					EnableLevel(currentLevel + 1);
				}
			} else {
				// Other modes load the next stage file (currentTheme + 1) and start it at level 0.
				// In PvP, Restart's decrement makes this the same stage.
				LoadStage(currentTheme + 1);
				CommonUtil.LoadStageAnimation(SharedData.stageIndex, ref aniDic);
				EnableLevel(0);
				if (SharedData.restarting) {
					OnRestart();
				}
			}
		} else {
			ExitGame("lobby_main");
		}
	}
	/// <summary>
	/// After the wait, the zoom toggle event is sent only when the zoomInOut setting is 0.
	/// </summary>
	IEnumerator SetZoomIn(float wait) {
		yield return new WaitForSeconds(wait);
		if(Monster.TManager<GameConfig>.Instance.zoomInOut == 0)
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.ZOOMINIT_TOGGLED));
	}
	/// <summary>
	/// Time is set back to normal speed, because the clear sequence may have left it at 0.5.
	/// </summary>
	public void ExitGame()
	{
		isGameOver_ = true;
		ExitGame("lobby_main");
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// A null list gives false; null entries are skipped; an empty list gives true.
	/// </summary>
	public bool IsAllMonsterDead() {
		if (_monsterAIList == null) {
			return false;
		}
		for (int i = 0, iMax = _monsterAIList.Count ; i < iMax ; ++i) {
			AI mobAI = _monsterAIList[i];
			if (mobAI != null) {
			    if (!mobAI.IsDead())
				{
					
					return false;
				}
			}
		}
		return true;
	}

    /// <summary>
    /// Kills only living character AIs. Passing false spares bosses.
    /// </summary>
    public virtual void GotoDieAllMonster(bool isBossDie = true)
    {
        if (_monsterAIList == null)
        {
            return;
        }
        for (int i = 0, iMax = _monsterAIList.Count; i < iMax; ++i)
        {
            AI mobAI = _monsterAIList[i];
            if (mobAI != null && mobAI.IsDead() == false && mobAI.IsCharacter() == true)
            {
                if (isBossDie == false && mobAI.IsBoss() == true)
                    continue;
                mobAI.GotoDie(true, false);
            }
        }
    }

	/// <summary>
	/// A null list counts as the final level. Example: with 3 levels, only currentLevel 2 is final.
	/// </summary>
	public bool IsFinalLevel() {
		return (null == levelList) ? true : currentLevel == (levelList.Length - 1);
	}
	
	public float GetClearTime() {
        return (null == levelList) ? 0.0f : levelList[currentLevel].cleartime;
	}
	
	public GameObject GetMyPlayer() {
		if (null == _myPlayerAI) {
			return null;
		}
		return _myPlayerAI.cachedRootGameObject;
	}

	public virtual AI GetMyPlayerAI() {
		return _myPlayerAI;		
	}

	public GameObject[] GetPartyList()
	{
		return _myPlayerAI.linkedObjects;		
	}

	/// <summary>
	/// Returns null for an index outside the two slots, so callers can pass any int.
	/// </summary>
	public AI GetDeckPlayerAI(int i) {
		if (i < 0 || i >= _deckPlayerAI.Length) {
			return null;
		}
		return _deckPlayerAI[i];
	}

	public AI[] GetDeckPlayerAIList() {
		return _deckPlayerAI;
	}
	
	/// <summary>
	/// No bounds check here, so i must be 0 or 1. At creation in CHANCELAND the HP bar uses the
	/// stored percentage × 0.01 (75 gives 0.75); in other PvE modes it uses hp / maxhp.
	/// </summary>
	public void SetDeckPlayerAI(int i, AI _deckAI, bool playerCreateTime = false) {
		_deckPlayerAI[i] = _deckAI;

		if(null != _deckAI)
		{
			if(playerCreateTime && SharedData.GetGameMode() == GameMode.CHANCELAND)
			{
				WWWPacket.ChanceLandCharacterData characterData = ChanceLandDataManager.instance.GetChanceLandCharacterData(_deckAI.csn);
				if(null != characterData)
				{
					LevelUIManager.instance.SetPartyMemberHP(_deckAI.csn, (((float)characterData.hp) * 0.01f));
				}
			}
			else if(SharedData.IsPvEMode())
			{
				LevelUIManager.instance.SetPartyMemberHP(_deckAI.csn, (((float)_deckAI.status.hp) / ((float)_deckAI.status.maxhp)));
			}
		}
	}
	
	public void SetSummonAI(AI _ai) {
		_summonAI = _ai;
	}

	public AI GetSummonAI() {
		return _summonAI;
	}

	public void SetPetAI(AI _ai) {
		_myPetAI = _ai;
	}

	public AI GetPetAI() {
		return _myPetAI;
	}
	
	/// <summary>
	/// Order: the controlled AI, then each active linked party member, plus that member's alternate
	/// form when it is active.
	/// </summary>
	public virtual List<AI> GetPlayerAIList() {
		_playerAIList.Clear();
		if (null != _myPlayerAI) {
			_playerAIList.Add(_myPlayerAI);
			if (null != _myPlayerAI.linkedObjects) {
				for (int i = 0, iMax = _myPlayerAI.linkedObjects.Length ; i < iMax ; ++i) {
					AI sAI = _myPlayerAI.linkedObjects[i].GetComponent<Unit>().AI;
					if(null != sAI)
					{
						if (true == _myPlayerAI.linkedObjects[i].activeInHierarchy)
						{
							_playerAIList.Add(sAI);
						}
						if(null != sAI.transformAI && true == sAI.transformAI.gameObject.activeInHierarchy)
						{
							_playerAIList.Add(sAI.transformAI);
						}
					}
						
				}
			}
		} else {
			Debug.LogWarning("_myPlayerAI has null.");
		}
		return _playerAIList;
	}
	/// <summary>
	/// Keeps the living player AIs whose character data has the requested attack type.
	/// </summary>
	public virtual List<AI> GetAI_AttackType(CharacterAttackType a_type)
	{
		List<AI> _playerAIList = GetPlayerAIList();
		List<AI> _targetList = new List<AI>();
		int _size = _playerAIList.Count;
		for(int i =0 ;i <_size;++i){
			AI ai = _playerAIList[i];
			CharacterData _cData = FriendManager.instance.GetMyCharacterData(ai.csn);
			if(ai != null && !ai.IsDead() && _cData.characterAttackType == a_type){
				_targetList.Add(ai);
			}
		}
		return _targetList;
	}

	public virtual List<AI> GetMonsterAIList() {
		return _monsterAIList;
	}

	/// <summary>
	/// _firstList holds the caster's opponents and _secondList its allies, chosen from PvP or PvE
	/// lists by the caster's side. Hit types outside the listed ones leave the result null.
	/// </summary>
	public virtual List<AI> GetTargetAIList(AI _ai, TargetHitType targetHitType) {
		List<AI> _firstList = null;
		List<AI> _secondList = null;
		List<AI> _thirdList = null;
		
		if (SharedData.IsPvPMode()) {	// for PvP
			if (_ai.IsPvPPlayer()) {
				_firstList = instance.GetEnemyAIList();
				_secondList = instance.GetPvPAIList();
			} else if (_ai.IsEnemy()) {
				_firstList = instance.GetPvPAIList();
				_secondList = instance.GetEnemyAIList();
			}
		} else {						// for PvE
			if (_ai.IsPlayer()) {
				_firstList = instance.GetMonsterAIList();
				_secondList = instance.GetPlayerAIList();
			} else {
				_firstList = instance.GetPlayerAIList();
				_secondList = instance.GetMonsterAIList();			
			}
		}
		
		if ((targetHitType == TargetHitType.Enemy) || (targetHitType == TargetHitType.EnemyExcludeCaster)) {
			_thirdList = _firstList;
		} else if ((targetHitType == TargetHitType.Ally) || (targetHitType == TargetHitType.AllyExcludeCaster)) {
			_thirdList = _secondList;
		} else if ((targetHitType == TargetHitType.All) || (targetHitType == TargetHitType.AllExcludeCaster)) {
			List<AI> tempAIList = new List<AI>();
			if (null != _firstList) {
				tempAIList.AddRange(_firstList);
			}
			if (null != _secondList) {
				tempAIList.AddRange(_secondList);
			}
			_thirdList = tempAIList;
		}

		if ((targetHitType == TargetHitType.EnemyExcludeCaster)
			|| (targetHitType == TargetHitType.AllyExcludeCaster)
			|| (targetHitType == TargetHitType.AllExcludeCaster)) {
			// FindAll returns a new list without the caster, so the shared lists are left
			// unchanged.
			return _thirdList.FindAll(x => x != _ai);		// exclude myself

		}
		
		return _thirdList;
	}

	/// <summary>
	/// The own player is always processed; any other target only when d &lt; dist.
	/// </summary>
	public virtual bool IsProcessTarget(GameObject target, float d, float dist) {
		return (target != null && (target == GetMyPlayer())) || d < dist;
	}
	
	/// <summary>
	/// Runs OnEndGame cleanup, then changes the scene to "lobby_main".
	/// </summary>
	public void ExitGame(string nextLevel) {
		OnEndGame();
		Monster.SceneManager.ChangeScene("lobby_main", true);
		
	}
	protected virtual void OnEndGame() {
		FriendManager.instance.myData.randomitemid = 0;
		SharedData.autoEnchant = false;
	}
	/// <summary>Attaches the listener to the player.</summary>
	public void AttachAudioListener()
	{
		AttachAudioListener(true);
	}

	/// <summary>
	/// The listener is a child object that moves between this manager and the player. Attaching
	/// searches the manager's children and zeroes the local pose; detaching searches the player's
	/// children. Without a player nothing moves.
	/// </summary>
	public virtual void AttachAudioListener(bool bAttach) {
		GameObject myPlayer = GetMyPlayer();
		if (null == myPlayer) {
			return;
		}

		if (bAttach) {
			AudioListener al = GetComponentInChildren<AudioListener>();
			if (null == al) {
				return;
			}
			al.transform.parent = myPlayer.transform;
			al.transform.localPosition = Vector3.zero;
			al.transform.localRotation = Quaternion.identity;
		} else {
			AudioListener al = myPlayer.GetComponentInChildren<AudioListener>();
			if (null == al) {
				return;
			}
			al.transform.parent = this.gameObject.transform;
		}
	}

	public virtual bool IsUpdateEnabled() {
		return updateEnabled_;
	}
	
	public bool IsGameOver(){
		return isGameOver_;
	}
	
	/// <summary>
	/// Static, so it depends on instance being set. A dead controlled player keeps hp 0 after the
	/// status reset, so leveling up does not revive it.
	/// </summary>
	public static void LevelUpPlayer(long mycsn, int ctype, int level) {
		if (SharedData.myCsn == mycsn) {
			if (instance._myPlayerAI.IsDead()) {
				instance._myPlayerAI.ResetStatus(level, CharacterType.Player);
				instance._myPlayerAI.status.hp = 0;
			} else {
				instance._myPlayerAI.ResetStatus(level, CharacterType.Player);
			}

			instance._myPlayerAI.LevelUpEffect();
		} else {
			// Otherwise the first deck member with this characterId is reset, and its HP is shown
			// full in the UI and shared data.
			for (int i = 0 ; i < 2 ; i++) {
				AI partyAI = instance.GetDeckPlayerAI(i);
				if (partyAI != null && partyAI.characterId == ctype) {
					partyAI.ResetStatus(level, CharacterType.Player);
					LevelUIManager.instance.UpdateTagHPbar(i, 1F);
					SharedData.UpdatePartyHP(i, partyAI.status.maxhp);
					break;
				}
			}
		}
	}
	
	public virtual void HumanBomb() {
	}
	
	/// <summary>
	/// The camera follows the given AI's root object when a PlayerTargetCamera exists.
	/// </summary>
	public virtual void SetCameraAI(AI _ai) {
		PlayerTargetCamera targetCam = PlayerTargetCamera.instance;
		if(null != targetCam)
		{
			targetCam.targetObject = _ai.cachedRootGameObject;
		}
	}

	/// <summary>
	/// PvP list accessors. In this base class they return null or do nothing.
	/// </summary>
	public virtual List<AI> GetPvPAIList(){
		return null;
	}

	public virtual List<AI> GetEnemyAIList(){
		return null;
	}

	public virtual AI GetPvPAI(int index){
		return null;
	}
	
	public virtual AI GetEnemyAI(int index){
		return null;
	}

	public virtual AI GetAI(long csn) {
		return null;
	}

	public virtual void AddMyAI(AI _ai){}
	
	public virtual void AddMyPvPAI(AI _ai){}
	
	public virtual void AddEnemyPvPAI(AI _ai){}
	
	public virtual void AddEnemyDeadCount(){}
	
	public virtual void AddPvPDeadCount(){}

	public virtual List<AI> GetPvPPetAIList(){
		return null;
	}
	
	public virtual List<AI> GetEnemyAIPetList(){
		return null;
	}
	
	public virtual void AddMyPetAI(AI _ai){}
	
	public virtual void AddMyPvPPetAI(AI _ai){}
	
	public virtual void AddEnemyPvPPetAI(AI _ai){}

	public virtual ResultPvP GetResultPvP() {
		return ResultPvP.Draw;
	}
	public virtual float GetPowerUpRate() {
		return 0;
	}

	public void SetUpdateEnabled(bool _enabled) {
		updateEnabled_ = _enabled;
	}
	
	public bool isControlEnabled() {
		return controlEnabled_;
	}
	
	public void SetControlEnabled(bool _enabled) {
		controlEnabled_ = _enabled;
	}

	public void ToggleControlEnabled() {
		if(controlEnabled_)
			controlEnabled_ = false;
		else{
			controlEnabled_ = true;
		}
	}
	
	public bool isSkillClickEnabled() {
		return skillClickEnabled_;
	}
	
	public void SetSkillClickEnabled(bool _enabled) {
		skillClickEnabled_ = _enabled;
	}

	public virtual void AddBossDamage(int damage) {}
	
	public virtual int GetTotalBossDamage() {
		return 0;
	}
	
	public virtual void AddScore(AI ai, long score) {}

	public virtual bool IsBossBerserkEnabled() {
		return false;
	}
	
	public virtual void SetBossBerserk(AI ai) {
	}
	
	public virtual float GetMobEnchantRate() {
		return 0;
	}

	/// <summary>
	/// ElapsedPlayTime stores its value in this wrapper and reads it back through get().
	/// UpdatePlayTime adds one frame's delta per call.
	/// </summary>
	private TORRALOR.TorraLorFloat _elpasedPlayTime = new TORRALOR.TorraLorFloat(0f);
	
	protected void UpdatePlayTime() {
		ElapsedPlayTime += Time.deltaTime;
	}

    /// <summary>
    /// For legacy Animation objects: "succ" plays only if present, with "wait" queued after it.
    /// </summary>
    protected virtual void PlaySuccessAnimation(GameObject characterObj)
	{
		if(null != characterObj)
		{
			Animation anim = characterObj.GetComponentInChildren<Animation>();
			if(null == anim)
				return;

			if (CommonUtil.HasClip(ref anim, "succ")) {
				anim.Play("succ");
			}
			if (CommonUtil.HasClip(ref anim, "wait")) {
				anim.PlayQueued("wait");
			}
		}
	}
	
	/// <summary>
	/// The AI overload goes through its animation controller and plays "succ" once before queuing
	/// "wait".
	/// </summary>
	protected virtual void PlaySuccessAnimation(AI ai) {
		if (null != ai && null != ai._aniCtrl)
		{
			ai._aniCtrl.PlayWithCheckLoop("succ", false);

			ai._aniCtrl.PlayQueued("wait");
		}
	}
	
	public virtual void SaveAllInfo() {

	}
	
	public virtual void OnUseSkill() {
		
	}
	
	public float ElapsedPlayTime
    {
        get { return _elpasedPlayTime.get(); }
        set { _elpasedPlayTime.set(value); }
    }
	
	/// <summary>
	/// Returns the deck slot whose tag button HP is lowest and strictly below limitHP, or -1.
	/// Example: rates 0.6 and 0.4 with limit 1 give 1; with limit 0.3 they give -1. Ties keep the
	/// earlier slot.
	/// </summary>
	public virtual long GetLowestParty(float limitHP = 1.0f) {
		long lowestIndex = -1;
		float lowestHpRate = limitHP;
		for (int i = 0 ; i < 2 ; ++i) {
			float hpRate = LevelUIManager.instance.GetTagButtonHP(i);
			if (hpRate < lowestHpRate) {
				lowestIndex = i;
				lowestHpRate = hpRate;
			}
		}
		return lowestIndex;
	}

	public virtual ResultPvP GetArenaResultPvp(int round) {
		return ResultPvP.None;
	}
	
	/// <summary>
	/// PvP shows the shadow even when the player is dead. The shadow appears at the angle offset
	/// from the source, pulled back by a NavMesh raycast, and its timer starts with summonTime.
	/// </summary>
	public virtual void SummonShadow(float summonTime, float summonPosAngle, AI sourceAI, int passiveIndex) {
		if (LevelUIManager.IsFading()) {
			return;
		}
        if ((SharedData.GetGameMode() != GameMode.PvP) && GetMyPlayerAI().IsDead())// PVP일 때는 이 체크를 하지 않고 무조건 그림자 보여줌.
        {
			return;
		}

		if (null == sourceAI || null == sourceAI.shadowAI) {
			return;
		}
		
		GameObject shadowGameObject = sourceAI.shadowAI.cachedRootGameObject;
		if(null != shadowGameObject)
		{
			shadowGameObject.SetActive(true);
			Vector3 newPos = GetShadowPosition(summonPosAngle, sourceAI);
			
			NavMeshHit hit;
			if(sourceAI._navAgent.Raycast(newPos, out hit))
			{
				newPos = hit.position;
			}
			
			AI shadowAI = shadowGameObject.GetComponent<Unit>().AI;

            shadowAI.ShadowTimer.OnStart(summonTime);

			shadowAI._navAgent.Warp(newPos);
			
			LevelUIManager.instance.ShowSummonEffect(shadowAI.cachedRootTransform.position, shadowAI.summonEffect);
			shadowAI.Reset(0, CharacterType.Player, 0);
			
			int iGrade = CharacterDataManager.GetCharacterGrade(shadowAI.characterId);
			if(iGrade > 5)
			{
				string strVoice = CharacterDataManager.GetCharacterVoice(shadowAI.characterId);
				AudioManager.PlayVoice(strVoice + "_01", 0.0f);
			}
			
			shadowAI.ShadowPassiveIndex = passiveIndex;
			TeamBuffManager.instance.CheckTeamBuff(shadowAI);
		}
	}
	
	public List<GameObject> GetOwnShadow(long sourceCsn)
	{
		if(null != _shadowObjDic)
		{
            // Negative csns are rejected, except the costume preview csn.
            if (sourceCsn < 0 && sourceCsn != CommonConst.CostumePreviewCsn)
            {
                return null;
            }

			List<GameObject> resultList = null;
			
			var eneumer = _shadowObjDic.GetEnumerator();
            while (eneumer.MoveNext())
			{	
                long iCsn = eneumer.Current.Key;
				// Example: key -1235 gives -1235 / 10 = -123 (integer division truncates), times
				// -1 = 123.
				iCsn = (iCsn / 10) * (-1);
				
				if(iCsn == sourceCsn)
				{
					if(null == resultList)
					{
						resultList = new List<GameObject>();
					}
					
					GameObject shadowObj = eneumer.Current.Value;
					resultList.Add(shadowObj);
				}
			}
			
			// null when no key matches; a list is created only once a match is found.
			return resultList;
		}
		
		return null;
	}

	public GameObject GetShadowObject(long csn)
	{
		GameObject targetObj = null;
		if(null != _shadowObjDic && _shadowObjDic.ContainsKey(csn))
		{
			return _shadowObjDic[csn];
		}
		
		return targetObj;
	}
	
    public virtual void RefreshHUD_HP(bool a_isMy) {}

	/// <summary>
	/// With bAuto and no dest, it keeps the current target if it is a living monster, and otherwise
	/// asks for the closest target in sight. The compass is activated only when there is a
	/// destination, but it is attached every time.
	/// </summary>
	protected void SetCompassTarget(Transform dest, bool bAuto = false)
	{
		if(bAuto && null == dest)
		{
			if(GetMyPlayerAI().targetObject != null)
			{
				AI findState = null;
				
				for(int i = 0 , iMax = _monsterAIList.Count; i < iMax; ++i)
				{
					if(GetMyPlayerAI().targetObject == _monsterAIList[i].cachedRootGameObject)
					{
						findState = _monsterAIList[i];
						break;
					}
				}
				
				if(null != findState && false == findState.IsDead())
				{
					dest = GetMyPlayerAI().targetObject.transform;
				}
			}
			if(null == dest)
			{
				dest = GetMyPlayerAI().FindClosestTarget(GetMyPlayerAI().data.sight, 0, false).transform;
			}
		}
		
		if(dest != null)
			Compass.instance.OnActive(true);
		Compass.instance.AttachCharacter(COMPASS_TYPE.eCT_NORMAL, GetMyPlayerAI(), dest);
	}

	public virtual void SetPVPState(E_PVP_STATE a_state){}	//초기값 설정용

	public virtual E_PVP_STATE GetPvPState()
	{
		return  E_PVP_STATE.ePS_GAME_NONE ;
	}		//값을 얻어오기용
	
	public virtual void SetPvPState(E_PVP_STATE a_state)	//값을 세팅하기용
	{
	}
	
	public virtual void TagCharacter(int a_mainIndex , int a_subIndex){}
	
	public virtual void SummonCharacter(int sourceIndex){}
	
	public virtual void ClickEnemyTargeting(int index){}
	
	public virtual List<AI> GetMyAIList_All(){ return null; }
	public virtual List<AI> GetEnemyAIList_All(){ return null; }

	public virtual void ChangeTeam(){}
	
	public virtual void GuildOccupyPvPResult(ResultPvP a_result){}
	public virtual void SetBattleTimer(float a_remaindTime){}
	
	//교체하려고 예약
	public virtual void ReserveChangeTeam(){}

	/// <summary>
	/// Applied on the frame after the scene-animation callback. SHOW restores the camera, level UI
	/// and Chaos NPCs and advances the stage animation. HIDE does the reverse.
	/// </summary>
	protected void UpdateAnimation() {
		if (_updateUIState == UPDATE_UI_STATE.UI_STATE_SHOW) {
				GameObject _camera = GetMainCameraObject();
				if (null != _camera)
				{
					_camera.SetActive(true);
				}
			    ShowLevelUI(true, true);
				SetChaosBossAni(true);
			StageAnimationUI.instance.Next();
			_updateUIState = UPDATE_UI_STATE.UI_STATE_NONE;
		} else if (_updateUIState == UPDATE_UI_STATE.UI_STATE_HIDE) {
			ShowLevelUI(false, true);
			SetChaosBossAni(false);
			GameObject _camera = GetMainCameraObject();
			if (null != _camera)
			{
				_camera.SetActive(false);
			}
			StageAnimationUI.Hide();
			_updateUIState = UPDATE_UI_STATE.UI_STATE_NONE;
		}
	}

	/// <summary>
	/// Only in Chaos mode: party-listed AIs with the NPC index are paused or resumed along with the
	/// scene animation.
	/// </summary>
	private void SetChaosBossAni(bool bflag)
	{
		if(SharedData.GetGameMode() == GameMode.Chaos)
		{
			List<AI> ais = instance.GetPlayerAIList();
			foreach( AI ai in ais )
			{
                if (null != ai && ai.partyIndex == CommonData.NpcIndex)
				{
                    ai.AIEnable = bflag;
				}
			}
		}
	}
	
	/// <summary>
	/// Part 1000 plays without checking the story setting or aniDic. Other parts need the setting
	/// enabled and an aniDic entry, and otherwise only wait 0.5 s. Once playing, it polls every
	/// second until StageAnimationUI stops.
	/// </summary>
	public IEnumerator ShowSceneAni(int part, float delay = 1.7f) {

        if (part == 1000)
        {
            yield return new WaitForSeconds(delay);
            SetSceneAnimation(part);
            LevelUIManager.instance.PauseGame(false);
            do
            {
                yield return new WaitForSeconds(1f);
            } while (StageAnimationUI.IsPlaying());
        }
		else if( SharedData.story_ani_scene_enabled && aniDic.ContainsKey(part) ) {
		    yield return new WaitForSeconds(delay);
		    SetSceneAnimation(part);
            LevelUIManager.instance.PauseGame(false);
		    do {
                yield return new WaitForSeconds(1f);
		    } while( StageAnimationUI.IsPlaying() );
		} else {
			yield return new WaitForSeconds(0.5f);
		}
	}
    /// <summary>
    /// Monsters and the player halt their navigation and input is disabled before the steps are
    /// shown. aniDic[part] must exist.
    /// </summary>
    protected void SetSceneAnimation(int part)
    { 
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.SET_STAGE_ANIMATION_START));
		if (null == _monsterAIList) {
			resetMobAIList(); //다른 몬스터 일시정지
		}
		for (int i = 0, iMax = _monsterAIList.Count ; i < iMax ; ++i) {
			_monsterAIList[i].StopNavMeshAgent();
		}
		GetMyPlayerAI().StopNavMeshAgent(); //주인공도 일시정지
		instance.SetControlEnabled(false); // 키보드 입력 받기 해제
        StageAnimationUI.SetData(aniDic[part]);
        StageAnimationUI.Show(1, gameObject);
        StageAnimationUI.SetIsNotCameraPalyingStep(true);
    }

	/// <summary>
	/// Restores normal time before playing the scene; the int fields count as flags when &gt; 0.
	/// </summary>
	protected void AnimationStart(LevelAnimationData data) {
		Time.timeScale = 1f;
		SceneAnimationViewer.Play (data.sceneAniName, new SceneAnimationViewer.OnViewerEnd(OnSceneAnimationCallback), (data.isSceneAniBgmOff > 0), data.bossId, data.regenPoint, data.scale, (data.isSkipButton > 0));
	}

	/// <summary>
	/// Only steps whose action contains "sceneani" start a scene animation.
	/// </summary>
	protected void OnAnimationStepStart(LevelAnimationData data) {
		if (data.action.Contains("sceneani")) {
			AnimationStart(data);
		}
	}

	protected void OnAnimationStepEnd(LevelAnimationData data) {
	}
	
	/// <summary>
	/// Plays part 1 with no delay.
	/// </summary>
	protected void OnActionTriggerStep() {
		StartCoroutine (ShowSceneAni (1, 0));
	}
	
	/// <summary>
	/// START queues hiding the level UI and END queues showing it again; UpdateAnimation applies
	/// the change.
	/// </summary>
	private void OnSceneAnimationCallback(SceneAnimationViewer.SCENE_ANI_STATUS status) {
		if (status == SceneAnimationViewer.SCENE_ANI_STATUS.START) {
			_updateUIState = UPDATE_UI_STATE.UI_STATE_HIDE;
		} else if (status == SceneAnimationViewer.SCENE_ANI_STATUS.END) {
			_updateUIState = UPDATE_UI_STATE.UI_STATE_SHOW;
		}
	}

	/// <summary>
	/// Also switches the round logic on or off through updateEnabled_.
	/// </summary>
	public void ShowLevelUI(bool isVisible, bool isHudVisible = true) {
		if (null != instance) {
			instance.SetUpdateEnabled(isVisible);
		}
		if (null != LevelUIManager.instance) {
			LevelUIManager.instance.SetActivePvPBaseMainUI(isVisible);
			if (isHudVisible) {
				LevelUIManager.instance.SetActiveHUD(isVisible);
			}
			if (isVisible) {
				if(ControlUIManager.instance)
					ControlUIManager.instance.EnableVirtualPad();
			}else if(ControlUIManager.instance){
				ControlUIManager.instance.HideVirtualPad();
			}
		}
	}

	/// <summary>
	/// Hides the virtual pad to lock input and enables it to unlock.
	/// </summary>
	public void LockUserInput(bool bLock)
	{
		if(bLock)
		{
			ControlUIManager.instance.HideVirtualPad();
		}
		else{
			ControlUIManager.instance.EnableVirtualPad();
		}
	}
	
	/// <summary>
	/// Sends to every FreeMove under the player, inactive ones included. A null value uses the
	/// argument-free SendMessage.
	/// </summary>
	protected void SendMessageToState(string msg, object value = null) {
		FreeMove[] freeMoves = GetMyPlayerAI().GetComponentsInChildren<FreeMove>(true);
		for (int i = 0, iMax = freeMoves.Length ; i < iMax ; ++i) {
			FreeMove tmpObj = freeMoves[i];
			if (value != null) {
				tmpObj.SendMessage(msg, value);
			} else {
				tmpObj.SendMessage(msg);
			}
		}
	}
	
	/// <summary>
	/// Control comes back only while the score data is updating. After the clear cut scene,
	/// isGameOver_ is set, so the level clear UI follows.
	/// </summary>
	protected virtual void OnAnimationEnd() {
		Time.timeScale = 1.0f;
		if (LevelScoreData.instance._update == true) {
			instance.SetControlEnabled(true); // 키보드 입력 받기
		}
		if (isGameOver_) {
			LevelUIManager.instance.SendMessage("OnLevelClear");
		}
	}

	public List<LevelAnimationData> GetLevelAnimationList(int index)
	{
		if(aniDic.ContainsKey(index))
		{
			return aniDic[index];
		}
		return null;
	}

    /// <summary>
    /// If part 1000 exists, its first step is updated; otherwise a single "sceneani" step is built.
    /// Then it plays at once.
    /// </summary>
    public virtual void SetBossAnimation(int character, int regenPoint, float scale)
    {
        if (aniDic.ContainsKey(1000) && aniDic[1000].Count > 0)
        {
            aniDic[1000][0].bossId = character;
            aniDic[1000][0].regenPoint = regenPoint;
            aniDic[1000][0].scale = scale;
        }
        else
        {
            LevelAnimationData levelAnimationData = new LevelAnimationData();
            List<LevelAnimationData> listLevelAnimationData = new List<LevelAnimationData>();
            levelAnimationData.step = 1;
            levelAnimationData.action = "sceneani";
            levelAnimationData.sceneAniName = "scenetest";
            levelAnimationData.bossId = character;
            levelAnimationData.regenPoint = regenPoint;
            levelAnimationData.scale = scale;
            listLevelAnimationData.Add(levelAnimationData);
            aniDic.Add(1000, listLevelAnimationData);
        }

		StartCoroutine(ShowSceneAni(1000, 0));
    }
	
	protected virtual GameObject GetMainCameraObject() {
		if (null != PlayerTargetCamera.instance)
		{
			return PlayerTargetCamera.instance.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Created only when no target camera exists. The prefab's own position is offset by the start
	/// point position.
	/// </summary>
	protected virtual void LoadTargetCamera() {
		if (null == PlayerTargetCamera.instance) {
			GameObject prefab = AssetBundleLoader.Load<GameObject>("etc/CameraZoom.prefab");		
			GameObject _prefab = (GameObject)Instantiate (prefab);		
			_prefab.transform.position = _prefab.transform.position + GetStartPointPosition ();
		}
	}

	public virtual void ShowClearAnimation() {
		if (null != PlayerTargetCamera.instance) {
			PlayerTargetCamera.instance.ShowClearCameraMove();
		}
	}

	public virtual void ShowFailAnimation() {

	}

	public virtual void OnNextRoundStart() {

	}

	/// <summary>
	/// Charges count in units of 100. txt: charge remains or coins were used. txt2: spending
	/// crossed a hundred boundary, for example total 350 and used 100 give 3 - 2 = 1. The notice
	/// restarts, so only one runs.
	/// </summary>
	public void GuildRaidCoinStatusText() {
		
		WWWPacket.GuildRaidCoinStatus coinStatus = GuildRaidDataManager.instance.coinStatus;
		
		bool txt = coinStatus.chargeLimit - coinStatus.total_charge_count != 0 || coinStatus.useCoin > 0;
		bool txt2 = (coinStatus.total_charge_count / 100) - ((coinStatus.total_charge_count - coinStatus.useCoin)/100) > 0;
		
		if (txt == true && txt2 == true) {
			StopCoroutine("GuildRaidCoinStatusTextStart");
			StartCoroutine("GuildRaidCoinStatusTextStart");
		}
	}
	
	private IEnumerator GuildRaidCoinStatusTextStart() {
		NpcSpeech.instance.SetCharacterTexture(100701);
		NpcSpeech.instance.Show(Localization.Localize("GUILD_RAID_NOTICE1"), Localization.Localize("GUILD_RAID_NOTICE2",(GuildRaidDataManager.instance.coinStatus.total_charge_count - GuildRaidDataManager.instance.coinStatus.use_charge_count) / 100, (GuildRaidDataManager.instance.coinStatus.chargeLimit / 100) - (GuildRaidDataManager.instance.coinStatus.total_charge_count / 100)));
		yield return new WaitForSeconds(3f);
		NpcSpeech.instance.PlayReverse();
	}
	
	/// <summary>
	/// Skipped in Chaos mode. NpcData_ takes priority over TextCharacter, and both coroutines are
	/// stopped first so only one speech runs.
	/// </summary>
	public void NpcText() {
		if (SharedData.GetGameMode() == GameMode.Chaos)
		{
			return;
		}
		if (NpcData_.character > 0)
		{
			StopCoroutine("NpcSpeechStart");
			StopCoroutine("NpcTextStart");
			StartCoroutine("NpcTextStart");
		}
		else if (TextCharacter > 0)
		{
			StopCoroutine("NpcTextStart");
			StopCoroutine("NpcSpeechStart");
			StartCoroutine("NpcSpeechStart");
		}
	}
	
	/// <summary>
	/// msgList needs at least one line. Example with three lines: they show at NpcTextTimer, +3 s
	/// and +6 s, and the bubble closes at +9 s.
	/// </summary>
	private IEnumerator NpcTextStart() {
		List<string> msgList = ContentsLocalizeManager.GetTextList((CONTENTS_ROOT_TYPE)NpcTextId);
		NpcSpeech.instance.SetCharacterTexture(NpcData_.character);
		yield return new WaitForSeconds(NpcTextTimer);
		WaitForSeconds wait = new WaitForSeconds(3f);
		NpcSpeech.instance.Show(NpcData_.name, msgList[0]);			
		for (int i = 1 , iMax = msgList.Count; i < iMax ;++i) {
			yield return wait;
			NpcSpeech.instance.SetMessage(msgList[i]);
		}
		yield return wait;
		NpcSpeech.instance.PlayReverse();
	}

	/// <summary>
	/// The same timing as NpcTextStart, but the speaker's name comes from TextCharacter.
	/// </summary>
	private IEnumerator NpcSpeechStart() {
		List<string> msgList = ContentsLocalizeManager.GetTextList((CONTENTS_ROOT_TYPE)NpcTextId);
		NpcSpeech.instance.SetCharacterTexture(TextCharacter);
		yield return new WaitForSeconds(NpcTextTimer);
		WaitForSeconds wait = new WaitForSeconds(3f);
		NpcSpeech.instance.Show(CharacterDataManager.GetCharacterName(TextCharacter), msgList[0]);
		
		for (int i=1; i<msgList.Count; ++i) {
			yield return wait;
			NpcSpeech.instance.SetMessage(msgList[i]);
		}
		yield return wait;
		NpcSpeech.instance.PlayReverse();
	}	
	/// <summary>
	/// The switches are reset before the list is emptied, so they can open again.
	/// </summary>
	public void SetOpenSwitchsListClear(){
		SetSwitch();
		openSwitchs.Clear();
	}

	public virtual int GetPhaseNo()
	{
		return 1;
	}
	
	public virtual void OnPhaseEnd()
	{
		
	}
	
	public virtual void PostProcess_RegenMob() {
	}

	/// <summary>
	/// Filled through AddActiveSkillAI, and cleared on restart and after every fade-out.
	/// </summary>
	private List<AI> activeSkillCheckAIList = new List<AI>();

}
