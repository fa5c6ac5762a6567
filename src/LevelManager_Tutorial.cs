/*
 * Runs the scripted tutorial level. Tutorial step callbacks reveal the skill and tag buttons, lock
 * or unlock input, and point the compass or the arrow at the next goal. The scene-animation
 * callback only records a pending show or hide. Update applies that request once, then runs level
 * progress and advances the current step. On the final level, killing every key monster slows time
 * and zooms in. After 1.7 s the stage step is shown, and its start plays the closing scene
 * animation. Its end reports completion to FriendManager, whose reply goes to TutorialEnd, which
 * exits the game.
 */
using System.Collections;
using UnityEngine;

public class LevelManager_Tutorial : LevelManager
{
	/// <summary>
	/// A typed instance kept apart from LevelManager.instance, which base.Awake sets.
	/// </summary>
	public static LevelManager_Tutorial instance_;
	/// <summary>
	/// Index of the next tutorial trigger the compass points to. It starts at 1 and increases on
	/// each use.
	/// </summary>
	private int _compassTriggerNum = 1;
	/// <summary>
	/// The current tutorial step. 0 means the tutorial has not started yet, and UpdateTutorial then
	/// starts the MOVE step.
	/// </summary>
	private int _tutorialStep;
	private UPDATE_UI_STATE _updateUIState;

	public static LevelManager_Tutorial instance
	{
		get
		{
			return instance_;
		}
		set
		{
			instance_ = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		if (!LevelUIManager.IsFading())
		{
			// The UI request set by OnSceneAnimationCallback is applied once here and then reset
			// to NONE. At the end of the closing stage animation only the tutorial advances, and
			// the level UI stays hidden.
			if (_updateUIState == UPDATE_UI_STATE.UI_STATE_SHOW)
			{
				if (_tutorialStep == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.STAGE))
				{
					TutorialUI.instance.Next();
				}
				else
				{
					PlayerTargetCamera.instance.gameObject.SetActive(true);
					GetMyPlayerAI().StopNavMeshAgent();
					ShowLevelUI(isVisible: true);
					TutorialUI.instance.Next();
					TutorialUI.ShowTotalGoalGuide(Localization.LocalizeStatic($"TUTORIAL_TITLE{(int)CommonUtil.GetTutorialIndex(_tutorialStep)}"));
				}
				_updateUIState = UPDATE_UI_STATE.UI_STATE_NONE;
			}
			else if (_updateUIState == UPDATE_UI_STATE.UI_STATE_HIDE)
			{
				PlayerTargetCamera.instance.gameObject.SetActive(false);
				TutorialUI.Hide();
				ShowLevelUI(isVisible: false);
				_updateUIState = UPDATE_UI_STATE.UI_STATE_NONE;
			}
			if (!updateEnabled_)
			{
				return;
			}
			_monsterAIList = LevelRoundData.instance.GetMobAIList();
			if (LevelRoundData.instance.IsAllKeyMonsterDead())
			{
				// isOpenDoor latches this branch to a single run. Later frames return early, which
				// skips gates, switches and UpdateTutorial.
				if (!isOpenDoor)
				{
					isOpenDoor = true;
					if (LevelRoundData.instance.IsAllMonsterDead())
					{
						updateEnabled_ = false;
					}
					if (!IsFinalLevel())
					{
						StartCoroutine("OpenDoor");
					}
					else
					{
						// If this returns, isOpenDoor is already set, so the final clear is not
						// tried again.
						if (Time.timeScale < 0f || null == PlayerTargetCamera.instance)
						{
							return;
						}
						updateEnabled_ = false;
						controlEnabled_ = false;
						skillClickEnabled_ = false;
						LevelUIManager.instance.SetMoveTarget(null);
						LevelUIManager.instance.SetMonsterTarget(null, true);
						AudioManager.StopBGM();
						AudioManager.PlaySFX("Stage_Clear_start");
						PlayerTargetCamera.instance.ZoomIn();
						PlaySuccessAnimation(GetMyPlayer());
						isGameOver_ = true;
						Time.timeScale = 0.5f;
						StartCoroutine("ShowLastSceneAni");
					}
				}
				else
				{
					return;
				}
			}
			else
			{
				UpdateGates();
				UpdateSwitches();
			}
			UpdateTutorial();
			return;
		}
	}

