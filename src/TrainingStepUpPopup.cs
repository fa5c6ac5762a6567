/*
 * Shows the step-up popup for a character's training slot: it displays the cost, the
 * material-character gauge and a before/after preview of the training, then sends the enchant
 * request and applies the server's reply. The static Show forwards to the singleton's OnShow,
 * which stores the character and step-up data, sums the required material count and calls
 * UpdateUI. UpdateUI fills the price rows, picks one of three preview panels by training type and
 * refreshes the material slots. Both training buttons start disabled and are only re-enabled by a
 * delayed coroutine once the slot state, materials and prices are checked. The server reply in
 * onSuccess updates coins, materials and enchant level, then notifies the caller through the
 * stored completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class TrainingStepUpPopup : AbstractPopupUI<TrainingStepUpPopup>
	,IEscapeListener
{
	/// <summary>
	/// Labels for the dan-up preview; each array uses index 0 for the current dan and index 1 for
	/// the next dan.
	/// </summary>
	[System.Serializable]
	public class LevelTrainingInfo
	{
		public GameObject root;
		public UILabel[] labelLevel;
		public UILabel[] labelHp;
		public UILabel[] labelAtk;
		public UILabel[] labelDef;
	}

	/// <summary>
	/// Labels for the ability preview; labelDesc[0] lists the previous level's abilities and
	/// labelDesc[1] the step-up level's.
	/// </summary>
	[System.Serializable]
	public class AbilityTrainingInfo
	{
		public GameObject root;
		public UILabel[] labelDesc;
	}

	/// <summary>
	/// Labels and icons for the skill preview; index 0 is the skill before training and index 1
	/// after.
	/// </summary>
	[System.Serializable]
	public class SkillTrainingInfo
	{
		public GameObject root;
		public UITexture[] texIcon;
		public UILabel[] labelName;
		public UILabel[] labelDesc;
	}
	/// <summary>
	/// Base path of the gauge effect prefab; PlayGaugeEffect appends "_&lt;character id&gt;.prefab"
	/// to it.
	/// </summary>
	protected readonly string GAUGE_EFF_BASE = "effect_new/1 Project/Prefab09/ui_effect/training_effect/icon/ui_effect_training_gauge";
	public UILabel labelTitle_;
	public UISprite sprGage_;
	public GameObject objChangeDesc_;
	public TweenFill tweenGage_;
	public UIButton btnTraining_;

	/// <summary>
	/// Four material slots; UpdateMatCharList fills them in charMatList order and skips any
	/// material entry past the last slot.
	/// </summary>
	public TrainingMatCharSlot[] matCharSlotList_ = new TrainingMatCharSlot[4] { null, null, null, null };
	public CustomEffectComponent gaugeEff_;
	/// <summary>
	/// Indexed by PRICE_TYPE: COIN is the coin row and MAT_TILE is the material row.
	/// </summary>
	public UISprite[] spritePrice_ = new UISprite[2] { null, null };
	public UILabel[] labelPrice_ = new UILabel[2] { null, null };
	public LevelTrainingInfo levelTrainingInfo_ = new LevelTrainingInfo();
	public AbilityTrainingInfo abilityTrainingInfo_ = new AbilityTrainingInfo();
	public SkillTrainingInfo skillTrainingInfo_ = new SkillTrainingInfo();

	public UILabel m_needTicket;
	public UISprite m_kindOfTicket;
	public UIButton m_TicketTrainingBTN;

	public Transform m_slotBaseTrans;
	/// <summary>
	/// Format path for the training slot prefab; only declared here, since slot creation goes
	/// through TrainingSlotBase.Create.
	/// </summary>
	protected readonly string SLOT_BASE_PREFAB_PATH = "ui/TrainingSlot/TrainingSlot_{0}.prefab";
	TrainingSlotBase slotBase_;

	public UIAtlas enchantEastUI_Atlas_1;
	public UIAtlas enchantEastUI_Atlas_2;


	/// <summary>
	/// Set from the character data in OnShow and used as the key for tooltips, gauge sprite and
	/// effect paths.
	/// </summary>
	int selectedCharId_ = CommonConst.InvalidCharacterId;
	private TrainingStepUpData stepUpData_;
	private CharTrainingData curTrainingData_;
	private CharacterData selectedCharData_;
	private List<CharacterSkillIcon> skillList_ = new List<CharacterSkillIcon>();

	/// <summary>
	/// Sum of every required material quantity in charMatList, computed once per OnShow; the gauge
	/// fill is given count divided by this total.
	/// </summary>
	private int needTotalCnt_;

	private TRAININGSLOT_STATE slotState_ = TRAININGSLOT_STATE.NONE;

	private System.Action<bool> completeListener_;

	bool isChangeModel_ = false;

	/// <summary>
	/// Set by UpdateUI to false if either the coin price or the discounted material price exceeds
	/// what the player owns; the training button requires it to be true.
	/// </summary>
	bool isPrice = true;

	/// <summary>
	/// Material price after the ability discount, recomputed by UpdateUI and reused by
	/// OnClickTraining's local check.
	/// </summary>
	int priceMatQty = 0;

	/// <summary>
	/// Layout position of the coin price row, read before UpdateUI first moves it.
	/// </summary>
	float? coinRowY_;

	/// <summary>
	/// Looks up the transform lazily on first access and then returns the cached reference.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if( null == _cachedTransform )
			{
				_cachedTransform = base.transform;
			}
			return _cachedTransform;
		}
	}
	private Transform _cachedTransform;

	/// <summary>
	/// Callers pass the character and step-up data by ref; they are stored as-is, so later changes
	/// to training_info and enchant_lv are made on the caller's object.
	/// </summary>
	public static void Show(ref CharacterData charData, ref TrainingStepUpData stepUpData, TRAININGSLOT_TYPE slotType, TRAININGSLOT_STATE slotState
							, List<CharacterSkillIcon> skillList, System.Action<bool> completeListener)
	{
		instance.OnShow( ref charData, ref stepUpData, slotType, slotState, skillList, completeListener);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Registers with the lobby escape handling only while the popup is active, so the back key
	/// closes this popup.
	/// </summary>
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI( this );
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI( this );

	}

	/// <summary>
	/// Closes the popup and returns true for the escape message.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	protected void OnShow(ref CharacterData charData, ref TrainingStepUpData stepUpData, TRAININGSLOT_TYPE slotType, TRAININGSLOT_STATE slotState
											, List<CharacterSkillIcon> skillList, System.Action<bool> completeListener)
	{
		// The base show must run before the fields are filled, because UpdateUI below reads all of
		// them.
		base.OnShow(null, string.Empty);
		selectedCharData_ = charData;
		selectedCharId_ = selectedCharData_.character;
		stepUpData_ = stepUpData;
		curTrainingData_ = CharTrainingDataManager.Instance.GetData(charData.character, stepUpData_.ENCHANT_LV);
		skillList_ = skillList;
		completeListener_ = completeListener;

		isChangeModel_ = false;
		slotState_ = slotState;
		// Both buttons are disabled here and stay so until TrainingButtonEnabldDelay re-evaluates
		// them one second after UpdateUI.
		if (null != btnTraining_)
			btnTraining_.isEnabled = false;

		if (null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

		{//훈련 슬롯
			// The slot widget is created once and reused on later shows, so its class and slot
			// type are fixed by the first call.
			if (null == slotBase_)
				slotBase_ = TrainingSlotBase.Create(m_slotBaseTrans, (int)charData.characterClass, slotType);	

			if (null != slotBase_)
			{
				slotBase_.UpdateUI(selectedCharId_, slotState_, false);
				slotBase_.ApplyLevel(selectedCharId_, stepUpData.ENCHANT_LV);
			}
		}

		labelTitle_.text = Localization.Localize("TRAINIG_TITLE_" + (int)curTrainingData_.training_type);

		// Example: materials needing 3, 2 and 3 characters give a total of 8.
		needTotalCnt_ = 0;
		for (int i = 0; i < stepUpData_.charMatList.Length; ++i)
		{
			needTotalCnt_ += stepUpData_.charMatList[i].qty;
		}
	
		UpdateUI();

		// The gauge effect only plays when the slot is already prepared for training.
		if (slotState == TRAININGSLOT_STATE.PREPARED)
			PlayGaugeEffect();
		
	}

	void PlayGaugeEffect()
	{
		// Any previously loaded effect prefab is destroyed first, so reopening for another
		// character does not leave the old effect behind.
		if (null != gaugeEff_.prefab)
		{
			gaugeEff_.Destroy();
			gaugeEff_.prefab = null;
		}
		
		// For character id 1203 the path ends in "_1203.prefab".
		string file = string.Format("{0}_{1}.prefab", GAUGE_EFF_BASE, selectedCharId_);
		gaugeEff_.prefabBundlePath = file;
		gaugeEff_.Play();
	}

	enum PRICE_TYPE
	{
		COIN = 0,
		MAT_TILE,
		MAX,
	}

	void UpdateUI()
	{
		// Starts optimistic; each price check below can only clear this flag.
		isPrice = true;
		priceMatQty = stepUpData_.PRICE_MAT_QTY;
		int minus = CommonUtil.GetAbliltyDisCount(E_ABLILTY_SUB_TAB.SPECIAL_CHARTRAINING);
		if (minus > 0)
		{
			// Example: a material price of 25 with a 10 percent discount gives 25 - 2.5 = 22.5,
			// floored to 22.
			priceMatQty = Mathf.FloorToInt(priceMatQty - ((float)priceMatQty * (minus / 100f)));
		}

		//Price
		labelPrice_[(int)PRICE_TYPE.COIN].text = string.Format("{0:#,###0}", stepUpData_.PRICE_COIN);

		// With the "#,###" format a ticket count of zero prints as an empty string, while the coin
		// format "#,###0" prints "0".
		m_needTicket.text = string.Format("{0:#,###}", stepUpData_.NEED_TICKET);

		// The first atlas is assigned before the group check, so the three amulet sprites that
		// follow are looked up in it; the nature amulet switches to the second atlas.
		if ( null != enchantEastUI_Atlas_1)
		{
			m_kindOfTicket.atlas = enchantEastUI_Atlas_1;
		}

		if (selectedCharData_.characterGroup == CHARACTER_GROUP.PARTRON_SAINT)
		{			
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EC_amulet");
		}
		else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
		{			
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EEC_amulet");
		}
		else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
		{			
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EEEC_amulet");
		}
		else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_NATURE && null != enchantEastUI_Atlas_2)
		{
			m_kindOfTicket.atlas = enchantEastUI_Atlas_2;

			CommonUtil.SetSprite(m_kindOfTicket, "ico_EEEEC_amulet");
		}

		MyData myData = FriendManager.instance.myData;
		if (myData.coin < stepUpData_.PRICE_COIN)
		{
			// The coin text is rewritten inside an NGUI color tag to mark the shortfall.
			labelPrice_[(int)PRICE_TYPE.COIN].text = string.Format("[FF0000]{0:#,###0}[-]", stepUpData_.PRICE_COIN);
			isPrice = false;
		}

		// The coin row's original height is read only once, before it is moved, so a later show
		// with a material price can put the row back.
		if (!coinRowY_.HasValue)
			coinRowY_ = labelPrice_[(int)PRICE_TYPE.COIN].transform.parent.localPosition.y;
		// With no material price the coin row is centered at zero and the material row is hidden;
		// otherwise both rows are shown at their layout positions.
		if (stepUpData_.PRICE_MAT_ID == 0)
		{
			labelPrice_[(int)PRICE_TYPE.COIN].transform.parent.SetLocalPositionY(0f);
			labelPrice_[(int)PRICE_TYPE.MAT_TILE].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			labelPrice_[(int)PRICE_TYPE.COIN].transform.parent.SetLocalPositionY(coinRowY_.Value);
			labelPrice_[(int)PRICE_TYPE.MAT_TILE].transform.parent.gameObject.SetActive(true);
			labelPrice_[(int)PRICE_TYPE.MAT_TILE].text = string.Format("{0:#,###0}", priceMatQty);
			int ownMat = myData.GetMaterialQty(stepUpData_.PRICE_MAT_ID);
			if (ownMat < priceMatQty)
			{
				labelPrice_[(int)PRICE_TYPE.MAT_TILE].text = string.Format("[FF0000]{0:#,###0}[-]", priceMatQty);
				isPrice = false;
			}
			string matName = EnchantMaterialDataManager.instance.GetSpriteName(stepUpData_.PRICE_MAT_ID);
			CommonUtil.SetSprite(spritePrice_[(int)PRICE_TYPE.MAT_TILE], matName);
		}

	//여기서 부터는 자신의 우선 훈련정보를 보여줌
		levelTrainingInfo_.root.SetActive(false);
		abilityTrainingInfo_.root.SetActive(false);
		skillTrainingInfo_.root.SetActive(false);

		if ( selectedCharData_.characterClass == CHARACTER_CLASS.NATURE)
		{
			if ( null != enchantEastUI_Atlas_2)
			{
				sprGage_.atlas = enchantEastUI_Atlas_2;
			}
		}
		else
		{
			if ( null != enchantEastUI_Atlas_1)
			{
				sprGage_.atlas = enchantEastUI_Atlas_1;
			}
		}
		sprGage_.spriteName = string.Format("{0}_{1}", SpriteDefine._ORIENTAL_GAUGE_BASE, selectedCharId_);
		// Example: 3 of 8 material characters given fills the gauge to 0.375; when the slot is not
		// prepared the gauge shows empty.
		if (slotState_ == TRAININGSLOT_STATE.PREPARED)
		{
			sprGage_.fillAmount = (float)GetMaterialGiveCnt(ref selectedCharData_) / (float)needTotalCnt_;
		}			
		else
			sprGage_.fillAmount = 0;

		// Exactly one preview panel is shown: dan-up, ability, or skill for any other training
		// type.
		if( curTrainingData_.training_type == TRAINING_TYPE.TYPE_DAN_UP )
		{
			UpdateLevelInfo();
		}
		else if( curTrainingData_.training_type == TRAINING_TYPE.TYPE_ABILITY )
		{
			UpdateAbilityInfo();
		}
		else
		{
			UpdateSkillStatus();
		}

		UpdateMatCharList();
	}

	//레벨 훈련 UI
	void UpdateLevelInfo()
	{
		levelTrainingInfo_.root.SetActive(true);
		// ENCHANT_LV is the level this step reaches, so the current stats come from the level
		// below it.
		int curEnchantLv = stepUpData_.ENCHANT_LV - 1;
		int curDanLv = CharTrainingDataManager.GetDan(selectedCharId_, curEnchantLv);
		sStatusData changeStatus = CharacterDataManager.GetStatusData(-1L, selectedCharId_, selectedCharData_.level);
		CharacterDataManager.ApplyEnchantStatus(selectedCharId_, curEnchantLv, ref changeStatus);
		levelTrainingInfo_.labelLevel[0].text = string.Format(Localization.Localize("COMMON10"), curDanLv);
		levelTrainingInfo_.labelHp[0].text = changeStatus.hp.ToString();
		levelTrainingInfo_.labelAtk[0].text = changeStatus.atk.ToString();
		levelTrainingInfo_.labelDef[0].text = changeStatus.def.ToString();

		// The right column shows the next dan, converted back to its enchant level for the stat
		// calculation.
		curDanLv += 1;
		int targetEnchantLv = CharTrainingDataManager.GetEnchantLv(selectedCharId_, curDanLv);

		changeStatus = CharacterDataManager.GetStatusData(-1L, selectedCharId_, selectedCharData_.level);
		CharacterDataManager.ApplyEnchantStatus(selectedCharId_, targetEnchantLv, ref changeStatus);
		levelTrainingInfo_.labelLevel[1].text = string.Format(Localization.Localize("COMMON10"), curDanLv);
		levelTrainingInfo_.labelHp[1].text = changeStatus.hp.ToString();
		levelTrainingInfo_.labelAtk[1].text = changeStatus.atk.ToString();
		levelTrainingInfo_.labelDef[1].text = changeStatus.def.ToString();

		// The model change notice appears when the next dan is a multiple of the gap; for a gap of
		// 5, dan 10 shows it and dan 11 does not.
		isChangeModel_ = curDanLv % CommonData.OrientalChangeModelGap == 0;
		objChangeDesc_.SetActive(isChangeModel_);
		
	}

	/// <summary>
	/// Sums the quantities of every material character already given to this character's training.
	/// </summary>
	int GetMaterialGiveCnt(ref CharacterData data)
	{
		int count = 0;
		for (int i = 0; i < data.training_info.Count; ++i)
			count += data.training_info[i].qty;

		return count;
	}

	//어트리뷰트 훈련 UI
	void UpdateAbilityInfo()
	{
		abilityTrainingInfo_.root.SetActive(true);

		List<CharTrainingData> attachList = null;

		int curEnchantLv = stepUpData_.ENCHANT_LV - 1;
		attachList = CharTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, curEnchantLv);		//이전레벨의 어트치목록을 가져옴
		UpdateAbilityText(ref attachList, ref abilityTrainingInfo_.labelDesc[0]);

		attachList = CharTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, stepUpData_.ENCHANT_LV);	//현재레벨에 대한 어트치목록을 가져옴
		UpdateAbilityText(ref attachList, ref abilityTrainingInfo_.labelDesc[1]);
	}

	/// <summary>
	/// Sorts the list in place by id ascending, then writes one localized line per ability entry;
	/// entries of other types and null entries are skipped.
	/// </summary>
	void UpdateAbilityText(ref List<CharTrainingData> list, ref UILabel label)
	{
		list.Sort
		(
			(arg1, arg2) =>
			{
				if (arg1.id > arg2.id) return 1;
				if (arg1.id < arg2.id) return -1;
				return 0;
			}
		);

		string desc = string.Empty;

		for (int i = 0; i < list.Count; ++i)
		{
			CharTrainingData data = list[i];
			if (null != data && data.training_type == TRAINING_TYPE.TYPE_ABILITY)
			{
				// The localization key is "EQUIPABIL" followed by the entry id, formatted with the
				// entry value.
				desc += string.Format(Localization.Localize("EQUIPABIL" + data.id), data.value) + "\n";
			}
		}

		label.text = desc;
	}

	//스킬 훈련 UI
	void UpdateSkillStatus()
	{
		skillTrainingInfo_.root.SetActive(true);

		// Skill training uses the entry id as the skill index; any other type here is treated as
		// the passive skill.
		int skillIndex = curTrainingData_.training_type == TRAINING_TYPE.TYPE_SKILL ? curTrainingData_.id : CommonConst.PASSIVE_SKILL_INDEX;

		{
			// The value is the skill level after training, so value - 1 gives the name before
			// training.
			string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, skillIndex, curTrainingData_.value - 1);
			skillTrainingInfo_.labelName[0].text = SkillToolTipDataManager.Instance.GetName(key);
		}
		{
			string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, skillIndex, curTrainingData_.value);
			skillTrainingInfo_.labelName[1].text = SkillToolTipDataManager.Instance.GetName(key);
		}

		CharacterSkillIcon skillIcon = skillList_.Find(arg => { return arg.skillIndex == skillIndex; });

		if (null != skillIcon)
		{
			Texture tex = null;
			if (CommonConst.PASSIVE_SKILL_INDEX == skillIcon.skillIndex || CommonConst.LEADER_SKILL_INDEX == skillIcon.skillIndex)
			{
				// Passive and leader skills load their icon from a different folder than active
				// skills; the same texture is set on both sides.
				tex = AssetBundleLoader.Load<Texture>(string.Format("ui/passiveIcons/{0}.png", skillIcon.iconId));
			}
			else
			{
				tex = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", skillIcon.iconId));
			}


			if ( null != tex)
			{
				skillTrainingInfo_.texIcon[0].mainTexture = tex;
				skillTrainingInfo_.texIcon[1].mainTexture = tex;
			}
		}
	}

	/// <summary>
	/// Uses the first matching skill or passive entry; if none gives a description, falls back to
	/// the tooltip at level 0 of the current training id.
	/// </summary>
	void UpdateSkillDesc(ref List<CharTrainingData> list, int curIndex, ref UILabel labelDesc)
	{
		string desc = string.Empty;
		for (int i = 0; i < list.Count; ++i)
		{
			CharTrainingData data = list[i];
			if (null != data)
			{
				if (data.training_type == TRAINING_TYPE.TYPE_SKILL
					&& curIndex == data.id)
				{
					string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, data.id, data.value);
					desc = SkillToolTipDataManager.Instance.GetDesc(key);
					break;
				}
				//패시브 스킬 같은 경우 id값이 따로 없음
				else if (data.training_type == TRAINING_TYPE.TYPE_PASSIVE_SKILL)
				{
					string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, CommonConst.PASSIVE_SKILL_INDEX, data.value);
					desc = SkillToolTipDataManager.Instance.GetDesc(key);
					break;
				}
			}
		}

		if (string.IsNullOrEmpty(desc))
		{
			string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, curTrainingData_.id, 0);
			desc = SkillToolTipDataManager.Instance.GetDesc(key);
		}


		labelDesc.text = desc;
	}

	//상중하 인적자원 정보 UI
	void UpdateMatCharList()
	{

		#region 2015.07.15 수정된 코드 packet으로 질의한 정보를 동기화해서 넣어줌.
		for (int i = 0; i < stepUpData_.charMatList.Length; ++i)
		{
			if ( i < matCharSlotList_.Length)
			{
				TrainingStepUpMatCharData tempData = stepUpData_.charMatList[i];

				// The given count comes from the character's training_info entry whose characterId
				// matches this material; no entry means zero.
				TrainingMaterialCharData  charSlotData = selectedCharData_.training_info.Find( data => data.characterId == tempData.id);
				int curCnt = charSlotData != null ? charSlotData.qty : 0;

				if( slotState_ != TRAININGSLOT_STATE.PREPARED)
				{
					curCnt = 0;
				}

				matCharSlotList_[i].SetData(tempData, curCnt, TRAININGSLOT_STATE.PREPARED == slotState_, OnMatSelectListener);
			}
		}
		#endregion

		// The coroutine is started by name so StopCoroutine can cancel a pending run and restart
		// the one-second delay.
		StopCoroutine("TrainingButtonEnabldDelay");
		StartCoroutine("TrainingButtonEnabldDelay");
	}
	IEnumerator TrainingButtonEnabldDelay()
	{
		yield return new WaitForSeconds(1.0f);

		bool k = true;

		// The training button needs a prepared slot, all required material characters given and
		// both prices affordable.
		if (null != btnTraining_)
			btnTraining_.isEnabled 
				= (slotState_ == TRAININGSLOT_STATE.PREPARED) && (GetMaterialGiveCnt(ref selectedCharData_) >= needTotalCnt_) && (isPrice == k);


		if (null != m_TicketTrainingBTN)
		{
			// Each group checks its own amulet stock against NEED_TICKET; for any other group the
			// ticket button keeps its current state.
			if (selectedCharData_.characterGroup == CHARACTER_GROUP.PARTRON_SAINT)
			{				
				m_TicketTrainingBTN.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED)
					&& (FriendManager.instance.myData.GetMaterialQty(CommonConst.EC_PartronSaintAmulet) >= stepUpData_.NEED_TICKET);
			}
			else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
			{				
				m_TicketTrainingBTN.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED)
					&& (FriendManager.instance.myData.GetMaterialQty(CommonConst.EEC_DestructionAmulet) >= stepUpData_.NEED_TICKET);
			}
			else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
			{				
				m_TicketTrainingBTN.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED)
					&& (FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEC_DimentionalAmulet) >= stepUpData_.NEED_TICKET);
			}
			else if (selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_NATURE)
			{				
				m_TicketTrainingBTN.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED)
					&& (FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEEC_NatureAmulet) >= stepUpData_.NEED_TICKET);
			}
		}
	}

	//재료가 되는 상중하 인적자원 선택 목록보기
	void OnMatSelectListener(TrainingStepUpMatCharData curMatData, int needCnt)
	{

		// The selection popup edits the character's training_info and calls back when done.
		TrainingStepUpMatCharSelectPopup.Show(ref selectedCharData_, curMatData, needCnt, OnMatSelectCompleteListener);
	}

	void OnMatSelectCompleteListener()
	{
		// The gauge tweens from its current fill to the new ratio after a short delay, then the
		// slots and buttons are refreshed.
		float fillAmount = (float)GetMaterialGiveCnt(ref selectedCharData_) / (float)needTotalCnt_;
		tweenGage_.from = sprGage_.fillAmount;
		tweenGage_.to = fillAmount;
		tweenGage_.delay = 0.3f;
		tweenGage_.ResetToBeginning();
		tweenGage_.PlayForward();

		AudioManager.PlaySFX("training_gauge");

		UpdateMatCharList();
	}


	public void OnClickPrevSkillToolTIp(Hashtable option)
	{
		int skillIndex = curTrainingData_.training_type == TRAINING_TYPE.TYPE_SKILL ? curTrainingData_.id : CommonConst.PASSIVE_SKILL_INDEX;
		string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, skillIndex, curTrainingData_.value - 1);

		KeyValuePair<string, string> data = SkillToolTipDataManager.Instance.GetData(key);

		// The option table must hold the icon's GameObject and a boxed float size; unboxing with
		// (float) throws if the size was stored as another type.
		GameObject obj = (GameObject)option[ClickShowTooltip.OPTION_GAMEOBJECT];
		float size = (float)option[ClickShowTooltip.OPTION_ICON_SIZE];

		if (null != obj)
		{
			TooltipUI.Show(data.Key, data.Value, obj.transform.position.x, obj.transform.position.y, size, TextAnchor.MiddleCenter);
		}
	}

	public void OnClickSkillToolTIp(Hashtable option)
	{
		int skillIndex = curTrainingData_.training_type == TRAINING_TYPE.TYPE_SKILL ? curTrainingData_.id : CommonConst.PASSIVE_SKILL_INDEX;
		string key = CommonUtil.GetCharSkillToolTipKey(selectedCharId_, skillIndex, curTrainingData_.value);

		KeyValuePair<string, string> data = SkillToolTipDataManager.Instance.GetData(key);

		GameObject obj = (GameObject)option[ClickShowTooltip.OPTION_GAMEOBJECT];
		float size = (float)option[ClickShowTooltip.OPTION_ICON_SIZE];

		if (null != obj)
		{
			TooltipUI.Show(data.Key, data.Value, obj.transform.position.x, obj.transform.position.y, size, TextAnchor.MiddleCenter);
		}
	}
	[NGUIEventHandler]
	public void OnClickClose()
	{
		OnClose();
	}

	[NGUIEventHandler]
	public void OnClickTraining()
	{
		if (null != btnTraining_)
			btnTraining_.isEnabled = false;

		if (null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

		MyData m_MyData = FriendManager.instance.myData;

		// Coin and material prices are checked locally before the request; a coin shortfall offers
		// the coin shop.
		if (m_MyData.coin < stepUpData_.PRICE_COIN)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"), gameObject, "GotoCoinShop");
			return;
		}

		if (0 < stepUpData_.PRICE_MAT_ID)
		{
			int ownCnt = m_MyData.GetMaterialQty(stepUpData_.PRICE_MAT_ID);
			if (ownCnt < priceMatQty)
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR225"));
				return;
			}
		}

		StringBuilder sb = new StringBuilder(128);
		sb.Append("enchantoriental?");

		sb.Append("sid=").Append(FriendManager.instance.myData.sid).Append("&");
		sb.Append("csn=").Append(selectedCharData_.csn).Append("&");
		// ticket_use=0 asks the server to pay with coins and materials; ConfirmUseTicket sends 1
		// instead.
		sb.Append("ticket_use=0");
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.EnchantOriental), "onSuccess");
	}

	[NGUIEventHandler]
	public void OnClickUseTicketTraining()
	{
		// Dimensional and nature characters get a different confirmation text.
		string key = "TRAINING_POPUP_1";
		if ( selectedCharData_ != null)
		{
			if ( selectedCharData_.isDimentionalCharacter || selectedCharData_.isNatureCharacter)
			{
				key = "TRAINING_POPUP_1_DIM";
			}
		}
		PopupUI.instance.ShowOkCancel(Localization.Localize(key), 
			this.gameObject, "ConfirmUseTicket");
	}

	public void ConfirmUseTicket()
	{

		// Paying with the amulet skips the local coin and material checks and leaves validation to
		// the server.
		if (null != btnTraining_)
			btnTraining_.isEnabled = false;

		if (null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

		StringBuilder sb = new StringBuilder(128);
		sb.Append("enchantoriental?");

		sb.Append("sid=").Append(FriendManager.instance.myData.sid).Append("&");
		sb.Append("csn=").Append(selectedCharData_.csn).Append("&");
		sb.Append("ticket_use=1");
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.EnchantOriental), "onSuccess");
	}

// 코인부족 알림창 적용 지점
	public void GotoCoinShop()
	{		
		var lobbyScene = LobbySceneBase.instance;
		lobbyScene.SwitchScene(LobbyScene.Shop);
		// Switches to the shop scene and opens its coin tab before closing this popup.
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, SHOP_TAB.COIN_KEY);

		OnClose();
	}

// 유틸샵 부족 알림창 적용 지점
	public void GotoUtilShop()
	{
		var lobbyScene = LobbySceneBase.instance;
		lobbyScene.SwitchScene(LobbyScene.Shop);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, SHOP_TAB.ETC);

		OnClose();
	}

	void onSuccess(IJsonPacket response, string text, bool failed)
	{
		// On failure the popup closes first, then an error popup is picked by substring of the
		// reply text; "invalid-request" shows nothing.
		if (failed)
		{
			OnClose();
			if (text.Contains("not-enough-material"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR225"));
			}
			else if (text.Contains("not-enough-enchant-material"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR225"));
			}
			//코인이 부족할 때
			else if (text.Contains("not-enough-coin"))
			{
				PopupUI.instance.ShowOk(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop");
			}
			else if (text.Contains("max-enchant-level"))
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR185"), gameObject, "BackToPrev");
			}
			else if (text.Contains("invalid-request"))
			{
			}
			else if (text.Contains("stored-character"))
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("STORAGE_CHAR_IN_STORAGE"), gameObject, "BackToPrev");
			}
			else
			{
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text));
			}
		}
		else
		{
			// 2015.07.21 패킷의 정보로 동기화 시키는 부분보다 착용레벨이 앞서 있어 값을 사용할 수 없어 local 변수로 가공해 사용함.
			int beforeEnchantLevel = selectedCharData_.enchant_lv;
			// Collects before and after quantities for the material the server reports, for the
			// training-complete report below.
			List<CyraVan.ModifyMaterialData> modifyMaterialDataList = new List<CyraVan.ModifyMaterialData>();

			WWWPacket.EnchantOriental packet = response as WWWPacket.EnchantOriental;

			if (null != packet)
			{
				MyData myData = FriendManager.instance.myData;

				// Read before SetMaterialList overwrites the stock, so the before and after counts
				// differ by the amount spent.
				int beforeMaterialQty = FriendManager.instance.myData.GetMaterialQty(packet.detail.material_id);

				//선택한 캐릭터의 InEctr 정보 삭제해줌.
				selectedCharData_.training_info.Clear();

				// Coin and material totals come straight from the server reply rather than being
				// subtracted locally.
				myData.coin = packet.detail.coin;
				myData.SetMaterialList(packet.detail.material_id, packet.detail.material_qty);

				// beforeEnchantLevel above was captured before this overwrite and is still needed
				// for the report and the cache removal.
				selectedCharData_.enchant_lv = packet.detail.enchant_lv;

				//Update mission
				MissionManager.UpdateMissionList(packet.detail.mission_list, true);
				// The callback receives whether this step reaches a model-change dan, as computed
				// by UpdateLevelInfo.
				if (null != completeListener_)	//훈련 완료 콜백
					completeListener_(isChangeModel_);

				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent("UI_UPDATE"));

				var afterMaterialQty = FriendManager.instance.myData.GetMaterialQty(packet.detail.material_id);

				// 2015.07.15 수정사항 인적 재료에 문제가 없을 경우로 if 구문 처리.(-1 값이 들어오는 지점에 대한 처리.)
				if( packet.detail.material_id > 0)
					modifyMaterialDataList.Add(new CyraVan.ModifyMaterialData(packet.detail.material_id, beforeMaterialQty, afterMaterialQty));
			}

			CyraVan.TrainingComplete(selectedCharData_.csn, selectedCharData_.character , selectedCharData_.enchant_lv, beforeEnchantLevel, modifyMaterialDataList);			//-- 훈련 완료

			// Drops the cached training data for the level just completed.
			CharTrainingDataManager.Instance.RemoveCacheData(selectedCharData_.character, beforeEnchantLevel);
		}
	}
}
