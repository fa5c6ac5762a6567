/*
 * Drives the character training screen: a row of step slots, a background and effects, material
 * counts and the model-change sequence after a step succeeds. Awake registers the screen with the
 * lobby, caches slot positions, collects the slots and subscribes Init to the character-selection
 * event. Init stores the chosen character and refreshes everything, then scrolls toward the next
 * breakable step. Clicking a slot opens the step-up popup, and its completion callback runs either
 * the timed model change or the result popup directly. The isShowingResultEff_ flag blocks escape
 * until ShowResultPopup finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Training/TrainingMain")]
public class TrainingMain : MonoBehaviour, Monster.IEventListener, IEscapeListener
{
	private CharacterData selectedCharData_ = null;

	public Transform rootSlotList_;
	/// <summary>
	/// Holds every TrainingSlot found under rootSlotList_; the slotList property trims this to the
	/// character's maximum enchant level.
	/// </summary>
	private List<TrainingSlot> slotList_ = new List<TrainingSlot>();

	private List<CharacterSkillIcon> skillList_ = new List<CharacterSkillIcon>();

	public UITexture texBg_ = null;

	protected readonly string BG_BOTTOM_EFF_BASE = "effect_new/1 Project/Prefab09/ui_effect/training_effect/BG/ui_effect_training_BG";
	public CustomEffectComponent bgBottomEff_ = null;

	public EnchantCharacterView charView_;
	public Transform rootStepListPanel_;

	public CustomEffectComponent changeModelEff_;
	public CustomEffectComponent[] changeModelBoomEff_;

	private TrainingSlot selectedSlot_ = null;

	/// <summary>
	/// True from a completed step until ShowResultPopup's delay ends; while true, escape is
	/// refused.
	/// </summary>
	private bool isShowingResultEff_ = false;

	public UIScrollView dragPanel_;
	private Vector3 tempPos = Vector3.zero;
	/// <summary>
	/// Remembers where the last scroll ended, so the next DragSoft starts from that point instead
	/// of from zero.
	/// </summary>
	private float curMomentumX = 0;

	public GameObject _skipButtonObj;

	public UILabel m_OrientalTileECamulet;
	public UILabel m_OrientalTileEECamulet;
	public UILabel m_OrientalTileEEECamulet;
	public UILabel m_OrientalTileEEEECamulet;
	public GameObject roadEx;
	public Transform[] arSlot;
	/// <summary>
	/// Holds the designed local positions of arSlot, captured in Awake before they are zeroed; Init
	/// restores or re-zeroes them.
	/// </summary>
	private List<Vector3> cachedSlot = new List<Vector3>();

	/// <summary>
	/// True when no character is selected or the slot count does not exceed the character's maximum
	/// enchant level, and false when there are surplus slots.
	/// </summary>
	private bool isEx
	{
		get 
		{
			if (null == selectedCharData_)
			{
				return true;
			}

			int maxStepLv = CharacterDataManager.GetMaxEnchentLevel(selectedCharData_.character);
			if (this.slotList_.Count > maxStepLv)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// This getter has side effects: when there are more slots than the maximum enchant level, it
	/// hides roadEx, tears down the surplus slots and returns only the first maxStepLv of them.
	/// Otherwise roadEx is shown and the full list is returned.
	/// </summary>
	private List<TrainingSlot> slotList
	{
		get 
		{
			if (null == selectedCharData_)
			{
				roadEx.SetActive(true);
				return this.slotList_;
			}

			int maxStepLv = CharacterDataManager.GetMaxEnchentLevel(selectedCharData_.character);
			if (this.slotList_.Count > maxStepLv)
			{
				roadEx.SetActive(false);
				List<TrainingSlot> removeSlotList = this.slotList_.GetRange(maxStepLv, this.slotList_.Count-maxStepLv);
				for(int i=0; i<removeSlotList.Count; ++i)
				{
					removeSlotList[i].DisablePath();
					removeSlotList[i].DestroyEffect();
					removeSlotList[i].DestroySlot();
				}

				return this.slotList_.GetRange(0, maxStepLv);
			}

			roadEx.SetActive(true);

			return this.slotList_;
		}
	}

	private void Awake()
	{
		// The screen starts hidden and is registered with the lobby under LobbyScene.Training,
		// which then controls when it appears.
		gameObject.SetActive(false);

		if (null != LobbySceneBase.instance)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.Training, gameObject);
		}

		cachedSlot.Clear();
		for (int i = 0; i < arSlot.Length; ++i )
		{
			cachedSlot.Add(arSlot[i].localPosition);
			arSlot[i].localPosition = Vector3.zero;
		}

		FindTrainingSlot();

		// The string "Init" names the private Init method below, so the two must stay in step.
		Monster.EventManager.AddEventListener(GlobalEvents.UI_SELECT_TRAINING_CHAR, this, "Init");
	}

	private void OnDestroy()
	{
		this.slotList_.Clear();
		Monster.EventManager.RemoveEventListener(this);
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);

		isShowingResultEff_ = false;
		CommonConst.IsTrainingEffectStart = false;

		// The raw field is used here, so every collected slot re-enables its path, including ones
		// the slotList property trimmed.
		List<TrainingSlot> slotList = this.slotList_;
		for (int i = 0; i < slotList.Count; i++)
		{
			TrainingSlot slot = slotList[i];
			if (null != slot)
			{
				slot.EnablePath(0);
			}
		}
	}

	private void OnDisable()
	{
		List<TrainingSlot> slotList = this.slotList_;
		for (int i = 0; i < slotList.Count; i++)
		{
			TrainingSlot slot = slotList[i];
			if (null != slot)
			{
				slot.DisablePath();
			}
		}

		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		// 연출중에는 ESCAPE 하지 않음.
		if (isShowingResultEff_)
		{
			// Returning false leaves the escape unhandled while the result effect is still
			// playing.
			return false;
		}

		LobbySceneBase.instance.SwitchToPrevScene();

		return true;
	}

	private void FindTrainingSlot()
	{
		Transform tempChild = null;
		for (int i = 0; i < rootSlotList_.childCount; i++)
		{
			tempChild = rootSlotList_.GetChild(i);
			TrainingSlot slot = tempChild.GetComponent<TrainingSlot>();
			if (null != slot)
			{
				slot.SetListener(OnClickSlot);
				this.slotList_.Add(slot);
			}
		}
	}

	private void Init(CharacterData charData, List<CharacterSkillIcon> skillList)
	{
		this.selectedCharData_ = charData;
		this.skillList_ = skillList;
		this.selectedSlot_ = null;

		// Slots in arSlot get their designed positions back only when no slots are surplus, and
		// stay stacked at zero otherwise.
		if (isEx)
		{
			for (int i = 0; i < cachedSlot.Count; ++i)
			{
				arSlot[i].localPosition = cachedSlot[i];
			}
		}
		else
		{
			for (int i = 0; i < cachedSlot.Count; ++i)
			{
				arSlot[i].localPosition = Vector3.zero;
			}
		}

		if (null != selectedCharData_)
		{
			SharedData.nowSelectCharGroup = selectedCharData_.characterGroup;
		}

		if (null != charView_)
		{
			charView_.RemoveCharacter(0);
			charView_.gameObject.SetActive(false);
		}

		if (null != rootStepListPanel_)
		{
			rootStepListPanel_.gameObject.SetActive(true);
		}

		// This dereferences selectedCharData_, so Init needs a non-null character despite the null
		// check above.
		this.texBg_.mainTexture = AssetBundleLoader.Load<Texture>("ui/bg/enchantBg_EC_" + this.selectedCharData_.character + ".png");
		
		if (null != dragPanel_)
		{
			dragPanel_.ResetPosition();
		}

		this.curMomentumX = 0;

		PlayBGEffect();
		UpdateUI();
		DragTarget();
	}

	private  void PlayBGEffect()
	{
		// An effect loaded for the previous character is destroyed and its prefab cleared before
		// the new character's path is assigned and played.
		if (null != this.bgBottomEff_.prefab)
		{
			this.bgBottomEff_.Destroy();
			this.bgBottomEff_.prefab = null;
		}

		string effPath = string.Format("{0}_{1}.prefab", BG_BOTTOM_EFF_BASE, this.selectedCharData_.character);
		this.bgBottomEff_.prefabBundlePath = effPath;
		this.bgBottomEff_.Play();
	}

	private void UpdateUI()
	{
		SetSkipButtonActive(false);

		UpdateSlot();
		UpdateTicketQty();
	}

	private void UpdateTicketQty()
	{
		// The "#,###0" format adds group separators and still prints a lone 0; for example, 12345
		// shows as "12,345".
		m_OrientalTileECamulet.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EC_PartronSaintAmulet));
		m_OrientalTileEECamulet.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEC_DestructionAmulet));
		m_OrientalTileEEECamulet.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEC_DimentionalAmulet));
		m_OrientalTileEEEECamulet.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEEC_NatureAmulet));
	}

	private void DragTarget()
	{
		tempPos = Vector3.zero;

		// The span between the first and last slot is the full scroll length, which is used to
		// turn a slot offset into a 0 to 1 drag amount.
		Transform parentTransform = slotList[0].transform;
		Transform childTransform = slotList[slotList.Count - 1].transform;

		Vector3 result = childTransform.localPosition - parentTransform.localPosition;
		float distance = result.magnitude;

		if (0 < selectedCharData_.enchant_lv)
		{
			List<CharTrainingData> list = CharTrainingDataManager.Instance.GetDataList(selectedCharData_.character);
			int maxBreak= (null != list) ? list.FindAll(x => x.training_type == TRAINING_TYPE.TYPE_DAN_UP).Count : 0;
			int targetDan = CharTrainingDataManager.GetDan(selectedCharData_.character, selectedCharData_.enchant_lv);

			if (maxBreak != 0)
			{
				// The target is the next dan, capped at the number of DAN_UP rows; for example,
				// with 5 rows, dan 2 targets 3 and dan 5 stays 5.
				targetDan = Mathf.Min(maxBreak, targetDan + 1);
			}

			int targetLv = CharTrainingDataManager.GetEnchantLv(selectedCharData_.character, targetDan);

			List<TrainingSlot> slotList = this.slotList;
			var targetSlot = slotList.Find(arg => arg.slotLevel == targetLv);
			if (null != targetSlot)
			{
				tempPos.x = parentTransform.localPosition.x - targetSlot.transform.localPosition.x;
			}
		}

		// For example, a first slot at x 0, a last slot at x 1000 and a target at x 400 give
		// tempPos.x = -400 and a drag amount of 0.4; at enchant level 0 the amount stays 0.
		StartCoroutine(DragSoft(curMomentumX, (tempPos.x / distance) * (-1)));
	}

	IEnumerator DragSoft(float from, float to)
	{
		// Stored before the animation runs, so a following call starts from this target even if
		// the user interrupts.
		curMomentumX = to;

		float _remainTime = 0.0f;
		WaitForFixedUpdate delay = new WaitForFixedUpdate();
		// This eases over about one second of accumulated deltaTime, yielding once per fixed
		// update, and stops as soon as the user starts dragging.
		while (_remainTime < 1.0f)
		{
			float x = Mathf.Lerp(from, to, _remainTime / 1.0f);
			if (dragPanel_.isDragging)
			{
				break;
			}

			_remainTime += Time.deltaTime;
			dragPanel_.SetDragAmount(x, 0, false);
			yield return delay;
		}

		yield return null;
	}

	private void UpdateSlot()
	{
		List<TrainingSlot> slotList = this.slotList;
		for (int i = 0; i < slotList.Count; i++)
		{
			TrainingSlot slot = slotList[i];
			slot.DestroyEffect();
			slot.DestroySlot();
			// Each slot rebuilds from scratch against the next enchant level to reach.
			slot.UpdateData(selectedCharData_.character, selectedCharData_.enchant_lv + 1);
		}

		List<CharTrainingData> datas = CharTrainingDataManager.Instance.GetDataList(this.selectedCharData_.character);
		// When the enchant level equals the number of training rows, every step is done, and each
		// slot is refreshed with its own 1-based step instead.
		if ((null != datas) && (this.selectedCharData_.enchant_lv == datas.Count))
		{
			for (int i = 0; i < slotList.Count; i++)
			{
				TrainingSlot slot = slotList[i];
				slot.AllUpdate(this.selectedCharData_.character, i + 1);
			}
		}
	}

	private void OnClickSlot(int step, TrainingSlot slot)
	{
		TrainingStepUpData trainData = TrainingStepUpDataManager.Instance.GetData(selectedCharData_.character, step);
		if (null != trainData)
		{
			// The clicked slot is kept so that ShowResultPopup can play its completion effect
			// later.
			selectedSlot_ = slot;
			TrainingStepUpPopup.Show(ref selectedCharData_, ref trainData, slot.Type, slot.State, skillList_, OnEnchantCompleteListener);
		}
	}

	private void OnEnchantCompleteListener(bool isChange)
	{
		UpdateUI();

		isShowingResultEff_ = true;

		if (isChange)
		{
			ShowModel();
		}
		else
		{
			// These coroutines are started by name so they can be stopped by name, and restarting
			// cancels any pending result popup before scheduling a new one.
			StopCoroutine("ShowResultPopup");
			StartCoroutine("ShowResultPopup", 0.5f);
		}
		
		SharedData.isManageClear[0] = true;
	}

	private IEnumerator ShowResultPopup(float delay)
	{
		SetSkipButtonActive(false);
		if (null != selectedSlot_)
		{
			AudioManager.PlaySFX("training_slot_result");
			selectedSlot_.PlayCompleteEffect();
		}

		yield return new WaitForSeconds(delay);

		isShowingResultEff_ = false;

		// The step-up popup is closed here on the non-model path; ShowModel closes it earlier on
		// the model-change path.
		AbstractPopupUI<TrainingStepUpPopup>.instance.OnClickClose();
		TrainingStepUpResultPopup.Show(ref selectedCharData_, skillList_);
	}
	
	[ContextMenu("PlayResult")]
	private void ShowModel()
	{
		AbstractPopupUI<TrainingStepUpPopup>.instance.OnClickClose();
		AudioManager.PlaySFX("training_change_model");

		rootStepListPanel_.gameObject.SetActive(false);
		charView_.gameObject.SetActive(true);

		// The model first loads one enchant level below the current one, so the sequence can show
		// the change to the new level.
		charView_.LoadCharacter(0, selectedCharData_.character, true, selectedCharData_.skinIdx, selectedCharData_.enchant_lv - 1);

		StopCoroutine("RoutineChangeModel");
		StartCoroutine("RoutineChangeModel");
	}

	/// <summary>
	/// Timeline: the burst effects play, the change effect starts after 2.5 s, the new model loads
	/// 0.5 s later, and after 3 s more the view is restored and the result popup is scheduled.
	/// </summary>
	private IEnumerator RoutineChangeModel()
	{
		SetSkipButtonActive(true);

		for(int i=0; i<changeModelBoomEff_.Length; ++i)
		{
			if (null != changeModelBoomEff_[i].prefab)
			{
				changeModelBoomEff_[i].Destroy();
			}

			changeModelBoomEff_[i].Play();
		}

		yield return new WaitForSeconds(2.5f);
		
		if (null != changeModelEff_.prefab)
		{
			changeModelEff_.Destroy();
		}
		changeModelEff_.gameObject.SetActive(true);
		changeModelEff_.Play();

		yield return new WaitForSeconds(0.5f);

		charView_.LoadCharacter(0, selectedCharData_.character, true, selectedCharData_.skinIdx, selectedCharData_.enchant_lv, "succ");
		
		yield return new WaitForSeconds(3.0f);

		changeModelEff_.gameObject.SetActive(false);
		charView_.RemoveCharacter(0);
		charView_.gameObject.SetActive(false);
		rootStepListPanel_.gameObject.SetActive(true);

		StopCoroutine("ShowResultPopup");
		StartCoroutine("ShowResultPopup", 0.5f);
	}

	[NGUIEventHandler]
	private void OnSkip()
	{
		SetSkipButtonActive(false);
		NGUITools.StopSound();

		// The skip button ends the change sequence early, restores the step list and still
		// schedules the same result popup as the full run.
		StopCoroutine("RoutineChangeModel");
		for(int i=0; i<changeModelBoomEff_.Length; ++i)
		{
			changeModelBoomEff_[i].Stop();
		}

		changeModelEff_.Stop();
		changeModelEff_.gameObject.SetActive(false);
		charView_.RemoveCharacter(0);
		charView_.gameObject.SetActive(false);
		rootStepListPanel_.gameObject.SetActive(true);

		StopCoroutine("ShowResultPopup");
		StartCoroutine("ShowResultPopup", 0.5f);
	}

	private void SetSkipButtonActive(bool isActive)
	{
		// The skip button is shown only when IsTutorialPlaying(TUTORIAL_STEP.NONE) is true, while
		// the shared flag always follows isActive.
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NONE))
		{
			_skipButtonObj.SetActive(isActive);
		}
		else
		{
			_skipButtonObj.SetActive(false);
		}

		CommonConst.IsTrainingEffectStart = isActive;
	}
}
