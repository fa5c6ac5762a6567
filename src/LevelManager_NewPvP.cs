/*
 * Runs one PvP match between two AI teams. It keeps lists of fighters and pets for each side,
 * counts deaths per wave and in total, counts down a match timer and decides win, lose or draw.
 * Loading ends in OnLoadLevelComplete, which stores the character count for the match and starts
 * the ShowPvPInfo coroutine; that coroutine shows the round panel and then turns on updates and
 * control. Each Update ticks the timer and ends the match when a side's total deaths reach the
 * count or time runs out; otherwise it brings in a new wave after every third death on a side.
 * TransformPlayer and RestoreTransformPlayer swap a fighter with its linked form, moving buffs,
 * list slot, opponents' targets, HUD and camera to the new form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelManager_NewPvP : LevelManager
{
	/// <summary>
	/// The AI the camera is meant to follow. Update moves it to a living AI when it dies, or to the
	/// linked form when its root object is hidden.
	/// </summary>
	AI cameraAI_;
	/// <summary>
	/// Set when a new wave has been created and its HUD still needs rebuilding. Update clears it
	/// once neither side has UI work pending.
	/// </summary>
	bool _isRefreshHUDUI = false;
	/// <summary>
	/// Set for my side (and on the next line for the enemy) when a wave is created.
	/// _processTeamChangeUI handles each flagged side and clears its flag.
	/// </summary>
	bool _isMyCharLoading = false;
    bool _isEnemyLoading = false;
    /// <summary>
    /// Camera cached by InitCamera. It is null until then and again after Restart, and Update's
    /// follow logic returns early while it is null.
    /// </summary>
    TargetSwitchCamera _camera;
    /// <summary>
    /// Makes PlayWinAnimation run at most once.
    /// </summary>
    bool _hasPlayed = false;

    /// <summary>
    /// Fighters for each side, in slot order. GetPvPAI and GetEnemyAI index into these lists, and
    /// SwitchCharacterAI replaces entries in place so a transformed fighter keeps its slot.
    /// </summary>
    List<AI> myAIList    = new List<AI>();
    List<AI> enemyAIList = new List<AI>();

    /// <summary>
    /// Pets for each side. They are destroyed together with their team's fighters at each wave
    /// change.
    /// </summary>
    List<AI> myPetAIList    = new List<AI>();
    List<AI> enemyPetAIList = new List<AI>();

    /// <summary>
    /// Counters and the timer are kept in TORRALOR wrappers and are read and written only through the
    /// properties below.
    /// </summary>
    TORRALOR.TorraLorInt currEnemyDeadCount_  = new TORRALOR.TorraLorInt(0);
    /// <summary>
    /// Totals across all waves, compared against m_pvpPlayerCount to end the match. The
    /// current-wave counters above and below are reset to zero at each wave change, but these
    /// totals are not.
    /// </summary>
    TORRALOR.TorraLorInt totalEnenmyDeadCount_= new TORRALOR.TorraLorInt(0);

    TORRALOR.TorraLorInt currMyDeadCount_     = new TORRALOR.TorraLorInt(0);
    TORRALOR.TorraLorInt totalMyDeadCount_    = new TORRALOR.TorraLorInt(0);

    /// <summary>
    /// Number of characters each side fields over the whole match. InitPvpMode sets it from my
    /// side's count, and Update uses it as the death limit for both sides.
    /// </summary>
    TORRALOR.TorraLorInt m_pvpPlayerCount     = new TORRALOR.TorraLorInt(0);

    /// <summary>
    /// Seconds left in the match. Awake and Restart overwrite this starting value according to the
    /// mode.
    /// </summary>
    TORRALOR.TorraLorFloat endTimer_          = new TORRALOR.TorraLorFloat(180);

    int enemyDeadCount
    {
        get
        {
            return currEnemyDeadCount_.Get();
        }
        set
        {
            currEnemyDeadCount_.Set(value);
        }
    }

    int totalEnemyDeadCount
    {
        get
        {
            return totalEnenmyDeadCount_.Get();
        }
        set
        {
            totalEnenmyDeadCount_.Set(value);
        }
    }

    int myDeadCount
    {
        get
        {
            return currMyDeadCount_.Get();
        }
        set
        {
            currMyDeadCount_.Set(value);
        }
    }

    int totalMyDeadCount
    {
        get
        {
            return totalMyDeadCount_.Get();
        }
        set
        {
            totalMyDeadCount_.Set(value);
        }
    }

    float endTimer
    {
        get
        {
            return endTimer_.Get();
        }
        set
        {
            endTimer_.Set(value);
        }
    }

	protected override void Awake()
	{
		base.Awake();

        // Timer by mode: Guild_3vs1 gets 120, Guild gets 180, and any other mode uses
        // CommonConst._pvpTimeout, where a value of 0 falls back to 180.
        if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
            endTimer = 120f;
        else if (SharedData.pvpMode == PVP_Mode.Guild)
            endTimer = 180f;
        else
            endTimer = (CommonConst._pvpTimeout == 0) ? 180f : CommonConst._pvpTimeout;
	}

	public override void Restart()
	{
        // These lists are only cleared here; the objects they held are not destroyed by this
        // method.
        myAIList.Clear();
        enemyAIList.Clear();
        cameraAI_ = null;

        myPetAIList.Clear();
        enemyPetAIList.Clear();

		enemyDeadCount = 0;
		myDeadCount    = 0;

		totalEnemyDeadCount = 0;
		totalMyDeadCount    = 0;

        // Same timer rules as Awake, so a restarted match gets the full time for its mode again.
        if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
            endTimer = 120f;
        else if (SharedData.pvpMode == PVP_Mode.Guild)
            endTimer = 180f;
        else
            endTimer = (CommonConst._pvpTimeout == 0) ? 180f : CommonConst._pvpTimeout;

        _camera = null;

		// The base restart runs last, after every local counter and list is back to its initial
		// state.
		base.Restart();
	}

	protected override void OnRestart()
	{
		Debug.Log("LevelManager_PvP::OnRestart");

        // Shows the freshly reset timer before the base restart logic runs.
        LevelUIManager.instance.SetTimer(endTimer);
        LevelBase_pvp.instance.Restart();
        LevelResultUI.RestartPanel();
        ResultPanel.RestartPanel();
        LevelUIManager.instance.SetCameraDesc(true);

        base.OnRestart();


		// Updates the round display for both sides, with false and true as the team-change
		// branches of Update use them for my side and the enemy side.
		LevelUIManager.instance.SetPvPRound(false);
		LevelUIManager.instance.SetPvPRound(true);
	}

	/// <summary>
	/// Destroys the root object of each non-null AI and then empties the list. The other three
	/// Destroy methods do the same for the enemy, my-pet and enemy-pet lists.
	/// </summary>
	void DestroyMyAIList()
	{
		for(int i = 0; i < myAIList.Count; i++)
		{
			AI ai = myAIList[i];
			if(null != ai)
				GameObject.Destroy(ai.cachedRootGameObject);
		}

		myAIList.Clear();
	}

	void DestroyEnenmyAIList()
	{
		for(int i = 0; i < enemyAIList.Count; i++)
		{	
			AI ai = enemyAIList[i];
			if(null != ai)
				GameObject.Destroy(ai.cachedRootGameObject);
		}

		enemyAIList.Clear();
	}
	
	void DestroyMyPetAIList()
	{
		for(int i = 0; i < myPetAIList.Count; i++)
		{
			AI ai = myPetAIList[i];
			if(null != ai)
				GameObject.Destroy(ai.cachedRootGameObject);
		}
		
		myPetAIList.Clear();
	}
	
	void DestroyEnenmyPetAIList()
	{
		for(int i = 0; i < enemyPetAIList.Count; i++)
		{	
			AI ai = enemyPetAIList[i];
			if(null != ai)
				GameObject.Destroy(ai.cachedRootGameObject);
		}
		
		enemyPetAIList.Clear();
	}

	/// <summary>
	/// Turns control off, waits one second of scaled game time and turns it back on. Because it is
	/// an iterator, it does nothing unless started with StartCoroutine.
	/// </summary>
	IEnumerator StopPvP()
	{
		controlEnabled_ = false;
		yield return new WaitForSeconds(1.0f);
		controlEnabled_ = true;
	}

	/// <summary>
	/// Works only on the sides whose loading flag is set. HUD animations 0 and 1 belong to my side
	/// and 2 and 3 to the enemy. Each side's buff icons are removed and rebuilt from every passive
	/// skill of slots 0 to 2.
	/// </summary>
	void _processTeamChangeUI()
	{
		if(_isMyCharLoading)
		{
            LevelUIManager.instance.pvpHUDAnimation[0].Stop();
            LevelUIManager.instance.pvpHUDAnimation[0].Play();
            LevelUIManager.instance.pvpHUDAnimation[1].Stop();
            LevelUIManager.instance.pvpHUDAnimation[1].Play();

			LevelUIManager.instance.DestroyBuffIcon_My();

			for(int i = 0; i < 3; i++)
			{
				// GetPvPAI returns null past the end of the list, so a wave with fewer than three
				// fighters just skips the empty slots.
				AI _ai = GetPvPAI(i);
				if(null != _ai)
				{
					for(int j = 0; j < _ai._skillManager.PassiveSkillList.Count; j++)
						LevelUIManager.instance.AddBuffIconPvp(_ai._skillManager.PassiveSkillList[j], _ai.csn, j, i);
				}
			}

			_isMyCharLoading = false;
		}

		if(_isEnemyLoading)
		{
            LevelUIManager.instance.pvpHUDAnimation[2].Stop();
            LevelUIManager.instance.pvpHUDAnimation[2].Play();
            LevelUIManager.instance.pvpHUDAnimation[3].Stop();
            LevelUIManager.instance.pvpHUDAnimation[3].Play();

			LevelUIManager.instance.DestroyBuffIcon_Enemy();

			for(int i = 0; i < 3; i++)
			{
				AI _ai = GetEnemyAI(i);
				if(null != _ai)
				{
					for(int j = 0; j < _ai._skillManager.PassiveSkillList.Count; j++)
						LevelUIManager.instance.AddEnemyBuffIconPvp(_ai._skillManager.PassiveSkillList[j], _ai.csn, j, i);
				}
			}

			_isEnemyLoading = false;
		}
	}

    /// <summary>
    /// a_isMy picks which side's fighters redraw their HP; null entries are skipped.
    /// </summary>
    public override void RefreshHUD_HP(bool a_isMy)
    {
        if (a_isMy)
        {
            for (int i = 0; i < myAIList.Count; ++i)
            {
                var ai = myAIList[i];
                if (null != ai)
                {
                    ai.UpdateHUD_HP();
                }
            }
        }
        else
        {
            for (int i = 0; i < enemyAIList.Count; ++i)
            {
                var ai = enemyAIList[i];
                if (null != ai)
                {
                    ai.UpdateHUD_HP();
                }
            }
        }
    }

	
	public override void SetPVPState( E_PVP_STATE a_state )
	{
		// A pause only turns control off. A start turns it back on and removes the
		// Invincible_TeamChange buff from every fighter on both sides, then rechecks team buffs.
		// Any other state does nothing here.
		if( E_PVP_STATE.ePS_GAME_PAUSE == a_state )
		{
			controlEnabled_ = false;
		}
		else if( E_PVP_STATE.ePS_GAME_START == a_state )
		{
			controlEnabled_ = true;
			
			
			for( int i = 0; i < myAIList.Count; ++i )
			{
				var ai = myAIList[i];
				if( null != ai )
				{
					ai._buffManager.RemoveBuff( BuffType.Invincible_TeamChange );
					ai.CheckTeamBuff();
				}
			}
			
			for( int i = 0; i < enemyAIList.Count; ++i )
			{
				var ai = enemyAIList[i];
				if( null != ai )
				{
					ai._buffManager.RemoveBuff( BuffType.Invincible_TeamChange );
					ai.CheckTeamBuff();
				}
			}
		}
	}
    
    protected override void Update()
    {
        // Both early returns come before the countdown, so the clock stops while updates are off
        // or a fade is running.
        if (!updateEnabled_)
        {
            return;
        }
    
        if ( LevelUIManager.IsFading() )
        {
            return;
        }
	
		// After game over the timer keeps its last value but is still pushed to the UI every
		// frame.
		if ( !isGameOver_ )
		{
	        endTimer -= Time.deltaTime;
		}

        LevelUIManager.instance.SetTimer( endTimer );

        // Both branches hide the camera description once the timer falls below 118. With
        // Guild_3vs1's 120 seconds that happens about 2 seconds in; with 180 seconds, about 62
        // seconds in.
        if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            if (endTimer < 118f)
            {
                LevelUIManager.instance.SetCameraDesc(false);
            }
        }
        else
        {
            if (endTimer < 118f)
            {
                LevelUIManager.instance.SetCameraDesc(false);
            }
        }

		// Example: with 9 characters per side, the match ends when either side's total deaths
		// reach 9 or the timer reaches 0. This check comes before the wave checks, so the last
		// wave is never replaced.
		int charNum = m_pvpPlayerCount.Get();
		if( totalMyDeadCount >= charNum || totalEnemyDeadCount >= charNum || endTimer <= 0 )
		{
			// The isGameOver_ guard makes the result messages, statistics and logging happen once.
			// The return below still skips wave and camera handling on every later frame.
			if ( !isGameOver_ )
			{
				isGameOver_ = true;
				
				// The result is sent to LevelUIManager by method name through SendMessage, so
				// handlers named OnDraw, OnGameOver and OnLevelClear must exist there.
				if( ResultPvP.Draw == GetResultPvP() )
				{
					LevelUIManager.instance.SendMessage("OnDraw");
				}
				else if( ResultPvP.Lose == GetResultPvP() )
				{
					LevelUIManager.instance.SendMessage("OnGameOver");
				}
				else
				{
					LevelUIManager.instance.SendMessage("OnLevelClear");
				}

				
				PlayWinAnimation();

				// Both current teams' statistics are stored before NonExistAllAddStatisticsList
				// runs.
				SharedData.SetStatisticsList( myAIList, SharedData.GetMyStatisticsList() );
				SharedData.SetStatisticsList( enemyAIList, SharedData.GetEnemyStatisticsList() );

				SharedData.NonExistAllAddStatisticsList();
				
				controlEnabled_ = false;

                // When battle logging is on, builds one line that lists each current fighter (csn,
                // character id, hp:maxhp, target and taunt target), then every slot on both sides,
                // then both death totals.
                if (CommonData.ActiveBattleLog)
                {
                    System.Text.StringBuilder tempStr = new System.Text.StringBuilder(500);
                    tempStr.Append("*PVPEnd DebugLog*");
                    tempStr.Append("MList : ");
                    for (int i = 0; i < myAIList.Count; i++)
                    {
                        var ai = myAIList[i];
                        if (null == ai)
                            tempStr.Append(i).Append("NULL");
                        else
                        {
                            tempStr.Append(i).Append("(").Append(ai.csn).Append(",").Append(ai.characterId).Append(",").Append(ai.status.hp).Append(":").Append(ai.status.maxhp);
                            if(ai.targetObject != null)
                                tempStr.Append(", ").Append(ai.targetObject.name);
                            if(ai._tauntTargetObject != null)
                                tempStr.Append(": ").Append(ai._tauntTargetObject.name);

                            tempStr.Append("), ");
                        }
                    }
                    tempStr.Append(" EList : ");
                    for (int i = 0; i < enemyAIList.Count; i++)
                    {
                        var ai = enemyAIList[i];
                        if (null == ai)
                            tempStr.Append(i).Append("NULL");
                        else
                        {
                            tempStr.Append(i).Append("(").Append(ai.csn).Append(",").Append(ai.characterId).Append(",").Append(ai.status.hp).Append(":").Append(ai.status.maxhp);
                            if (ai.targetObject != null)
                                tempStr.Append(", ").Append(ai.targetObject.name);
                            if(ai._tauntTargetObject != null) 
                                tempStr.Append(": ").Append(ai._tauntTargetObject.name);

                            tempStr.Append("), ");
                        }
                    }
                    tempStr.Append(" AllMList : ");
                    // The slot lists hold wrapped ids that are read with Get() and then resolved
                    // to character data; entries that cannot be resolved are logged as NULL.
                    var allMyList = SharedData.GetMyPvPSlotList();
                    for (int i = 0; i < allMyList.Count; i++)
                    {
                        var cd = SharedData.GetInGameCharacter(allMyList[i].Get());
                        if (cd == null)
                            tempStr.Append(i).Append("NULL");
                        else
                            tempStr.Append(i).Append("(").Append(cd.csn).Append(",").Append(cd.character).Append("), ");
                    }
                    tempStr.Append(" AllEList : ");
                    var allEnemyList = SharedData.GetEnemyPvPSlotList();
                    for (int i = 0; i < allEnemyList.Count; i++)
                    {
                        var cd = SharedData.GetInGameEnemy(allEnemyList[i].Get());
                        if (cd == null)
                            tempStr.Append(i).Append("NULL");
                        else
                            tempStr.Append(i).Append("(").Append(cd.csn).Append(",").Append(cd.character).Append("), ");
                    }
                    tempStr.Append("MDeadCnt :").Append(totalMyDeadCount).Append(" EDeadCnt : ").Append(totalEnemyDeadCount);
                    CyraVan.DebugLog(tempStr.ToString());
                }
			}
			return;
		}

		// The counts are read once before either wave branch runs, so a reset made in one branch
		// does not affect the other in the same frame.
		int curMyDeadCount = myDeadCount;
		int curEnemyDeadCount = enemyDeadCount;
	
		if( charNum > curMyDeadCount )
		{
			// Example: with 9 characters, my third death gives myDeadCount 3, and 3 % 3 == 0.
			// Control pauses, the dead wave is destroyed, a new one is created and the counter
			// goes back to 0. The total stays 3 and keeps counting.
			if( curMyDeadCount > 0 && curMyDeadCount % 3 == 0 )
			{
				SetPVPState( E_PVP_STATE.ePS_GAME_PAUSE );
				ischangingTeam = true;
				_isMyCharLoading = true;
				SharedData.PvPRound++;
			
				SharedData.SetStatisticsList( myAIList, SharedData.GetMyStatisticsList() );
			
				DestroyMyAIList();
				DestroyMyPetAIList();
				
				LevelLoader.instance.CreatePlayersForPvPNew( true );
				
				myDeadCount = 0;
				
				_isRefreshHUDUI = true;
				LevelUIManager.instance.SetPvPRound(false);
			}
		
			// The HUD rebuild waits until SharedData.IsMyPvPLoading is false, so it can happen
			// frames after the wave was created. The enemy flag is hidden during the call so only
			// my side is rebuilt, and _isRefreshHUDUI stays set if the enemy is still pending.
			if( _isMyCharLoading && _isRefreshHUDUI && !SharedData.IsMyPvPLoading )
			{
				InitCamera(true);
				bool enemyLoading = _isEnemyLoading;
				_isEnemyLoading = false;
				_processTeamChangeUI();
				_isEnemyLoading = enemyLoading;
				_isRefreshHUDUI = _isEnemyLoading;
				
				AudioManager.PlaySFX("summon_friend", 0.0f, false);
			}
		}
	
		if( charNum > curEnemyDeadCount )
		{
			// Mirrors my side's wave change. It uses the enemy counters, the enemy lists and
			// CreatePlayersForPvPNew(false).
			if( curEnemyDeadCount > 0 && curEnemyDeadCount % 3 == 0 )
			{
				SetPVPState( E_PVP_STATE.ePS_GAME_PAUSE );
				ischangingTeam = true;
				_isEnemyLoading = true;
				SharedData.PvPRound++;

				SharedData.SetStatisticsList( enemyAIList, SharedData.GetEnemyStatisticsList() );
				
				DestroyEnenmyAIList();
				DestroyEnenmyPetAIList();
				
				LevelLoader.instance.CreatePlayersForPvPNew( false );
				
				enemyDeadCount = 0;
				
				_isRefreshHUDUI = true;
				LevelUIManager.instance.SetPvPRound(true);
			}
		
			// Same deferred rebuild for the enemy. It waits for SharedData.isEnemyPvPLoading and
			// hides my side's flag during the call.
			if( _isEnemyLoading && _isRefreshHUDUI && !SharedData.isEnemyPvPLoading )
			{
				InitCamera(true);
				bool myLoading = _isMyCharLoading;
				_isMyCharLoading = false;
				_processTeamChangeUI();
				_isMyCharLoading = myLoading;
				_isRefreshHUDUI = _isMyCharLoading;
				
				AudioManager.PlaySFX("summon_friend", 0.0f, false);
			}
		}
	
		// When the followed AI has died, a new target is chosen from my living fighters. The loop
		// does not stop at the first living one, so cameraAI_ ends up as the last living AI in the
		// list. If none are alive, it stays on the dead one.
		if( null != cameraAI_ && cameraAI_.IsDead() )
		{
			if( null == _camera )
			{
				return;
			}
			
			if( null == _camera.switchObject )
			{
				return;
			}
			
			foreach( var ai in myAIList )
			{
				if( ai.IsDead() )
				{
					continue;
				}
			
				cameraAI_ = ai;
				
				if( null != _camera.targetObject )
				{
					_camera.SwitchTarget( ai.cachedRootGameObject );
				}
			}
		}
		
		else if( null != cameraAI_ && !cameraAI_.cachedRootGameObject.activeInHierarchy )
		{
			if( cameraAI_.transformAI )
			{	
				cameraAI_ = cameraAI_.transformAI;
			}
			else if( cameraAI_.previousAI )
			{
				cameraAI_ = cameraAI_.previousAI;
			}
			
			_camera.targetObject = cameraAI_.cachedRootGameObject;
		}
		
		// Play time only accumulates while control is on, so the pauses for wave changes are not
		// counted.
		if( isControlEnabled() )
            UpdatePlayTime();
    }


	/// <summary>
	/// Points the camera at my first fighter. a_initPos is passed to InitTarget, and Update passes
	/// true after a wave change.
	/// </summary>
	void	InitCamera( bool a_initPos = false)
	{
		_camera = GetTargetSwitchCamera();
		
		if( null == _camera )
		{
			return;
		}
		
		cameraAI_ = GetPvPAI( 0 );
		
		if( null != cameraAI_ )
		{
			_camera.InitTarget( cameraAI_.cachedRootGameObject, a_initPos );
		}
	}

	/// <summary>
	/// Picks a living fighter from my list in the same way as Update: the last living AI wins, and
	/// dead or null entries are skipped.
	/// </summary>
	void	SwitchCamera()
	{
		TargetSwitchCamera cameraObject = GetTargetSwitchCamera();
		
		if( null == cameraObject )
		{
			return;
		}
		
		for( int i = 0; i < myAIList.Count; ++i )
		{
			AI ai = myAIList[i];
			if( null != ai )
			{
				if( ai.IsDead() )
				{
					continue;
				}
				cameraAI_ = ai;
				cameraObject.SwitchTarget( ai.cachedRootGameObject );
			}
		}
	}
	
	
	/// <summary>
	/// Returns any TargetSwitchCamera already in the scene. Otherwise it instantiates the camera
	/// prefab from the asset bundle, offset by the start point, so later calls find and reuse that
	/// instance.
	/// </summary>
	TargetSwitchCamera	GetTargetSwitchCamera()
	{
		TargetSwitchCamera cameraObject = GameObject.FindObjectOfType( typeof(TargetSwitchCamera) ) as TargetSwitchCamera;
		
		if( null == cameraObject )
		{
			GameObject prefabCamera = AssetBundleLoader.Load<GameObject>( "etc/CameraZoom.prefab" );
			GameObject cameraObj = GameObject.Instantiate(prefabCamera) as GameObject;
			cameraObj.transform.position = cameraObj.transform.position + GetStartPointPosition();
			cameraObject = cameraObj.GetComponent<TargetSwitchCamera>();
		}
		
		return cameraObject;
	}

	/// <summary>
	/// No extra work is done when the level starts loading.
	/// </summary>
	protected override void OnLoadLevelStart ()
	{
	}
	
	protected override void OnLoadLevelComplete()
	{
		// Chat, the PvP setup and the HUD player images are set up only after the level has
		// finished loading.
		ChatUI.Show(true);
		InitPvpMode();
		HUDManager.instance.SetPlayerImages();
	}

	void	InitPvpMode()
	{		
		// The HUD and the main PvP UI stay hidden until ShowPvPInfo turns them back on after the
		// round panel.
		LevelUIManager.instance.FadeIn();
        LevelUIManager.instance.SetActiveHUD(false);
        LevelUIManager.instance.SetActivePvPBaseMainUI(false);

		InitCamera();
		DisableLights();
		AttachAudioListener();

		PlayBGM();


		int my_char_num = 0, enemy_char_num = 0;
		// Normal PvP takes each side's count from the league grade (the enemy's via the true
		// argument). Every other mode counts the slot lists.
		if( SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Normal )
		{
			my_char_num = CommonUtil.ConvertLeagueGradeToUsedCharNum();
			enemy_char_num = CommonUtil.ConvertLeagueGradeToUsedCharNum(true);
		}else{
			my_char_num = SharedData.GetMyPvPSlotList().Count;
			enemy_char_num = SharedData.GetEnemyPvPSlotList().Count;
		}
		
		// A mismatch is only logged; my count is stored and used as the death limit for both
		// sides.
		if( false == my_char_num.Equals(enemy_char_num) )
			Debug.LogError("Diff Deck Count My :" + my_char_num + ", Enemy : " + enemy_char_num);
		
		
		m_pvpPlayerCount.Set( my_char_num);
		// The coroutine is started by name, so renaming ShowPvPInfo would stop it from starting
		// without any compile error.
		StartCoroutine( "ShowPvPInfo" );

    }

	IEnumerator ShowPvPInfo()
	{
	    string profile = string.Empty;
		string nick = string.Empty;

		string enemyProfile = string.Empty;
		string enemyNick = string.Empty;

	    int allyGuildLevel = 0;
		string allyGuildName = string.Empty;
		string allyName = string.Empty;

		int enemyGuildLevel = 0;
		string enemyGuildName = string.Empty;
		string enemyName = string.Empty;

        // Guild modes take levels, guild names and nicknames from the guild battle deck info.
        // Other modes use FriendManager data, and Friend and Guild_Friend then blank both guild
        // names.
        if (SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1)
	    {
	        allyGuildLevel = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.guildLevel;
	        allyGuildName = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.guildName;
	        allyName = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.nick;

	        enemyGuildLevel = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.guildLevel;
	        enemyGuildName = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.guildName;
	        enemyName = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.nick;
	    }
	    else
        {
            if (FriendManager.instance.myData.kakaoUserData != null && !string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.profile_image_url))
                profile = FriendManager.instance.myData.kakaoUserData.profile_image_url;

            if (!string.IsNullOrEmpty(FriendManager.instance.myData.nick))
                nick = FriendManager.instance.myData.nick;

            if (!string.IsNullOrEmpty(FriendManager.instance.myData.guildData.name))
                allyGuildName = FriendManager.instance.myData.guildData.name;

            if (!string.IsNullOrEmpty(FriendManager.instance.enemyData.profile_image_url))
                enemyProfile = FriendManager.instance.enemyData.profile_image_url;

            if(FriendManager.instance.enemyData.nick != null)
                enemyNick = FriendManager.instance.enemyData.nick;

            if (FriendManager.instance.enemyData.guildName != null)
                enemyGuildName = FriendManager.instance.enemyData.guildName;

            if (SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend)
            {
                allyGuildName = string.Empty;
                enemyGuildName = string.Empty;
            }
        }		

        if (SharedData.pvpMode == PVP_Mode.Normal)
        {
            LevelUIManager.instance.SetActiveCameraCharacterBG(true);
        }
        else if (SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            LevelUIManager.instance.SetActiveCameraCharacterBG(true);
        }

        // The first three fighters on each side are read only after this half-second wait.
        yield return new WaitForSeconds( 0.5f );

		AI ai1_ = GetPvPAI( 0 );
		AI ai2_ = GetPvPAI( 1 );
		AI ai3_ = GetPvPAI( 2 );
		
		AI enemyAi1_ = GetEnemyAI( 0 );
		AI enemyAi2_ = GetEnemyAI( 1 );
		AI enemyAi3_ = GetEnemyAI( 2 );
		


		CharacterData myData1 = null;
		CharacterData myData2 = null;
		CharacterData myData3 = null;


        // My character data comes from the ally guild deck in PvP Guild and Guild_3vs1, and from
        // FriendManager otherwise, looked up by each fighter's csn.
        if (SharedData.GetGameMode() == GameMode.PvP && (SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1))
        {
            if (null != ai1_)
                myData1 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai1_.csn);
            if (null != ai2_)
                myData2 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai2_.csn);
            if (null != ai3_)
                myData3 = GuildBattle.GuildBattleData.instance.AllyPvPDeckInfo.GetCharacterDataByCSN(ai3_.csn);
        }
        else
        {
            if (null != ai1_)
                myData1 = FriendManager.instance.GetMyCharacterData(ai1_.csn);
            if (null != ai2_)
                myData2 = FriendManager.instance.GetMyCharacterData(ai2_.csn);
            if (null != ai3_)
                myData3 = FriendManager.instance.GetMyCharacterData(ai3_.csn);
        }

	    CharacterData enemyData1 = null;
		CharacterData enemyData2 = null;
		CharacterData enemyData3 = null;


        // The enemy side is looked up from the enemy guild deck in PvP Guild mode. Guild_3vs1
        // fills only the first enemy, from SharedData. All other modes use FriendManager.
        if (SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_Mode.Guild)
        {
            if (null != enemyAi1_)
                enemyData1 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi1_.csn);
            if (null != enemyAi2_)
                enemyData2 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi2_.csn);
            if (null != enemyAi3_)
                enemyData3 = GuildBattle.GuildBattleData.instance.EnemyPvPDeckInfo.GetCharacterDataByCSN(enemyAi3_.csn);
        }
        else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            if (null != enemyAi1_)
                enemyData1 = SharedData.GetInGameEnemy(enemyAi1_.csn);
        }
        else
        {
            if (null != enemyAi1_)
                enemyData1 = FriendManager.instance.GetEnemyCharacterData(enemyAi1_.csn);
            if (null != enemyAi2_)
                enemyData2 = FriendManager.instance.GetEnemyCharacterData(enemyAi2_.csn);
            if (null != enemyAi3_)
                enemyData3 = FriendManager.instance.GetEnemyCharacterData(enemyAi3_.csn);
        }
		


        // Slots 0 to 2 are my fighters and 3 to 5 are the enemy's. A skinIdx above 0 replaces the
        // character id; for example, skinIdx 0 keeps ai1_.characterId and skinIdx 5 gives 5. Slots
        // without data stay 0.
        int[] characterIDs = new int[6];
        if (null != myData1)
            characterIDs[0] = myData1.skinIdx > 0 ? myData1.skinIdx : ai1_.characterId;
        if (null != myData2)
            characterIDs[1] = myData2.skinIdx > 0 ? myData2.skinIdx : ai2_.characterId;
        if (null != myData3)
            characterIDs[2] = myData3.skinIdx > 0 ? myData3.skinIdx : ai3_.characterId;

        if (null != enemyData1)
            characterIDs[3] = enemyData1.skinIdx > 0 ? enemyData1.skinIdx : enemyAi1_.characterId;
        if (null != enemyData2)
            characterIDs[4] = enemyData2.skinIdx > 0 ? enemyData2.skinIdx : enemyAi2_.characterId;
        if (null != enemyData3)
            characterIDs[5] = enemyData3.skinIdx > 0 ? enemyData3.skinIdx : enemyAi3_.characterId;

		// Guild mode and the final else branch pass id, strategy, grade and enchant level for all
		// six slots. Normal, SliverStar and Guild_3vs1 pass only player and guild details.
		if (SharedData.pvpMode == PVP_Mode.Guild)
		{
            LevelUIManager.instance.ShowPVPRoundPanelForGuild(allyGuildLevel, allyGuildName, allyName, enemyGuildLevel, enemyGuildName, enemyName,
           characterIDs[0], ai1_.strategyType, myData1.grade, myData1.enchant_lv,
            characterIDs[1], ai2_.strategyType, myData2.grade, myData2.enchant_lv,
            characterIDs[2], ai3_.strategyType, myData3.grade, myData3.enchant_lv,
            characterIDs[3], enemyAi1_.strategyType, enemyData1.grade, enemyData1.enchant_lv,
            characterIDs[4], enemyAi2_.strategyType, enemyData2.grade, enemyData2.enchant_lv,
            characterIDs[5], enemyAi3_.strategyType, enemyData3.grade, enemyData3.enchant_lv);
		}
        else if (SharedData.pvpMode == PVP_Mode.Normal)
		{
			LevelUIManager.instance.ShowNewPvPRoundPanel(profile, nick, allyGuildName,
				enemyProfile, enemyNick, enemyGuildName);
		}
        else if (SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            LevelUIManager.instance.ShowNewPvPRoundPanel(profile, nick, allyGuildName,
                enemyProfile, enemyNick, enemyGuildName);
        }
        else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
        {
            LevelUIManager.instance.ShowPVPRoundPanelForGuild3vs1(allyGuildLevel, allyGuildName, allyName, enemyGuildLevel, enemyGuildName, enemyName);
        }
		else
		{
			LevelUIManager.instance.ShowPVPRoundPanel( profile, nick, allyGuildName,
				enemyProfile, enemyNick, enemyGuildName,
				characterIDs[0], ai1_.strategyType, myData1.grade, myData1.enchant_lv,
				characterIDs[1], ai2_.strategyType, myData2.grade, myData2.enchant_lv,
				characterIDs[2], ai3_.strategyType, myData3.grade, myData3.enchant_lv,
				characterIDs[3], enemyAi1_.strategyType, enemyData1.grade, enemyData1.enchant_lv,
				characterIDs[4], enemyAi2_.strategyType, enemyData2.grade, enemyData2.enchant_lv,
				characterIDs[5], enemyAi3_.strategyType, enemyData3.grade, enemyData3.enchant_lv );
		}

		LevelUIManager.instance.InitPvPCharacterView();

        LevelUIManager.instance.SetActivePvPBaseMainUI(false);
		LevelUIManager.instance.SetActivePvPRoundPanel(true);

        // The round panel stays up for 3.8 seconds in every mode: 0.3 plus 3.5 here, with the
        // first fighter on each side playing "succ", and 3.8 in the other branch.
        if ( SharedData.pvpMode == PVP_Mode.Normal ||
             SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            yield return new WaitForSeconds(0.3f);

            if (ai1_ != null)
            {
                AnimationController aniCtrl = ai1_.transform.parent.gameObject.GetComponentInChildren<AnimationController>();
                if (aniCtrl != null)
                {
                    aniCtrl.Play("succ");
                }
            }

            if (enemyAi1_ != null)
            {
                AnimationController aniCtrlEnemy = enemyAi1_.transform.parent.gameObject.GetComponentInChildren<AnimationController>();
                if (aniCtrlEnemy != null)
                {
                    aniCtrlEnemy.Play("succ");
                }
            }

            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            yield return new WaitForSeconds(3.8f);
        }


        // The camera view changes first; the HUD comes back 0.2 seconds later.
        _camera.ChangeView();

        yield return new WaitForSeconds( 0.2f );

        LevelUIManager.instance.SetActiveHUD(true);
        LevelUIManager.instance.SetActivePvPBaseMainUI(true);

        LevelUIManager.instance.SetActivePvPRoundPanel(false);


		// All buff icons are rebuilt for every current fighter. The loop runs to myAIList.Count,
		// so GetPvPAI(i) always stays in range.
		LevelUIManager.instance.DestoryBuffIcon();
		
		for(int i = 0; i < myAIList.Count; i++)
		{
			AI ai_passive = GetPvPAI(i);
			for(int j = 0; j < ai_passive._skillManager.PassiveSkillList.Count; j++)
				LevelUIManager.instance.AddBuffIconPvp(ai_passive._skillManager.PassiveSkillList[j], ai_passive.csn, j, i);
		}
		
		for(int i = 0; i < enemyAIList.Count; i++)
		{
			AI ai_passive = GetEnemyAI(i);
			for(int j = 0; j < ai_passive._skillManager.PassiveSkillList.Count; j++)
				LevelUIManager.instance.AddEnemyBuffIconPvp(ai_passive._skillManager.PassiveSkillList[j], ai_passive.csn, j, i);
		}
		
        // Team buffs start before updates and control are enabled. From this point Update runs its
        // timer and the match begins.
        TeamBuffManager.instance.OnStartGame();

        updateEnabled_ = true;
        controlEnabled_ = true;
    }

    /// <summary>
    /// A null AI resets the camera target; otherwise the camera switches to the AI's root object.
    /// </summary>
    public override void SetCameraAI( AI _ai )
    {
		cameraAI_ = _ai;

		TargetSwitchCamera cameraObject = GetTargetSwitchCamera();
		
		if( null == _ai )
		{
			cameraObject.ResetTarget();
		}
		else
		{
			cameraObject.SwitchTarget( _ai.cachedRootGameObject );
		}

	}
	

	
	/// <summary>
	/// Returns the list itself, so a caller's changes alter this manager's state directly.
	/// </summary>
	public override List<AI>	GetPvPAIList()
	{ 
		return myAIList;
	}

    public override List<AI> GetEnemyAIList()
    {
        return enemyAIList;
    }

    /// <summary>
    /// An index out of range gives null instead of throwing, and the callers above rely on this.
    /// </summary>
    public override AI GetPvPAI(int index)
	{
		if(0 <= index && index < myAIList.Count)
		{
			return myAIList[index];
		}

		return null;
	}

	public override AI GetEnemyAI(int index)
	{
		if(0 <= index && index < enemyAIList.Count)
		{
			return enemyAIList[index];
		}

		return null;
	}

	/// <summary>
	/// Searches my fighters first, then the enemy's, and returns null if neither side has the csn.
	/// If both sides had it, my fighter would be returned.
	/// </summary>
	public override AI GetAI(long csn)
	{
		AI result = myAIList.Find((ai) =>
		                          {
			return ai.csn == csn;
		});

		if (null == result)
		{
			result = enemyAIList.Find((ai) =>
			                          {
				return ai.csn == csn;
			});
		}

		return result;
	}

	/// <summary>
	/// The list grows by one per call; nothing here checks for duplicates.
	/// </summary>
	public override void AddMyPvPAI(AI _ai)
	{ 
		myAIList.Add(_ai);
	}

	public override void AddEnemyPvPAI(AI _ai)
	{
		enemyAIList.Add(_ai);
	}
	
	public override List<AI> GetPvPPetAIList()
	{ 
		return myPetAIList;
	}
	
	public override List<AI> GetEnemyAIPetList()
	{
		return enemyPetAIList;
	}
	
	public override void AddMyPvPPetAI(AI _ai)
	{ 
		myPetAIList.Add(_ai);
	}
	
	public override void AddEnemyPvPPetAI(AI _ai)
	{
		enemyPetAIList.Add(_ai);
	}

	/// <summary>
	/// The wave counter and the total move together. Update later resets only the wave counter.
	/// </summary>
	public override void AddEnemyDeadCount()
	{
		enemyDeadCount++;
		totalEnemyDeadCount++;
    }

    public override void AddPvPDeadCount()
	{
		myDeadCount++;
		totalMyDeadCount++;
    }

    /// <summary>
    /// On timeout, the side with the lower loading start point wins and equal points draw.
    /// Otherwise totals decide; for example, 5 enemy deaths against 3 of mine is a Win, and equal
    /// totals are a Draw.
    /// </summary>
    public override ResultPvP GetResultPvP()
	{
		if( endTimer <= 0.0f )
		{
			if( SharedData.MyLoadingStartPoint < SharedData.EnemyLoadingStartPoint )	return ResultPvP.Win;
			if( SharedData.MyLoadingStartPoint > SharedData.EnemyLoadingStartPoint )	return ResultPvP.Lose;
			else																		return ResultPvP.Draw;
		}

		if (totalEnemyDeadCount == totalMyDeadCount)
		{
			return ResultPvP.Draw;
		}

		if (totalEnemyDeadCount > totalMyDeadCount)
		{
			return ResultPvP.Win;
		}

        return ResultPvP.Lose;
    }

    public override bool IsUpdateEnabled()
    {
        return updateEnabled_;
    }
    /// <summary>
    /// Only the winning side's living fighters play the success animation; a draw plays none. A
    /// recording in progress is ended here.
    /// </summary>
    void PlayWinAnimation()
    {
        if (!_hasPlayed)
            _hasPlayed = true;
        else
            return;

        List<AI> targetList = null;
        if (GetResultPvP() == ResultPvP.Win)
            targetList = myAIList;
        else if (GetResultPvP() == ResultPvP.Lose)
            targetList = enemyAIList;

        if (targetList != null)
        {
            foreach (AI ai in targetList)
            {
                if (ai.IsDead() == false)
                {
                    PlaySuccessAnimation(ai.transform.parent.gameObject);
                }
            }
        }

        if (SharedData.recordMode == RecordMode.Record)
            PvPLogRecorder.End();
    }

    /// <summary>
    /// Fills six slots per array, my fighters in 0 to 2 and enemies in 3 to 5. It assumes each list
    /// holds at most three entries, since a fourth would index outside the arrays.
    /// </summary>
    public override void SaveAllInfo()
    {
        Vector3[] positions = new Vector3[6];
        Quaternion[] rotations = new Quaternion[6];
        int[] targetIndexes = new int[6];

        for (int i = 0; i < myAIList.Count; i++)
        {
            var ai = myAIList[i];
            positions[i] = ai.transform.parent.position;
            rotations[i] = ai.transform.parent.rotation;

            // 9 is written when the fighter has no target; otherwise the target's pvpIndex is
            // written.
            if (ai._targetAI == null)
                targetIndexes[i] = 9;
            else
                targetIndexes[i] = ai._targetAI.pvpIndex;
        }

        for (int i = 0; i < enemyAIList.Count; i++)
        {
            var ai = enemyAIList[i];
            positions[i + 3] = ai.transform.parent.position;
            rotations[i + 3] = ai.transform.parent.rotation;

            if (ai._targetAI == null)
                targetIndexes[i + 3] = 9;
            else
                targetIndexes[i + 3] = ai._targetAI.pvpIndex;
        }

        PvPLogRecorder.SavePvPPosition(ElapsedPlayTime, positions, rotations, targetIndexes);
    }

    /// <summary>
    /// Switches only when the camera is currently following the source's root object, so a camera
    /// on another fighter is left as it is.
    /// </summary>
    void ChangeCamera(AI a_sourceAI, AI a_appearAI)
    {
        TargetSwitchCamera cameraObject = GetTargetSwitchCamera();

        if (cameraObject.switchObject == a_sourceAI.cachedRootGameObject)
        {
            if (null == a_sourceAI)
            {
                cameraObject.ResetTarget();
            }
            else
            {
                cameraObject.SwitchTarget(a_appearAI.cachedRootGameObject);
            }
        }
    }

    public override void TransformPlayer(AI sourceAI, string transformAniName)
    {
        if (null == sourceAI)
        {
            return;
        }

        // The source's csn is kept before the swap because it is used below to look up character
        // data for the HUD.
        sourceAI._skillManager.ResetSkill();
        long transformCSN = sourceAI.csn;

        // The audio listener is detached for the whole swap and reattached once the new form is in
        // place.
        LevelManager.instance.AttachAudioListener(false);

        GameObject transformObj = null;

        if (null != sourceAI.transformAI)
        {
            transformObj = sourceAI.transformAI.cachedRootGameObject;
        }

        // Nothing happens unless the source has a linked transformAI with a root object.
        if (null != transformObj)
        {
            if (sourceAI._buffManager.IsExist(BuffType.Polymorph) == true)
            {
                sourceAI.EndPolymorph();
            }

            if (sourceAI._buffManager.IsExist(BuffType.ScaleUp) == true)
            {
                sourceAI.ResetScaleUp(0); // 크기 원상복구.
            }

            if (sourceAI._buffManager.IsExist(BuffType.ScaleDown) == true)
            {
                sourceAI.ResetScaleDown(0); // 크기 원상복구.
            }

            if (sourceAI._buffManager.IsExist(BuffType.thunderbolt) == true)
            {
                sourceAI.ResetScaleDown(0); // 크기 원상복구.
            }



            // The source is hidden first. Update's camera check uses activeInHierarchy to detect
            // this swap.
            sourceAI.cachedRootGameObject.SetActive(false);

            Vector3 position = sourceAI.GetPosition();

            // The new form starts idle and at full hp, then is warped to the source's position and
            // turned to face the same way.
            AI aiForTransform = transformObj.GetComponent<Unit>().AI;

            aiForTransform.EnforceIdleState();
            transformObj.SetActive(true);
            aiForTransform.status.hp = aiForTransform.status.maxhp;

            aiForTransform._navAgent.Warp(position);
            aiForTransform.cachedRootTransform.rotation = sourceAI.GetRotation();


            // 버프 정리

            List<BuffData> buffList = new List<BuffData>();
            // The source's buffs are copied and then cleared, so they exist on only one form at a
            // time.
            sourceAI._buffManager.GetBuffList(ref buffList);

            sourceAI._buffManager.ClearAllBuff();

            // Transform_Ready and Transform_State buffs are sorted ahead of all others. For
            // example, [Slow, Transform_State] becomes [Transform_State, Slow] before they are
            // added to the new form.
            buffList.Sort(delegate(BuffData x1, BuffData x2)
            {
                if (x1.type != BuffType.Transform_Ready && x1.type != BuffType.Transform_State)
                {
                    if (x2.type == BuffType.Transform_Ready || x2.type == BuffType.Transform_State)
                    {
                        return 1;
                    }
                }
                else if (x2.type != BuffType.Transform_Ready && x2.type != BuffType.Transform_State)
                {
                    return -1;
                }

                return 0;
            });

            aiForTransform._buffManager.AddBuff(buffList.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(aiForTransform);

            // Passive timers carry over from the source, while active skill cooldowns are
            // restarted for the new form.
            aiForTransform._skillManager.SyncPassiveTimeTable(sourceAI._skillManager.passiveTimeTable);
            aiForTransform._skillManager.ResetSkillCoolTime(true, aiForTransform.csn);    // 쿨타임 초기화.

            Trsnform_Ghastly(aiForTransform);

            if (sourceAI.IsEnemy())
            {
                // The enemy HUD index is pvpIndex minus 3, so an enemy with pvpIndex 4 uses enemy
                // HUD slot 1.
                int enemyIndex = sourceAI.pvpIndex - 3;

                SwitchCharacterAI(sourceAI, aiForTransform, enemyAIList, myAIList);

                CharacterData transformCharacterData = FriendManager.instance.GetEnemyCharacterData(transformCSN);

                HUDManager.instance.SetCharacterSkillIcon(aiForTransform.characterId, aiForTransform.csn, transformCharacterData, true, enemyIndex);
                HUDManager.instance.SetEnemyBeyondEffect(true, enemyIndex);
                HUDManager.instance.ResetEnemyCooltime(enemyIndex);
            }
            else
            {
                int index = sourceAI.pvpIndex;

                SwitchCharacterAI(sourceAI, aiForTransform, myAIList, enemyAIList);

                CharacterData transformCharacterData = FriendManager.instance.GetMyCharacterData(transformCSN);

                HUDManager.instance.SetCharacterSkillIcon(aiForTransform.characterId, aiForTransform.csn, transformCharacterData, false, index);
                HUDManager.instance.SetBeyondEffect(true, index);
                HUDManager.instance.ResetPvpCooltime(index);
            }

            ChangeCamera(sourceAI, aiForTransform);

            // The petrification state is cleared only when the new form has no petrification buff.
            if (false == aiForTransform._buffManager.IsExistPetrification())
            {
                aiForTransform._buffManager.ClearPertification();
            }


            LevelManager.instance.AttachAudioListener(true);

            if (null != aiForTransform)
            {
                aiForTransform._aniCtrl.Play(transformAniName);

                if (aiForTransform._aniCtrl.IsExist("wait"))
                    aiForTransform._aniCtrl.PlayQueued("wait");
                else
                    aiForTransform._aniCtrl.PlayQueued("idle");
            }

            // The HP bar shows the previous form's hp as the previous value, then the new form's
            // full hp.
            if (null != aiForTransform.hpBar)
            {
                aiForTransform.hpBar.SetPreviousHP(aiForTransform.previousAI.status.hp, aiForTransform.previousAI.status.maxhp);
                aiForTransform.hpBar.SetHP(aiForTransform.status.hp, aiForTransform.status.maxhp);
            }

        }
    }

    /// <summary>
    /// Replaces only the first list entry equal to sourceAI. Living opponents whose target was the
    /// source's root object are pointed at the new form; dead opponents keep their target.
    /// </summary>
    void SwitchCharacterAI(AI sourceAI, AI transformAI, List<AI> myTeamList, List<AI> enemyTemaList)
    {
        if (null == sourceAI || null == transformAI)
            return;

        if (null == myTeamList || null == enemyTemaList)
            return;

        for (int i = 0; i < myTeamList.Count; i++)
        {
            if (myTeamList[i] == sourceAI)
            {
                myTeamList[i] = transformAI;

                break;
            }
        }

        foreach (AI enemyAI in enemyTemaList)
        {
            if (enemyAI.IsDead())
                continue;

            if (enemyAI.targetObject == sourceAI.cachedRootGameObject)
                enemyAI.SetTargetObject(transformAI.cachedRootGameObject, -1, false, true);
        }
    }

    /// <summary>
    /// Reverses TransformPlayer. It does nothing unless the transformed AI has a previousAI whose
    /// root object exists.
    /// </summary>
    public override void RestoreTransformPlayer(AI transformAI, bool bSound = true)
    {
        if (null == transformAI)
        {
            return;
        }

        transformAI._skillManager.ResetSkill();
        long originalCSN = transformAI.csn;

        LevelManager.instance.AttachAudioListener(false);

        GameObject sourceObj = null;

        if (null != transformAI.previousAI)
        {
            sourceObj = transformAI.previousAI.cachedRootGameObject;
        }

        if (null != sourceObj)
        {
            if (transformAI._buffManager.IsExist(BuffType.Polymorph) == true)
            {
                transformAI.EndPolymorph();
            }

            if (transformAI._buffManager.IsExist(BuffType.ScaleUp) == true)
            {
                transformAI.ResetScaleUp(0); // 크기 원상복구.
            }

            if (transformAI._buffManager.IsExist(BuffType.ScaleDown) == true)
            {
                transformAI.ResetScaleDown(0); // 크기 원상복구.
            }

            if (transformAI._buffManager.IsExist(BuffType.thunderbolt) == true)
            {
                transformAI.ResetScaleDown(0); // 크기 원상복구.
            }



            // The transformed form is hidden and the original is shown before the original is
            // moved to the transformed form's position and rotation.
            transformAI.cachedRootGameObject.SetActive(false);

            sourceObj.SetActive(true);
            transformAI.EnforceIdleState();

            Vector3 position = transformAI.GetPosition();

            AI originalAI = sourceObj.GetComponent<Unit>().AI;
            originalAI._navAgent.Warp(position);

            // The csn read from the transformed AI is removed from SharedData's enable-transform
            // list.
            SharedData.RemoveEnableTransformCsn(originalCSN);
            originalAI.cachedRootTransform.rotation = transformAI.GetRotation();

            // 상태 이상에 의한 스킬 비활성 예외 처리
            BuffData buffData = transformAI._buffManager.GetBuffData(BuffType.Transform_State);
            // The passive icon is turned off only when the Transform_State buff records skill
            // index 0.
            if (buffData != null && buffData.skillIndex == 0)
            {
                PassiveSkillData passiveSkill = originalAI._skillManager.GetPassiveSkillData(buffData.skillIndex);
                if (passiveSkill != null)
                {
                    LevelUIManager.instance.OffBuffIcon(passiveSkill, originalAI.csn, buffData.skillIndex);
                }
            }
            // The transform buffs are removed before the remaining buffs are copied, so they are
            // not carried back to the original.
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_Ready);
            transformAI._buffManager.RemoveBuffTable(BuffType.Transform_State);

            // 버프 정리

            List<BuffData> buffList = new List<BuffData>();
            transformAI._buffManager.GetBuffList(ref buffList);

            transformAI._buffManager.ClearAllBuff();
            
            originalAI._buffManager.AddBuff(buffList.ToArray(), true, false);
            TeamBuffManager.instance.CheckTeamBuff(originalAI);

            originalAI._skillManager.SyncPassiveTimeTable(transformAI._skillManager.passiveTimeTable);
            originalAI._skillManager.ResetSkillCoolTime(true, originalAI.csn);            // 쿨타임 초기화.

            if (originalAI.IsEnemy())
            {
                int enemyIndex = transformAI.pvpIndex - 3;

                // The original takes back the transformed form's list slot, and living opponents
                // retarget to it.
                SwitchCharacterAI(transformAI, originalAI, enemyAIList, myAIList);

                CharacterData transformCharacterData = FriendManager.instance.GetEnemyCharacterData(originalCSN);

                HUDManager.instance.SetCharacterSkillIcon(originalAI.characterId, originalAI.csn, transformCharacterData, true, enemyIndex);
                HUDManager.instance.SetEnemyBeyondEffect(false, enemyIndex);
                HUDManager.instance.ResetEnemyCooltime(enemyIndex);
            }
            else
            {
                int index = transformAI.pvpIndex;

                SwitchCharacterAI(transformAI, originalAI, myAIList, enemyAIList);

                CharacterData transformCharacterData = FriendManager.instance.GetMyCharacterData(originalCSN);

                HUDManager.instance.SetCharacterSkillIcon(originalAI.characterId, originalAI.csn, transformCharacterData, false, index);
                HUDManager.instance.SetBeyondEffect(false, index);
                HUDManager.instance.ResetPvpCooltime(index);
            }

            ChangeCamera(transformAI, originalAI);


            // Sends the "transform_end" effect signal on the original; bSound controls whether the
            // summon sound also plays.
            originalAI._aniCtrl.SendEffectSignal("transform_end");

            LevelManager.instance.AttachAudioListener(true);

            if (bSound == true)
            {
                AudioManager.PlaySFX("summon_friend", 0.0f, false);
            }
        }
    }

    protected override void OnEndGame()
	{
		// Resets the random item id that belongs to the current mode; Friend and Guild_Friend
		// share one field.
		if( SharedData.pvpMode == PVP_Mode.Normal )
		{
			FriendManager.instance.myData.pvprandomitemid = 0;
		}
        else if (SharedData.pvpMode == PVP_Mode.SliverStar)
        {
            FriendManager.instance.myData.pvpsilverstarrandomitemid = 0;
        }
		else if( SharedData.pvpMode == PVP_Mode.Friend )
		{
			FriendManager.instance.myData.pvpfriendrandomitemid = 0;
		}
		else if( SharedData.pvpMode == PVP_Mode.Guild_Friend )
		{
			FriendManager.instance.myData.pvpfriendrandomitemid = 0;
		}

        // The mode goes back to Normal after the reset above, and play or record mode goes back to
        // normal recording mode.
        SharedData.pvpMode = PVP_Mode.Normal;
        if( SharedData.recordMode == RecordMode.Play || SharedData.recordMode == RecordMode.Record )
        {
            SharedData.recordMode = RecordMode.Normal;
        }
        FriendManager.instance.enemyData.Restart();
    }
}
