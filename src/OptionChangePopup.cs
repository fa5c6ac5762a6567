/*
 * Runs a popup that rerolls the bonus option on a soul stone item through server requests, shows
 * the current and new values, and lets the player keep one of them. Show stores the item and a
 * starting state; Update then runs Init once and redraws whenever m_isUpdate is cleared, and
 * ToggleNextState moves READY to CHANGE_ACTION to RESULT and on, clearing that flag and calling
 * Update itself. The reroll success handler stores the pending result and advances the state, and
 * the choice success handler writes the kept option into the item. An auto mode keeps rerolling
 * from the RESULT state until the pending value reaches a target picked with a slider, currency
 * runs short, or the stop button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class OptionChangePopup : AbstractPopupUI<OptionChangePopup>, Monster.IEventListener, IEscapeListener
{
	[UnityEngine.Header("Option Auto Change Popup Data")]
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UILabel enchantLvLabel;
	public UILabel effLabel;
	public UILabel maxEffLabel;
	public UIEquipGrade equipGrade;
	public UILabel optionValueLabel;
	public UISlider optionValueSlider;
	public UISprite stoneLock;

	public GameObject stopAutoChangeButton;

	/// <summary>
	/// Turned off while the auto change popup is open and back on when it closes or the auto run
	/// starts.
	/// </summary>
	public GameObject[] hideEffect;
	public UILabel optionTypeLabel;
	
	/// <summary>
	/// Set by AutoOptionChangeStart and cleared by the stop button or when a result ends the run;
	/// UpdateUIResultState reads it to decide whether to send another reroll, and ToggleNextState
	/// reads it to pick where RESULT leads.
	/// </summary>
	private bool isAutoOptionChangeOn = false;

	/// <summary>
	/// Target option value for the auto run; a reroll repeats while this is greater than the
	/// pending result value.
	/// </summary>
	private int slideValue = 0;

	/// <summary>
	/// One tenth of the option range, so stepSlider * 10 is the full range (option_max -
	/// option_min) that maps the 0..1 slider onto option values.
	/// </summary>
	private float stepSlider = 0f;

	public UIButton result_AutoButtonObj;

	public UIButtonScale result_AutoButtonScale;

	#region Auto Change Popup
	private void AutoChangePopUpEffectONOFF(bool active)
	{
		for(int i = 0; i < hideEffect.Length; i++)
		{
			hideEffect[i].SetActive(active);
		}
	}

	/// <summary>
	/// Clearing the flag only stops the next UpdateUIResultState from sending another request; a
	/// request already in flight still completes and is shown.
	/// </summary>
	private void OnClickStopAutoChange()
	{
		stopAutoChangeButton.SetActive(false);
		isAutoOptionChangeOn = false;
	}

	private void OnOptionAutoChangePopupClose()
	{
		optionAutoChangePopup.SetActive(false);
		AutoChangePopUpEffectONOFF(true);
	}

	[NGUIEventHandler]
	private void OnClickOptionAutoChangePopup()
	{
		// The popup only opens when the player holds enough of the reroll material; otherwise
		// CheckCurrency has already shown an error popup.
		if (!CheckCurrency(false))
		{
			return;
		}

		optionAutoChangePopup.SetActive(true);
		AutoChangePopUpEffectONOFF(false);
		SetDataOptionAutoChangePopupData();
	}

	/// <summary>
	/// Reads m_selectItem.data throughout, so it needs an item set by OnShow; it also resets the
	/// slider to 0 and the target to option_min each time the popup opens.
	/// </summary>
	private void SetDataOptionAutoChangePopupData()
	{
		if (optionTypeLabel != null)
		{
			optionTypeLabel.text = Localization.Localize(string.Format("EQUIPABIL_NAME_{0}", (int)m_selectItem.data.option_type));
		}

		if (stoneLock != null)
		{
			stoneLock.gameObject.SetActive(m_selectItem.isLock);
		}

		if (iconTexture != null && m_selectItem != null)
		{
			CommonUtil.SetExtendEquipTexture(iconTexture, m_selectItem.data.iconpath);
		}

		if (nameLabel != null)
		{
			if (m_selectItem.enchant_lv <= 0)
			{
				nameLabel.text = string.Format("{0} ({1})", m_selectItem.data.name, m_selectItem.data.slot_direction);
			}
			else
			{
				// With an enchant level above 0 the name gets a green "(+level)" suffix in the
				// label's color markup, for example "Name (slot) (+3)".
				nameLabel.text = string.Format("{0} ({1}) [3C9316](+{2})[-]", m_selectItem.data.name, m_selectItem.data.slot_direction, m_selectItem.enchant_lv);
			}
		}

		if (m_selectItem != null && enchantLvLabel != null)
		{
			if (m_selectItem.enchant_lv > 0)
			{
				enchantLvLabel.text = "+" + m_selectItem.enchant_lv.ToString();
			}
			else
			{
				enchantLvLabel.text = string.Empty;
			}
		}

		if (effLabel != null)
		{
			effLabel.text = SoulStoneData.Desc(m_selectItem.data.type_1st, m_selectItem.data.value_1st, m_selectItem.enchant_lv);
		}

		if (m_selectItem != null && maxEffLabel != null)
		{
			// The color picks in order: gray while enchant_lv is below the maximum soul stone
			// enchant level, blue when the current option already equals or exceeds option_max,
			// white otherwise.
			StringBuilder builder = new StringBuilder(128);

			builder.Append("[c]");

			if (CommonConst.MaxSoulStoneEnchantLevel > m_selectItem.enchant_lv)
			{
				builder.Append("[515151]");
			}
			else if (m_selectItem.data.option_max <= m_selectItem.option_value)
			{
				builder.Append("[7CC5FB]");
			}
			else
			{
				builder.Append("[FFFFFF]");
			}

			builder.Append(SoulStoneData.Desc(m_selectItem.option_type, m_selectItem.option_value, 0));

			builder.AppendFormat(Localization.Localize(string.Format("EQUIPABIL{0}_MIN_MAX", (int)m_selectItem.option_type)), m_selectItem.data.option_min, m_selectItem.data.option_max);

			// Below the maximum enchant level a second line is appended, formatted with that
			// maximum level.
			if (CommonConst.MaxSoulStoneEnchantLevel > m_selectItem.enchant_lv)
			{
				builder.AppendLine();
				builder.AppendFormat(Localization.Localize("SOULSTONE5"), CommonConst.MaxSoulStoneEnchantLevel);
			}

			builder.Append("[-][/c]");

			maxEffLabel.text = builder.ToString();
		}

		if (equipGrade != null && m_selectItem != null)
		{
			equipGrade.Init(m_selectItem.data.grade);
		}

		if (m_selectItem != null && optionValueSlider != null && optionValueLabel != null)
		{
			// Example: option_min 10 and option_max 60 give stepSlider 5, so a full slider (1.0)
			// maps to 1.0 * 5 * 10 + 10 = 60.
			stepSlider = (m_selectItem.data.option_max - m_selectItem.data.option_min) / 10.0f;
			optionValueSlider.value = 0;
			slideValue = m_selectItem.data.option_min;
			optionValueLabel.text = SlideValueStringConvert(slideValue.ToString());
		}
	}

	string SlideValueStringConvert(string value)
	{
		// Percent options get a "%" after the number; both forms start with "+" and end with the
		// same localized suffix.
		if (isUnitPercent(m_selectItem.item_id))
		{
			return string.Format("{0}{1}{2}{3}", "+", value.ToString(), "%", Localization.Localize("COMMON196"));
		}
		else
		{
			return string.Format("{0}{1}{2}", "+", value.ToString(), Localization.Localize("COMMON196"));
		}
	}

	[NGUIEventHandler]
	private void OnSliderChange()
	{
		if (m_selectItem != null)
		{
			if (optionValueSlider != null)
			{
				int value = 0;
				if(isUnitPercent(m_selectItem.item_id))
				{
					// Percent options move in steps of 1: with min 10, max 60 and slider 0.44,
					// 0.44 * 5 * 10 = 22, plus 10 gives 32.
					value = Mathf.RoundToInt(optionValueSlider.value * stepSlider * 10) + m_selectItem.data.option_min;
				}
				else
				{
					// Other options snap down to a multiple of 5: the inner sum is an int, so "/
					// 5" is integer division before rounding; 32 / 5 = 6, then 6 * 5 = 30.
					value = Mathf.RoundToInt((Mathf.RoundToInt(optionValueSlider.value * stepSlider * 10) + m_selectItem.data.option_min) / 5) * 5;
				}
					
				// Negative results are clamped to 0 before the label is updated.
				slideValue = value < 0 ? 0 : value;
				optionValueLabel.text = SlideValueStringConvert(slideValue.ToString());
			}
		}
	}

	/// <summary>
	/// Looks at the tens digit of the item id: 1245 / 10 = 124, 124 % 10 = 4, so it is a percent
	/// option; 1235 gives 3 and is not.
	/// </summary>
	bool isUnitPercent(int stoneID)
	{ 
		return 4 <= (stoneID / 10 % 10); //int형 나누기 계산이기 때문에 0 //
	}

	[NGUIEventHandler]
	private void OptionUpButton()
	{
		// The bound is checked before the step, so a step only starts while the target is below
		// option_max.
		if (slideValue < m_selectItem.data.option_max)
		{
			if (isUnitPercent(m_selectItem.item_id))
			{
				slideValue++;
			}
			else
			{
				slideValue += 5;
			}
			optionValueLabel.text = SlideValueStringConvert(slideValue.ToString());
			// Moves the slider to the target's share of the range: with min 10 and stepSlider 5, a
			// target of 35 gives (35 - 10) / 50 = 0.5; at or below min it sets 0.
			bool work1 = slideValue - m_selectItem.data.option_min <= 0;
			optionValueSlider.value = work1 == true ? 0 : (slideValue - m_selectItem.data.option_min) / (stepSlider * 10.0f);
		}
	}

	[NGUIEventHandler]
	private void OptionDownButton()
	{
		// Mirror of OptionUpButton: steps down by 1 for percent options or 5 otherwise while above
		// option_min, then syncs label and slider.
		if (slideValue > m_selectItem.data.option_min) {
			if (isUnitPercent(m_selectItem.item_id))
			{
				slideValue--;
			}
			else
			{
				slideValue -= 5;
			}
			optionValueLabel.text = SlideValueStringConvert (slideValue.ToString ());
			bool work = slideValue - m_selectItem.data.option_min <= 0;
			optionValueSlider.value = work == true ? 0 : (slideValue - m_selectItem.data.option_min) / (stepSlider * 10.0f);
		}
	}

	/// <summary>
	/// Hides the auto popup and sends the first reroll as a non-retry; the flag must already be
	/// true when the reply arrives so the RESULT state keeps the loop going.
	/// </summary>
	private void AutoOptionChangeStart()
	{
		isAutoOptionChangeOn = true;

		optionAutoChangePopup.SetActive(false);
		AutoChangePopUpEffectONOFF(true);

		RequestChangeOption(false);

		stopAutoChangeButton.SetActive(true);

		// AUTO makes the result screen show the auto button instead of the retry button when the
		// run ends.
		changeMode = ChangeMode.AUTO;
	}

	#endregion //Auto Change Popup

	#region Member Fields
	private enum ChangeMode{
		AUTO = 0,
		MANUAL,
	}

	/// <summary>
	/// Screen states: READY shows cost and possible range, CHANGE_ACTION plays the effect for
	/// m_changeActionSec, RESULT shows the pending value with keep or retry choices.
	/// </summary>
	private enum OptionChagneState
	{
		READY = 0,
		CHANGE_ACTION,
		RESULT
	}

	[UnityEngine.SpaceAttribute(20f)]
	public List<GameObject> m_readyRootObj;
	public List<GameObject> m_resultRootObj;

	public GameObject m_probObject;
	public UISprite m_itemSprite;
	public UILabel m_titleLabel;

	public UILabel m_beforeLabel;
	public UILabel m_afterLabel;
	public UILabel m_beforeOptionLabel;
	public UILabel m_afterOptionLabel;

	public UILabel m_retryLabel;
	public UILabel m_priceLabel;

	public UILabel m_itemNameLabel;

	public UISprite m_priceIcon;
	public UISprite m_retryIcon;

	public CustomEffectComponent m_gradeEffect;
	public CustomEffectComponent m_bombEffect1;
	public CustomEffectComponent m_bombEffect2;

	public UIEquipGrade m_grade;
	public UISprite m_currencyIcon;
	public UILabel m_currencyQty;

	public UIButton m_retryButton;

	public GameObject optionAutoChangePopup;

	/// <summary>
	/// Seconds the CHANGE_ACTION state lasts before ToggleNextStateRoutine advances to RESULT.
	/// </summary>
	public float m_changeActionSec = 1f;

	ChangeMode changeMode = ChangeMode.MANUAL;
	#endregion Member Fields

	#region Constant Fields
	private readonly string EFFECT_GRADE_5_PATH = "effect_new/1 Project/Prefab10/Common/build up_success_1star.prefab";
	private readonly string EFFECT_GRADE_6_PATH = "effect_new/1 Project/Prefab10/Common/build up_success_2star.prefab";
	private readonly string EFFECT_GRADE_7_PATH = "effect_new/1 Project/Prefab10/Common/build up_success_3star.prefab";
	private readonly string EFFECT_GRADE_L_PATH = "effect_new/1 Project/Prefab07/build_up_success_Lstar_Purple.prefab";
	private readonly string EFFECT_GRADE_B_PATH = "effect_new/1 Project/Prefab07/build_up_success_Lstar.prefab";
	#endregion Constant Fields

	#region Member Properties

	/// <summary>
	/// First entry of the change data list for the item's theme and grade, giving the cost type,
	/// material id and quantity; null when the list is empty.
	/// </summary>
	private SoulStoneOptionChangeData NowOptionChangeData
	{
		get
		{
			if (m_changeOptionDataList.Count > 0)
			{
				return m_changeOptionDataList[0];
			}
			return null;
		}
	}

	private string ItemSpriteName
	{
		get
		{
			if (m_selectItem != null)
			{
				// Replaces the last digit of the id with 5: 1243 / 10 * 10 = 1240, plus 5 gives
				// 1245, used as "soul_1245_s".
				int iconID = (m_selectItem.data.id / 10 * 10) + 5;
				return string.Format("soul_{0}_s", iconID);
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Looks up the UIButtonScale on the retry button on first use and caches it in
	/// m_retryBtnScale.
	/// </summary>
	private UIButtonScale RetryBtnScale
	{
		get
		{
			if (m_retryBtnScale == null)
			{
				m_retryBtnScale = m_retryButton.GetComponent<UIButtonScale>();
			}
			return m_retryBtnScale;
		}
	}

	#endregion Member Properties

	#region Member Variables

	private OptionChagneState m_nowState = OptionChagneState.READY;

	/// <summary>
	/// False means the next Update call redraws the current state; ToggleNextState clears it after
	/// every transition.
	/// </summary>
	private bool m_isUpdate = false;
	private bool m_isInit = false;

	private SoulStoneItem m_selectItem = null;
	/// <summary>
	/// Filled once by Init from SoulStoneDataManager using the selected item's theme and grade.
	/// </summary>
	private List<SoulStoneOptionChangeData> m_changeOptionDataList = null;

	/// <summary>
	/// Pending reroll result from the server, not yet applied to the item; OnSuccessChoiceOption
	/// resets both to 0.
	/// </summary>
	private int m_changeResultType;
	private int m_changeResultValue;

	private bool m_isSetEffect = false;
	private bool m_isClose     = false;
	private bool m_isChange    = false;
	/// <summary>
	/// True when the pending value equals option_max; it disables retry and auto buttons and picks
	/// the confirm text in OnClickBeforeOption.
	/// </summary>
	private bool m_isMaxValue  = false;
	/// <summary>
	/// Remembers whether the reroll in flight was a retry, so OnSuccessChangeOption knows to
	/// restart from READY.
	/// </summary>
	private bool m_isRetry	   = false;

	private UIButtonScale m_retryBtnScale = null;

	#endregion Member Variables

	#region Public Method

	/// <summary>
	/// Routes through the shared popup instance so callers need no reference to it.
	/// </summary>
	public static void Show(SoulStoneItem item, bool isLobbyCheck, GameObject eventListener = null, string methodName = "")
	{
		AbstractPopupUI<OptionChangePopup>.instance.OnShow(item, isLobbyCheck, eventListener, methodName);
	}

	public void OnShow(SoulStoneItem item, bool isLobbyCheck, GameObject eventListener = null, string methodName = "")
	{
		//optionchange_enable : option변경 가능 여부
		this.changeMode = ChangeMode.MANUAL;
		// When the player's data says option change is disabled, the popup is not shown at all and
		// its state is left untouched.
		if (!FriendManager.instance.myData.soulstone_optionchange_enabled)
		{
			Debug.Log ("optionchange OFF.");
			return;
		}

		base.OnShow(eventListener, methodName);

		m_selectItem = item;

		// A lobby check opens straight in RESULT, showing the pending reroll stored on the item as
		// the new value.
		if (isLobbyCheck)
		{
			m_nowState = OptionChagneState.RESULT;
		}
		else
		{
			m_nowState = OptionChagneState.READY;
		}

		// Seeds the pending result from the item's stored retry fields, which the RESULT screen
		// needs when opened from the lobby.
		m_changeResultType = m_selectItem.retry_option_type;
		m_changeResultValue = m_selectItem.retry_option_value;
	}

	public void OnShow()
	{
		base.OnShow(eventListener_, methodName_);
	}

	public bool OnEscapeMessage()
	{
		return false;
	}

	public void DestoryPopup()
	{
		OnClose();
	}

	protected override void OnClose()
	{
		base.OnClose();
	}

	#endregion Public Method

	#region Private Method

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}


	private void OnDisable()
	{
		// Leaving the Manage scene list aside, closing in Manage marks the selected character for
		// display again and fires a character list refresh.
		LobbySceneBase.RemoveEscapeUI(this);

		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) == true && null != ManageMain.instance)
		{
			ManageMain.instance.isShowSelectedCharacter = true;
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));

		}
	}

	private void Update()
	{
		// Init needs m_selectItem, which OnShow sets before the first frame, so it is deferred to
		// Update instead of Awake or Start.
		if(m_isInit == false)
		{
			Init();
			m_isInit = true;
		}

		if(m_isUpdate == false)
		{
			UpdateUI();
			m_isUpdate = true;
		}
	}

	private void Init()
	{
		if (m_selectItem != null)
		{
			m_changeOptionDataList = SoulStoneDataManager.Instance.GetChangeDataList((int)m_selectItem.data.theme, m_selectItem.data.grade);
			if (null == m_changeOptionDataList)
			{
				Debug.LogError("m_changeOptionDataList has null.");
			}
		}
		else
		{
			Debug.LogError("m_selectItem has null.");
		}
	}

	/// <summary>
	/// Item and currency are redrawn in every state; the rest depends on m_nowState.
	/// </summary>
	private void UpdateUI()
	{
		UpdateUIItem();
		UpdateUICurrency();

		if(m_nowState == OptionChagneState.READY)
		{
			StartCoroutine(UpdateUIOption(0));
			UpdateUIReadyState();
		}

		else if(m_nowState == OptionChagneState.CHANGE_ACTION)
		{
			// In CHANGE_ACTION the option text is written after 0.2 seconds so the new value
			// appears after the effect starts.
			StartCoroutine(UpdateUIOption(0.2f));
			UpdateUIChangeActionState();
		}

		else if (m_nowState == OptionChagneState.RESULT)
		{
			StartCoroutine(UpdateUIOption(0));
			UpdateUIResultState();
		}
	}

	private IEnumerator UpdateUIOption(float delay = 0.0f)
	{
		yield return new WaitForSeconds(delay);

		if (m_selectItem != null)
		{
			m_beforeLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION2");
			if (m_selectItem.option_value == m_selectItem.data.option_max)
			{
				m_beforeOptionLabel.text = string.Format("[7CC5FB]{0}", GetDesc(m_selectItem.option_type, m_selectItem.option_value));
			}
			else
			{
				m_beforeOptionLabel.text = GetDesc(m_selectItem.option_type, m_selectItem.option_value);
			}

			// READY shows the possible range; other states show the pending result, in blue when
			// it equals option_max.
			if (m_nowState == OptionChagneState.READY)
			{
				m_afterLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION3");
				m_afterOptionLabel.text = GetDescRange(m_selectItem.data.option_type, m_selectItem.data.option_min, m_selectItem.data.option_max);
			}
			else
			{
				m_afterLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION4");
				if (m_changeResultValue == m_selectItem.data.option_max)
				{
					m_afterOptionLabel.text = string.Format("[7CC5FB]{0}", GetDesc((EquipAbilityType)m_changeResultType, m_changeResultValue));
				}
				else
				{
					m_afterOptionLabel.text = GetDesc((EquipAbilityType)m_changeResultType, m_changeResultValue);
				}
			}
		}
		else
		{
			Debug.LogError("m_selectItem has null.");
		}
	}

	private void UpdateUIItem()
	{
		if (m_selectItem != null)
		{
			int iconID = (m_selectItem.item_id / 10 * 10) + 5;
			m_itemSprite.spriteName = string.Format("soul_{0}_s", iconID);
			m_grade.Init(m_selectItem.data.grade);
			m_itemNameLabel.text = m_selectItem.data.name;
			// The grade effect is only assigned and played while m_isSetEffect is false; nothing
			// in this class clears it again.
			if (m_isSetEffect == false)
			{
				m_gradeEffect.prefabBundlePath = GetGradeEffectPath(m_selectItem.data.grade);
				m_gradeEffect.Play();
				m_isSetEffect = true;
			}
		}
	}

	private void UpdateUICurrency()
	{
		if (NowOptionChangeData != null)
		{
			int haveCount = CommonUtil.GetHaveCountWithRewardType(NowOptionChangeData.RewardType, NowOptionChangeData.Value);
			SetMaterialSprite(ref m_currencyIcon, NowOptionChangeData.RewardType, NowOptionChangeData.Value);
			m_currencyQty.text = string.Format("{0:#,###0}", haveCount);
		}
		else
		{
			Debug.LogError("NowOptionChangeData has null.");
		}
	}

	private void UpdateUIReadyState()
	{
		SetVisible(ref m_readyRootObj, true);
		SetVisible(ref m_resultRootObj, false);
		m_probObject.gameObject.SetActive(true);
		SetVisibleEffect(false);

		//change state
		if (NowOptionChangeData != null)
		{
			int haveCount = CommonUtil.GetHaveCountWithRewardType(NowOptionChangeData.RewardType, NowOptionChangeData.Value);
			// The price is red when the held count is below the required quantity; "{0:#,###0}"
			// adds thousands separators, so 12345 shows as 12,345.
			m_priceLabel.text = string.Format("{0}{1}", (haveCount < NowOptionChangeData.Qty) ? "[FF1111]" : "[-]", string.Format("{0:#,###0}", NowOptionChangeData.Qty));
			SetMaterialSprite(ref m_priceIcon, NowOptionChangeData.RewardType, NowOptionChangeData.Value);
		}

		//label
		m_titleLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION1");
	}

	private void UpdateUIChangeActionState()
	{
		SetVisible(ref m_readyRootObj, false);
		SetVisible(ref m_resultRootObj, false);
		m_probObject.gameObject.SetActive(false);
		SetVisibleEffect(true);
		AudioManager.PlaySFX("ui_pve_promote", 0.0f, false);

		m_titleLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION1");

		// Advances to RESULT after m_changeActionSec; the coroutine runs on this component, so it
		// stops if the object is disabled.
		StartCoroutine(ToggleNextStateRoutine(m_changeActionSec));
	}

	/// <summary>
	/// isReturn stays true only when the auto run sends another reroll; then the result screen is
	/// not drawn and the loop continues.
	/// </summary>
	private void UpdateUIResultState()
	{
		bool isReturn = true;

		SetVisibleEffect(false);

		// The run continues only while the target exceeds the pending value: with target 40 and
		// result 35 it rerolls, with result 40 it stops.
		if (isAutoOptionChangeOn && slideValue > m_changeResultValue)
		{
			if (CheckCurrency(false))
			{
				RequestChangeOption(true);
			}
			else
			{
				isReturn = false;
			}
		}
		else
		{
			isReturn = false;
		}

		if (isReturn == false)
		{			
			stopAutoChangeButton.SetActive(false);
			// When the run ends, AUTO mode shows the auto button in place of the retry button,
			// MANUAL the reverse.
			if (this.changeMode == ChangeMode.AUTO) {
				m_retryButton.gameObject.SetActive (false);
				result_AutoButtonObj.gameObject.SetActive (true);
			} else {
				result_AutoButtonObj.gameObject.SetActive (false);
				m_retryButton.gameObject.SetActive (true);
			}
			isAutoOptionChangeOn = false;
			// Reaching option_max locks retry and auto buttons, since no reroll can improve on it.
			m_isMaxValue = m_changeResultValue == m_selectItem.data.option_max;

			SetVisible(ref m_readyRootObj, false);
			SetVisible(ref m_resultRootObj, true);
			m_probObject.gameObject.SetActive(true);

			string strRetryPrice = string.Empty;
			if (NowOptionChangeData != null)
			{
				strRetryPrice = string.Format("{0:#,###0}", NowOptionChangeData.Qty);
				m_retryLabel.text = string.Format(Localization.Localize("SOULSTONE_CHANGE_OPTION9"), strRetryPrice);
				SetMaterialSprite(ref m_retryIcon, NowOptionChangeData.RewardType, NowOptionChangeData.Value);
			}

			//label
			m_titleLabel.text = Localization.Localize("SOULSTONE_CHANGE_OPTION11");

			m_retryButton.enabled = !m_isMaxValue;
			m_retryButton.SetState(m_isMaxValue ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);

			if (RetryBtnScale != null)
			{
				RetryBtnScale.enabled = !m_isMaxValue;
			}

			if (result_AutoButtonObj != null)
			{
				result_AutoButtonObj.enabled = !m_isMaxValue;
				result_AutoButtonObj.SetState (m_isMaxValue ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
			}

			if (result_AutoButtonScale != null)
			{
				result_AutoButtonScale.enabled = !m_isMaxValue;
			}
		}
	}

	private void SetVisible(ref List<GameObject> list, bool isVisible)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].SetActive(isVisible);
		}
	}

	private string GetDesc(EquipAbilityType optionType, int optionValue)
	{
		return SoulStoneData.Desc(optionType, optionValue, 0);
	}

	private string GetDescRange(EquipAbilityType optionType, int optionMin, int optionMax)
	{
		StringBuilder builder = new StringBuilder(128);
		if (optionType != EquipAbilityType.NONE)
		{
			// Formats the localized ability text with a range such as "?(10~60)"; NONE yields an
			// empty string.
			builder.Append(string.Format(Localization.Localize("EQUIPABIL" + (int)optionType), string.Format("?({0}~{1})", optionMin, optionMax)));
		}
		return builder.ToString();
	}

	/// <summary>
	/// Only grades 5, 6, 7, 99 and 100 have an effect path; any other grade returns an empty path.
	/// </summary>
	private string GetGradeEffectPath(int grade)
	{
		if (grade == 5)
		{
			return EFFECT_GRADE_5_PATH;
		}
		else if (grade == 6)
		{
			return EFFECT_GRADE_6_PATH;
		}
		else if (grade == 7)
		{
			return EFFECT_GRADE_7_PATH;
		}
		else if (grade == 99)
		{
			return EFFECT_GRADE_L_PATH;
		}
		else if(grade == 100)
		{
			return EFFECT_GRADE_B_PATH;
		}
		else
		{
			return string.Empty;
		}
	}

	private void SetMaterialSprite(ref UISprite spr, REWARD_TYPE type, int value)
	{
		MaterialData data = null;
		// Only enchant materials are looked up; other reward types fall back to the NONE subtype's
		// sprite.
		if (type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(value);
		}

		string spriteName = CommonUtil.GetSpriteName((data == null) ? EnchantMaterialSubType.NONE : data.SubType);
		// An empty sprite name leaves the sprite as it was.
		if (string.IsNullOrEmpty(spriteName) == false)
		{
			spr.spriteName = spriteName;
			spr.MakePixelPerfect();
		}
	}

	private void SetVisibleEffect(bool isVisible)
	{
		m_bombEffect1.gameObject.SetActive(isVisible);
		m_bombEffect2.gameObject.SetActive(isVisible);
	}

	/// <summary>
	/// Compares the held count of the first change data entry with its quantity and shows an error
	/// popup when short.
	/// </summary>
	private bool CheckCurrency(bool isRetry)
	{
		//check currency
		int haveCount = CommonUtil.GetHaveCountWithRewardType(NowOptionChangeData.RewardType, NowOptionChangeData.Value);
		if (haveCount < NowOptionChangeData.Qty)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("BREAKLIMIT_BEYOND_ERROR03"), null);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Listens for the navigation bar and the shop back event while the shop opened by
	/// OnMoveToShopETC is up; both handlers remove these listeners.
	/// </summary>
	private void AddEscapeEvent()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton", -1);
		Monster.EventManager.AddEventListener(GlobalEvents.UI_SHOP_ONBACK, this, "OnShopBack", -1);
	}

	private void RemoveEscapeEvent()
	{
		Monster.EventManager.RemoveEventListener(GlobalEvents.GNB_OnClickButton, this);
		Monster.EventManager.RemoveEventListener(GlobalEvents.UI_SHOP_ONBACK, this);
	}


	/// <summary>
	/// The reply goes to OnSuccessChangeOption or OnFailed by method name on this game object.
	/// </summary>
	private void RequestChangeOption(bool isRetry)
	{
		m_isRetry = isRetry;

		string url = "trychangesoulstoneoption?sid=" + FriendManager.instance.myData.sid;
		url += "&ssn=" + m_selectItem.ssn;
		WWWUtil.instance.Get(url, gameObject, "OnSuccessChangeOption", "OnFailed");
	}

	private void OnSuccessChangeOption(string text)
	{
		int material_id = 0;
		int material_qty = 0;
		long ssn = 0;
		int option_type = 0;
		int option_value = 0;
		int retry_option_type = 0;
		int retry_option_value = 0;

		JsonReader reader = new JsonReader(text);
		// Reads every property token in the reply; "coin" is written to the player data at once,
		// and "mission_list" is handed to MissionManager with the reader.
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "coin"))
				{
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "material_id"))
				{
					material_id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "material_qty"))
				{
					material_qty = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "ssn"))
				{
					ssn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_type"))
				{
					option_type = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_value"))
				{
					option_value = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "retry_option_type"))
				{
					retry_option_type = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "retry_option_value"))
				{
					retry_option_value = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true);
				}
			}
		}
		reader.Close();

		// A retry restarts from READY, so the ToggleNextState call below lands on CHANGE_ACTION
		// and replays the effect.
		if (m_isRetry)
		{
			m_nowState = OptionChagneState.READY;
			SendOptionChoiceLog(true, option_type, option_value);

			m_isRetry = false;
		}

		// The new roll becomes the pending result; the item itself is unchanged until a choice is
		// sent.
		m_changeResultType = retry_option_type;
		m_changeResultValue = retry_option_value;

		// The old count is read before the material list is updated so the log gets both values.
		int prevCnt = FriendManager.instance.myData.GetMaterialQty(material_id);
		FriendManager.instance.myData.SetMaterialList(material_id, material_qty);
		SendOptionChangeLog(prevCnt, material_id, material_qty);

		ToggleNextState();
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	/// <summary>
	/// choice=1 asks the server to apply the pending result, choice=0 keeps the current option;
	/// isClose closes the popup after the reply.
	/// </summary>
	private void RequestChoiceOption(bool isChange, bool isClose)
	{
		m_isChange = isChange;
		m_isClose = isClose;
		int retVal = m_isChange ? 1 : 0;

		string url = "choicechangesoulstoneoption?sid=" + FriendManager.instance.myData.sid;
		url += "&ssn=" + m_selectItem.ssn;
		url += "&choice=" + retVal;
		WWWUtil.instance.Get(url, gameObject, "OnSuccessChoiceOption", "OnFailed");
	}

	private void OnSuccessChoiceOption(string text)
	{
		long ssn = 0;
		int option_type = 0;
		int option_value = 0;
		bool lock_yn = false;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "ssn"))
				{
					ssn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_type"))
				{
					option_type = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_value"))
				{
					option_value = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "lock_yn"))
				{
					lock_yn = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true);
				}
			}
		}
		reader.Close();

		SendOptionChoiceLog(m_isChange, option_type, option_value);
		// The reply is applied only when its ssn matches the selected item, then UI refresh events
		// are fired.
		if (m_selectItem.ssn == ssn)
		{
			m_selectItem.option_type = (EquipAbilityType)option_type;
			m_selectItem.option_value = option_value;
			m_selectItem.isLock = lock_yn;

			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}

		m_changeResultType = 0;
		m_changeResultValue = 0;

		// After a keep choice the popup either closes or moves on; from RESULT with the auto run
		// off, ToggleNextState returns to READY.
		if (m_isClose)
		{
			OnClose();
		}
		else
		{
			ToggleNextState();
		}
	}

	private void OnFailed(string error)
	{
		// Each known error code gets its own message; "invalid-request" shows nothing, and unknown
		// codes show a generic error that leads to "LoadTitle".
		if (error == "not-enough-material")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR177"), null);
		}
		else if (error == "not-enough-coin")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR65"), null);
		}
		else if (error == "locked-soulstone")
		{
			PopupUI.instance.ShowOk(Localization.Localize("SOULSTONE_LOCK_TOOLTIP2"), gameObject, "OnClose");
		}
		else if (error == "invalid-request")
		{
		}
		else if(error == "soulstone-optionchange-disable")
		{
			// Turning the flag off makes later OnShow calls return early.
			FriendManager.instance.myData.soulstone_optionchange_enabled = false;
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	private void ToggleNextState()
	{
		// The only difference between modes is where RESULT leads: CHANGE_ACTION when auto is on,
		// READY otherwise.
		if(isAutoOptionChangeOn)
		{
			if(m_nowState == OptionChagneState.READY)
			{
				m_nowState = OptionChagneState.CHANGE_ACTION;
			}
			else if(m_nowState == OptionChagneState.CHANGE_ACTION)
			{
				m_nowState = OptionChagneState.RESULT;
			}
			else if (m_nowState == OptionChagneState.RESULT)
			{
				m_nowState = OptionChagneState.CHANGE_ACTION;
			}
		}
		else
		{
			if(m_nowState == OptionChagneState.READY)
			{
				m_nowState = OptionChagneState.CHANGE_ACTION;
			}
			else if(m_nowState == OptionChagneState.CHANGE_ACTION)
			{
				m_nowState = OptionChagneState.RESULT;
			}
			else if (m_nowState == OptionChagneState.RESULT)
			{
				m_nowState = OptionChagneState.READY;
			}
		}		

		// Update is called directly so the new state is drawn in the same call, not on the next
		// frame.
		m_isUpdate = false;
		Update();
	}

	private IEnumerator ToggleNextStateRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);

		ToggleNextState();
	}

	private void SendOptionChangeLog(int prevCnt, int material_id, int material_qty)
	{
		List<CyraVan.ModifyMaterialData> list = new List<CyraVan.ModifyMaterialData>();
		list.Add(new CyraVan.ModifyMaterialData(material_id, prevCnt, material_qty));

		// Passes the item's current option type twice, with the current value as before and the
		// pending value as after.
		CyraVan.SoulStoneOptionChange(
			m_selectItem.ssn,
			m_selectItem.item_id,
			(int)m_selectItem.option_type,
			m_selectItem.option_value,
			(int)m_selectItem.option_type,
			m_changeResultValue,
			list);
	}

	private void SendOptionChoiceLog(bool isChange, int optionType, int optionValue)
	{
		CyraVan.SoulStoneOptionChoice(
			m_selectItem.ssn,
			m_selectItem.item_id,
			(int)m_selectItem.option_type,
			m_selectItem.option_value,
			optionType,
			optionValue,
			isChange
		);
	}
	#endregion Private Method

	#region Callback
	private void OnClickChange()
	{
		// A manual reroll from READY is sent only if the player can pay, and it sets MANUAL mode
		// for the result buttons.
		if (CheckCurrency(false) == true)
		{
			RequestChangeOption(false);
			this.changeMode = ChangeMode.MANUAL;
		}
	}

	private void OnClickBeforeOption()
	{
		// Confirmation text differs when the pending value is already at option_max; OK calls
		// OnSetBeforeOption.
		string text = m_isMaxValue ? "SOULSTONE_CHANGE_OPTION12" : "SOULSTONE_CHANGE_OPTION10";
		PopupUI.instance.ShowOkCancel(Localization.Localize(text), gameObject, "OnSetBeforeOption");
	}

	private void OnClickRetry()
	{
		// When both buttons are disabled, a tooltip at the retry button explains why instead of
		// sending a request.
		if (m_retryButton.enabled || result_AutoButtonObj.enabled)
		{
			if (CheckCurrency(true))
			{
				RequestChangeOption(true);
			}
		}
		else
		{
			TooltipUI.Show(string.Empty, Localization.Localize("SOULSTONE_CHANGE_OPTION13"), m_retryButton.gameObject.transform.position.x, m_retryButton.gameObject.transform.position.y, 0, TextAnchor.LowerLeft, 0);
		}
	}

	private void OnClickClose()
	{
		// Asks for confirmation only when closing would replace the current value with a lower
		// pending one; otherwise it accepts and closes at once.
		if (m_selectItem.option_value > m_changeResultValue)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SOULSTONE_CHANGE_OPTION14"), gameObject, "OnSetCloseChangeOption");
		}
		else
		{
			OnSetCloseChangeOption();
		}
	}

	private void OnSetCloseChangeOption()
	{
		// Closing always applies the pending result (choice=1) and closes after the reply.
		RequestChoiceOption(true, true);
	}

	private void OnSetBeforeOption()
	{
		// Keeping the old option clears the max flag, sends choice=0, and stays open.
		m_isMaxValue = false;
		RequestChoiceOption(false, false);
	}

	/// <summary>
	/// Hides the popup without closing it, switches to the shop's ETC tab, and registers the back
	/// and navigation listeners.
	/// </summary>
	private void OnMoveToShopETC()
	{
		HidePopup();

		if (CharacterInfoManage.isShow())
		{
			CharacterInfoManage.instance.Hide(false);
		}

		LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, SHOP_TAB.ETC);

		AddEscapeEvent();
	}

	private void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
	{
		RemoveEscapeEvent();
		OnClose();

		if (CharacterInfoManage.isShow())
		{
			CharacterInfoManage.instance.Hide(true);
		}
	}

	/// <summary>
	/// Coming back from the shop removes the listeners, restores character info if it is open, and
	/// reopens with the stored listener and method name.
	/// </summary>
	private void OnShopBack()
	{
		RemoveEscapeEvent();

		if (CharacterInfoManage.isShow())
		{
			CharacterInfoManage.instance.ShowCharacterInfo(null, CharacterInfoManage.AccessType.None, null);
		}

		OnShow();
	}
	#endregion Callback
}