	private IEnumerator ShowLastSceneAni()
	{
		// WaitForSeconds uses scaled time, so at the 0.5 time scale this is about 3.4 s of real
		// time. Normal speed is restored before the stage step is shown.
		yield return new WaitForSeconds(1.7f);
		Time.timeScale = 1f;
		TutorialUI.Show(CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.STAGE), base.gameObject);
	}

	protected override void UpdateGates()
	{
		int[] gates = LevelRoundData.instance.GetGates();
		if (gates == null)
		{
			return;
		}
		for (int i = 0; i < gates.Length; i++)
		{
			// openGates keeps each gate from opening twice. Each gate that is newly opened also
			// moves the compass on to the next trigger.
			if (!openGates.Contains(gates[i]) && LevelRoundData.instance.IsAllGateKeeperDead(gates[i]))
			{
				openGates.Add(gates[i]);
				StartCoroutine("OpenGate", gates[i]);
				ShowDefaultGudie();
			}
		}
	}

	protected override void OnLoadLevelComplete()
	{
		base.OnLoadLevelComplete();
		// The skill and tag buttons start hidden or disabled, and the step callbacks reveal them
		// one stage at a time.
		EnableSkillButtons(bEnable: false);
		EnableTagButtons(bEnable: false);
	}

	private void OnStepStart(TutorialData data)
	{
		SetCompassTarget(null);
		_tutorialStep = data.step;
		// MOVE locks input. ATTACK marks the nearest target within sight if none is chosen and
		// reveals only skill button 0. TAG_CHANGE enables the tag buttons. The STAGE step is
		// rewritten into the "tutorial_02" scene animation that TutorialActionStart plays.
		if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.MOVE))
		{
			LockUserInput(bLock: true);
		}
		else if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.ATTACK))
		{
			if (GetMyPlayerAI().targetObject == null)
			{
				LevelUIManager.instance.ShowBottomTarget(GetMyPlayerAI().FindClosestTarget(GetMyPlayerAI().data.sight, 0).transform.position);
			}
			SkillEffectStart(0);
			TutorialUI.ShowPracticeGuide(Localization.Localize("TUTORIAL2"));
		}
		else if (data.step == ConstTutorialStep.TS_TAG_CHANGE)
		{
			EnableTagButtons(bEnable: true);
			MoveArrowToPos(LevelUIManager.instance.tagButtonList[0].transform.position);
			TutorialUI.ShowPracticeGuide(Localization.Localize("TUTORIAL4"));
		}
		else if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.STAGE))
		{
			data.action = TUTORIAL_TYPE.SCENEANI;
			data.sceneAniName = "tutorial_02";
		}
		TutorialActionStart(data);
	}

	private void OnStepEnd(TutorialData data)
	{
		if (data.step == ConstTutorialStep.TS_MOVE_END)
		{
			LockUserInput(bLock: false);
			ShowDefaultGudie();
		}
		else if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.SKILL))
		{
			// Reveals the remaining skill buttons, from index 1 up to the list's count.
			SkillEffectStart(1, LevelUIManager.instance.skillButtonList.Count);
			TutorialUI.ShowPracticeGuide(Localization.Localize("TUTORIAL3"));
		}
		else if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.TAG))
		{
			TutorialUI.Show(data.next, base.gameObject);
			LockUserInput(bLock: true);
			GetMyPlayerAI().SetTargetObject(null);
		}
		else if (data.step == ConstTutorialStep.TS_TAG_CHANGE)
		{
			TutorialUI.HidePracticeGuide();
			LockUserInput(bLock: false);
		}
		else if (data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.STAGE))
		{
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.STAGE, base.gameObject, "TutorialEnd");
			SingularSDK.Event("tutorial_complete", "user_id", FriendManager.instance.myData.pid);
		}
		TutorialActionEnd(data);
	}

	private void TutorialActionStart(TutorialData data)
	{
		// SCENEANI is the only action started here. The animation's start and end come back
		// through OnSceneAnimationCallback.
		if (data.action != 0)
		{
			switch (data.action)
			{
			case TUTORIAL_TYPE.SCENEANI:
				SceneAnimationViewer.Play(data.sceneAniName, OnSceneAnimationCallback, data.isSceneAniBgmOff);
				break;
			}
		}
	}

	private void TutorialActionEnd(TutorialData data)
	{
		if (data.action != 0 && data.action == TUTORIAL_TYPE.TAG)
		{
			// A TAG action switches to the character in tag slot 0.
			TagPlayer(0);
		}
	}

	private void OnTutorialTriggerStep(int step)
	{
		TutorialData tutorialData = new TutorialData();
		tutorialData.step = step;
		OnStepStart(tutorialData);
	}

	private void OnSceneAnimationCallback(SceneAnimationViewer.SCENE_ANI_STATUS status)
	{
		if (status == SceneAnimationViewer.SCENE_ANI_STATUS.START)
		{
			_updateUIState = UPDATE_UI_STATE.UI_STATE_HIDE;
		}
		else if (status == SceneAnimationViewer.SCENE_ANI_STATUS.END)
		{
			_updateUIState = UPDATE_UI_STATE.UI_STATE_SHOW;
		}
	}

	private void ShowLevelUI(bool isVisible)
	{
		if (LevelManager.instance != null)
		{
			LevelManager.instance.SetUpdateEnabled(isVisible);
			LevelManager.instance.SetControlEnabled(isVisible);
		}
		if (LevelUIManager.instance != null)
		{
			LevelUIManager.instance.SetActivePvPBaseMainUI(isVisible);
			LevelUIManager.instance.SetActiveHUD(isVisible);
		}
	}

	private void UpdateTutorial()
	{
		if (_tutorialStep == 0)
		{
			// Starting from 0 gives the MOVE step and its goal title.
			_tutorialStep = CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.MOVE);
			TutorialUI.Show(_tutorialStep, base.gameObject);
			TutorialUI.ShowTotalGoalGuide(Localization.LocalizeStatic($"TUTORIAL_TITLE{(int)CommonUtil.GetTutorialIndex(_tutorialStep)}"));
		}
		else if (_tutorialStep == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.ATTACK) && GetMyPlayerAI().targetObject != null)
		{
			_tutorialStep++;
			LevelUIManager.instance.HideBottomTarget();
		}
	}

	private void ShowDefaultGudie()
	{
		TutorialUI.ShowPracticeGuide(Localization.Localize("TUTORIAL1"));
		SetCompassTarget(GetTutorialTriggerOfCompass());
	}

	private Transform GetTutorialTriggerOfCompass()
	{
		// Post-increment: the first call uses trigger 1, and the next uses trigger 2.
		GameObject tutorialTrigger = GetTutorialTrigger(_compassTriggerNum++);
		if (tutorialTrigger != null)
		{
			return tutorialTrigger.transform;
		}
		return null;
	}

	private void MoveArrowToPos(Vector3 pos)
	{
		Vector3 arrowPos = pos;
		int layer = 10;
		// Converts the world position into viewport coordinates using the camera that renders
		// layer 10.
		Camera cameraForLayer = NGUITools.FindCameraForLayer(layer);
		arrowPos = cameraForLayer.WorldToViewportPoint(arrowPos);
		TutorialUI.SetArrowPosition(arrowPos);
	}

	private void EnableSkillButtons(bool bEnable, int a_startIndex = -1, int a_endIndex = -1)
	{
		if (!(LevelUIManager.instance == null))
		{
			// A value of -1 selects the whole list, and the end index is exclusive.
			if (a_startIndex == -1)
			{
				a_startIndex = 0;
			}
			if (a_endIndex == -1)
			{
				a_endIndex = LevelUIManager.instance.skillButtonList.Count;
			}
			for (int i = a_startIndex; i < a_endIndex; i++)
			{
				LevelUIManager.instance.skillButtonList[i].SetActive(bEnable);
			}
		}
	}

	private void SkillEffectStart(int a_startIndex, int a_endIndex = -1)
	{
		if (LevelUIManager.instance == null)
		{
			return;
		}
		if (a_startIndex < 0)
		{
			a_startIndex = 0;
		}
		if (a_endIndex == -1)
		{
			a_endIndex = 1;
		}
		// Indexed by button position, so this covers positions 0 to 4. For SkillEffectStart(1, 4),
		// buttons 1, 2 and 3 start growing after 0.6, 0.4 and 0.2 s.
		float[] delays = new float[5]
		{
			0f,
			0.6f,
			0.4f,
			0.2f,
			0f
		};
		Vector3 zero = Vector3.zero;
		// Each button grows from scale 0 to 0.8 over 0.5 s and keeps its z scale. The buttons are
		// then activated.
		for (int i = a_startIndex; i < a_endIndex; i++)
		{
			if (!(LevelUIManager.instance.skillButtonList[i] != null))
			{
				continue;
			}
			zero = LevelUIManager.instance.skillButtonList[i].transform.localScale;
			LevelUIManager.instance.skillButtonList[i].transform.localScale = new Vector3(0f, 0f, zero.z);
			TweenScale tweenScale = CommonUtil.AddTweenScale(LevelUIManager.instance.skillButtonList[i], new Vector3(0f, 0f, zero.z), new Vector3(0.8f, 0.8f, zero.z), 0.5f, delays[i]);
			tweenScale.method = UITweener.Method.EaseOut;
		}
		EnableSkillButtons(bEnable: true, a_startIndex, a_endIndex);
	}

	private void EnableTagButtons(bool bEnable)
	{
		GameObject[] arr = LevelUIManager.instance.tagButtonList.ToArray();
		foreach (GameObject tagButton in arr)
		{
			// Each tag button is told to enable or disable itself through a message rather than a
			// direct call.
			tagButton.SendMessage("Enable", bEnable);
		}
	}

	private void TutorialEnd(string data)
	{
		// Marks the STAGE tutorial as done, forwards the reply data to FriendManager and leaves
		// the level.
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.STAGE, string.Empty);
		FriendManager.instance.StartTutorialEnd(data);
		LevelManager.instance.ExitGame();
	}

	/// <summary>
	/// An empty body, so boss animation requests do nothing in the tutorial.
	/// </summary>
	public override void SetBossAnimation(int character, int regenPoint, float scale)
	{
	}
}
