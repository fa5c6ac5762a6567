/*
 * Binds the game tab's option checkboxes to fields on the GameConfig manager, shows blockers over
 * options that the current mode or login state rules out, and steps the character change rate with
 * press-and-hold buttons. Checkbox arrays are indexed by the stored value, while the OnSelect
 * handlers receive a 1-based index and store idx-1, which keeps the two aligned. Push alarm
 * options are not written directly: they go through AlarmPushSetting, and the checkboxes are
 * resynced from GameConfig when an APP_PUSH_SETTING event arrives while the panel is enabled.
 */
using UnityEngine;

/// <summary>
/// 컨피그 창의 옵션 탭 중 "게임" 부분의 유아이.
/// - 진동, 화면 꺼짐, 조작 방식, 가이드, 알림 등 게임 옵션을 설정한다.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/config/GameOptionPanel")]
public class GameOptionPanel : MonoBehaviour 
{
	public enum BLOCK_TYPE
	{
		VIRTUAL_PAD = 0,
		PROFILE_THUMB,
		KAKAO_MSG,
		MAX
	}

	public UICustomCheckbox[] _checkboxesVibration = null;
	public UICustomCheckbox[] _checkboxesAutoScreenOff = null;
	public UICustomCheckbox[] _checkboxesProfileThumb = null;
	public UICustomCheckbox[] _checkboxesAutoReversalAttack = null;
	public UICustomCheckbox[] _checkboxesGuide = null;
	public UICustomCheckbox[] _checkboxesBossAnimation = null;
	public UILabel _labelCharacterChangeRate = null;
	public GameObject[] blockList = new GameObject[(int)BLOCK_TYPE.MAX];

	public Camera camera;
	public HoldChecker[] holdChecker;

	/// <summary>
	/// True from a plus or minus touch begin until OnTouchRelease.
	/// </summary>
	[HideInInspector]
	public bool m_isHold = false;

	void Start()
	{
		InitCheckBoxState();
		this._labelCharacterChangeRate.text = string.Format(Localization.Localize("CHARACTER_CHANGE_RATE"), Monster.TManager<GameConfig>.Instance.characterChangeRateInt);
	}

	void OnEnable()
	{
		// The listener is registered by method name on enable and removed in OnDisable, so events
		// reach the panel only while it is enabled.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.APP_PUSH_SETTING, gameObject, "OnAppPushSetting");
		this._checkboxeNormalChatting[Monster.TManager<GameConfig>.Instance.normalChatting].isChecked = true;

		for (int i = 0; i < this.holdChecker.Length; ++i)
		{
			this.holdChecker[i].Init(camera);
		}
		
		this.SetBlockState();
	}

