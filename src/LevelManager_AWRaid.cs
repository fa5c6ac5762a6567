/*
 * Runs a raid level whose local party is one ordered list: GetPlayerAIList treats all but the last
 * PartIndex entries as active fighters, and OnAIDie looks for replacements from index PartIndex
 * onward. When an active member dies, OnAIDie picks the reserve the player chose through
 * OnClickAWPlayerImage, or else the first living one. It swaps that reserve into the dead member's
 * slot and then rebuilds the shared slots, HUD and buff icons. Update refreshes party HP every
 * frame, then drives the phase state: it requests the raid end, requests a phase end, or
 * regenerates a trigger after a wipe. TransformPlayer and RestoreTransformPlayer move position,
 * buffs and list slot between an AI and its other form. A countdown, reduced by time spent without
 * focus, kills every living member when it runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class LevelManager_AWRaid : LevelManager, ICameraObserver
{
	/// <summary>
	/// List order is the HUD slot order, since Update and OnAIDie pass list indices to HUDManager.
	/// The active and reserve ranges described in the overview meet exactly only when the list
	/// holds twice PartIndex entries.
	/// </summary>
	private List<AI> myAIList = new List<AI>();
	private readonly int PartIndex = 3;

	/// <summary>
	/// Remaining battle seconds. SetBattleTimer sets it, UpdateTimer counts it down, and
	/// OnApplicationFocus subtracts time spent out of focus.
	/// </summary>
	private float endTimer = 0.0f;

	/// <summary>
	/// Only read here: when true, SetBossAnimation returns without acting.
	/// </summary>
	bool isDieWaitTime = false;

	/// <summary>
	/// List index of the reserve the player picked. 0 means no pick, so index 0 can never be
	/// picked. OnAIDie resets it after every handled death.
	/// </summary>
	int reserveIndex = 0;
	/// <summary>
	/// True while OnAIDie is choosing and swapping a replacement; OnClickAWPlayerImage ignores
	/// clicks while it is set.
	/// </summary>
	bool IsDieRoutine = false;

	/// <summary>
	/// Set when OnAIDie finds no living member. Update consumes it only in the CHANGE_1 phase, so a
	/// wipe in another phase stays pending until then.
	/// </summary>
	bool isAllDie = false;

    //=================

    enum PHASE : int
    {
		STEP_1 = 0, //1단계
		CHANGE_1, // 1단계 체인지턴
        STEP_2, //2단계
    };

    /// <summary>
    /// Start sets STEP_1, OnPhaseEnd sets CHANGE_1 and OnAnimationEnd sets STEP_2. GetPhaseNo
    /// reports STEP_1 and CHANGE_1 both as phase 1.
    /// </summary>
    PHASE Phase = PHASE.STEP_1;

	/// <summary>
	/// Set when focus is lost and cleared once the away time has been subtracted from endTimer.
	/// </summary>
	bool m_focusOver = false;
	System.DateTime m_lastMinimize;

	
	public override void Restart()
	{
		// The list is emptied before the base restart so members register again through AddMyAI in
		// their new order.
		myAIList.Clear();
		
		base.Restart();
	}

	//AI 추가
	public override void AddMyAI(AI _ai)
	{
		if (_ai == null) {
			Debug.LogError("_ai has null");
			return;
		}
		
		// A duplicate is ignored, so an AI keeps the slot of its first registration.
		if (!myAIList.Contains(_ai))
		{
			myAIList.Add(_ai);
		}
	}

	public override AI GetPvPAI(int index)
	{
		// Any index outside the list gives null instead of throwing.
		if (0 <= index && myAIList.Count > index)
		{
			return myAIList[index];
		}

		return null;
	}

	public override void SetCameraAI(AI _ai)
	{
		if (_ai == null || _ai.IsDead())
			return;

		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			cam.SetState(PVECamera.PVE_SETTING_TYPE.ZOOM_OUT, _ai.cachedRootTransform);
		}
	}

	public override List<AI> GetPlayerAIList()
	{
		List<AI> list = new List<AI>();
		// With 6 members, max is 3 and slots 0–2 are returned. With 3 or fewer members, the result
		// is empty.
		for (int i = 0, max = myAIList.Count - PartIndex; i < max; ++i) 
		{
			list.Add(myAIList[i]);
		}
		return list;
	}

	public override List<AI> GetPvPAIList()
	{
		// Returns the live list, not a copy, so callers see later swaps.
		return myAIList;
	}

	public override bool IsProcessTarget(GameObject target, float d, float dist)
	{
		// Only the distance decides; the target object is not looked at.
		return d < dist;
	}

	public override void OnAIDie(AI ai)
	{
		// Deaths of transformed forms and of non-player AIs are ignored here.
		if(ai.IsTransform || !ai.IsPvPPlayer())
		{
			return;
		}

		int max = myAIList.Count;
		// A dead AI that is already in the reserve range was handled before, so this death is
		// logged and skipped.
		for (int i = PartIndex; i < max; ++i)
		{
			AI current = myAIList[i];
			if (null != current && current.csn == ai.csn)
			{
				CyraVan.DebugLog("OnAIDie Call number 2.");
				return;
			}
		}
		CyraVan.DebugLog("OnAIDie Start");
		IsDieRoutine = true;

		AI reAI = null;
		int reAiIndex = 0;

		// A picked reserve is used if that member is alive. Otherwise the scan from PartIndex
		// takes the first living member.
		if (0 != reserveIndex)
		{
			if (GetReserverIndexOrAI(reserveIndex, out reAiIndex, out reAI) == false)
			{
				for (int i = PartIndex; i < max; ++i)
				{
					if (GetReserverIndexOrAI(i, out reAiIndex, out reAI) == true)
					{
						break;
					}
				}
			}
		}
		else
		{
			for (int i = PartIndex; i < max; ++i)
			{
				if (GetReserverIndexOrAI(i, out reAiIndex, out reAI) == true)
				{
					break;
				}
			}
		}

		int dieAiIdx = 0;
		// A found index is never 0, because the scan starts at PartIndex and a nonzero pick is
		// kept. So 0 here means nobody could replace the dead member.
		if (0 != reAiIndex && null != reAI)
		{
			// Example: the list is [A,B,C,D,E,F], B dies and there is no pick. D at index 3 is
			// alive, so the list becomes [A,D,C,B,E,F], the two party indices are swapped and
			// dieAiIdx is 1.
			SetSwapAI(reAiIndex, reAI, ai, out dieAiIdx);

			// The shared slot table is rebuilt from the whole list in its new order.
			SharedData.AllClearMyPvESlot();

			for (int i = 0; i < max; ++i)
			{
				AI current = myAIList[i];
				if (null != current)
				{
					SharedData.SetMyPvESlot(current.csn);
				}
			}

			HUDManager.instance.SetAwChangePlayer(reAiIndex, dieAiIdx);

			// Buff icons are rebuilt only for the active range, using each member's new slot
			// index.
			LevelUIManager.instance.DestroyBuffIcon_My();
			for (int i = 0; i < max - PartIndex; ++i) 
			{
				AI current = myAIList[i];
				for (int index = 0, maxPassive = current._skillManager.PassiveSkillList.Count; index < maxPassive; ++index)
				{
					LevelUIManager.instance.AddBuffIconPvp(current._skillManager.PassiveSkillList[index], current.csn, index, i);
				}
			}
		}
	
		// The pick is cleared whether or not a swap happened.
		reserveIndex = 0;
		HUDManager.instance.SetAwPlayerReServe(reserveIndex);

		IsDieRoutine = false;

		// The first living member in list order, reserves included, becomes the controlled AI. If
		// none is found, the server is told the player died.
		for (int i = 0; i < max; ++i)
		{
			AI ai_Player = myAIList[i];
			if (ai_Player != null && ai_Player.IsDead() == false)
			{
				SetMyPlayerAI(ai_Player);

				CyraVan.DebugLog("OnAIDie End1");
				return;
			}
		}

		CyraVan.DebugLog("OnAIDie End2");
		BossRaidClient.Instance.RequestPlayerDie();
		isAllDie = true;
	}

	//클리어 연출
	public override void ShowClearAnimation()
	{
		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			cam.SetClearTarget(_myPlayerAI.cachedRootTransform);
		}		
	}

	public override AI GetAI(long csn)
	{
		// Returns null when no member has that csn.
		return myAIList.Find(delegate(AI ai) {
			return ai.csn == csn;
		});
	}

	public override void SetBossAnimation(int character, int regenPoint, float scale)
	{
		// Boss animations are skipped while the die wait is set or after the game is over.
		if(isDieWaitTime){
			return;
		}

		if (isGameOver_)
		{
			return;
		}

		base.SetBossAnimation(character, regenPoint, scale);
	}

	//---------------------------------------------------------------
	public override void SetBattleTimer(float a_remaindTime)
	{
		// A time of zero or less hides the timer label and leaves endTimer unchanged.
		bool bView = (a_remaindTime > 0);
		LevelUIManager.instance.timerLabel.cachedGameObject.SetActive(bView);
		if (bView){
			endTimer = a_remaindTime;
		}
	}

	//=================
	protected override void Awake()
	{
		// Unity runs Awake on each added component during AddComponent. So
		// TeamBuffManager.instance can be used on the lines right after it is added.
		LevelManager.instance = this;

		gameObject.AddComponent<LevelRoundData>();
		gameObject.AddComponent<GimmickManager>();
		gameObject.AddComponent<CooltimeManager>();
		gameObject.AddComponent<DelayBuffScheduler>();
		gameObject.AddComponent<CharacterCombo.ComboManager>();
		gameObject.AddComponent<TeamBuffManager>();

		this.AddDelegate(ref onLoadLevelStartDelegate, TeamBuffManager.instance.LoadLevelStart);
		this.AddDelegate(ref onLoadLevelCompleteDelegate, TeamBuffManager.instance.LoadLevelComplete);

		BuffManager.ClearOrderIndex();

		int stage = SharedData.stageIndex;
		
		// The stage comes from SharedData.stageIndex, which must be set before this level loads.
		LoadStage(stage);
		CommonUtil.LoadStageAnimation(stage, ref aniDic);
	}
	
	protected override void Start()
	{
		base.Start();

		LevelUIManager.instance.FadeInNow();

		Phase = PHASE.STEP_1;
	}
	
	protected override void Update()
	{
		// While fading, even the HP display is not refreshed.
		if (LevelUIManager.IsFading())
			return;
		
		UpdateAnimation();

		//Boss Party HP UI Update
		for (int i = 0, max = myAIList.Count; i < max; ++i)
		{
			AI ai = myAIList[i];
			
			if (ai != null)
			{
				// A transformed member shows the HP of its previous form.
				CharacterStatus status = ai.IsTransform? ai.previousAI.status: ai.status;
				HUDManager.instance.UpdatePvPHP(i, status.hp, status.maxhp);
			}
		}

		//stop update.
		if (updateEnabled_ == false)
			return;

		if(LevelRoundData.instance){
			_monsterAIList = LevelRoundData.instance.GetMobAIList();
			
			//////////////////////
			//몹 관련 처리
			if (LevelRoundData.instance.IsAllKeyMonsterDead() && 
				BossRaidManager.Instance.IsBossDead())
			{
				BossRaidManager.Instance.SendRequestRaidEnd();
				// The raid end is requested once, because turning updates off ends this branch for
				// good.
				updateEnabled_ = false;
			}
			else
			{
				AI bossAI = BossRaidManager.Instance.bossAI;
				// This request repeats every frame while the condition holds, until OnPhaseEnd
				// moves Phase away from STEP_1.
				if ((Phase == PHASE.STEP_1) &&
					null != bossAI &&
					LevelRoundData.instance.IsAllSwitchKeeperDead(bossAI.data.switchNo))
				{
					BossRaidClient.Instance.RequestInGamePhaseEnd();
				}
				else if (Phase == PHASE.CHANGE_1)
				{
					UpdateSwitches();

					if (isAllDie)
					{
						isAllDie = false;
						// The trigger number is parsed from the string "Trigger1" at the time of
						// the call.
						int triggerIndex = CommonUtil.GetNumberFromString("Trigger1");
						LevelRoundData.instance.RegenTrigger(triggerIndex);
					}
				}
			}
		}

		UpdateTimer();
	}

	public override int GetPhaseNo() 
	{
		return (Phase == PHASE.STEP_1 || Phase == PHASE.CHANGE_1) ? 1 : 2;
	}

	public override void OnPhaseEnd()
	{
		Phase = PHASE.CHANGE_1;
	}

	protected override void OnLoadLevelStart() {
		//카메라 세팅(가지고만 있고 보여주지 않습니다)
		GetPlayerTargetCamera();
	}
	
	protected override void OnLoadLevelComplete()
	{
		// The cache is built and mobs are disabled before the UI and camera start. The in-game
		// login request is sent last, after the boss raid manager has received the player data.
		LevelRoundData.instance.CreateCache();
		
		LevelRoundData.instance.SetMobAIEnable(false);
		
		LevelUIManager.instance.DestoryBuffIcon();
		LevelUIManager.instance.FadeIn();
		LevelUIManager.instance.ClearSummonEffectObjs();
		AttachAudioListener(true);
		ShowLevelUI(true, true);
		PlayBGM();

		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			cam.AddObserver(this);
			cam.SetStartTarget();
		}

        if (null != BossRaidPlayerUI.instance)
        {
            BossRaidPlayerUI.instance.InitPlayer();
        }
        BossRaidManager.Instance.Init();
        //player data를 boss raid 매니저에 넣어 줘야 하기 때문에 player data parsing 하는 MyPlayerData function을 call 합니다.
        BossRaidManager.Instance.SetMyPlayerData();
        HUDManager.instance.SetPlayerImages();
        BossRaidClient.Instance.RequestInGameLogin();
    }

	public override void OnForceClear()
	{
		// stop all.
		if (Time.timeScale < 0f)
			return;

		// Updates, movement and skill input are all turned off before the clear effects start.
		updateEnabled_ = false;
		controlEnabled_ = false;
		skillClickEnabled_ = false;
		
		//조이스틱 죠정
		LevelUIManager.instance.SetMoveTarget(null);
		LevelUIManager.instance.SetMonsterTarget(null, true);

		LevelUIManager.instance.ShowPauseMenu(false);
		if (PopupUI.IsShow())
		{
			PopupUI.instance.Hide();
		}

		//보스 HP바를 숨김
		if (null != BossHPBar.instance)
		{
			BossHPBar.instance.Hide();
		}

		if (null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.ShowDieMessage(false);
		}

		int max = myAIList.Count;
		for (int i = 0; i < max; ++i)
		{
			AI ai = myAIList[i];
			if (ai != null && !ai.IsDead())
			{
				PlaySuccessAnimation(ai.cachedRootGameObject);
			}
		}

		// Statistics are recorded before isGameOver_ blocks boss animations and the game slows
		// down.
		AddBattleStatistics();

		isGameOver_ = true;
		
		// The game runs at half speed until OnAnimationEnd sets it back to 1.
		Time.timeScale = 0.5f;

		LevelUIManager.instance.SendMessage("OnLevelClear");

		AudioManager.PlaySFX("Stage_Clear_start");
	}

	protected override void OnAnimationEnd()
	{
		// Enters the second phase: the camera switches team, the phase-two music plays and unused
		// assets are released.
		Phase = PHASE.STEP_2;

		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			cam.SetChangeTeam();
		}

		AudioClip next_bgm = null;
		
		next_bgm = BgmManager.GetBgmClip(BgmManager.BgmIndex.AWRaid_2);

		AudioManager.PlayBGM(next_bgm);

        Resources.UnloadUnusedAssets();

		Time.timeScale = 1.0f;

		// Control comes back only while score updating is active.
		if (LevelScoreData.instance._update)
			LevelManager.instance.SetControlEnabled(true);
	}

	protected override GameObject GetMainCameraObject()
	{
		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			return cam.camera.gameObject;
		}

		return null;
	}

	protected override void OnEndGame()
	{
	}
	
	/// <summary>
	/// Returns true and fills both outputs only for a living member. The outputs stay 0 and null
	/// otherwise. An index outside the list throws.
	/// </summary>
	private bool GetReserverIndexOrAI(int index, out int reindex, out AI newAI)
	{
		reindex = 0;
		newAI = null;

		AI ai = myAIList[index];
		if (null != ai && ai.IsDead() == false)
		{
			newAI = ai;
			reindex = index;
			return true;
		}

		return false;
	}

    //=================
    private void SetSwapAI(int changeindex, AI newAi, AI DieAI, out int dieindex)
	{
		// The dead AI is found by csn. The two AIs swap party indices and list positions, and the
		// new AI takes over the control lock and is made active. dieindex stays 0 if no match is
		// found.
		dieindex = 0;
		int max = myAIList.Count;
		for (int i = 0; i < max; ++i)
		{
			AI ai = myAIList[i];

			if (null != ai && null != newAi && ai.csn == DieAI.csn )
			{
				int partyidx = newAi.partyIndex;
				newAi.partyIndex = ai.partyIndex;
				ai.partyIndex = partyidx;

				newAi._controlLock = ai._controlLock;
				newAi.cachedRootGameObject.SetActive(true);

                myAIList[i] = newAi;
				myAIList[changeindex] = ai;
				dieindex = i;

				CyraVan.DebugLog(string.Format("==============new:{0} <==> die:{1}", newAi.ToString(), DieAI.ToString()));
				break;
			}
		}
    }

	//=================
	private void OnClickAWPlayerImage(int index)
	{
		// Clicks on dead members are ignored. An index past the end skips this check and is still
		// stored.
		if (myAIList.Count > index)
		{
			AI ai = myAIList[index];

			if (null != ai && ai.IsDead() == true)
			{
				return;
			}
		}

		if (IsDieRoutine)
		{
			return;
		}

		// Clicking the picked slot again clears the pick; clicking another slot replaces it.
		if (reserveIndex == index)
		{
			reserveIndex = 0;
		}
		else
		{
			reserveIndex = index;
		}

		HUDManager.instance.SetAwPlayerReServe(reserveIndex);
	}

	// 카메라 세팅
	private PVECamera GetPlayerTargetCamera()
	{
		// An existing PVECamera in the scene is reused. Otherwise one is made from the prefab and
		// moved by the start point position.
		PVECamera cam = FindObjectOfType(typeof(PVECamera)) as PVECamera;

		if (null == cam)
		{
			GameObject prefab = AssetBundleLoader.Load<GameObject>("etc/PVECamera.prefab");
			GameObject cameraObj = Instantiate(prefab) as GameObject;
			cameraObj.transform.position += GetStartPointPosition();
			cam = cameraObj.GetComponent<PVECamera>();
		}
		
		return cam;
	}

	//=================
	private void SwapAI(AI prev, AI next)
	{
		// Replaces prev with next wherever it appears in the list. next becomes the controlled AI
		// if prev was the controlled AI or held slot 0.
		if (prev == null || next == null) return;

		next._controlLock = prev._controlLock;
		next.SetTargetObject(prev.targetObject, -1, false, false);
		if (prev == GetMyPlayerAI())
			SetMyPlayerAI(next);

		for (int i = 0; i < myAIList.Count; ++i)
		{
			if (myAIList[i] == prev)
			{
				if (i == 0)
					SetMyPlayerAI(next);
				myAIList[i] = next;
			}
		}
	}

	//=================
	private void SetCamCenter()
	{
		PVECamera cam = GetPlayerTargetCamera();
		if (cam != null)
		{
			cam.SetCentroindTarget();
		}
	}

	private bool IsCameraTarget(AI ai)
	{
		PVECamera cam = GetPlayerTargetCamera();

		if (null != cam)
		{
			return cam.IsTarget(ai.cachedRootTransform);
		}

		return false;
	}

	//=================
	private void UpdateTimer()
	{
		// The countdown runs only while score updating is on and the level has a clear time.
		if (LevelScoreData.instance._update)
		{
			if (GetClearTime() > 0.0f)
			{
				if (endTimer > 0.0f)
				{
					endTimer -= Time.deltaTime;
					LevelUIManager.instance.SetTimeAttackTimer(endTimer);
				}
				else
				{
					// On expiry, the Revival buff is removed first so the kill sticks. Members
					// already in the die state are skipped, so later frames do nothing more.
					for (int i = 0, max = myAIList.Count; i < max; ++i)
					{
						AI ai = myAIList[i];
						if (ai != null && !ai.IsDieState())
						{
							if (ai._buffManager.IsExist(BuffType.Revival))
							{
								ai._buffManager.RemoveBuff(BuffType.Revival);
							}
							ai.GotoDie();
							ai.UpdateHP(0);
						}
					}
				}
			}
		}
	}

	public void OnStateTimerEnd(int state)
	{
		// In state 3, passive icons are added for every member, reserves included. The controlled
		// AI is taken from the loaded player object and the camera observers are cleared.
		if (state == 3)
		{
			for (int i = 0, max = myAIList.Count; i < max; ++i)
			{
				AI ai = myAIList[i];
				
				if(null != ai)
				{
					for(int index = 0, maxPassive = ai._skillManager.PassiveSkillList.Count; index < maxPassive; ++index)
					{
						LevelUIManager.instance.AddBuffIconPvp(ai._skillManager.PassiveSkillList[index], ai.csn, index, i);
					}
				}
			}

			GameObject myPlayer = LevelLoader.instance.myPlayer;
			_myPlayerAI = myPlayer.GetComponent<Unit>().AI;
			PVECamera cam = GetPlayerTargetCamera();

			if (cam != null)
			{			
				cam.ClearObserver();
			}
		}
	}

	private void AddBattleStatistics()
	{
		// max holds the damage of the local user's own entry, not the highest damage, and
		// totalDamage sums all players.
		long max = 0;
		
		long totalDamage = 0;

		List<BossRaidPlayerData> playerList = BossRaidManager.Instance.players;
		for (int i = 0, count = playerList.Count; i < count; ++i)
		{
			totalDamage += playerList[i].damage;

			if (playerList[i].usn == FriendManager.instance.myData.usn)
			{
				max = playerList[i].damage;
			}
		}

		for (int i = 0, count = myAIList.Count; i < count; ++i)
		{
			AI ai = myAIList[i];
			StatisticsData data = new StatisticsData();

			data.skinIndex = myAIList[i].GetCharacterData().skinIdx;
			data.csn = myAIList[i].csn;
			data.character = myAIList[i].characterId;
			data.enchant_lv = myAIList[i].GetCharacterData().enchant_lv;
			data.giveTotalDamage = ai.giveTotalDamage;
			data.maxGiveTotalDamage = totalDamage;

			// Example: the local user dealt 2000 and this member dealt 500, giving 25.0 after
			// rounding to 2 places. If the local user is not found, max stays 0 and the percent is
			// 0.
			float percent = max == 0 ? 0 : ((float)data.giveTotalDamage / (float)max * 100f);
			percent = (float)Math.Round(percent, 2);

            data.percentDamageByTeam = percent;
			// Statistics indices are 1-based and follow list order.
			data.index = i + 1;

			Debug.Log(string.Format("Statistics = giveTotalDamage:{0}, totalDamage{1}", data.giveTotalDamage, totalDamage));

			SharedData.AddStatisticsData(data);
		}
	}

	void OnApplicationFocus(bool isFocus)
	{
		if (!isFocus)
		{
			m_lastMinimize = System.DateTime.Now;
			m_focusOver = true;
		}
		else
		{
			if(m_focusOver)
			{
				// Example: 12.5 seconds away with endTimer at 60 leaves 47.5. A non-positive gap
				// keeps the flag, so the next refocus measures from the same start.
				float fOver = (float)(System.DateTime.Now - m_lastMinimize).TotalSeconds;

				if (fOver > 0)
				{
					endTimer -= fOver;
					m_focusOver = false;
				}
			}
		}
	}

	public override void TransformPlayer(AI sourceAI, string transformAniName)
	{
		if (LevelUIManager.IsFading())
			return;
		
		if (null == sourceAI || sourceAI.IsDead())
			return;
		
		// The csn is saved before the swap and used later to look up this member's character data.
		long iUsn = sourceAI.csn;

		if (sourceAI == this.GetMyPlayerAI()){
			sourceAI._skillManager.ResetSkill();
			LevelManager.instance.AttachAudioListener(false);
		}

		GameObject obj = null;
		if(null != sourceAI.transformAI){
			obj = sourceAI.transformAI.cachedRootGameObject;
		}

		if (null != obj)
		{
			// 소스 AI의 버프 상태를 변신 체로 이전
			if (sourceAI._buffManager.IsExist(BuffType.Polymorph))
				sourceAI.EndPolymorph();
			if (sourceAI._buffManager.IsExist(BuffType.ScaleUp))
				sourceAI.ResetScaleUp(0f);
			if (sourceAI._buffManager.IsExist(BuffType.ScaleDown))
				sourceAI.ResetScaleDown(0f);
			if (sourceAI._buffManager.IsExist(BuffType.thunderbolt))
				sourceAI.ResetScaleDown(0f);

			sourceAI.cachedRootGameObject.SetActive(false);

			Vector3 srcPos = sourceAI.GetPosition();

			// The transformed form is forced idle, given full HP and placed at the source's
			// position and rotation.
			AI destAI = obj.GetComponent<Unit>().AI;
			destAI.EnforceIdleState();
			obj.SetActive(true);

			// HP 100%
			destAI.status.hp = destAI.status.maxhp;
			destAI.isVirtualPad = sourceAI.isVirtualPad;

			destAI._navAgent.Warp(srcPos);
			destAI.cachedRootTransform.rotation = sourceAI.GetRotation();
			
			//pvp 방폭변신 폭발 Ai define
			GetExplosionAI(obj, destAI);

			//pvp 폐기의신전도사 변신 대기 animation 처리
			Trsnform_Ghastly(destAI);

			List<BuffData> vecBuffData = new List<BuffData>();
			// The source's buffs are copied and then cleared, so they move to the new form instead
			// of being duplicated.
			sourceAI._buffManager.GetBuffList(ref vecBuffData);

			sourceAI._buffManager.ClearAllBuff(false);

			//먼저 스킬 패시브부터
			//결착의 호각 패시브 2개를 넣는다.
			vecBuffData.Sort(
				delegate(BuffData X1, BuffData X2)
				{
					if (X1.type != BuffType.Transform_Ready && X1.type != BuffType.Transform_State &&
						(X2.type == BuffType.Transform_Ready || X2.type == BuffType.Transform_State))
					{
						return 1;
					}
					else if (X2.type != BuffType.Transform_Ready && X2.type != BuffType.Transform_State &&
						(X1.type == BuffType.Transform_Ready || X1.type == BuffType.Transform_State))
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
			);
			
			destAI._buffManager.AddBuff(vecBuffData.ToArray(), true, false);

			TeamBuffManager.instance.CheckTeamBuff(destAI);
		
			destAI._skillManager.ResetSkillCoolTime(false, destAI.csn);

			// Done after the buff transfer, so the transformed form takes the source's list slot
			// and HUD index.
			SwapAI(sourceAI, destAI);

			// After SwapAI, this holds if the source was the controlled AI or sat in slot 0.
			if (destAI == this.GetMyPlayerAI())
			{
				CharacterData cd = FriendManager.instance.GetMyCharacterData(iUsn);
				HUDManager.instance.SetCharacterSkillIcon(destAI.characterId, destAI.csn, cd, false, sourceAI.partyIndex);
				destAI.ChangeSkillIcon();
				
				if(IsCameraTarget(sourceAI))
				{
					SetCameraAI(destAI);
				}

				HUDManager.instance.SetBeyondEffect(true, sourceAI.partyIndex);
			}
			else 
			{
				LevelUIManager.instance.ChangeTextureByCsn (destAI.csn, destAI.characterId);
			}

			//페트리피케이션(석화)은 해제 시킴
			if(!destAI._buffManager.IsExistPetrification())
			{
				destAI._buffManager.ClearPertification(null);
			}

			LevelManager.instance.AttachAudioListener(true);
			
			if (null != destAI)
			{
				destAI._aniCtrl.Play(transformAniName);
				if (destAI._aniCtrl.IsExist("wait"))
					destAI._aniCtrl.PlayQueued("wait");
				else
					destAI._aniCtrl.PlayQueued("idle");
			}

            // The HP bar first shows the previous form's HP, then the new form's full HP.
            if (null != destAI.hpBar)
            {
                destAI.hpBar.SetPreviousHP(destAI.previousAI.status.hp, destAI.previousAI.status.maxhp);
                destAI.hpBar.SetHP(destAI.status.hp, destAI.status.maxhp);
            }
        }
	}

	public override void RestoreTransformPlayer(AI transformAI, bool bSound = true)
	{
		if (LevelUIManager.IsFading())
			return;

		if (null == transformAI || transformAI.IsDead())
			return;

		long iUsn = transformAI.csn;

		if (transformAI == this.GetMyPlayerAI()){
			transformAI._skillManager.ResetSkill();
			LevelManager.instance.AttachAudioListener(false);
		}

		GameObject obj = null;
		if(null != transformAI.previousAI){
			obj = transformAI.previousAI.cachedRootGameObject;
		}

		if (null != obj)
		{
			// 소스 AI의 버프 상태를 변신 체로 이전
			if (transformAI._buffManager.IsExist(BuffType.Polymorph))
				transformAI.EndPolymorph();
			if (transformAI._buffManager.IsExist(BuffType.ScaleUp))
				transformAI.ResetScaleUp(0f);
			if (transformAI._buffManager.IsExist(BuffType.ScaleDown))
				transformAI.ResetScaleDown(0f);
			if (transformAI._buffManager.IsExist(BuffType.thunderbolt))
				transformAI.ResetScaleDown(0f);

			// The original form is activated before the transformed one is forced idle and its
			// position is read.
			transformAI.cachedRootGameObject.SetActive(false);
			obj.SetActive(true);
			transformAI.EnforceIdleState();
			
			Vector3 srcPos = transformAI.GetPosition();

			AI destAI = obj.GetComponent<Unit>().AI;
			destAI._navAgent.Warp(srcPos);

			SharedData.RemoveEnableTransformCsn(iUsn);

			destAI.cachedRootTransform.rotation = transformAI.GetRotation();
			destAI.isVirtualPad = transformAI.isVirtualPad;
		
			// For the local player only, the icon of the passive skill behind the transform state
			// is turned off.
			if (transformAI == this.GetMyPlayerAI())
			{
				BuffData transData = transformAI._buffManager.GetBuffData(BuffType.Transform_State);

				if (transData != null)
				{
					PassiveSkillData data = destAI._skillManager.GetPassiveSkillData(transData.skillIndex);

					if (data != null)
					{
						LevelUIManager.instance.OffBuffIcon(data, destAI.csn, transData.skillIndex);
					}
				}
			}

			// 원래 체로 돌아갈 때 Transform_Ready, Transform_State 를 아예 제거해준다
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
			transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);

			List<BuffData> vecBuffData = new List<BuffData>();
			transformAI._buffManager.GetBuffList(ref vecBuffData);

			transformAI._buffManager.ClearAllBuff(false);

			destAI._buffManager.AddBuff(vecBuffData.ToArray(), true, false);
			TeamBuffManager.instance.CheckTeamBuff(destAI);

			destAI._skillManager.ResetSkillCoolTime(false, destAI.csn);

			SwapAI(transformAI, destAI);

			if (destAI == this.GetMyPlayerAI())
			{
				destAI.ChangeSkillIcon();
			
				if(IsCameraTarget(transformAI))
				{
					SetCameraAI(destAI);
				}

				SetMyPlayerAI(destAI);
				HUDManager.instance.SetBeyondEffect(false, transformAI.partyIndex);
			}
			else
			{
				LevelUIManager.instance.ChangeTextureByCsn(destAI.csn, destAI.characterId);
			}

			// Skill icons are refreshed for any member whose character data is found by the saved
			// csn.
			CharacterData cd = FriendManager.instance.GetMyCharacterData(iUsn);

			if(cd != null)
			{
				HUDManager.instance.SetCharacterSkillIcon(destAI.characterId, destAI.csn, cd, false, destAI.partyIndex);
			}

            destAI._aniCtrl.SendEffectSignal("transform_end");

            if (destAI == this.GetMyPlayerAI()){
				LevelManager.instance.AttachAudioListener(true);
			}
		}

		// bSound defaults to true, so callers must pass false to restore silently.
		if(bSound)
        {
			AudioManager.PlaySFX("summon_friend");
        }
    }
}
