/*
 * Runs the ordeal stage mode. Awake attaches the per-level helper components and loads the stage.
 * Each frame, Update counts down an optional clear-time limit and restarts mob regeneration
 * whenever a non-final round is wiped out. The level is cleared when the final round falls or
 * every key monster dies. The player's death ends the game after a delay, except on the bonus
 * stage, where it counts as a clear. _bWaitNextRound, updateEnabled_ and isGameOver_ are the
 * shared flags that stop each ending from firing more than once.
 */
using System.Collections;
using UnityEngine;

public sealed class LevelManager_Ordeal : LevelManager
{
	/// <summary>
	/// Seconds left on the clear-time limit. It is reset by CheckClearTime and counted down by
	/// UpdateTimer.
	/// </summary>
	private float endTimer;
	private readonly float GAMEOVER_WAIT_DELAY_SEC = 2.5f;
	protected override void Awake()
	{
		// Registers itself as the shared instance before the components below are added.
		instance = this;
		gameObject.AddComponent<LevelRoundData>();
		gameObject.AddComponent<GimmickManager>();
		gameObject.AddComponent<CooltimeManager>();
		gameObject.AddComponent<DelayBuffScheduler>();
		gameObject.AddComponent<CharacterCombo.ComboManager>();
		gameObject.AddComponent<TeamBuffManager>();
		gameObject.AddComponent<OrdealBuffManager>();
		// TeamBuffManager.instance is read right after its component is added, so the added
		// component must set its instance on AddComponent.
		AddDelegate(ref onLoadLevelStartDelegate, TeamBuffManager.instance.LoadLevelStart);
		AddDelegate(ref onLoadLevelCompleteDelegate, TeamBuffManager.instance.LoadLevelComplete);
		BuffManager.ClearOrderIndex();
		LoadStage(SharedData.stageIndex);
	}
	public override void OnForceClear()
	{
		// Turns off movement, targeting and skills and stops the wipe and regen routines. It then
		// marks the game over so that OnAIDie ignores any later deaths, and tells the UI the game
		// is over.
		if (!(Time.timeScale < 0f))
		{
			updateEnabled_ = false;
			controlEnabled_ = false;
			skillClickEnabled_ = false;
			LevelUIManager.instance.SetMoveTarget(null);
			LevelUIManager.instance.SetMonsterTarget(null, true);
			StopCoroutine("AllMonsterDeadRoutine");
			LevelRoundData.instance.StopCoroutine_RegenRoutine();
			isGameOver_ = true;
			LevelUIManager.instance.SendMessage("OnGameOver");
		}
	}
	protected override void Update()
	{
		// While the screen fades nothing runs, not even animation. Animation still updates after
		// updateEnabled_ is switched off.
		if (LevelUIManager.IsFading())
		{
			return;
		}
		UpdateAnimation();
		if (!updateEnabled_)
		{
			return;
		}
		// The time limit is paused while the stage animation plays.
		if (!StageAnimationUI.IsPlaying())
		{
			UpdateTimer();
		}
		_monsterAIList = LevelRoundData.instance.GetMobAIList();
		if (IsAllMonsterDead())
		{
			// _bWaitNextRound stops the final-round clear coroutine from starting again on each
			// frame of the 2-second wait.
			if (LevelRoundData.instance.IsMobRegenEnded() && !_bWaitNextRound)
			{
				if (!LevelRoundData.instance.IsFinalRound())
				{
					LevelRoundData.instance.SetregenMob();
					LevelManager.instance.SetOpenSwitchsListClear();
					LevelRoundData.instance.StartMobRegen();
				}
				else
				{
					PlaySuccessAnimation(GetMyPlayer());
					PlaySuccessAnimation(GetPetAI());
					_bWaitNextRound = true;
					StartCoroutine("CoRoutineOnDeadAllMonster");
				}
			}
			else
			{
				// Switches still update while regen is running or the final clear is pending.
				UpdateSwitches();
			}
		}
		// This is checked every frame until updateEnabled_ is cleared below, which makes the clear
		// happen once. Time then runs at half speed for the clear animation.
		if (LevelRoundData.instance.IsAllKeyMonsterDead())
		{
			LevelUIManager.instance.SetMoveTarget(null);
			LevelUIManager.instance.SetMonsterTarget(null, true);
			StartCoroutine("ClearRoundData");
			updateEnabled_ = false;
			controlEnabled_ = false;
			skillClickEnabled_ = false;
			isGameOver_ = true;
			Time.timeScale = 0.5f;
			PlaySuccessAnimation(GetMyPlayer());
			PlaySuccessAnimation(GetPetAI());
			LevelUIManager.instance.SendMessage("OnLevelClear");
			AudioManager.PlaySFX("Stage clear");
		}
	}
	private IEnumerator CoRoutineOnDeadAllMonster()
	{
		// Stops Update at its updateEnabled_ check, so no regen or key-monster clear can start
		// during the wait.
		updateEnabled_ = false;
		yield return new WaitForSeconds(2f);
		isGameOver_ = true;
		LevelUIManager.instance.SendMessage("OnLevelClear");
		_bWaitNextRound = false;
		AudioManager.PlaySFX("Stage clear");
	}
	public override bool IsUpdateEnabled()
	{
		return updateEnabled_;
	}
	public override void OnNextRoundStart()
	{
		CheckClearTime();
	}
	protected override void OnEndGame()
	{
	}
	private void CheckClearTime()
	{
		// A clear time of zero or less means no limit. The timer label is then hidden and endTimer
		// keeps its old value.
		bool hasTimeLimit = GetClearTime() > 0f;
		LevelUIManager.instance.timerLabel.gameObject.SetActive(hasTimeLimit);
		if (hasTimeLimit)
		{
			endTimer = GetClearTime();
		}
	}
	private void UpdateTimer()
	{
		// It counts down only while score tracking is active. With a 60 s limit, once deltaTime
		// adds up to 60, endTimer is at or below 0 and the next call kills the player.
		if (LevelScoreData.instance._update && GetClearTime() > 0f)
		{
			if (endTimer > 0f)
			{
				endTimer -= Time.deltaTime;
				LevelUIManager.instance.SetTimeAttackTimer(endTimer);
				return;
			}
			AI myPlayerAI = GetMyPlayerAI();
			if (myPlayerAI != null && !myPlayerAI.IsDieState())
			{
				// The Revival buff is removed first so that the forced death cannot be revived.
				// After that, IsDieState keeps this from running again.
				if (myPlayerAI._buffManager.IsExist(BuffType.Revival))
				{
					myPlayerAI._buffManager.RemoveBuff(BuffType.Revival);
				}
				myPlayerAI.GotoDie();
				myPlayerAI.UpdateHP(0L);
			}
		}
	}
	public override void OnAIDie(AI ai)
	{
		// Reacts only when the player's own AI dies, the game is not already over, and it is not
		// in a revive state.
		if (!(ai != GetMyPlayerAI()) && !isGameOver_ && (!(ai == GetMyPlayerAI()) || !ai.IsReviveState()))
		{
			if (SharedData.stageIndex == CommonData.OrdealBonus_stage)
			{
				_bWaitNextRound = true;
				StartCoroutine("CoRoutineOnDeadAllMonster");
			}
			else
			{
				StartCoroutine(OnGameEndCoroutine(GAMEOVER_WAIT_DELAY_SEC));
			}
		}
	}
	private IEnumerator OnGameEndCoroutine(float fDelay)
	{
		// Waits 2.5 s in scaled time, then ends the game through OnForceClear.
		WaitForSeconds delay = new WaitForSeconds(fDelay);
		yield return delay;
		OnForceClear();
	}
}
