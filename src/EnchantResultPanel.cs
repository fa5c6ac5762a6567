/*
 * Shows the result screen for the many enchant and upgrade operations of the enchant lobby:
 * character enchant and mix, equipment and soul-stone enchants (single and continuous),
 * break-limit, arousal, fusion, beyond and evolve. Awake binds one handler per result event. Each
 * handler calls Reset, hides the other result roots, fills one root and starts effects, the
 * success animation and a sound. Continuous results are replayed entry by entry in coroutines that
 * finish in the single-result handler. ClosePanel then uses EnchantMain.instance.mode and the
 * shared fields (data_, the retry flags, isResultOk, the mix and fusion result lists) to return to
 * the previous scene, refresh, open a selection panel or send the server request that finalizes a
 * mix or fusion choice.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Several handlers are bound by their method name as a string: event listeners in Awake, WWWUtil
/// success and failure callbacks, PopupUI button targets and SendMessage. Renaming such a method
/// breaks its binding without a compile error.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantResultPanel")]
public class EnchantResultPanel : MonoBehaviour
{
	/// <summary>
	/// Indices into _continuousEffect. ContinuousEffectPlay positions the LABEL entry and plays the
	/// SUCCESS_CENTER entry. onInittialization hides every entry except index 0, which the
	/// continuous coroutines hide when a run ends.
	/// </summary>
	public enum CONTINU_EFFECT
	{
		CONTINUEFFECT_CENTER = 0,
		CONTINUEFFECT_LABEL = 1,
		CONTINUEFFECT_SUCCESS_CENTER = 2,
	}

	public enum E_EQUIP_STATE
	{
		eES_FAILED = 0,
		eES_SUCCESS = 1,
		eES_DESTROY = 2,
		eES_FAILED_LAKC_MATERIAL = 3,
	}
	
	/// <summary>
	/// A serializable group of before and after labels. SetUI fills both columns from one
	/// CharacterData by changing its enchant level between two status lookups.
	/// </summary>
	[System.Serializable]
	public class EnchantLevelCompareUI
	{
		public GameObject gameObject;
		public UILabel prevLevel;
		public UILabel prevHp;
		public UILabel prevAtk;
		public UILabel prevDef;
		public UILabel nextLevel;
		public UILabel nextHp;
		public UILabel nextAtk;
		public UILabel nextDef;
		
		/// <summary>
		/// GetStatusData is given no enchant level, so the level is written into data before each
		/// lookup, and the caller's object ends at next_enchant. Example: a success at level 6
		/// passes 5 and 6, the left column shows the stats at 5, the right column the stats at 6,
		/// and data is left at 6. The beyond-fail path passes the levels in the other order, and
		/// the object again ends at the current level.
		/// </summary>
		public void SetUI(CharacterData data, int prev_enchant, int next_enchant)
		{
			data.enchant_lv = prev_enchant;
			sStatusData prev = CharacterDataManager.GetStatusData(data.csn, data.character, data.level, CharacterType.Player, false, data.skinIdx);
			prevLevel.text = data.enchant_lv.ToString();
			prevHp.text = prev.hp.ToString();
			prevAtk.text = prev.atk.ToString();
			prevDef.text = prev.def.ToString();
			data.enchant_lv = next_enchant;
			sStatusData next = CharacterDataManager.GetStatusData(data.csn, data.character, data.level, CharacterType.Player, false, data.skinIdx);
			nextLevel.text = data.enchant_lv.ToString();
			nextHp.text = next.hp.ToString();
			nextAtk.text = next.atk.ToString();
			nextDef.text = next.def.ToString();
		}

		/// <summary>
		/// The group's root may be left unassigned in the inspector; the call then does nothing,
		/// and the handlers can switch it without checks.
		/// </summary>
		public void SetActive( bool isActive )
		{
			if( null != gameObject )
			{
				this.gameObject.SetActive( isActive );
			}
		}
	}

	/// <summary>
	/// True from OnEnable until SetRetryMix first runs, so the recompose button is offered only on
	/// the first mix result of a session.
	/// </summary>
	private bool isRetryMix = true;

	/// <summary>
	/// Cleared by SetRetryFusionBtns after the first fusion result, or earlier by
	/// SetFusionRetryAbleByCharData when the result is a training character, which hides the retry
	/// button.
	/// </summary>
	private bool isRetryFusion = true;

	/// <summary>
	/// Set only by UpdateEquipmentUI, where only a success value of 1 counts. ClosePanel uses it to
	/// choose the slot that holds the final item level: _equipmentExTarget after a success,
	/// _equipmentTarget after a failure.
	/// </summary>
	private bool isEquipSuccess_ = true;

	/// <summary>
	/// The character of the result on screen. Reset and UpdateContinuousEquipmentUI clear it, and
	/// the character handlers set it again. ClosePanel, SetRetryMix, SetRetryFusionBtns and the
	/// select and retry requests read it without null checks in several places, so these need a
	/// character handler to have run first.
	/// </summary>
	private CharacterData data_ = null;
	/// <summary>
	/// Taken from the "mix" argument in UpdateUI's non-enchant branch. ClosePanel registers or
	/// finalizes the mixed character only when this is true.
	/// </summary>
	private bool isMix = false;
	/// <summary>
	/// Marks that the player has confirmed a mix result. While it is false, UpdateUI appends each
	/// new mix result to mixResultCharDataList_ instead of replacing the list, and SetRetryMix may
	/// show the select button in place of the close button.
	/// </summary>
	private bool isResultOk = false;
	/// <summary>
	/// Set when the equipment-destroy branch of UpdateEquipmentUI runs, so that ClosePanel leaves
	/// the scene for an item that is gone.
	/// </summary>
	private bool isEquipDestroy = false;
	/// <summary>
	/// Set by OnSkip in SoulStone mode. While it is true, the continuous coroutines stop waiting
	/// between log entries; each coroutine clears it when its loop ends.
	/// </summary>
	private bool isSkip = false;
	/// <summary>
	/// Every character produced in this session by the first mix and by recompose retries. A count
	/// above one means the player must choose one of them on _mixSelectPanel.
	/// </summary>
	private List<CharacterData> mixResultCharDataList_ = new List<CharacterData>();
	/// <summary>
	/// Same role for fusion: UpdateFusionUI appends each fusion or refusion result, and
	/// OnConfirmFusion opens the selection panel when the list holds more than one.
	/// </summary>
	private List<CharacterData> fusionResultCharDataList_ = new List<CharacterData>();

	public LobbyCharacterView characterView;
	public GameObject enchantSuccess;
	public GameObject enchantFail;
	public EquipmentLegendFail legendEnchantFail;
	public EquipmentLegendFail legendEnchantSuccess;
	public GameObject continuousEquipmentUI;
	public GameObject arousalSuccess;
	public GameObject mixSuccess;
	public GameObject equipmentSuccess;
	public GameObject soulStoneSuccess;
	public GameObject breakLimitSucceess;
	public GameObject fusionSucceess;
	public GameObject beyondSuccess;
	public GameObject characterEvolveSuccess;
	public GameObject equipmentBeyondSuccess;
	public GameObject equipmentEvolveSuccess;
	public GameObject equipmentGrowthSuccess;
	public UILabel equipEnchantLuckyLabel;
	public UILabel equipEnchantMsgLabel;
	public UILabel enchantPointLabel;
	public UILabel enchantFailLabel;
	public GameObject enchantPointObject;
	public UIImageGauge mixGrade;
	public UILabel mixLabel;

	public GameObject _enchantBG;
	public GameObject _BlackBG;
	public GameObject _mixSelectPanel;
	public GameObject _fusionSelectPanel;
	public EnchantResultEffects _resultEffects;
	public EquipmentEnchantItem _equipmentTarget;
	public EquipmentEnchantItem _equipmentExTarget;
	public SoulStoneEnchantResultAbility _soulStoneBefore;
	public SoulStoneEnchantResultAbility _soulStoneAfter;
	public EnchantSoulStoneSlot _soulStoneTarget;
	public UILabel _labelPrevMaxLevel;
	public UILabel _labelCurrentMaxLevel;
	public UILabel _labelMessageResultBreakLimit;	
	public GameObject _breakLimitSuccessTitleObj;
	public GameObject _breakBeyondSuccessTitleObj;
	public GameObject _breakLimitArousalSuccessTitleObj;
	/// <summary>
	/// Success titles picked by luckyType in UpdateEquipmentUI: index 0 for types 0 and 1, index 1
	/// for type 2, index 2 for type 3.
	/// </summary>
	public GameObject[] _equipSuccessTitleObj = new GameObject[3];

	public GameObject retryMixButton;
	public GameObject retryMixEvent;
	public GameObject closeButton;
	public GameObject gotoSelectBtn;
	public GameObject retryFusionButton;
	public GameObject retrymixEffect;
	public GameObject retryfusionEffect;
	public GameObject _whitePanel;
	public GameObject _mixSuccessTitleObj;
	public GameObject _mixBigSuccessTitleObj;
	public UIButtonLabelAlign _aliMixTooltipImmortal;

	public UILabel _labelMessageResultFusion;

	public UILabel _arousalResultMessage;

	public UILabel _beyondResultMessage;
	public UIImageGauge _beyondResultCharacterGrade;
	public List< UILabel > _beyondTitleLabels;

	public UILabel _characterEvolveResultMessage;
	public UIImageGauge _characterResultCharacterGrade;

	public UILabel _equipmentBeyondResultMessage;

	public UILabel _equipmentEvolveResultMessage;
	
	public UILabel _equipmentGrowthResultMessage;

	public GameObject _objContinuousConsumeMaterial;
	/// <summary>
	/// Slot 0 shows the coin spent and slot 1 the material spent, after a continuous run.
	/// </summary>
	public EquipmentEnchantUIGroup.MaterialGroup[] consumeMaterial;
	/// <summary>
	/// Indexed by CONTINU_EFFECT.
	/// </summary>
	public GameObject[] _continuousEffect;
	/// <summary>
	/// One label per log entry of a continuous run. The array length caps how many entries a run
	/// shows, and it is also the batch size the soul-stone chain test compares against.
	/// </summary>
	public UILabel[] _labelContinuous;

	// 길드 자랑하기
	public GuildBoardShowoffButton m_buttonShowoff = null;
	public GameObject _skipButtonObj;

	public EnchantLevelCompareUI m_succCompareUI;
	public EnchantLevelCompareUI m_failCompareUI;

	public EquipmentItemSlotBase _ncEquipmentTarget = null;

	public UILabel[] _equipmentBeyondTitle;

	public UILabel[] _breakBeyondSuccessTitleLabel;

	/// <summary>
	/// Seconds coPlaySuccessAnimation waits after the character is loaded before it plays the
	/// success animation.
	/// </summary>
	const float WaitLobbyChacSetting = 0.25f;

	public GameObject soulEnchantStopBTN;

	/// <summary>
	/// Set by the stop button during a continuous soul-stone chain. It is read once the current
	/// batch ends to stop further batches, and it is cleared when the chain ends.
	/// </summary>
	bool touchSoulEnchantStopBTN = false;

	int prev_soulStoneEnchantLv = 0;

	/// <summary>
	/// Coin and material totals summed over every batch of a continuous soul-stone chain. They are
	/// shown and reset to zero only when the chain stops. Example: two batches of 100 coin each
	/// show 200.
	/// </summary>
	int useMoney = 0;
	int useMaterial = 0;
	/// <summary>
	/// Components of the SUCCESS_CENTER effect, looked up on the first ContinuousEffectPlay call
	/// and kept afterwards. A lookup that returns null is tried again on the next call.
	/// </summary>
	CustomEffectComponent _effectContinuousCashing = null;
	RenderQueueModifier _renderqueueContinuousCashing = null;

	/// <summary>
	/// Used at the end of each continuous soul-stone batch, to ask whether another enchant can be
	/// sent and to send it.
	/// </summary>
	public EnchantPanel m_enchantPanel = null;

	/// <summary>
	/// Bindings are made once here and removed only in OnDestroy, so they stay across enable and
	/// disable cycles. The enchant and dark-enchant results share UpdateUI, and each handler name
	/// must match a method below exactly.
	/// </summary>
	void Awake()
	{
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_RESULT, gameObject, "UpdateUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_DARK_ENCHANT_RESULT, gameObject, "UpdateUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_EQUIPMENT_RESULT, gameObject, "UpdateEquipmentUI" );
		EventManager.Instance.addEventListener(CustomEventObj.UI_ENCHANT_CONTINUOUSEQUIPMENT_RESULT, gameObject, "UpdateContinuousEquipmentUI");
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_SOULSTONE_RESULT, gameObject, "UpdateSoulStoneUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_CONTINUOUSSOULSTONE_RESULT, gameObject, "UpdateContinuousSoulStoneUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_BREAKLIMIT_RESULT, gameObject, "UpdateBreakLimitUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_BREAKLIMIT_BEYOND_RESULT, gameObject, "UpdateBreakLimitBeyondUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_BREAKLIMIT_AROUSAL_RESULT, gameObject , "UpdateBreakLimitArousalUI");
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_AROUSAL_RESULT, gameObject, "UpdateArousalUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_FUSION_RESULT, gameObject, "UpdateFusionUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_BEYOND_RESULT, gameObject, "UpdateBeyondUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_CHARACTEREVOLVE_RESULT, gameObject, "UpdateCharacterEvolveUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_EQUIPMENT_BEYOND_RESULT, gameObject, "UpdateEquipmentBeyondUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_EQUIPMENT_GROWTH_RESULT, gameObject, "UpdateEquipmentGrowthUI" );
		EventManager.Instance.addEventListener( CustomEventObj.UI_ENCHANT_CLOSEPANEL, this.gameObject , "ClosePanel");
	}

	/// <summary>
	/// Removes the listeners only when the manager has already been created, so teardown does not
	/// touch EventManager.Instance otherwise.
	/// </summary>
	void OnDestroy()
	{
		if( EventManager.IsCreated() )
		{
			EventManager.Instance.removeAllEventListeners( gameObject );
		}
	}
	
	/// <summary>
	/// Each time the panel is shown, every result object is first returned to a blank state, so the
	/// result event that follows starts from hidden roots and fresh retry flags.
	/// </summary>
	void OnEnable()
	{
		onInittialization();

		CheckTutorial();
	}

	/// <summary>
	/// During the enchant tutorial the current step shows which scripted result just appeared.
	/// After the first tutorial enchant the fail label is pointed at; after the second, the close
	/// button.
	/// </summary>
	void CheckTutorial()
	{
		if( FriendManager.instance.IsTutorialPlaying( TUTORIAL_STEP.ENCHANT ) )
		{
			if( TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_START_ENCHANT1 )
			{
				TutorialUI.Show( ConstTutorialStep.TS_ENCHANT_FAIL, this.gameObject, enchantFailLabel.gameObject );
			}
			else if( TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_START_ENCHANT2 )
			{
				TutorialUI.Show( ConstTutorialStep.TS_ENCHANT_SUCCESS, this.gameObject, closeButton );
			}
		}
	}

	/// <summary>
	/// Restores the start-of-session state: both retry flags true, isResultOk and isMix false, both
	/// result lists empty, every result root, target slot and button hidden, and the close button
	/// centred.
	/// </summary>
	void onInittialization()
	{
		isEquipDestroy = false;

		isRetryMix = true;
		isMix = false;
		isResultOk = false;

		isRetryFusion = true;

		mixResultCharDataList_.Clear();
		fusionResultCharDataList_.Clear();

		_whitePanel.SetActive( false );
		_mixSelectPanel.SetActive( false );
		_fusionSelectPanel.SetActive( false );

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(false);
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);
		legendEnchantSuccess.gameObject.SetActive(false);
		legendEnchantFail.gameObject.SetActive(false);
		characterEvolveSuccess.SetActive( false );
		continuousEquipmentUI.SetActive(false);
		_objContinuousConsumeMaterial.SetActive(false);
		_aliMixTooltipImmortal.SetActive(false);
		// Starts at 1, so the CONTINUEFFECT_CENTER entry is not hidden here.
		for(int i = 1; i < _continuousEffect.Length; i++)
		{
			_continuousEffect[i].SetActive(false);
		}

		characterView.gameObject.SetActive(false);
		closeButton.gameObject.SetActive(false);
		retryMixButton.gameObject.SetActive(false);
		gotoSelectBtn.SetActive(false);
		SetSkipButtonActive( false );

		// Centred for a lone close button. SetRetryMix and SetRetryFusionBtns move it to x = 100
		// when a retry button takes x = -100 on the same row.
		CommonUtil.SetLocalPositionX( closeButton, 0f );
		for(int i = 0; i < _labelContinuous.Length; i++)
		{
			_labelContinuous[i].text = string.Empty;
		}

		_equipmentTarget.gameObject.SetActive(false);
		_soulStoneTarget.gameObject.SetActive( false );
		_ncEquipmentTarget.gameObject.SetActive(false);

		if( null != m_buttonShowoff )
		{
			m_buttonShowoff.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// TutorialUI.SetArrowPosition takes viewport coordinates, so the world position is projected
	/// through the camera that draws the UI layer. Without such a camera the arrow is left where it
	/// was.
	/// </summary>
	void MoveArrowToPos(Vector3 pos)
	{
		Vector3 arrowPos = pos;
		var uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		if (null != uiCamera)
		{
			arrowPos = uiCamera.WorldToViewportPoint(arrowPos);
			TutorialUI.SetArrowPosition(arrowPos);
		}
	}

	/// <summary>
	/// When TS_ENCHANT_FAIL_OK starts, the tutorial arrow is placed on the close button.
	/// </summary>
	void OnStepStart( TutorialData data )
	{
		int step = data.step;
		switch( step )
		{
		case ConstTutorialStep.TS_ENCHANT_FAIL_OK:
			MoveArrowToPos( closeButton.transform.position );
			break;
		}
	}

	/// <summary>
	/// When the fail-confirm step or the success step ends, the character list is refreshed and the
	/// panel closes as if the player had pressed close. ClosePanel then advances the tutorial to
	/// its next step.
	/// </summary>
	void OnStepEnd( TutorialData data )
	{
		int step = data.step;
		switch( step )
		{
		case ConstTutorialStep.TS_ENCHANT_FAIL_OK:
		case ConstTutorialStep.TS_ENCHANT_SUCCESS:
			EnchantMain.instance.RefreshCharacterList();
			ClosePanel();
			break;
		}
	}

	/// <summary>
	/// Common start of every single-result handler. It clears data_ and resets the white fade,
	/// except during a continuous equipment run, whose final UpdateEquipmentUI call must not reset
	/// it. ShowUI(true) switches on the character view, the mix and fusion roots, the close button
	/// and the retry-mix button, so each handler has to switch off the roots it does not use.
	/// </summary>
	void Reset()
	{
		data_ = null;

		if( false == continuousEquipmentUI.activeInHierarchy )
		{
			CommonUtil.ResetFadeInOut( _whitePanel );
		}

		_soulStoneTarget.gameObject.SetActive( false );

		ShowUI( true );
	}

	/// <summary>
	/// Handles character enchant results and mix results, told apart by the current EnchantMain
	/// mode. It always reads "data" and "ctype". The enchant-like modes also read "enchant_pnt" and
	/// "success", a failure reads "added_enchant_pnt" and may read "prevlevel", and all other modes
	/// read "mix". Effect rarity comes from the grade of ctype, not from data.
	/// </summary>
	void UpdateUI(CustomEventObj evt)
	{
		Reset();

		_enchantBG.SetActive( true );

		characterView.gameObject.SetActive(true);
		CharacterData data = evt.arguments["data"] as CharacterData;
		data_ = data;
		int ctype = (int)evt.arguments["ctype"];
		int rarity = CharacterDataManager.GetCharacterGrade(ctype);
		characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );

		// Any mode outside this list takes the mix branch, so a result event for such a mode must
		// carry a "mix" argument.
		if( EnchantMain.instance.mode == EnchantMain.EnchantMode.Enchant || EnchantMain.instance.mode == EnchantMain.EnchantMode.Tutorial
		   	|| EnchantMain.instance.mode == EnchantMain.EnchantMode.UltimateEnchant || EnchantMain.instance.mode == EnchantMain.EnchantMode.DarkEnchant || EnchantMain.instance.mode == EnchantMain.EnchantMode.BreakLimit || EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondCharacterEnchant )
		{
			int enchant_pnt = (int)evt.arguments["enchant_pnt"];
			bool success = (bool)evt.arguments["success"];
			enchantSuccess.SetActive(success);
			arousalSuccess.SetActive(false);
			enchantFail.SetActive(false);
			m_failCompareUI.SetActive( false );
			mixSuccess.SetActive(false);
			equipmentSuccess.SetActive(false);
			soulStoneSuccess.SetActive(false);
			breakLimitSucceess.SetActive(false);
			fusionSucceess.SetActive( false );	
			beyondSuccess.SetActive( false );
			equipmentBeyondSuccess.SetActive(false);
			equipmentEvolveSuccess.SetActive(false);
			equipmentGrowthSuccess.SetActive(false);
			if( success )
			{
				if( null != m_succCompareUI )
				{
					// On success data.enchant_lv already holds the new level, so the comparison
					// runs from one level below to the current one.
					m_succCompareUI.SetUI( data, data.enchant_lv - 1, data.enchant_lv );
				}

				// Beyond character enchants past BreakLimitBeyondEnchantLevel get the extended
				// effect with the white panel hidden. Every other success uses the rarity effect
				// with -1 as its second argument, as the equipment paths do.
				if(EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondCharacterEnchant 
                   && data_.enchant_lv > CommonConst.BreakLimitBeyondEnchantLevel)
				{
					_whitePanel.SetActive(false);
					this._resultEffects.ShowCharBeyondEnchantExtend(true);
				}
				else
				{
					_resultEffects.Show( rarity, -1 );
				}

				StartCoroutine( coPlaySuccessAnimation() );

				if( EnchantMain.instance.mode == EnchantMain.EnchantMode.DarkEnchant )
				{
					AudioManager.PlaySFX( "intension_dark_succeed" );
				}
				else
				{
					AudioManager.PlaySFX( "intension_succeed" );
				}
			}
			else
			{
                // A beyond enchant can fail with a level loss. "prevlevel" is optional and
                // defaults to 0, and with 0 the level-drop test in UpdateBeyondEnchantFailUI is
                // false for any level of zero or more, so the plain fail panel appears.
                if(EnchantMain.instance.mode == EnchantMain.EnchantMode.BeyondCharacterEnchant)
                {
                    int prevLevel = 0;
                    if( evt.arguments.ContainsKey( "prevlevel" ) )
					{
						prevLevel = ( int ) evt.arguments[ "prevlevel" ];
					}

                    UpdateBeyondEnchantFailUI( prevLevel );
                }
                else
                {
					enchantFail.SetActive(true);
					enchantPointObject.SetActive(true);
					// Example: 45 enchant points show as "45/100", and LOBBY6 is formatted with
					// the points this attempt added.
					enchantPointLabel.text = enchant_pnt + "/100";
					enchantFailLabel.text = string.Format(Localization.Localize("LOBBY6"), (int)evt.arguments["added_enchant_pnt"]);
				}

				// Both branches play the same fail animation; only the sound differs.
				if (EnchantMain.instance.mode == EnchantMain.EnchantMode.DarkEnchant)
				{
					characterView.PlayAnimation( LobbyCharacterView.STYLE.DEFAULT, "fail" );
					AudioManager.PlaySFX( "intension_dark_failed" );
				}
				else
				{
					characterView.PlayAnimation( LobbyCharacterView.STYLE.DEFAULT, "fail" );
					AudioManager.PlaySFX( "intension_failed" );
				}
			}
		}
		else
		{
			// Mix branch. Each new character is shown as a success with its name, grade gauge and
			// voice, and is recorded for a possible later choice.
			isMix = (bool)evt.arguments[ "mix" ];
			arousalSuccess.SetActive(false);
			enchantSuccess.SetActive(false);
			m_failCompareUI.SetActive( false );
			enchantFail.SetActive(false);
			equipmentSuccess.SetActive(false);
			mixSuccess.SetActive(true);
			breakLimitSucceess.SetActive(false);
			fusionSucceess.SetActive(false);	
			beyondSuccess.SetActive(false);
			equipmentBeyondSuccess.SetActive(false);
			equipmentEvolveSuccess.SetActive(false);
			equipmentGrowthSuccess.SetActive(false);

			// Fills the grade gauge for ctype at full value 1f.
			mixGrade.SetCountForCharacterGrade(ctype, 1f);

			CHARACTER_CLASS eClass = CharacterDataManager.GetCharacterClass( ctype );

			// GUARDIAN and IMMORTAL results get the large title, a class-specific name format
			// (COMMON1 or COMMON6) and their own sound. All other classes show the plain name with
			// the standard title.
			bool isSevenGrade = false;
			if( eClass == CHARACTER_CLASS.GUARDIAN )
			{
				mixLabel.text = string.Format(Localization.Localize("COMMON1"), CharacterDataManager.GetCharacterName(ctype));
				isSevenGrade = true;
				AudioManager.PlaySFX( "item_compose", 0.2f );
			}
			else if( eClass == CHARACTER_CLASS.IMMORTAL )
			{
				mixLabel.text = string.Format(Localization.Localize("COMMON6"), CharacterDataManager.GetCharacterName(ctype));
				isSevenGrade = true;
				AudioManager.PlaySFX( "ui_immotal_get", 0.2f );
			}
			else
			{
				mixLabel.text = CharacterDataManager.GetCharacterName(ctype);
				AudioManager.PlaySFX( "intension", 0.2f );
			}

			_mixSuccessTitleObj.SetActive( !isSevenGrade );
			_mixBigSuccessTitleObj.SetActive( isSevenGrade );
			// The immortal tooltip button appears only for IMMORTAL results.
			_aliMixTooltipImmortal.SetActive( eClass == CHARACTER_CLASS.IMMORTAL );

			// The effect receives the character id only in Mix mode; any other mode passes -1.
			int sevenCharacterId = EnchantMain.instance.mode == EnchantMain.EnchantMode.Mix ? ctype : -1;
			_resultEffects.Show( rarity, sevenCharacterId );
			StartCoroutine( coPlaySuccessAnimation() );
			// Started by name, with the character id as its argument; it plays a voice one second
			// later for grade 6 and above.
			StartCoroutine( "startVoice", ctype );

			// When OnClickResultOk re-dispatches a confirmed max-grade result, isResultOk is
			// already true, so the list is emptied and the re-shown character becomes the only
			// entry. A recompose result arrives while isResultOk is still false and is appended.
			// Example: first result A, recompose gives B, the list is [A, B], and ClosePanel opens
			// the selection panel.
			if( true == isResultOk )
			{
				mixResultCharDataList_.Clear();
			}

			mixResultCharDataList_.Add( data_ );
		}

		// Only Mix mode places the retry and close buttons; the enchant modes keep the close
		// button that Reset showed.
		if( EnchantMain.instance.mode == EnchantMain.EnchantMode.Mix )
		{
			this.SetRetryMix();
		}
	}

    /// <summary>
    /// If the failed beyond enchant lowered the level, the white panel is hidden, the fail
    /// comparison shows the loss and the reverse extended effect plays. Otherwise the plain fail
    /// panel is shown. The left column is computed as the current level + 1 rather than from
    /// prevLevel: with prevLevel 8 and enchant_lv 7 it shows 8 → 7. With data_ null, only the label
    /// changes.
    /// </summary>
    void UpdateBeyondEnchantFailUI( int prevLevel )
    {
		enchantPointObject.SetActive(false);
		enchantFailLabel.text = Localization.Localize("LOBBY93");

		if( null != data_ )
		{
			if( data_.enchant_lv < prevLevel )
			{
				this._whitePanel.SetActive( false );
				m_failCompareUI.SetActive( true );
				m_failCompareUI.SetUI( data_, data_.enchant_lv + 1, data_.enchant_lv );
				this._resultEffects.ShowCharBeyondEnchantExtend( false );
			}
			else
			{
				enchantFail.SetActive( true );
			}
		}
    }

	/// <summary>
	/// Reads "data", "added_enchant_pnt", "success" (an int), "pre_enchant_lv" and "bless_scroll".
	/// A success on an item without the first item-data flag also reads "luckytype" and checks for
	/// "use_enchant_hammer". Items with that flag use _ncEquipmentTarget and the legend panels, and
	/// handle three success values; all other items split into success and failure.
	/// </summary>
	void UpdateEquipmentUI(CustomEventObj evt)
	{
		Reset();

		_enchantBG.SetActive( true );

		InventoryData data = evt.arguments["data"] as InventoryData;
		int added_enchant_pnt = (int)evt.arguments["added_enchant_pnt"];
		int success = (int)evt.arguments["success"];
		int pre_enchant_lv = (int)evt.arguments["pre_enchant_lv"];
		bool bless_scroll = (bool)evt.arguments["bless_scroll"];

		// Only 1 counts as success, so the value 2 in the flagged-item branch is stored as a
		// failure too.
		isEquipSuccess_ = success == 1 ? true : false;

		arousalSuccess.SetActive(false);
		mixSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(false);
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

		if( data.data.isNCSoftEquipments )
		{
			_ncEquipmentTarget.gameObject.SetActive(true);
			
			m_failCompareUI.SetActive( false );
			equipmentSuccess.SetActive(false);
			enchantFail.SetActive(false);

			legendEnchantSuccess.gameObject.SetActive(isEquipSuccess_);
			legendEnchantFail.gameObject.SetActive(!isEquipSuccess_);

			// Value 1: the before and after rows show pre_enchant_lv and the new level. At
			// _ENCHANT_NOTICE_MAX_LEVEL or above a chat notice "level,item id" is sent, e.g.
			// "10,5001".
			if( success == 1 )
			{
				legendEnchantSuccess.offObj.SetActive( true );
				_ncEquipmentTarget.SetData(data, false);
				_resultEffects.Show((int)data.data.grade, -1);
				legendEnchantSuccess.msgLabel.text = Localization.LocalizeStatic("ENCHANT28");
				legendEnchantSuccess._equipentBefore.SetData(pre_enchant_lv, data.data);
				legendEnchantSuccess._equipentAfter.SetData(data.enchant_lv, data.data);
				AudioManager.PlaySFX("intension_succeed");
				
				if( data.enchant_lv >= CommonConst._ENCHANT_NOTICE_MAX_LEVEL )
				{
					string _equipment_enchant_success = string.Format( "{0},{1}", data.enchant_lv, data.data.id );
					ChatUI.SendChat( "EQUENS_NC", _equipment_enchant_success );
				}
			}
			else if( success == 0 )
			{
				// Value 0: the failure message and offObj change only when the level did not move;
				// the bless scroll picks ENCHANT62 over ENCHANT68. If the level changed, the fail
				// panel keeps its earlier text.
				legendEnchantSuccess.offObj.SetActive( false );
				_ncEquipmentTarget.SetData(data, false);
				if (pre_enchant_lv == data.enchant_lv)
				{
					if (bless_scroll)
					{
						legendEnchantFail.msgLabel.text = Localization.LocalizeStatic("ENCHANT62");
					}
					else
					{
						legendEnchantFail.msgLabel.text = Localization.LocalizeStatic("ENCHANT68");
					}
					legendEnchantFail.offObj.SetActive(false);
				}
				AudioManager.PlaySFX("intension_failed");
			}
			else if( success == 2 )
			{
				legendEnchantSuccess.offObj.SetActive( false );
				_ncEquipmentTarget.SetData(data, true);
				_resultEffects.Show( 9, -1 );
				legendEnchantFail.msgLabel.text = Localization.LocalizeStatic("ENCHANT61");
				legendEnchantFail.offObj.SetActive(false);
				EnchantMain.instance.targetItemSlot.RemoveData();
				isEquipDestroy = true;
				AudioManager.PlaySFX("intension_broken");
			}
		}
		else if( isEquipSuccess_ ) // Success
		{
			enchantFail.SetActive( false );
			equipmentSuccess.SetActive( true );
			this._equipmentTarget.gameObject.SetActive( false );
			this._equipmentExTarget.gameObject.SetActive( true );
			this._equipmentExTarget.SetItem( data, pre_enchant_lv );
			int luckyType = (int)evt.arguments["luckytype"];
			// Levels gained by this attempt. Example: pre 3 and now 5 give a gap of 2, shown with
			// the added points through ENCHANT42. A gap of 0 shows only the points through
			// ENCHANT41. If the "use_enchant_hammer" key is present, its value is never read and
			// ENCHANT47 with the gap wins.
			int gap = data.enchant_lv - pre_enchant_lv;
			if (evt.arguments.ContainsKey("use_enchant_hammer"))
			{
				equipEnchantMsgLabel.text = string.Format(Localization.Localize("ENCHANT47"), gap);
			}
			else if (gap > 0)
			{
				equipEnchantMsgLabel.text = string.Format(Localization.Localize("ENCHANT42"), added_enchant_pnt, gap);
			}
			else
			{
				equipEnchantMsgLabel.text = string.Format(Localization.Localize("ENCHANT41"), added_enchant_pnt);
			}

			// All three titles are switched off before one is chosen. A luckyType outside 0 to 3
			// leaves every title off and the lucky label's parent as it was. The effect's second
			// argument is true for types 2 and 3.
			Array.ForEach(_equipSuccessTitleObj, arg => arg.SetActive(false));

			if( luckyType == 1 || luckyType == 0 )
			{
				equipEnchantLuckyLabel.transform.parent.gameObject.SetActive(false);
				_equipSuccessTitleObj[0].SetActive(true);
			}
			else if( luckyType == 2 )
			{
				equipEnchantLuckyLabel.transform.parent.gameObject.SetActive(true);
				equipEnchantLuckyLabel.text = Localization.Localize("ENCHANT43");
				_equipSuccessTitleObj[1].SetActive(true);
			}
			else if( luckyType == 3 )
			{
				equipEnchantLuckyLabel.transform.parent.gameObject.SetActive(true);
				equipEnchantLuckyLabel.text = Localization.Localize("ENCHANT44");
				_equipSuccessTitleObj[2].SetActive(true);
			}

			_resultEffects.ShowEquipEff((int)data.data.grade, luckyType > 1);
			AudioManager.PlaySFX("intension_succeed");

			// The notice needs a real level gain above 8. Example: 8 → 9 sends "9,item id".
			// Legendary items that are neither beyond nor character equipment pass the outer test
			// but match no inner branch, so they send nothing.
			if (data.data.isLegendary || data.data.isBeyond || data.data.isCharacterEquipment || data.data.isRaidCharacterEquipment)
			{
				if (pre_enchant_lv < data.enchant_lv && data.enchant_lv > 8)
				{
					string _equipment_enchant_success = string.Format("{0},{1}", data.enchant_lv, data.data.id);
					if (data.data.isBeyond)
					{
						ChatUI.SendChat("EQUENS_B", _equipment_enchant_success);
					}
					else if (data.data.isCharacterEquipment || data.data.isRaidCharacterEquipment)
					{
						ChatUI.SendChat("EQUENS_C", _equipment_enchant_success);
					}
				}
			}
		}
		else	// Failed
		{
			// On failure the plain slot replaces the extended slot, and the point counter is
			// hidden because equipment does not show it.
			equipmentSuccess.SetActive(false);
			enchantFail.SetActive(true);
			enchantPointObject.SetActive(false);
			_equipmentExTarget.gameObject.SetActive(false);
			_equipmentTarget.gameObject.SetActive(true);
			_equipmentTarget.SetItem(data,pre_enchant_lv);
		}
	}

	/// <summary>
	/// Does not call Reset. data_ is cleared here, and continuousEquipmentUI is switched on before
	/// the coroutine, so the Reset inside the final UpdateEquipmentUI call keeps the white fade.
	/// </summary>
	void UpdateContinuousEquipmentUI(CustomEventObj evt)
	{
		data_ = null;
		_enchantBG.SetActive( true );
		this._equipmentTarget.gameObject.SetActive(true);
		continuousEquipmentUI.SetActive(true);

		StartCoroutine(onContinuousEquipmentEnchant(evt));
	}

	/// <summary>
	/// Replays the server's enchant log one label at a time, then fills in "data" and "success" on
	/// the same event and hands it to UpdateEquipmentUI for the final screen. The item is looked up
	/// by "m_isn" and shown after 0.8 s.
	/// </summary>
	IEnumerator onContinuousEquipmentEnchant(CustomEventObj evt_)
	{
		long isn = (long)evt_.arguments["m_isn"];
		int useCoin = (int)evt_.arguments["useCoin"];
		int preEnchant_lv = (int)evt_.arguments["pre_enchant_lv"];
		List<CyraVan.ModifyMaterialData> modifyMaterialData = (List<CyraVan.ModifyMaterialData>)evt_.arguments["modifyMaterialData"];
		List<WWWPacket.EnchantEquipContinuous.EnchantLogs> logs = (List<WWWPacket.EnchantEquipContinuous.EnchantLogs>)evt_.arguments["enchant_logs"];

		InventoryData equipmentData = FriendManager.instance.FindInventoryItem(isn);

		this._equipmentTarget.SetItem(equipmentData, false);
		yield return new WaitForSeconds(0.8f);

		WaitForSeconds delaySec = new WaitForSeconds(0.5f);
		for(int i = 0; i < _labelContinuous.Length; i++)
		{
			// A log shorter than the label array leaves the remaining labels empty. Each skipped
			// index also skips the wait, so with 10 labels and 4 logs the loop finishes right
			// after the fourth entry.
			if(logs.Count <= i)
			{
				continue;
			}

			// Status 0 shows ENCHANT28 at the current level. Status 1 applies the logged level and
			// plays the label effect. Status 3 writes ENCHANT20 and leaves the loop before the
			// refresh and the wait. Any other status leaves the label empty but still refreshes
			// and waits.
			if(logs[i].status == 0)
			{
				_labelContinuous[i].text = string.Format(Localization.Localize("ENCHANT28"), equipmentData.enchant_lv);
			}
			else if(logs[i].status == 1)
			{
				// Writes into the inventory object returned by FindInventoryItem, so the shown
				// level is the item's level from here on.
				equipmentData.enchant_lv = logs[i].lv;
				_labelContinuous[i].text = string.Format(Localization.Localize("ENCHANT27"), equipmentData.enchant_lv);
				ContinuousEffectPlay(i);
			}
			else if(logs[i].status == 3)
			{
				_labelContinuous[i].text = Localization.Localize("ENCHANT20");
				break;
			}

			this._equipmentTarget.SetItem(equipmentData, false);

			// Once OnSkip sets isSkip, all remaining entries appear in the same frame.
			if( !isSkip )
			{
				yield return delaySec;
			}
		}

		// Cleared so that the next run waits between entries again.
		isSkip = false;
		SetSkipButtonActive( false );

		_continuousEffect[0].SetActive(false);
		_objContinuousConsumeMaterial.SetActive(true);
		// Only the coin total is shown for equipment; material slot 1 keeps whatever it showed
		// before.
		consumeMaterial[0].SetData(0, useCoin, false);
		EquipEnchantMaterialData enchantData = EquipmentEnchantMaterialDataMgr.Instance.GetEnchantData((int)equipmentData.data.grade, equipmentData.limitLv);

		// Success is derived from the level change over the whole run. Example: pre 5 and final 7
		// give 1, an unchanged level gives 0. UpdateEquipmentUI also reads "added_enchant_pnt",
		// "bless_scroll" and, on success, "luckytype", so the incoming event must already carry
		// them.
		evt_.arguments.Add("data", equipmentData);
		evt_.arguments.Add("success", preEnchant_lv != equipmentData.enchant_lv ? 1 : 0);

		UpdateEquipmentUI(evt_);
	}
	/// <summary>
	/// Moves the label flash to 35 units right of label labelIndex, at the label's x and y and the
	/// effect's own z. The alpha tween is restarted from the beginning, so each success in a fast
	/// run flashes again. The centre burst is then switched on and played, and its render queue is
	/// marked for an update.
	/// </summary>
	void ContinuousEffectPlay(int labelIndex)
	{
		Vector3 effectPos = new Vector3(_labelContinuous[labelIndex].transform.localPosition.x + 35f, _labelContinuous[labelIndex].transform.localPosition.y, _continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_LABEL].transform.localPosition.z);

		if(!_continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_LABEL].activeInHierarchy)
		{
			_continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_LABEL].SetActive(true);
		}
		_continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_LABEL].transform.localPosition = new Vector3(effectPos.x, effectPos.y, effectPos.z);
		TweenAlpha effectAlpha = _continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_LABEL].GetComponent<TweenAlpha>();
		effectAlpha.ResetToBeginning();
		effectAlpha.Play(true);

		if(!_continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_SUCCESS_CENTER].activeInHierarchy)
		{
			_continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_SUCCESS_CENTER].SetActive(true);
		}

		if(null == _effectContinuousCashing)
		{
			_effectContinuousCashing = _continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_SUCCESS_CENTER].GetComponent<CustomEffectComponent>();
		}
		
		if(null != _effectContinuousCashing)
		{
			_effectContinuousCashing.Play();
		}

		if(null == _renderqueueContinuousCashing)
		{
			_renderqueueContinuousCashing = _continuousEffect[(int)CONTINU_EFFECT.CONTINUEFFECT_SUCCESS_CENTER].GetComponent<RenderQueueModifier>();
		}
		
		if(null != _renderqueueContinuousCashing)
		{
			_renderqueueContinuousCashing.m_needUpdate = true;
		}
		
		AudioManager.PlaySFX( "ui_chain_enchant" );
	}

	/// <summary>
	/// Reads "isn". If the item is not found, the method stops after Reset with only the background
	/// shown. Beyond items and character equipment get the beyond root, all other items the evolve
	/// root, and both end on the same sound.
	/// </summary>
	void UpdateEquipmentBeyondUI( CustomEventObj evt )
	{
		Reset();

		_enchantBG.SetActive( true );

		long isn = (long)evt.arguments[ "isn" ];
		InventoryData equipmentData = FriendManager.instance.FindInventoryItem( isn );
		
		if( null == equipmentData )
		{
			return;
		}
		
		arousalSuccess.SetActive(false);
		mixSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(false);
		m_failCompareUI.SetActive( false );
		beyondSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		enchantFail.SetActive(false);
		legendEnchantFail.gameObject.SetActive(false);
		legendEnchantSuccess.gameObject.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

		if( true == equipmentData.data.isBeyond || true == equipmentData.data.isCharacterEquipment )
		{
			equipmentEvolveSuccess.SetActive(false);
			equipmentBeyondSuccess.SetActive(true);
			
			this._equipmentTarget.gameObject.SetActive(true);
			this._equipmentTarget.SetItem( equipmentData, false );
			_equipmentBeyondResultMessage.text = equipmentData.data.name;
			_resultEffects.ShowEquipEff( 10, false );
			
			// The class of the character the item is limited to decides the chat notice and the
			// title text.
			bool isImmortal = ( CHARACTER_CLASS.IMMORTAL == CharacterDataManager.GetCharacterClass( equipmentData.data.limitCharID ) );
			
			// Beyond items send EQUBYD unless the beyond-equipment tutorial is running. Otherwise,
			// character equipment limited to an IMMORTAL character sends EQBEYONDIMM.
			if( ( false == FriendManager.instance.IsTutorialPlaying( TUTORIAL_STEP.BEYOND_EQUIPMENT ) ) && ( true == equipmentData.data.isBeyond ) )
			{
				ChatUI.SendChat( "EQUBYD", equipmentData.item_id.ToString() );
			}
			else if( true == equipmentData.data.isCharacterEquipment && true == isImmortal )
			{
				ChatUI.SendChat( "EQBEYONDIMM", equipmentData.item_id.ToString() );
			}
			
			// Every title label gets ENCHANT118 for immortal-limited items and ENCHANT89
			// otherwise; unassigned entries are skipped.
			for(int i = 0; i < _equipmentBeyondTitle.Length; i++)
			{
				if( false == isImmortal )
				{
					if( null != _equipmentBeyondTitle[i] )
					{
						_equipmentBeyondTitle[i].text = Localization.Localize( "ENCHANT89" );
					}
				}
				else
				{
					if( null != _equipmentBeyondTitle[i] )
					{
						_equipmentBeyondTitle[i].text = Localization.Localize( "ENCHANT118" );
					}
				}
			}
		}
		else
		{
			equipmentEvolveSuccess.SetActive(true);
			equipmentBeyondSuccess.SetActive(false);
			
			this._equipmentTarget.gameObject.SetActive(true);
			this._equipmentTarget.SetItem( equipmentData, false );
			_equipmentEvolveResultMessage.text = equipmentData.data.name;
			_resultEffects.ShowEquipEff( (int) equipmentData.data.grade, false );
		}
		
		AudioManager.PlaySFX( "ui_transcendence_item_end" );
	}

	/// <summary>
	/// Same lookup and root handling as the equipment beyond result. A missing item is logged and
	/// shows nothing more than the background. Every growth result sends the EQUGRW chat notice
	/// with the item id.
	/// </summary>
	void UpdateEquipmentGrowthUI(CustomEventObj evt)
	{
		Reset();
		
		_enchantBG.SetActive( true );
		
		long isn = (long)evt.arguments[ "isn" ];
		InventoryData equipmentData = FriendManager.instance.FindInventoryItem( isn );
		
		if( null == equipmentData )
		{
			Debug.LogError("equipmentData has null.");
			return;
		}
		
		arousalSuccess.SetActive(false);
		mixSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(false);
		m_failCompareUI.SetActive( false );
		beyondSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		enchantFail.SetActive(false);
		legendEnchantFail.gameObject.SetActive(false);
		legendEnchantSuccess.gameObject.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(true);

		this._equipmentTarget.gameObject.SetActive(true);
		this._equipmentTarget.SetItem( equipmentData, false );

		_equipmentGrowthResultMessage.text = equipmentData.data.name;
		_resultEffects.ShowEquipEff( (int)equipmentData.data.grade, false );
		AudioManager.PlaySFX( "ui_transcendence_item_end" );

		ChatUI.SendChat( "EQUGRW", equipmentData.item_id.ToString() );
	}

	/// <summary>
	/// Reads "ssn", "success", "enchant_lv" and "prvenchant_lv", and writes the new level onto the
	/// soul-stone object found by ssn. A missing stone stops after the background is shown. It also
	/// runs as the final screen of a continuous chain, where the event's own arguments supply these
	/// values.
	/// </summary>
	void UpdateSoulStoneUI(CustomEventObj evt)
	{
		Reset();

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(false);
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

		_enchantBG.SetActive( true );

		long ssn = (long)evt.arguments[ "ssn" ];
		SoulStoneItem item = FriendManager.instance.FindSoulStoneItem( ssn );
		if( null == item )
		{
			return;
		}

		bool bEnchant = (bool)evt.arguments[ "success" ];
		int enchantId = (int)evt.arguments[ "enchant_lv" ];
		int prevEnchantLv = (int)evt.arguments[ "prvenchant_lv" ];
		item.enchant_lv = enchantId;
		soulStoneSuccess.SetActive( bEnchant );
		enchantFail.SetActive( false == bEnchant );

		_soulStoneTarget.gameObject.SetActive( true );
		_soulStoneTarget.SetData( item );

		// A success shows before and after abilities at prvenchant_lv and the new level. A failure
		// shows only ENCHANT68 and hides the point counter.
		if( bEnchant )
		{
			_resultEffects.ShowEquipEff( item.data.grade, false );
			_soulStoneBefore.SetData( prevEnchantLv, item );
			_soulStoneAfter.SetData(item.enchant_lv, item);

			AudioManager.PlaySFX( "intension_succeed" );
		}
		else
		{
			enchantPointObject.SetActive(false);
			enchantFailLabel.text = Localization.LocalizeStatic("ENCHANT68");

			AudioManager.PlaySFX( "intension_failed" );
		}
	}

	/// <summary>
	/// Starts one batch of a continuous soul-stone chain without calling Reset. Each call clears
	/// the previous batch's labels and shows the stop button before the replay begins.
	/// </summary>
	void UpdateContinuousSoulStoneUI( CustomEventObj evt )
	{
		_enchantBG.SetActive( true );		
		continuousEquipmentUI.SetActive( true );
		
		for( int i = 0; i < _labelContinuous.Length; i++ )
		{
			this._labelContinuous[ i ].text = string.Empty;
		}

		SetSkipButtonActive( false );

		if( null != soulEnchantStopBTN )
		{
			this.soulEnchantStopBTN.SetActive( true );
		}

		StartCoroutine( onContinuousSoulStoneEnchant( evt ) );
	}
	
	/// <summary>
	/// Same replay as the equipment version with a shorter 0.25 s step. When a batch ends it either
	/// asks EnchantPanel for the next batch or closes the chain with the spent totals and the
	/// single-result screen.
	/// </summary>
	IEnumerator onContinuousSoulStoneEnchant( CustomEventObj evt_ )	
	{		
		long ssn = ( long )evt_.arguments[ "ssn" ];
        int useCoin = (int)evt_.arguments[ "useCoin" ];
        int useMatCnt = (int)evt_.arguments[ "useMatCnt" ];
        int useMatId = (int)evt_.arguments[ "useMatId" ];
		this.prev_soulStoneEnchantLv = ( int )evt_.arguments[ "prvenchant_lv" ];
		List<EnchantPanel.EnchantLog> logs = (List<EnchantPanel.EnchantLog>)evt_.arguments[ "enchant_logs" ];
		
		SoulStoneItem item = FriendManager.instance.FindSoulStoneItem( ssn );
		this._soulStoneTarget.SetData( item );

		// 장비와 영석의 강화에 필요한 재료의 아이템 ID가 다르기 때문에 어떤 재료를 사용했는지 받아온다.
		
		yield return new WaitForSeconds( 0.8f );
		
		WaitForSeconds delaySec = new WaitForSeconds( 0.25f );
		for( int i = 0; i < this._labelContinuous.Length; i++ )
		{
			if( logs.Count <= i )
			{
				continue;
			}
			
			if( logs[ i ].status == 0 )
			{
				this._labelContinuous[ i ].text = string.Format( Localization.Localize( "ENCHANT28" ), item.enchant_lv );
			}
			else if( logs[ i ].status == 1 )
			{
				item.enchant_lv = logs[ i ].lv;
				this._labelContinuous[ i ].text = string.Format( Localization.Localize( "ENCHANT27" ), item.enchant_lv );
				ContinuousEffectPlay( i );
			}
			else if( logs[ i ].status == 3 )
			{
				this._labelContinuous[ i ].text = Localization.Localize( "ENCHANT20" );
				break;
			}
			
			this._soulStoneTarget.SetData( item );
			
			if( !isSkip )
			{
				yield return delaySec;
			}
		}
		
		isSkip = false;
		SetSkipButtonActive( false );

		// Summed before the chain test, so a continued chain carries the totals into the next
		// batch.
		this.useMoney += useCoin;
		this.useMaterial += useMatCnt;

		if( null != this.soulEnchantStopBTN )
		{
			this.soulEnchantStopBTN.SetActive( false );
		}

		// The chain continues only if the panel reports that another enchant is possible, stop was
		// not pressed, the batch filled every label and the stone is below
		// MaxSoulStoneEnchantLevel. Example: 10 labels, 10 logs, level 12 below the maximum gives
		// a new batch. Six logs end the chain.
		if( this.m_enchantPanel.CheckEnchantSoulStone( false ) && !this.touchSoulEnchantStopBTN 
		   && logs.Count >= this._labelContinuous.Length && item.enchant_lv < CommonConst.MaxSoulStoneEnchantLevel )
		{
			this.m_enchantPanel.SendEnchantSoulStone();
		}
		else
		{
			// End of the chain: the centre effect is hidden, the stop flag cleared, the summed
			// coin (id 0) and material (useMatId) are shown, the totals reset, and
			// UpdateSoulStoneUI draws the final result.
			this._continuousEffect[ 0 ].SetActive( false );

			this.touchSoulEnchantStopBTN = false;

			this._objContinuousConsumeMaterial.SetActive( true );
			this.consumeMaterial[ 0 ].SetData( 0, this.useMoney, false );
			this.consumeMaterial[ 1 ].SetData( useMatId, this.useMaterial, false );
			
			this.useMoney = 0;
			this.useMaterial = 0;

			UpdateSoulStoneUI( evt_ );
		}
	}

	/// <summary>
	/// Only hides the button and sets a flag. The running batch plays out, and the chain stops when
	/// that batch ends.
	/// </summary>
	void OnClickSoulStoneEnchantStopButton()
	{
		if( null != this.soulEnchantStopBTN )
		{
			this.soulEnchantStopBTN.SetActive( false );
		}

		this.touchSoulEnchantStopBTN = true;
	}

	/// <summary>
	/// Reads "data" and "prevlevel". Labels show the old and new maximum level, e.g. prevlevel 80
	/// becomes "LV80", and the normal break-limit title is the only one of the three title objects
	/// left on.
	/// </summary>
	void UpdateBreakLimitUI( CustomEventObj evt_ )
	{
		Reset();

		_enchantBG.SetActive( true );

		characterView.gameObject.SetActive(true);
		CharacterData data = evt_.arguments[ "data" ] as CharacterData;
		data_ = data;
		characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(true);
		fusionSucceess.SetActive(false);	
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

		int iPrevLevel = ( int ) evt_.arguments[ "prevlevel" ];
		_labelPrevMaxLevel.text = "LV" + iPrevLevel;
		_labelCurrentMaxLevel.text = "LV" + data.maxLevel;
		_labelMessageResultBreakLimit.text = string.Format( Localization.instance.Get("BREAKLIMIT01"), data.name, data.maxLevel );

		_breakLimitSuccessTitleObj.SetActive(true);
		_breakBeyondSuccessTitleObj.SetActive(false);
		_breakLimitArousalSuccessTitleObj.SetActive(false);

		_resultEffects.Show( data.grade, data.character );
		StartCoroutine( coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "intension_succeed" );
	}

	/// <summary>
	/// Same layout as the break-limit result, with the beyond title. For immortal characters
	/// ReplaceImmortalBeyondText is applied to both the description and the title before they are
	/// used.
	/// </summary>
	void UpdateBreakLimitBeyondUI(CustomEventObj evt)
	{		
		Debug.Log("UpdateBreakLimitBeyondUI");
		Reset();
		
		_enchantBG.SetActive( true );
		
		characterView.gameObject.SetActive(true);
		CharacterData data = evt.arguments[ "data" ] as CharacterData;
		data_ = data;
		characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );
		
		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(true);
		fusionSucceess.SetActive(false);	
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);
		
		int prevlevel = ( int ) evt.arguments[ "prevlevel" ];
		_labelPrevMaxLevel.text = "LV" + prevlevel;
		_labelCurrentMaxLevel.text = "LV" + data.maxLevel;


		string _descString = Localization.instance.Get("BREAKLIMIT_BEYOND_RESULT_DESC");
		string _titleString = Localization.Localize( "ENCHANT94" );

		if( data.isImmortalCharacter )
		{
			_descString = CommonUtil.ReplaceImmortalBeyondText( _descString );
			_titleString = CommonUtil.ReplaceImmortalBeyondText( _titleString );
		}

		if( _breakBeyondSuccessTitleLabel != null )
		{
			for( int i = 0; i < this._breakBeyondSuccessTitleLabel.Length; i++ )
			{
				_breakBeyondSuccessTitleLabel[ i ].text = _titleString;
			}
		}


		
		_labelMessageResultBreakLimit.text = string.Format(_descString, data.name, data.maxLevel );
		
		_breakLimitSuccessTitleObj.SetActive(false);
		_breakBeyondSuccessTitleObj.SetActive(true);
		_breakLimitArousalSuccessTitleObj.SetActive(false);

		_resultEffects.Show( data.grade, data.character );
		StartCoroutine( coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "intension_succeed" );
	}

	/// <summary>
	/// Swaps the background texture for the fusion image loaded from the asset bundle; this method
	/// does not restore it. The result is appended to fusionResultCharDataList_. The training check
	/// must run before SetRetryFusionBtns so that a training character never gets the retry button.
	/// </summary>
	void UpdateFusionUI( CustomEventObj evt )
	{
		Reset();

		_enchantBG.SetActive( true );
        UITexture texture = _enchantBG.GetComponentInChildren<UITexture>();
        if (texture)
        {
            texture.mainTexture = AssetBundleLoader.Load<Texture>("ui/bg/fusion_bg01.png");
        }

		characterView.gameObject.SetActive(true);
		CharacterData data = evt.arguments[ "data" ] as CharacterData;
		data_ = data;
		characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive(true);	
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

        _resultEffects.ShowFusion(true);
		_labelMessageResultFusion.text = CharacterDataManager.GetCharacterName( data_.character );
        StartCoroutine(coPlaySuccessAnimation());

		fusionResultCharDataList_.Add( data_ );

		AudioManager.PlaySFX( "fusion_succeed" );

		this.SetFusionRetryAbleByCharData( data_ );
		SetRetryFusionBtns();
	}

	/// <summary>
	/// Break-limit layout with the arousal title. Beyond IMMORTAL characters get the grade effect;
	/// everyone else gets the arousal effect.
	/// </summary>
	void UpdateBreakLimitArousalUI( CustomEventObj evt )
	{
		Reset();

		_enchantBG.SetActive( true );

		characterView.gameObject.SetActive(true);
		CharacterData data = evt.arguments[ "data" ] as CharacterData;
		data_ = data;
		characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(true);
		fusionSucceess.SetActive(false);	
		beyondSuccess.SetActive(false);
		equipmentBeyondSuccess.SetActive(false);
		equipmentEvolveSuccess.SetActive(false);
		equipmentGrowthSuccess.SetActive(false);

		int iPrevLevel = ( int ) evt.arguments[ "prevlevel" ];
		_labelPrevMaxLevel.text = "LV" + iPrevLevel;
		_labelCurrentMaxLevel.text = "LV" + data.maxLevel;
		_labelMessageResultBreakLimit.text = string.Format( Localization.instance.Get("BEYOND_AROUSAL_SUCCESS_RESULT_MSG_2"), data.name, data.maxLevel );

		_breakLimitSuccessTitleObj.SetActive(false);
		_breakBeyondSuccessTitleObj.SetActive(false);
		_breakLimitArousalSuccessTitleObj.SetActive(true);

		if( CharacterDataManager.CheckBeyondCharacter( data.character ) &&
		   CharacterDataManager.GetCharacterClass( data.character ) == CHARACTER_CLASS.IMMORTAL )
		{
			_resultEffects.Show( data.grade, data.character );
		}
		else
		{
			_resultEffects.ShowArousal( true );   
		}
		
		StartCoroutine( coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "intension_succeed" );
	}

	/// <summary>
	/// The character arrives under the "text" key. The view loads the player's own copy found by
	/// its csn, not the event object. data_ stays null after Reset, which the Arousal case in
	/// ClosePanel never reads.
	/// </summary>
	void UpdateArousalUI( CustomEventObj evt )
	{
		Reset();

		_enchantBG.SetActive( true );
		
		CharacterData data = evt.arguments[ "text" ] as CharacterData;
		CharacterData PlayerdData = FriendManager.instance.GetMyCharacterData( data.csn );
		this.characterView.gameObject.SetActive( true );
		this.characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, PlayerdData, true );

		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive( false );	
		beyondSuccess.SetActive( false );
		arousalSuccess.SetActive(true);
		_arousalResultMessage.text = Localization.Localize( "BEYOND_AROUSAL_SUCCESS_RESULT_MSG", CharacterDataManager.GetCharacterName( data.character ) );

		if( CharacterDataManager.CheckBeyondCharacter( data.character ) &&
		   CharacterDataManager.GetCharacterClass( data.character ) == CHARACTER_CLASS.IMMORTAL )
		{
			_resultEffects.Show( data.grade, data.character );
		}
		else
		{
			_resultEffects.ShowArousal( true );   
		}
		
		StartCoroutine( coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "beyond_succeed" );
	}
	
	/// <summary>
	/// Title key ENCHANT118 is used for immortal characters and ENCHANT89 otherwise, applied to
	/// every title label; the grade gauge is filled for the beyond character at 1f.
	/// </summary>
	void UpdateBeyondUI( CustomEventObj evt )
	{
		Reset();

		_enchantBG.SetActive( true );

		CharacterData data = evt.arguments[ "data" ] as CharacterData;
		data_ = data;
		this.characterView.gameObject.SetActive( true );
		this.characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, data, true );

		arousalSuccess.SetActive(false);
		enchantSuccess.SetActive(false);
		enchantFail.SetActive(false);
		m_failCompareUI.SetActive( false );
		mixSuccess.SetActive(false);
		equipmentSuccess.SetActive(false);
		soulStoneSuccess.SetActive(false);
		breakLimitSucceess.SetActive(false);
		fusionSucceess.SetActive( false );	
		beyondSuccess.SetActive( true );
		_beyondResultMessage.text = CharacterDataManager.GetCharacterName( data.character );

		_beyondResultCharacterGrade.SetCountForCharacterGrade( data, 1f );

		string sTitleTextKey = ( data.isImmortalCharacter ) ? ( "ENCHANT118" ) : ( "ENCHANT89" );

		if( _beyondTitleLabels != null )
		{
			for( int i = 0; i < this._beyondTitleLabels.Count; i++ )
			{
				_beyondTitleLabels[ i ].text = Localization.Localize( sTitleTextKey );
			}
		}

		_resultEffects.Show( this.data_.grade, this.data_.character );
		StartCoroutine( coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "beyond_succeed" );
	}
	
	/// <summary>
	/// The guild showoff button appears only when it accepts the evolved character's id.
	/// </summary>
	void UpdateCharacterEvolveUI( CustomEvent evt )
	{
		Reset();

		CharacterData data = evt.arguments[ "data" ] as CharacterData;
		this.data_ = data;

		this.characterView.gameObject.SetActive( true );
		this.characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, this.data_, true );

		this.mixSuccess.SetActive( false );
		this.fusionSucceess.SetActive( false );			
		this.characterEvolveSuccess.SetActive( true );

		this._characterEvolveResultMessage.text = this.data_.name;
		this._characterResultCharacterGrade.SetCountForCharacterGrade( this.data_, 1f );

		this._resultEffects.Show( this.data_.grade, this.data_.character );

		if( null != m_buttonShowoff )
		{
			if( m_buttonShowoff.SetBoardShowoffFromCharacter( data.character ) )
			{
				m_buttonShowoff.gameObject.SetActive( true );
			}
			else
			{
				m_buttonShowoff.gameObject.SetActive( false );
			}
		}

		this.StartCoroutine( this.coPlaySuccessAnimation() );
		AudioManager.PlaySFX( "ui_evolution_success" );
	}

	/// <summary>
	/// Waits WaitLobbyChacSetting seconds, then plays "succ" followed by "wait".
	/// </summary>
	IEnumerator coPlaySuccessAnimation()
	{
		yield return new WaitForSeconds( WaitLobbyChacSetting ); 
		characterView.PlayAnimation( LobbyCharacterView.STYLE.DEFAULT, "succ", "wait" );
	}

	/// <summary>
	/// After one second, grade 6 and above play the character's voice with "_01" appended: a base
	/// name "v" becomes "v_01". Lower grades play nothing.
	/// </summary>
	IEnumerator startVoice(int id)
	{
		yield return new WaitForSeconds(1f);
		
		int grade = CharacterDataManager.GetCharacterGrade( id );
		if( grade < 6 )
		{
			yield break;
		}

		string voice = CharacterDataManager.GetCharacterVoice(id) + ( string.Format( "_0{0}", 1 ) );
		AudioManager.PlayVoice(voice);
	}

	/// <summary>
	/// The first press on a max-grade Mix result only confirms it: isResultOk is set and the result
	/// is dispatched again, so UpdateUI redraws it as the sole entry with a centred close button.
	/// Any later press, or any other result, closes. Beyond mode may then show the daily feather
	/// purchase popup.
	/// </summary>
	void OnClickResultOk()
	{
		if(isResultOk == false && EnchantMain.instance.mode == EnchantMain.EnchantMode.Mix && data_.grade == CommonConst.MaxCharacterGrade)
		{
			isResultOk = true;

			CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_ENCHANT_RESULT);
			evt.arguments.Add("data", data_);
			evt.arguments.Add("ctype", data_.character);
			evt.arguments.Add("mix", true);
			EventManager.Instance.dispatchEvent(evt);
		}
		else
		{
			isResultOk = true;
			ClosePanel();

			if( EnchantMain.instance.mode == EnchantMain.EnchantMode.Beyond
			   && ShopManager.instance.IsShowDailyBuyPopup( CommonData.DailyBuyFeatherSn, 100f ) )
			{
				ShopManager.instance.ShowDailyBuyPopup( CommonData.DailyBuyFeatherSn );
			}
		}
	}
	
	/// <summary>
	/// In SoulStone mode this only sets isSkip for the running coroutine. In Mix and Fusion modes
	/// the retry effect is cut short and its EnchantEffectEventReceiver is triggered, so the flow
	/// continues without the full animation.
	/// </summary>
	[NGUIEventHandler]
	void OnSkip()
	{
		SetSkipButtonActive( false );
		NGUITools.StopSound();

		switch( EnchantMain.instance.mode )
		{
		case EnchantMain.EnchantMode.SoulStone:
			isSkip = true;
			break;
		case EnchantMain.EnchantMode.Mix:
			SkipEffectObj( retrymixEffect );
			break;
		case EnchantMain.EnchantMode.Fusion:
			SkipEffectObj( retryfusionEffect );
			break;
		}
	}

	/// <summary>
	/// The skip button appears only while IsTutorialPlaying(TUTORIAL_STEP.NONE) is true; otherwise
	/// it is forced hidden, whatever the argument.
	/// </summary>
	void SetSkipButtonActive( bool isActive )
	{
		if( FriendManager.instance.IsTutorialPlaying( TUTORIAL_STEP.NONE ) )
		{
			this._skipButtonObj.SetActive( isActive );
		}
		else
		{
			this._skipButtonObj.SetActive( false );
		}
	}

	/// <summary>
	/// Finishes the current result. It may register a mixed character, keep the character view for
	/// a pending server choice, advance the tutorial, or act by mode: return to the previous scene,
	/// refresh the enchant lists, or open a selection step. closeCharacterData stays true unless a
	/// server request will call disableCharData later.
	/// </summary>
	private void ClosePanel()
	{
		bool closeCharacterData = true;
		legendEnchantFail.gameObject.SetActive(false);
		legendEnchantSuccess.gameObject.SetActive(false);

		// A mixed character with csn 0 is neither registered nor finalized.
		if( true == isMix && 0 != data_.csn )
		{
			// One mix result only. Max grade asks the server to finalize the choice and keeps the
			// view until onSuccessMixSelect. Lower grades are added locally, marked new in history
			// if needed, and announced in chat when beyond, GUARDIAN or IMMORTAL.
			if( 1 == this.mixResultCharDataList_.Count )
			{
				if( data_.grade == CommonConst.MaxCharacterGrade )
				{
					string url = "choicecharacter?sid=" + FriendManager.instance.myData.sid + "&";
					url += "csn=" + data_.csn + "&";
					url += "ctype=" + data_.character;
					WWWUtil.instance.Get( url, gameObject, "onSuccessMixSelect", "onFailSelect", true, false, true );
					
					closeCharacterData = false;
				}
				else
				{
					if( data_.isNew )
					{
						CharacterDataManager.SetHistoryNew(data_.character, true);
					}
					FriendManager.instance.AddMyCharacter( data_, true );
					
					if( data_.isBeyondCharacter || data_.characterClass == CHARACTER_CLASS.GUARDIAN || data_.characterClass == CHARACTER_CLASS.IMMORTAL )
					{
						string chatMsg = data_.character.ToString();
						CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(data_.character);
						chatMsg = string.Format(Localization.Localize("CHAT_PARSER02"), (int)charClass, chatMsg);
						ChatUI.SendChat("COM", chatMsg);
					}
				}
			}
		}

		if( EnchantMain.instance.mode == EnchantMain.EnchantMode.Fusion )
		{
			// A single fusion result keeps the view, because OnConfirmFusion sends the choice
			// request whose success calls disableCharData.
			if( 1 == this.fusionResultCharDataList_.Count )
			{
				closeCharacterData = false;
			}
		}

		if( true == closeCharacterData )
		{
			disableCharData();
		}
		
		// During the enchant tutorial the mode switch is skipped; the step after success is
		// TS_ENCHANT_END, and after the fail confirm it is TS_ENCHANT_MAT03.
		if( FriendManager.instance.IsTutorialPlaying( TUTORIAL_STEP.ENCHANT ) )
		{
			if( TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_SUCCESS )
			{
				TutorialUI.Show( ConstTutorialStep.TS_ENCHANT_END, EnchantMain.instance.gameObject );
			}
			else if(TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_ENCHANT_FAIL_OK)
			{
				TutorialUI.Show( ConstTutorialStep.TS_ENCHANT_MAT03, EnchantMain.instance.gameObject );
			}
		}
		else
		{
			switch( EnchantMain.instance.mode )
			{
			case EnchantMain.EnchantMode.Enchant:
				if( null != data_ )
				{
					// The cap is MaxEnchantLevel, except for immortal characters whose maxLevel
					// equals IMMORTAL_CHARACTER_ENCHANT_UNLOCK, which use
					// BreakLimitImmortalEnchantLevel. Reaching it leaves the scene and then
					// reopens the character through UI_CLICK_ENCHANT_CHARACTER.
					int _lv = CommonConst.MaxEnchantLevel;
					if( true == data_.isImmortalCharacter )
					{
						if( data_.maxLevel == CommonConst.IMMORTAL_CHARACTER_ENCHANT_UNLOCK )
						{
							_lv = CommonConst.BreakLimitImmortalEnchantLevel;
						}
					}

					if( data_.enchant_lv >= _lv )
					{
						LobbySceneBase.instance.SwitchToPrevScene();
						CustomEventObj eventObj = new CustomEventObj( CustomEventObj.UI_CLICK_ENCHANT_CHARACTER ) ;
						eventObj.arguments.Add( "data", data_ );
						EventManager.Instance.dispatchEvent( eventObj );
					}
				}
				break;
            case EnchantMain.EnchantMode.BeyondCharacterEnchant:
				if (data_ != null && data_.enchant_lv >= CommonConst.MaxBeyondEnchantLevel )
				{
					LobbySceneBase.instance.SwitchToPrevScene();
					CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER);
					evt.arguments.Add("data", data_);
					EventManager.Instance.dispatchEvent(evt);
				}
				break;
			case EnchantMain.EnchantMode.UltimateEnchant:
				if( data_ != null && data_.enchant_lv >= CommonConst.MaxUltimateEnchantLevel )
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;
			case EnchantMain.EnchantMode.Mix:
                ManageMain.instance.isInfoOpen = false;
				// Several results open the selection panel with the list. A single non-max-grade
				// result goes back. A single max-grade result does nothing here, because its
				// choice request was sent above.
				if(mixResultCharDataList_.Count > 1)
				{
					_mixSelectPanel.SetActive(true);
					CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_OPEN_CHAR_MIX_PANEL);
					evt.arguments.Add( "dataList", mixResultCharDataList_ );
					EventManager.Instance.dispatchEvent(evt);
				}
				else if(data_.grade != CommonConst.MaxCharacterGrade)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;

			case EnchantMain.EnchantMode.DarkEnchant:
				if( data_ != null && data_.enchant_lv >= CommonUtil.GetDarkEnchantMaxLevelByCharacterGrade( data_.grade ) )
				{
					LobbySceneBase.instance.SwitchToPrevScene();
					CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_CHARACTER);
					evt.arguments.Add("data", data_);
					EventManager.Instance.dispatchEvent(evt);
				}
				break;

			case EnchantMain.EnchantMode.Equipment:
			case EnchantMain.EnchantMode.LegendEquipment:
				// Reads the final level from the slot that was shown, per isEquipSuccess_. At the
				// equipment cap the scene goes back; otherwise UI_UPDATE refreshes the enchant
				// screen.
				EquipmentEnchantItem _targetItem  = ( true == isEquipSuccess_ ) ? ( _equipmentExTarget ) : ( _equipmentTarget );
				
				if(_targetItem != null  && _targetItem.item != null && _targetItem.item.enchant_lv >= CommonConst.MaxEquipmentEnchantLevel)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				else
				{
					EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
				}
				break;
			case EnchantMain.EnchantMode.BeyondEquipmentEnchant:

				EquipmentEnchantItem _targetItem_2  = ( true == isEquipSuccess_ ) ? ( _equipmentExTarget ) : ( _equipmentTarget );

				if( null != _targetItem_2 &&
				   null != _targetItem_2.item &&
				   _targetItem_2.item.enchant_lv >= CommonConst.MaxBeyondEquipmentEnchantLevel )
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				else
				{
					EventManager.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );
				}
				break;

			case EnchantMain.EnchantMode.NCSoftEquipment:

				// A destroyed item leaves the scene; otherwise nothing further happens here.
				if( true == isEquipDestroy )
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;
			case EnchantMain.EnchantMode.SoulStone:
			{
				// UI_UPDATE is sent first, then either the scene goes back at the soul-stone cap
				// or the soul-stone list refreshes.
				EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

				if( null != _soulStoneTarget && _soulStoneTarget.item.enchant_lv >= CommonConst.MaxSoulStoneEnchantLevel)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				else
				{
					EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_SOULSTONE));
				}
			}
				break;
			case EnchantMain.EnchantMode.BreakLimit:
				// Immortal characters see the unlock popup at each of the three unlock maximum
				// levels. Past BreakLimitMaxLevel they go back unless they can still break
				// further, which needs character level and enchant level at the immortal
				// thresholds and maxLevel below the immortal cap. Other characters go back at
				// BreakLimitMaxLevel.
				if( true == data_.isImmortalCharacter )
				{
					if( data_.maxLevel == CommonConst.IMMORTAL_CHARACTER_LEADERSKILL_UNLOCK || 
					   data_.maxLevel == CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK	|| 
					   data_.maxLevel == CommonConst.IMMORTAL_CHARACTER_ENCHANT_UNLOCK )
					{
						AbstractPopupUI<ImmortalBreakLimitPopupUI>.instance.OnShow( data_, null, string.Empty );
					}
					
					if( data_.maxLevel >= CommonConst.BreakLimitMaxLevel )
					{
						if( data_.level < CommonConst.BreakLimitImmortalCharacterLevel ||
						   data_.enchant_lv < CommonConst.BreakLimitImmortalEnchantLevel ||
						   data_.maxLevel >= CommonConst.BreakLimitImmortalCharacterMaxLevel )
						{
							LobbySceneBase.instance.SwitchToPrevScene();
						}
					}
				}
				else if(data_.maxLevel >= CommonConst.BreakLimitMaxLevel)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;
			case EnchantMain.EnchantMode.BreakLimit_Beyond:
				// 돌파한계제한 해방 후 오버스펙 한계레벨까지 돌파합니다.
				int _breakLimitBeyondLevelLimit = CommonConst.BreakLimitBeyondCharacterMaxLevel;
				
				// Immortal characters use their own cap.
				if( true == data_.isImmortalCharacter )
				{
					_breakLimitBeyondLevelLimit = CommonConst.BreakLimitImmortalCharacterMaxLevel;
				}
				
				
				if(data_.maxLevel >= _breakLimitBeyondLevelLimit)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;
			case EnchantMain.EnchantMode.ArousalLimitBreak:
				int _arousalLevelLimit = CommonConst.ArousalCharacterMaxLevel;
				
				if(data_.maxLevel >= _arousalLevelLimit)
				{
					LobbySceneBase.instance.SwitchToPrevScene();
				}
				break;
				
			// Single fusion results were kept open above; OnConfirmFusion now picks the selection
			// panel or the choice request.
			case EnchantMain.EnchantMode.Fusion:
                ManageMain.instance.isInfoOpen = false;
				OnConfirmFusion();
				break;
			case EnchantMain.EnchantMode.EquipmentBeyond:
			case EnchantMain.EnchantMode.EquipmentEvolve:
			case EnchantMain.EnchantMode.CharacterEquipment_Grow:
			case EnchantMain.EnchantMode.EquipMentBeyondImmortal:
			case EnchantMain.EnchantMode.Arousal:
				LobbySceneBase.instance.SwitchToPrevScene();
				break;
			case EnchantMain.EnchantMode.Beyond:
			case EnchantMain.EnchantMode.BeyondImmortal:
				
				// Immortal characters see the ENCHANT120 notice before the scene returns.
				if( true == data_.isImmortalCharacter )
				{
					PopupUI.instance.ShowOk( Localization.Localize( "ENCHANT120" ) );
				}

				LobbySceneBase.instance.SwitchToPrevScene();
				break;
			case EnchantMain.EnchantMode.CharacterEvolve:

                // Only the evolve tutorial's fixed character clears the info-open flag before
                // returning.
                if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.EVOLVE) && TutorialDataManager.instance.currentStep == ConstTutorialStep.TS_EVOLVE_RESULT_OK )
                {
                    if (data_.csn == CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET)
                    {
                        ManageMain.instance.isInfoOpen = false;
                    }
                }


				LobbySceneBase.instance.SwitchToPrevScene();
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Success callback of the choicecharacter request. It reads csn, ctype and new_char_hist from
	/// the JSON stream and hands the mission_list value to MissionManager with the same reader.
	/// Missing keys leave 0 or false. Only csn, character and isNew are set on the new
	/// CharacterData before it is added, announced and finalized, and then the scene returns.
	/// </summary>
	void onSuccessMixSelect(string result)
	{
		long csn = 0;
		int ctype = 0;
		bool new_char_hist = false;


		JsonReader reader = new JsonReader(result);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "csn"))
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				ctype = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "new_char_hist"))
			{
				new_char_hist = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader);
			}
		}
		reader.Close();

		var data = new CharacterData();
		data.csn = csn;
		data.character = ctype;
		data.isNew = new_char_hist;

		FriendManager.instance.AddMyCharacter(data, true);

		if (new_char_hist)
		{
			CharacterDataManager.SetHistoryNew(data.character, true);
		}
		
		if (data.isBeyondCharacter || data.characterClass == CHARACTER_CLASS.GUARDIAN || data.characterClass == CHARACTER_CLASS.IMMORTAL)
		{
			string chatMsg = data_.character.ToString();
			chatMsg = string.Format(Localization.Localize("CHAT_PARSER02"), (int)data.characterClass, chatMsg);
			ChatUI.SendChat("COM", chatMsg);
		}
				
		disableCharData();
		CyraVan.FinalSelectCharacter( csn, ctype, EXCHANGE_TYPE.MIX );
		LobbySceneBase.instance.SwitchToPrevScene();
	}

	/// <summary>
	/// Both popups call LoadTitle when dismissed. A stored character gets its own message; any
	/// other error text is shown through ERROR4.
	/// </summary>
	void onFailSelect(string error)
	{
		if (error.Equals("stored-character"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), gameObject, "LoadTitle");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Reached from ClosePanel in Fusion mode. More than one result opens the selection panel;
	/// otherwise the fusion choice for data_ is sent to the server, and its success handler returns
	/// to the previous scene.
	/// </summary>
	void OnConfirmFusion()
	{
		if( 1 < this.fusionResultCharDataList_.Count )
		{
			this._fusionSelectPanel.SetActive( true );
			CustomEventObj _eventObj = new CustomEventObj( CustomEventObj.UI_OPEN_CHAR_FUSION_PANEL );
			_eventObj.arguments.Add( "dataList", this.fusionResultCharDataList_ );
			EventManager.Instance.dispatchEvent( _eventObj );
		}
		else
		{
			string url = "fusionchoicecharacter?sid=" + FriendManager.instance.myData.sid + "&";
			url += "csn=" + data_.csn + "&";
			url += "ctype=" + data_.character;
			WWWUtil.instance.Get( url, gameObject, "onSuccessFusionSelect", "onFailFusionSelect", true, false, true );
		}
	}
	
	/// <summary>
	/// Same parsing as the mix choice. The FUSION chat notice covers a wider set of classes:
	/// beyond, GUARDIAN, IMMORTAL, ORIENTAL, DESTRUCTION, DIMENTIONAL and NATURE.
	/// </summary>
	void onSuccessFusionSelect(string result)
	{
		long csn = 0;
		int ctype = 0;
		bool new_char_hist = false;
		
		JsonReader reader = new JsonReader(result);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "csn"))
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				ctype = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "new_char_hist"))
			{
				new_char_hist = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader);
			}
		}
		reader.Close();
		
		var data = new CharacterData();
		data.csn = csn;
		data.character = ctype;
		data.isNew = new_char_hist;
		
		FriendManager.instance.AddMyCharacter(data, true);

		if (new_char_hist)
		{
			CharacterDataManager.SetHistoryNew(data.character, true);
		}
		
		if (data.isBeyondCharacter || data.characterClass == CHARACTER_CLASS.GUARDIAN || data.characterClass == CHARACTER_CLASS.IMMORTAL 
			|| data.characterClass == CHARACTER_CLASS.ORIENTAL || data.characterClass == CHARACTER_CLASS.DESTRUCTION
			|| data.characterClass == CHARACTER_CLASS.DIMENTIONAL || data.characterClass == CHARACTER_CLASS.NATURE)
		{
			ChatUI.SendChat("FUSION", data.character.ToString());
		}
		
		disableCharData();
		CyraVan.FinalSelectCharacter( csn, ctype, EXCHANGE_TYPE.FUSION );
		LobbySceneBase.instance.SwitchToPrevScene();
	}
	
	/// <summary>
	/// Same handling as the mix choice failure: both messages end in LoadTitle.
	/// </summary>
	void onFailFusionSelect(string error)
	{
		if (error.Equals("stored-character"))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), gameObject, "LoadTitle");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Ends the result display: effects, background and target slots are hidden, "Run" is sent to
	/// every component on this object, and the view is loaded with 0. Unity's SendMessage logs an
	/// error when no component on the object has a Run method.
	/// </summary>
	void disableCharData()
	{	
		this._resultEffects.HideAll();
		this._enchantBG.SetActive( false );

		_equipmentTarget.gameObject.SetActive(false);
		this._soulStoneTarget.gameObject.SetActive( false );

		this.SendMessage("Run", string.Empty);
		this.characterView.LoadCharacter( LobbyCharacterView.STYLE.DEFAULT, 0, false );
	}
	
	/// <summary>
	/// Runs every CustomEffectComponent under the root, inactive ones included because of the true
	/// argument.
	/// </summary>
	void PlayEffect(GameObject effectRoot) // for anim event
	{
		CustomEffectComponent [] effectList = effectRoot.GetComponentsInChildren<CustomEffectComponent>(true);
		foreach (CustomEffectComponent effect in effectList)
		{
			effect.Play();
		}
	}
	
	void StopEffect(GameObject effectRoot)
	{
		CustomEffectComponent [] effectList = effectRoot.GetComponentsInChildren<CustomEffectComponent>(true);
		foreach (CustomEffectComponent effect in effectList)
		{
			effect.Stop();
		}
	}

	/// <summary>
	/// The first mix result (isRetryMix) for a seven-star or orient character shows the recompose
	/// button at -100 and moves close to 100; the event badge appears while recompose_event has
	/// time left. Any other case hides retry. An unconfirmed seven-star or orient result then swaps
	/// close for the select button, otherwise the result is confirmed with a centred close button
	/// and the showoff check. Example: A offers retry; its recompose result B gets the select
	/// button.
	/// </summary>
	void SetRetryMix()
	{
		if( isRetryMix )
		{
			if( data_.isSevenStarCharacter || data_.isOrientCharacter )
			{
				retryMixButton.gameObject.SetActive( true );
				
				CommonUtil.SetLocalPositionX( retryMixButton, -100f );
				CommonUtil.SetLocalPositionX( closeButton, 100f );

				if( null != retryMixEvent )
				{
					retryMixEvent.SetActive( false );
					// Elapse is called before remainTime is read, so the badge uses the timer's
					// up-to-date value.
					EventMenu.EventMenuData eventMenuData = EventMenu.EventMenuDataList.instance.GetData( EventMenu.EventMenuKeyValues.recompose_event );
					
					if( null != eventMenuData )
					{
						eventMenuData.endTimer.Elapse();
						
						if( 0f < eventMenuData.endTimer.remainTime )
						{
							retryMixEvent.SetActive( true );
						}
					}
				}
			}
			else
			{
				retryMixButton.gameObject.SetActive( false );

				if( false == isResultOk && ( data_.isSevenStarCharacter || data_.isOrientCharacter ) )
				{
					closeButton.gameObject.SetActive( false );
					gotoSelectBtn.SetActive( true );
				}
				else
				{
					isResultOk = true;
					CommonUtil.SetLocalPositionX( closeButton, 0f );

					if( null != m_buttonShowoff )
					{
						if( m_buttonShowoff.SetBoardShowoffFromCharacter( data_.character ) )
						{
							m_buttonShowoff.gameObject.SetActive( true );
						}
						else
						{
							m_buttonShowoff.gameObject.SetActive( false );
						}
					}
				}
			}
		}
		else
		{
			retryMixButton.gameObject.SetActive( false );

			if( false == isResultOk && ( data_.isSevenStarCharacter || data_.isOrientCharacter ) )
			{
				closeButton.gameObject.SetActive( false );
				gotoSelectBtn.SetActive( true );
			}
			else
			{
				isResultOk = true;
				CommonUtil.SetLocalPositionX( closeButton, 0f );

				if( null != m_buttonShowoff )
				{
					if( m_buttonShowoff.SetBoardShowoffFromCharacter( data_.character ) )
					{
						m_buttonShowoff.gameObject.SetActive( true );
					}
					else
					{
						m_buttonShowoff.gameObject.SetActive( false );
					}
				}
			}
		}
		
		// Cleared on every call, so the retry offer is made once per session.
		isRetryMix = false;
	}

	/// <summary>
	/// Training characters always get close only. Other characters get the refusion button beside
	/// close on the first result, and only the select button on later results. The close button
	/// used in the first case is the one Reset showed.
	/// </summary>
	void SetRetryFusionBtns()
	{
		if( isRetryFusion )
		{
			if( data_.isTrainingCharacter )
			{
				retryFusionButton.gameObject.SetActive( false );
				closeButton.gameObject.SetActive( true );
				gotoSelectBtn.SetActive( false );
			}
			else
			{
				retryFusionButton.gameObject.SetActive( true );

				CommonUtil.SetLocalPositionX( retryFusionButton, -100f );
				CommonUtil.SetLocalPositionX( closeButton, 100f );
			}
		}
		else
		{
			if( data_.isTrainingCharacter )
			{
				retryFusionButton.gameObject.SetActive( false );
				closeButton.gameObject.SetActive( true );
				gotoSelectBtn.SetActive( false );
			}
			else
			{
				retryFusionButton.gameObject.SetActive( false );
				closeButton.gameObject.SetActive( false );
				gotoSelectBtn.SetActive( true );
			}
		}

		isRetryFusion = false;
	}

	/// <summary>
	/// Null is ignored. A training character clears isRetryFusion, which sends SetRetryFusionBtns
	/// to the close-only branch.
	/// </summary>
	private void SetFusionRetryAbleByCharData( CharacterData data )
	{
		if( null == data )
		{
			return;
		}

		if ( data.isTrainingCharacter )
		{
			isRetryFusion = false;
		}
	}

	/// <summary>
	/// The confirmation shows the recompose price from the player's data; OK calls StartRetryMix by
	/// name.
	/// </summary>
	void RetryMix()
	{
		string msgTxt = string.Format(Localization.instance.Get("LOBBY53"), ( FriendManager.instance.myData.grade7char_recompose_price ) );
		PopupUI.instance.ShowOkCancel(msgTxt, gameObject, "StartRetryMix" );
	}

	/// <summary>
	/// Checks the price against local cash and offers the cash shop if it is short. Otherwise it
	/// hides the result UI, shows the black background and the retry effect and enables skip. The
	/// server request is sent by SendRetryMixCharacter, not from here.
	/// </summary>
	void StartRetryMix()
	{
		if( FriendManager.instance.myData.cash < FriendManager.instance.myData.grade7char_recompose_price  )
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "OpenCashShop" );
			return;
		}

		ShowUI( false );
		CommonUtil.ResetFadeInOut( _whitePanel );
		_BlackBG.SetActive( true );

		ShowRetryEffect();

		SetSkipButtonActive( true );

		AudioManager.PlaySFX( "compose_loding" );
	}

	/// <summary>
	/// Same flow as RetryMix, priced from CommonData.costRetryMix.
	/// </summary>
	void RetryFusion()
	{
		string msgTxt = string.Format(Localization.instance.Get("LOBBY53"), CommonData.costRetryMix );
		PopupUI.instance.ShowOkCancel(msgTxt, gameObject, "StartRetryFusion" );
	}

	/// <summary>
	/// Checks the cost against local cash, then hides the fusion effect and the result UI and
	/// starts the refusion effect's tweens with skip enabled.
	/// </summary>
	void StartRetryFusion()
	{
		if( FriendManager.instance.myData.cash < CommonData.costRetryMix  )
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "OpenCashShop" );
			return;
		}

		this._resultEffects.ShowFusion( false );
		ShowUI( false );
		CommonUtil.ResetFadeInOut( _whitePanel );
		SetSkipButtonActive( true );

		retryfusionEffect.SetActive( true );
		CommonUtil.PlayTweens( retryfusionEffect );

		AudioManager.PlaySFX( "fusion_loding" );
	}

	void ShowRetryEffect()
	{
		_resultEffects.HideAll();
		retrymixEffect.SetActive( true );
		CommonUtil.PlayTweens( retrymixEffect );
	}

	/// <summary>
	/// Stops the effect's tweens, hides it and triggers its EnchantEffectEventReceiver, if it has
	/// one.
	/// </summary>
	void SkipEffectObj( GameObject enchantEffectObj )
	{
		SetSkipButtonActive( false );

		if( null != enchantEffectObj )
		{
			CommonUtil.StopTweens( enchantEffectObj );
			enchantEffectObj.SetActive( false );
			
			EnchantEffectEventReceiver eventReceiver = enchantEffectObj.GetComponent< EnchantEffectEventReceiver >();
			
			if( null != eventReceiver )
			{
				eventReceiver.SendMessage();
			}
		}
	}

	/// <summary>
	/// Toggles the character view, the mix and fusion roots, the close button and the retry-mix
	/// button together. Reset passes true; the retry flows pass false.
	/// </summary>
	void ShowUI( bool bVisible )
	{
		characterView.gameObject.SetActive(bVisible);
		mixSuccess.gameObject.SetActive(bVisible);
		fusionSucceess.gameObject.SetActive(bVisible);
		closeButton.gameObject.SetActive(bVisible);
		retryMixButton.gameObject.SetActive(bVisible);
	}

	/// <summary>
	/// Hides the loading effect and asks the server to recompose data_ by its csn.
	/// </summary>
	private void SendRetryMixCharacter()
	{
		retrymixEffect.SetActive( false );

		string url = "recomposecharacter?sid=" + FriendManager.instance.myData.sid + "&";
		url += "csn=" + data_.csn;
		WWWUtil.instance.Get( url, gameObject, "onSuccessRetryMix", "onFailRetryMix", true, false, true );
	}
	
	/// <summary>
	/// Updates cash, mileage, president data and missions from the response, then clears the source
	/// slot. CyraVan registers the new character and exchanges the old one for it, the lists
	/// refresh through UI_UPDATE, and UI_ENCHANT_RESULT with "mix" re-enters UpdateUI, which
	/// appends the new character to mixResultCharDataList_.
	/// </summary>
	void onSuccessRetryMix(string text)
	{
		long csn = 0;
		int ctype = 0;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "csn"))
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				ctype = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}	
			else if( JsonUtil.IsPropertyName( reader, "president" ) )
			{
				FriendManager.instance.ParsePresidentData( reader, false );
			}
			else if( JsonUtil.IsPropertyName( reader, "mileage" ) )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt( reader );
			}
		}
		reader.Close();

		ShowUI( false );
		EnchantMain.instance.sourceSlot.RemoveData();

		CharacterData newData = new CharacterData();
		newData.csn = csn;
		newData.character = ctype;

		CyraVan.ComposeChar( ctype, csn, null, null, true );
		CyraVan.ExchangeCharacter( data_.csn, data_.character, newData.csn, newData.character, EXCHANGE_TYPE.MIX );

		EventManager.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );

		CustomEventObj evt = new CustomEventObj( CustomEventObj.UI_ENCHANT_RESULT );
		evt.arguments.Add( "data", newData );
		evt.arguments.Add( "ctype", ctype );
		evt.arguments.Add( "mix", true );
		EventManager.Instance.dispatchEvent( evt );

		_BlackBG.SetActive( false );
		SetSkipButtonActive( false );		
	}
	
	/// <summary>
	/// Maps each known server error to its popup. Deck conflicts return to the previous screen
	/// through BackToPrev, and unknown errors show ERROR4 and then LoadTitle.
	/// </summary>
	void onFailRetryMix(string text)
	{
		_BlackBG.SetActive( false );
		SetSkipButtonActive( false );

		if (text == "recompose-disabled")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR68"));
		}
		else if (text == "recompose-not-enough-money")
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "OpenCashShop" );
		}
		else if (text.Equals("locked-character"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR196"));
		}
		else if (text.Equals("locked-soulstone"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR197"));
		}
		else if (text.Equals("locked-item"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"));
		}
		else if( text.Equals( "character-in-capture-deck" ) )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "LOBBYGUILDBATTLE_ERROR17" ), gameObject, "BackToPrev" );
		}
		else if( text.Equals( "character-in-raid-deck" ) )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "LOBBY_BOSSRAID_ERROR1" ), gameObject, "BackToPrev" );
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), gameObject, "LoadTitle");
		}
	}
	
	private void SendRetryFusionCharacter()
	{
		retryfusionEffect.SetActive( false );

		string url = "refusioncharacter?sid=" + FriendManager.instance.myData.sid + "&";
		url += "csn=" + data_.csn;
		WWWUtil.instance.Get( url, gameObject, "onSuccessRetryFusion", "onFailRetryFusion", true, false, true );
	}
	
	/// <summary>
	/// The fusion burst effect plays before the response is parsed. The rest mirrors
	/// onSuccessRetryMix and ends with UI_ENCHANT_FUSION_RESULT, so UpdateFusionUI appends the new
	/// character.
	/// </summary>
	void onSuccessRetryFusion(string text)
	{
		this._resultEffects.ShowFusionBoom();

		long csn = 0;
		int ctype = 0;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "csn"))
			{
				csn = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				ctype = JsonUtil.GetValueInt(reader);
			}				
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if( JsonUtil.IsPropertyName( reader, "president" ) )
			{
				FriendManager.instance.ParsePresidentData( reader, false );
			}	
			else if( JsonUtil.IsPropertyName( reader, "mileage" ) )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt( reader );
			}
		}
		reader.Close();

		EnchantMain.instance.sourceSlot.RemoveData();

		CharacterData newData = new CharacterData();
		newData.csn = csn;
		newData.character = ctype;

		CyraVan.FusionCharacter( csn, ctype, null, null, true );
		CyraVan.ExchangeCharacter( data_.csn, data_.character, newData.csn, newData.character, EXCHANGE_TYPE.FUSION );

		EventManager.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );

		CustomEventObj evt = new CustomEventObj( CustomEventObj.UI_ENCHANT_FUSION_RESULT );
		evt.arguments.Add( "data", newData );
		evt.arguments.Add( "ctype", ctype );
		EventManager.Instance.dispatchEvent( evt );

		_BlackBG.SetActive( false );
		SetSkipButtonActive( false );
	}
	
	/// <summary>
	/// "invalid-request" ends without a popup. Deck conflicts here show only a message, without
	/// BackToPrev.
	/// </summary>
	private void onFailRetryFusion(string text)
	{
		SetSkipButtonActive( false );
		_BlackBG.SetActive( false );

		if( text == "refusion-disabled" )
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR68"));
		}
		else if( text == "refusion-not-enough-money" )
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "OpenCashShop" );
		}
		else if( text == "invalid-request" )
		{
			return;
		}
		else if (text.Equals("locked-character"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR196"));
		}
		else if (text.Equals("locked-soulstone"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR197"));
		}
		else if (text.Equals("locked-item"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"));
		}
		else if( text.Equals( "character-in-capture-deck" ) )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "LOBBYGUILDBATTLE_ERROR17" ) );
		}
		else if( text.Equals( "character-in-raid-deck" ) )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "LOBBY_BOSSRAID_ERROR1" ) );
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Opens the shop on its cash tab; it is reached from the not-enough-cash popups.
	/// </summary>
	void OpenCashShop()
	{
		AbstractPopupUI< ShopPopupUI >.instance.Show( Localization.LocalizeStatic("COMMON58"), "ShopItemSlotNew", SHOP_TAB.CASH );
	}

	void OpenImmortalTooltip()
	{
		CommonUtil.OpenImmortalTooltip();
	}
}
