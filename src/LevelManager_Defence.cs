/*
 * Runs a defence level where mob AI and level UI stay off until a start sequence, possibly
 * preceded by an intro animation, has run. OnLoadLevelComplete routes to StartRoutine either
 * directly or through the intro's callback. StartRoutine sets the camera, starts regen and
 * re-enables updates after a delay. A BaseCamera, found on demand and cached, is switched between
 * start, idle and clear states. AddScore drops coins from ignoreHit targets. Stepping on an action
 * trigger either revives the player or runs ClearRoutine, which ends the game, kills monsters,
 * frames the boss and tells the UI the level is clear. Player death halts mob AI and freezes
 * bosses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager_Defence : LevelManager, ICameraObserver {
	/// <summary>
	/// Cached by GetPlayerTargetCamera, and GetMainCameraObject returns null until that method
	/// first finds a camera.
	/// </summary>
	private BaseCamera m_baseCamera = null;

	/// <summary>
	/// Values are cast to int for BaseCamera.SetState, and OnStateTimerEnd treats state 0 as the
	/// end of STATE_START.
	/// </summary>
	private enum DEFENCE_CAMERA_STATE
	{
		STATE_START = 0,
		STATE_IDLE,
		STATE_CELAR,
	}

	readonly float START_PANEL_DELAY = 5f;
	readonly float CLEAR_DELAY = 3f;

	public LevelManager_Defence()
	{
	}

	public override void SetCameraAI(AI _ai)
	{
		// Null or dead AIs are ignored, so the camera is not retargeted to them.
		if(_ai == null || _ai.IsDead() == true) {
			return;
		}

		BaseCamera	playerCam = GetPlayerTargetCamera();
		if(playerCam != null)
		{
			playerCam.SetState((int)DEFENCE_CAMERA_STATE.STATE_IDLE);
			playerCam.SetTarget(_ai.cachedRootTransform);
			_ai.ChangeSkillIcon();
		}
	}

	public override void ShowClearAnimation()
	{
		BaseCamera	playerCam = GetPlayerTargetCamera();
		if(playerCam != null)
		{
			playerCam.SetState((int)DEFENCE_CAMERA_STATE.STATE_CELAR);
		}
	}

	public override void OnAIDie(AI ai)
	{
		base.OnAIDie(ai);

		if (null == ai) {
			return;
		}

		// Only the player's death reacts here: mob AI is disabled and bosses are halted and set to
		// idle.
		if (ai.IsPlayer() == true && ai.IsDead() == true)
		{
			LevelRoundData.instance.SetMobAIEnable(false);

			//보스 멈추기
			List<AI> list = LevelRoundData.instance.GetMobAIList();
			for( int i=0; i<list.Count; ++i ) {
				if( list[i].IsBoss() ) {
					list[i]._navAgent.Stop();
					list[i]._aniCtrl.Play("idle", false, false);
				}
			}
		}
	}

	public void OnStateTimerEnd( int state )	{
		// 0 matches STATE_START, and ending it detaches camera observers and then starts regen and
		// mob AI.
		if( state == 0 )	{
			BaseCamera	playerCam = GetPlayerTargetCamera();
			if(playerCam != null) {
				playerCam.ClearObserver();
			}

			StartGameSetting();
		}
	}

	public override void AddScore(AI ai, long score)
	{
        // These three stages grant no coins at all.
        if (SharedData.stageIndex == 90130 || SharedData.stageIndex == 90131 || SharedData.stageIndex == 90132)
        {
            return;
        }

        int baseValue = CommonData.ChristmasDungeonCoinValue;

        if (SharedData.stageIndex == 90135)
        {
            baseValue = CommonData.ChristmasDungeonNormalCoinValue;
        }
        else if(SharedData.stageIndex == 90136)
        {
            baseValue = CommonData.ChristmasDungeonHardCoinValue;
        }

        // The event bonus is a percentage with integer division: base 10 and event_coin 25 give
        // 10*25/100 = 2 (2.5 truncated), so the reward is 12.
        int coinEvent = baseValue * SharedData.event_coin / 100;
        int rewardCoin = baseValue + coinEvent;

        // Coins drop only for targets flagged ignoreHit, and only until ClearRoutine sets
        // isGameOver_.
        if (true == ai.ignoreHit && isGameOver_ == false)	//오브젝트는 히트 안됨
        {
            DropManager.DropItems(ai, 1, rewardCoin);
        }
	}

    protected override void OnLoadLevelStart()
    {
        base.OnLoadLevelStart();
    }

	protected override void OnLoadLevelComplete() {
        base.OnLoadLevelComplete();

        // Mobs and level UI stay off until StartGameSetting turns them on.
        LevelRoundData.instance.SetMobAIEnable(false);
        ShowLevelUI(false, false);

        if (SharedData.IsEventDefence())
        {
            CharacterIntroPlayer player = CharacterIntroPlayer.instance;

            if (player != null)
            {
                // In event defence the intro calls SetStartLevel when it finishes, and without an
                // intro player the level starts at once.
                player.SetDelegate(this.SetStartLevel);
                player.PlayIntroAni();
            }
            else
            {
                SetStartLevel();
            }
        }
        else
        {
            SetStartLevel();
        }
	}

	protected override void LoadTargetCamera() {
		// Reuses a camera already in the scene, otherwise instantiates the prefab offset by the
		// start point position.
		BaseCamera targetCamera = FindObjectOfType(typeof(BaseCamera)) as BaseCamera;
		if(null == targetCamera) {
			GameObject cameraRes			= AssetBundleLoader.Load<GameObject>("etc/BaseCamera.prefab");
			GameObject sceneObj				= Instantiate(cameraRes) as GameObject;
			sceneObj.transform.position		+= GetStartPointPosition();
			targetCamera					= sceneObj.GetComponent<BaseCamera>();
		}

		if (null != targetCamera) {
			targetCamera.SetStartTarget();
		}
		else {
			Debug.LogError("camera load fail.");
		}
	}

	protected override GameObject GetMainCameraObject() {
		return m_baseCamera != null ? m_baseCamera.gameObject : null;
	}

	private BaseCamera GetPlayerTargetCamera()
	{
		// Searches the scene and caches the result, and a null result is searched again on the
		// next call.
		if(m_baseCamera == null)
			m_baseCamera = FindObjectOfType(typeof(BaseCamera)) as BaseCamera;

		return m_baseCamera;
	}

	void OnActionTriggerStep(AI ai) {
        // In these stages the trigger revives the player instead of clearing, and elsewhere a
        // clear only runs while the player is alive.
        if (SharedData.stageIndex == 90130 || SharedData.stageIndex == 90131 || SharedData.stageIndex == 90132)
        {
            OnRevival(false);
        }
        else if (false == _myPlayerAI.IsDead())
        {
            StartCoroutine(ClearRoutine(ai));
        }
	}

    void LateUpdate()
    {
        // Any left click while the intro player is enabled skips the intro.
        if (Input.GetMouseButtonDown(0))
        {
            CharacterIntroPlayer player = CharacterIntroPlayer.instance;

            if (player != null && player.enabled)
            {
                player.SkipAni();
            }
        }
    }
	

    void SetStartLevel()
    {
		StartCoroutine("StartRoutine");
    }

    IEnumerator StartRoutine()
    {
        BaseCamera playerCam = GetPlayerTargetCamera();
        if(playerCam != null)
        {
            playerCam.SetState((int)DEFENCE_CAMERA_STATE.STATE_IDLE);
        }

        PlayBGM();

        // StartGameSetting disables updates, and the delay below keeps them off for
        // START_PANEL_DELAY seconds before turning them on.
        StartGameSetting();

        yield return new WaitForSeconds(START_PANEL_DELAY);

        SetUpdateEnabled(true);
    }

    IEnumerator ClearRoutine(AI ai)
    {
        LevelUIManager.instance.SetMoveTarget(null);
		LevelUIManager.instance.SetMonsterTarget(null, true);

		controlEnabled_ = false;
		skillClickEnabled_ = false;
		// Setting isGameOver_ here stops AddScore drops for the rest of the level.
		isGameOver_ = true;

		ShowLevelUI(false, true);

		ai.status.hp = 0L;
		
		yield return new WaitForSeconds(0.3f);
		// Monsters are killed 0.3 s after the triggering AI's hp is zeroed.
		GotoDieAllMonster(false);

        BaseCamera playerCam = GetPlayerTargetCamera();
        if (playerCam != null)
        {
            Transform targetTM = null;
            if (LevelRoundData.instance)
            {
				// The list is refreshed from LevelRoundData when it exists, otherwise the
				// previously cached list is used.
				_monsterAIList = LevelRoundData.instance.GetMobAIList();
            }

			for (int i = 0; i < _monsterAIList.Count; ++i)
			{
                // Only the first boss found is sent to GotoDie again and framed by the camera.
                if (_monsterAIList[i].IsBoss() == true)
                {
                    _monsterAIList[i].GotoDie(false, false);
					targetTM = _monsterAIList[i].cachedRootTransform;
					break;
				}
            }

			if (targetTM != null)
			{
				playerCam.SetTarget(targetTM);
            }
        }
		
		yield return new WaitForSeconds(CLEAR_DELAY);

		// After CLEAR_DELAY seconds the UI manager is told by message to run its level clear.
		LevelUIManager.instance.SendMessage("OnLevelClear");
    }

    void StartGameSetting()
    {
		// Shared by StartRoutine and OnStateTimerEnd(0).
		ChatUI.Show(true);

		ShowLevelUI(true, true);

		LevelRoundData.instance.StartMobRegen();
        LevelRoundData.instance.SetMobAIEnable(true);

        SetUpdateEnabled(false);
    }
}