	void OnDisable()
	{
		// Hiding the notice panel and rewinding its TweenAlpha lets the next notice fade from the
		// tween's beginning.
		this._panel_AppPushAlarm.SetActive(false);
		if(this._panel_AppPushAlarm.GetComponent<TweenAlpha>())
		{
			this._panel_AppPushAlarm.GetComponent<TweenAlpha>().ResetToBeginning();
		}

		// IsCreated is checked first, so a teardown in which the manager is already gone does not
		// touch Instance.
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.APP_PUSH_SETTING, gameObject);
		}
	}

	/// <summary>
	/// Each array is indexed by the current config value, e.g. vibration 1 checks
	/// _checkboxesVibration[1]; a value outside an array's bounds throws here.
	/// </summary>
	void InitCheckBoxState()
	{
		_checkboxesVibration[Monster.TManager<GameConfig>.Instance.vibration].isChecked = true;
		_checkboxesAutoScreenOff[Monster.TManager<GameConfig>.Instance.autoScreenOff].isChecked = true;
		_checkboxesProfileThumb[Monster.TManager<GameConfig>.Instance.showProfileThumb].isChecked = true;
		_checkboxesAutoReversalAttack[Monster.TManager<GameConfig>.Instance.autoReversalAttack].isChecked = true;
		_checkboxesGuide[Monster.TManager<GameConfig>.Instance.guide].isChecked = true;
		_checkboxesBossAnimation[Monster.TManager<GameConfig>.Instance.bossAnimation].isChecked = true;
		_checkboxesAlarmForNotice[Monster.TManager<GameConfig>.Instance.alarmNotice].isChecked = true;
		_checkboxesAlarmForNoticeNight[Monster.TManager<GameConfig>.Instance.alarmNoticeNight].isChecked = true;
		_checkboxesAlarmForKakaoMsg[Monster.TManager<GameConfig>.Instance.alarmForKakaoMsg].isChecked = true;
		_checkboxeControlType[Monster.TManager<GameConfig>.Instance.IsVirtualPad].isChecked = true;
		_checkboxesAlarmNoticeGuildMaster[Monster.TManager<GameConfig>.Instance.alarmNoticeGuildMaster].isChecked = true;
		_checkboxesEventNoticeAlarm[Monster.TManager<GameConfig>.Instance.eventNoticeAlarm].isChecked = true;
	}

	void SetBlockState()
	{
		try
		{
			// In game, UnderTemple, EventDescent, BossRaid and AWRaid always show the virtual pad
			// blocker; elsewhere it is shown when CommonConst.virtual_pad_enabled is false.
			if(CommonUtil.IsInGame() && (SharedData.GetGameMode(-1) == GameMode.UnderTemple || 
				                    SharedData.GetGameMode(-1) == GameMode.EventDescent))
			{
				this.blockList[(int)BLOCK_TYPE.VIRTUAL_PAD].SetActive( true );
			}
			else if( (SharedData.GetGameMode( -1 ) == GameMode.BossRaid || SharedData.GetGameMode(-1) == GameMode.AWRaid) && CommonUtil.IsInGame())
			{
				this.blockList[(int)BLOCK_TYPE.VIRTUAL_PAD].SetActive( true );
			}
			else
			{
				this.blockList[(int)BLOCK_TYPE.VIRTUAL_PAD].SetActive( !CommonConst.virtual_pad_enabled );
			}
	
			// Both login-dependent blockers are shown when isKakaoLogined is false.
			this.blockList[(int)BLOCK_TYPE.PROFILE_THUMB].SetActive(!Monster.TManager<GameConfig>.Instance.isKakaoLogined);
			this.blockList[(int)BLOCK_TYPE.KAKAO_MSG].SetActive(!Monster.TManager<GameConfig>.Instance.isKakaoLogined);
		}
		catch(System.Exception e)
		{
			Debug.Log("BlockList Link is Broken" + e.ToString());
		}
	}

	[HideInInspector]
	bool isSetCheck = false;
	/// <summary>
	/// Runs once per panel instance: the first APP_PUSH_SETTING event repoints the
	/// UIActivateCheckBox on both notice boxes and both night boxes to OnSelectAlarmNotice and
	/// OnSelectAlarmNoticeNight, and isSetCheck stops later events from repeating it. Both arrays
	/// need at least two entries.
	/// </summary>
	void SetCheckBoxState()
	{
		if(isSetCheck == true)
			return;

		if(null != _checkboxesAlarmForNotice[0].GetComponent<UIActivateCheckBox>())
		{
			_checkboxesAlarmForNotice[0].GetComponent<UIActivateCheckBox>().method = "OnSelectAlarmNotice";
		}
		if(null != _checkboxesAlarmForNotice[1].GetComponent<UIActivateCheckBox>())
		{
			_checkboxesAlarmForNotice[1].GetComponent<UIActivateCheckBox>().method = "OnSelectAlarmNotice";
		}
		
		
		if(null != _checkboxesAlarmForNoticeNight[0].GetComponent<UIActivateCheckBox>())
		{
			_checkboxesAlarmForNoticeNight[0].GetComponent<UIActivateCheckBox>().method = "OnSelectAlarmNoticeNight";
		}
		if(null != _checkboxesAlarmForNoticeNight[1].GetComponent<UIActivateCheckBox>())
		{
			_checkboxesAlarmForNoticeNight[1].GetComponent<UIActivateCheckBox>().method = "OnSelectAlarmNoticeNight";
		}
		
		isSetCheck = true;
	}

	//idx(1)
	void OnSelectVibration(int idx)
	{
		Monster.TManager<GameConfig>.Instance.vibration = idx-1;
	}
	
	//idx(1)
	void OnSelectAutoScreenOff(int idx)
	{
		Monster.TManager<GameConfig>.Instance.autoScreenOff = idx-1;
	}

	//idx(1)
	void OnSelectShowPicture(int idx)
	{
		Monster.TManager<GameConfig>.Instance.showProfileThumb = idx-1;
	}

	//idx(1)
	void OnSelectAutoCounterAttack(int idx)
	{
		Monster.TManager<GameConfig>.Instance.autoReversalAttack = idx-1;
	}

	//idx(1)
	public UICustomCheckbox[] _checkboxeControlType = null;
	void OnChangeControllType(int idx)
	{
		Monster.TManager<GameConfig>.Instance.IsVirtualPad = idx-1;
	}

	//idx(1)
	void OnSelectGuide(int idx)
	{
		Monster.TManager<GameConfig>.Instance.guide = idx-1;
	}

	//idx(1)
	void OnSelectBossAnimation(int idx)
	{
		Monster.TManager<GameConfig>.Instance.bossAnimation = idx-1;
	}

	//idx(1)
	public UICustomCheckbox[] _checkboxesAlarmForNotice = null;
	public UICustomCheckbox[] _checkboxesAlarmForNoticeNight = null;
	public UICustomCheckbox[] _checkboxesAlarmForKakaoMsg = null;
	void OnSelectAlarmKakaoMsg(int idx)
	{
		// While messages are blocked nothing is saved; choosing idx 1 re-checks the first box and
		// shows the ERROR28 popup.
		if(FriendManager.instance.myData.kakaoUserData.message_blocked)
		{
			if(idx == 1)				
			{
				_checkboxesAlarmForKakaoMsg[0].isChecked = true;
				PopupUI.instance.ShowOk(Localization.Localize("ERROR28"));
			}
		}
		else
		{
			Monster.TManager<GameConfig>.Instance.alarmForKakaoMsg = idx-1;
		}
	}

	public UICustomCheckbox[] _checkboxesAlarmNoticeGuildMaster = null;

	private float m_sec = 0f;

	private void UpdateHPRate(float rate)
	{
		// Each call adds rate to characterChangeRate and redraws the label from
		// characterChangeRateInt.
		Monster.TManager<GameConfig>.Instance.characterChangeRate += rate;
		this._labelCharacterChangeRate.text = string.Format(Localization.Localize("CHARACTER_CHANGE_RATE"), Monster.TManager<GameConfig>.Instance.characterChangeRateInt);
	}
	
	private void OnTouchBeginPlus()
	{
		// A press applies one step at once and resets m_sec, so hold repeats are timed from this
		// press.
		this.m_sec = 0f;
		this.UpdateHPRate(0.01f);
		this.m_isHold = true;
	}
	
	private void OnTouchBeginMinus()
	{
		this.m_sec = 0f;
		this.UpdateHPRate(-0.01f);
		this.m_isHold = true;
	}
	
	private void OnTouchRelease()
	{
		this.m_isHold = false;
	}
	
	void OnTouchHoldPlus(float sec)
	{
		if(!this.gameObject.activeInHierarchy)
		{
			Debug.LogError("Not Active!");
			return;
		}
		
		// Repeats begin only after 0.3 seconds of holding, then fire whenever sec passes the last
		// step time plus _CHARACTER_CHANGE_HOLD_DELAY_; e.g. after a step at 0.4, the next needs
		// sec above 0.4 plus that delay.
		if(sec > 0.3f && sec > this.m_sec + CommonConst._CHARACTER_CHANGE_HOLD_DELAY_)
		{
			this.UpdateHPRate(0.01f);
			this.m_sec = sec;
		}
	}
	
	void OnTouchHoldMinus(float sec)
	{
		if(!this.gameObject.activeInHierarchy)
		{
			Debug.LogError("Not Active!");
			return;
		}

		if(sec > 0.3f && sec > this.m_sec + CommonConst._CHARACTER_CHANGE_HOLD_DELAY_)
		{
			this.UpdateHPRate(-0.01f);
			this.m_sec = sec;			
		}
	}
	
	void OnSelectAlarmNotice(int idx)
	{
		// AlarmPushSetting is called only when the choice differs from the stored value, passing
		// true for value 0 (idx 1) and false otherwise; GameConfig is not written here.
		if(Monster.TManager<GameConfig>.Instance.alarmNotice != idx-1 )
		{
			AlarmPushSetting.SetAlarmNotice(idx-1 == 0 ? true : false);
		}
	}

	void OnSelectAlarmNoticeNight(int idx)
	{
		// Night notices can change only while alarmNotice is 0; otherwise the second night box is
		// forced back on.
		if(Monster.TManager<GameConfig>.Instance.alarmNotice == 0)
			{
				if(Monster.TManager<GameConfig>.Instance.alarmNoticeNight != idx-1 )
				{
					AlarmPushSetting.SetAlarmNoticeNight(idx-1 == 0 ? true : false);
				}
			}
			else
			{
				_checkboxesAlarmForNoticeNight[1].isChecked = true;
			}
	}

	public UICustomCheckbox[] _checkboxeNormalChatting = null;
	void OnSelectNormalChatting(int idx)
	{
		Monster.TManager<GameConfig>.Instance.normalChatting = idx-1;
	}

	void OnSelectAlarmNoticeGuildMaster(int idx)
	{
		// Sent only when the choice differs from the stored value.
		if(Monster.TManager<GameConfig>.Instance.alarmNoticeGuildMaster != idx-1)
		{
			Monster.TManager<GameConfig>.Instance.SendAlarmNoticeGuildMaster(idx-1);
		}
	}

	public UICustomCheckbox[] _checkboxesEventNoticeAlarm = null;
	
	void OnSelectEventNoticeAlarm(int idx)
	{
		Monster.TManager<GameConfig>.Instance.eventNoticeAlarm = idx-1;
	}

	public GameObject _panel_AppPushAlarm = null;
	public UILabel _panel_AppPushAlarmLabel = null;

	void OnTweenEnd()
	{
		_panel_AppPushAlarm.SetActive(false);
	}

	void OnAppPushSetting(CustomEventObj evt)
	{
		// Both arguments are cast directly, so an event lacking TextIndex or VisableNotice, or
		// holding other types, throws before any checkbox is updated.
		int textIdx = (int)evt.arguments["TextIndex"];
		bool _onVisableNotice = (bool)evt.arguments["VisableNotice"];

		SetCheckBoxState();
		if(_onVisableNotice)
		{
			_panel_AppPushAlarm.SetActive(true);
			if(_panel_AppPushAlarm.GetComponent<TweenAlpha>())
			{
				_panel_AppPushAlarm.GetComponent<TweenAlpha>().ResetToBeginning();
				_panel_AppPushAlarm.GetComponent<TweenAlpha>().Play(true);
			}
			// The message key is APPPUSH followed by the text index, formatted with today's date
			// as yyyy.MM.dd.
			_panel_AppPushAlarmLabel.text = string.Format(Localization.LocalizeStatic(string.Format("APPPUSH{0}", textIdx)), System.DateTime.Today.ToString("yyyy.MM.dd"));
		}

		UpdateAlarmCheckBox();
	}

	public void UpdateAlarmCheckBox()
	{
		int alarm = Monster.TManager<GameConfig>.Instance.alarmNotice;
		UpdateAlarmCheckBox(_checkboxesAlarmForNotice, 0, alarm);
		UpdateAlarmCheckBox(_checkboxesAlarmForNotice, 1, alarm);

		alarm = Monster.TManager<GameConfig>.Instance.alarmNoticeNight;
		UpdateAlarmCheckBox(_checkboxesAlarmForNoticeNight, 0, alarm);
		UpdateAlarmCheckBox(_checkboxesAlarmForNoticeNight, 1, alarm);
	}

	private void UpdateAlarmCheckBox(UICustomCheckbox[] checkBoxs, int idx, int option)
	{
		if(checkBoxs != null)
		{
			if(checkBoxs.Length > idx)
			{
				// Writes only when the state differs. Box idx is checked exactly when option
				// equals idx, e.g. option 1 unchecks box 0 and checks box 1; a null or too short
				// array is skipped.
				int dirty = checkBoxs[idx].isChecked != (option == idx) ? 1 : 0;
				if(dirty != 0)
				{
					checkBoxs[idx].isChecked = (option == idx)?true:false;
				}
			}
		}
	}
}
