/*
 * Shows a popup for one training step-up of a character's equipment slot: it prices the step,
 * fills the material slots and sends the training request to the server. Show forwards to OnShow
 * on the shared instance, which stores the character, step data, slot state and sub-category in
 * fields that every later method reads. OnShow then loads the slot prefab once, sums the needed
 * material quantity and calls UpdateUI. UpdateUI sets prices, gauge and info panels, then
 * UpdateMatList fills the slots and restarts a delayed coroutine that decides whether the two
 * training buttons are enabled. A successful response writes coin, materials, enchant level and
 * training entries back into the cached data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 고대 무기 특훈을 구현합니다.
//
public class TrainingEquipStepUpPopup : AbstractPopupUI<TrainingEquipStepUpPopup>, IEscapeListener
{

    ///////////////////////////////////////////////////////////////////////
    // public :
    ///////////////////////////////////////////////////////////////////////
    public UILabel labelTitle_;
	/// <summary>
	/// Material slots in display order, four by default. UpdateMatList fills only the indices below
	/// both this length and the length of the step's material list.
	/// </summary>
	public TrainingEquipMaterialSlot[] matCharSlotList_ = new TrainingEquipMaterialSlot[4];
	public UISprite sprGage_;
	public GameObject objChangeDesc_;

	[System.Serializable]
	public class LevelTrainingInfo
	{
		public GameObject root;
		public UILabel labelstaitc;
		public UILabel[] labelLevel;
		public UILabel[] labelValue;
	}
	public LevelTrainingInfo levelTrainingInfo_ = new LevelTrainingInfo();
	
	[System.Serializable]
	public class AbilityTrainingInfo
	{
		public GameObject root;
		public UILabel[] labelDesc;
	}
	public AbilityTrainingInfo abilityTrainingInfo_ = new AbilityTrainingInfo();

	public TweenFill tweenGage_;

	/// <summary>
	/// Indexed by PRICE_TYPE. In the shown code only the MAT_TILE1 entry gets its icon set, from
	/// the first price material id.
	/// </summary>
	public UISprite[] spritePrice_ = new UISprite[(int)PRICE_TYPE.MAX];
	public UILabel[] labelPrice_ = new UILabel[(int)PRICE_TYPE.MAX];

	/// <summary>
	/// Containers for the two material prices, hidden by UpdateUI when the discounted quantity is
	/// 0.
	/// </summary>
	public GameObject[] ObjPrice_ = new GameObject[(int)PRICE_TYPE.MAX];

	public UIButton btnTraining_;

	public CustomEffectComponent gaugeEff_;
    /// <summary>
    /// Optional; when assigned, OnShow passes it the character, slot index and sub-category.
    /// </summary>
    public EquipmentSlot curEquipment;// 선택된 장비

	public UISprite sprPrice;
	public UILabel m_needTicket;

	public UISprite		m_kindOfTicket;
	public UIButton		m_TicketTrainingBTN;

    ///////////////////////////////////////////////////////////////////////
    // protected :
    ///////////////////////////////////////////////////////////////////////
    protected readonly string GAUGE_EFF_BASE = "effect_new/1 Project/Prefab09/ui_effect/training_effect/icon/ui_effect_training_gauge";
    /// <summary>
    /// The {0} placeholder is filled with the character class as an integer in SettingSlot.
    /// </summary>
    protected readonly string SLOT_BASE_PREFAB_PATH = "ui/TrainingSlot/TrainingSlot_{0}.prefab";

    // 특훈 슬롯 정보입니다.
    //
    private TrainingSlotBase slotBase_;
	/// <summary>
	/// Parent for the slot prefab; its layer is copied onto the instantiated slot.
	/// </summary>
	public Transform m_slotBaseTrans;



    // 현재 특훈 정보입니다.
    //
    TrainingEquipStepUpData stepUpData_;

    // UI를 그리기 위한 데이터
    //
    EquipTrainingData curTrainingEquipData_;

    // 특훈에 사용될 캐릭터 번호입니다.
    //
    CharacterData selectedCharData_;
    /// <summary>
    /// Copied from charData.character in OnShow and used to build gauge sprite names, effect paths
    /// and data lookups.
    /// </summary>
    int selectedCharId_ = CommonConst.InvalidCharacterId;

    // 특훈에 필요한 재료 이벤트 수
    //
    int needTotalCnt_;

    // 슬롯 상태
    //
    TRAININGSLOT_STATE slotState_ = TRAININGSLOT_STATE.NONE;

    // 장비 종류
    //
    E_SUB_CATE slot_;
    /// <summary>
    /// Invoked only after a successful response that parses as the expected packet.
    /// </summary>
    System.Action completeListener_;

	public UIAtlas enchantEastUI_Atlas_1;
	public UIAtlas enchantEastUI_Atlas_2;

    ///////////////////////////////////////////////////////////////////////
    // public :
    ///////////////////////////////////////////////////////////////////////
    public static void Show(ref CharacterData charData, ref TrainingEquipStepUpData stepUpData, TRAININGSLOT_TYPE slotType, TRAININGSLOT_STATE slotState, E_SUB_CATE slot, System.Action completeListener, int Arrslot)
    {
        // The ref parameters are passed straight through; OnShow keeps its own copies in fields.
        instance.OnShow(ref charData, ref stepUpData, slotType, slotState, slot, completeListener, Arrslot);
    }


    // 팝업이 활성화 되었을때의 기본 처리를 합니다.
    //
    protected void OnShow(ref CharacterData charData, ref TrainingEquipStepUpData stepUpData, TRAININGSLOT_TYPE slotType, TRAININGSLOT_STATE slotState, E_SUB_CATE slot, System.Action completeListener, int Arrslot)
    {
        // Runs the base popup handling first; the parameter fields below are set only after it
        // returns.
        base.OnShow();

        // 파라메터 설정
        //
        selectedCharData_ = charData;
        selectedCharId_ = charData.character;
        stepUpData_ = stepUpData;
        slotState_ = slotState;
        slot_ = slot;
        completeListener_ = completeListener;

        // Both buttons start disabled and are turned on only by the delayed coroutine, so they
        // cannot be pressed before prices and materials are checked.
        if (null != btnTraining_)
            btnTraining_.isEnabled = false;
		if(null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

        // 특훈 데이터 가져오기
        //
        curTrainingEquipData_ = EquipTrainingDataManager.Instance.GetData(charData.character, (E_SUB_CATE)stepUpData.SUBCATEGORY, stepUpData.ENCHANT_LV);
        // When no training data is found the title keeps whatever text it had, and UpdateUI later
        // skips the type-specific panels.
        if (curTrainingEquipData_ != null)
        {
            labelTitle_.text = Localization.Localize("TRAINIG_EQUIP_TITLE_" + (int)curTrainingEquipData_.training_type);
        }

        // 고대무기옆
        //
        SettingSlot((int)charData.characterClass, slotType);
        if (null != slotBase_)
        {
            slotBase_.UpdateUI(selectedCharId_, slotState_, false);
            slotBase_.ApplyLevelEquip(stepUpData.MENTAL_LV);
        }

        // 특훈에 필요한 총 재료 슬롯 잠싯값 초기화
        //
        needTotalCnt_ = 0;
        // Example: required quantities 2, 3 and 0 give needTotalCnt_ = 5.
        for (int i = 0; i < stepUpData_.charMatList.Length; ++i)
        {
            needTotalCnt_ += stepUpData_.charMatList[i].qty;
        }
        if (null != curEquipment)
            curEquipment.SetItemEqTraining(selectedCharId_, selectedCharData_, true, null, Arrslot, slot);

        // UI 업데이트
        //
        UpdateUI();

        // 만일 재료가 다 채워져 있다면 게이지에 이펙트를 플레이 해준다.
        if (slotState == TRAININGSLOT_STATE.PREPARED)
            PlayGaugeEffect();
    }


    /// <summary>
    /// Indices into the three price arrays; MAX gives their size.
    /// </summary>
    private enum PRICE_TYPE
    {
        COIN = 0,
        MAT_TILE1,
        MAT_TILE2,
        MAX
    }

	/// <summary>
	/// Reset to true on every UpdateUI and set to false when any displayed price exceeds what the
	/// player holds; the button coroutine reads it.
	/// </summary>
	bool IsPrice = true;
    void UpdateUI()
    {
		IsPrice = true;

		int Mat01 = stepUpData_.PRICE_MAT_QTY_01;
		int Mat02 = stepUpData_.PRICE_MAT_QTY_02;

		// A positive ability percentage reduces both material prices; the coin price is not
		// discounted.
		int iAbility = CommonUtil.GetAbliltyDisCount(E_ABLILTY_SUB_TAB.SPECIAL_TRAINING);
		if (iAbility > 0)
		{
			// Rounded down after the reduction. Example: 150 at 10% gives 150 − 15 = 135; 7 at 10%
			// gives 6.3, floored to 6.
			Mat01 = (int)Mathf.Floor(Mat01 - (Mat01 * (iAbility / 100.0f))); 
			Mat02 = (int)Mathf.Floor(Mat02 - (Mat02 * (iAbility / 100.0f)));
		}


		// The format prints thousands separators and still prints 0 for zero.
		labelPrice_[(int)PRICE_TYPE.COIN].text = string.Format("{0:#,###0}", stepUpData_.PRICE_COIN);
		labelPrice_[(int)PRICE_TYPE.MAT_TILE1].text = string.Format("{0:#,###0}", Mat01);
		labelPrice_[(int)PRICE_TYPE.MAT_TILE2].text = string.Format("{0:#,###0}", Mat02);
		m_needTicket.text = string.Format("{0:#,###}", stepUpData_.NEED_TICKET);
		// Atlas 1 is the default for the ticket icon; the nature group switches to atlas 2 only
		// when that atlas is assigned, otherwise its sprite is left unchanged.
		if (enchantEastUI_Atlas_1 != null)
		{
			m_kindOfTicket.atlas = this.enchantEastUI_Atlas_1;
		}
		if(selectedCharData_.characterGroup == CHARACTER_GROUP.PARTRON_SAINT)
		{
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EC_jade", 1);
		}
		else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
		{
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EEC_jade", 1);
		}
		else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
		{
			CommonUtil.SetSprite(m_kindOfTicket, "ico_EEEC_jade", 1);
		}
		else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_NATURE)
		{
			if (enchantEastUI_Atlas_2 != null)
			{
				m_kindOfTicket.atlas = this.enchantEastUI_Atlas_2;
				CommonUtil.SetSprite(m_kindOfTicket, "ico_EEEEC_jade", 1);
			}
		}

		// Prices are checked against the player's current coin and material stock; each shortage
		// is redrawn in red.
		MyData myData = FriendManager.instance.myData;

		if (myData.coin < stepUpData_.PRICE_COIN )
		{
			labelPrice_[(int)PRICE_TYPE.COIN].text = string.Format("[FF0000]{0:#,###0}[-]", stepUpData_.PRICE_COIN);
			IsPrice = false;
		}
			

		// A material id of 0 or less means the step has no such material, so no stock check is
		// made and no icon is set.
		if (0 < stepUpData_.PRICE_MAT_ID_01)
		{
			int nQty = myData.GetMaterialQty(stepUpData_.PRICE_MAT_ID_01);
			if (nQty < Mat01)
			{
				labelPrice_[(int)PRICE_TYPE.MAT_TILE1].text = string.Format("[FF0000]{0:#,###0}[-]", Mat01);
				IsPrice = false;	
			}
			string strSpriteName = EnchantMaterialDataManager.instance.GetSpriteName(stepUpData_.PRICE_MAT_ID_01);
			CommonUtil.SetSprite(spritePrice_[(int)PRICE_TYPE.MAT_TILE1], strSpriteName);
		}		

		if (0 < stepUpData_.PRICE_MAT_ID_02)
		{
			int nQty = myData.GetMaterialQty(stepUpData_.PRICE_MAT_ID_02);
			if (nQty < Mat02)
			{
				labelPrice_[(int)PRICE_TYPE.MAT_TILE2].text = string.Format("[FF0000]{0:#,###0}[-]", Mat02);
				IsPrice = false;
			}
		}

		// A quantity that is 0 before or after the discount hides its price entry.
		ObjPrice_[(int)PRICE_TYPE.MAT_TILE1].gameObject.SetActive(Mat01 == 0 ? false : true);
		ObjPrice_[(int)PRICE_TYPE.MAT_TILE2].gameObject.SetActive(Mat02 == 0 ? false : true);

		// The gauge atlas follows the character class, while the ticket icon above follows the
		// character group.
		if (selectedCharData_.characterClass == CHARACTER_CLASS.NATURE)
		{
			if (null != enchantEastUI_Atlas_2)
				sprGage_.atlas = this.enchantEastUI_Atlas_2;
		}
		else
		{
			if (null != enchantEastUI_Atlas_1)
			{
				sprGage_.atlas = this.enchantEastUI_Atlas_1;
			}
		}

		// The gauge sprite is chosen per character by suffixing the character id.
		sprGage_.spriteName = string.Format("{0}_{1}", SpriteDefine._ORIENTAL_GAUGE_BASE, selectedCharId_);  
		
		// The second price icon comes from the sub type of the second material; an unknown id
		// falls back to NONE.
		MaterialData data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(stepUpData_.PRICE_MAT_ID_02);
		var type = (data == null) ? EnchantMaterialSubType.NONE : data.SubType;
		string spriteName = CommonUtil.GetSpriteName(type);

		sprPrice.spriteName = spriteName;

        // 게이지별로 처리가 다르게 보여짐 처리
        //
        if (null != levelTrainingInfo_.root) levelTrainingInfo_.root.SetActive(false);
        if (null != abilityTrainingInfo_.root) abilityTrainingInfo_.root.SetActive(false);

        // 재료 충족 상태인지 따른 처리
		if (slotState_ == TRAININGSLOT_STATE.PREPARED)
		{
			// Fill is the given count over the needed count. Example: 3 given of 5 needed gives
			// 0.6.
			sprGage_.fillAmount = (float)GetMaterialGiveCnt(ref selectedCharData_) / (float)needTotalCnt_;
		}
		else
		{
			sprGage_.fillAmount = 0.0f;
		}

		// 타입에 따른 추가 데이터 정보
		if (curTrainingEquipData_ != null)
		{
			if (curTrainingEquipData_.training_type == TRAING_EQUIP_TYPE.TYPE_DAN_UP)
			{
				UpdateLevelInfo();
			}
			else if (curTrainingEquipData_.training_type == TRAING_EQUIP_TYPE.TYPE_ABILITY)
			{
				UpdateAbilityInfo();
			}
		}
        // 재료 슬롯 초기화
        //
        UpdateMatList();
    }

    // 한계 돌파의 변경 정보를 업데이트 합니다.
    void UpdateLevelInfo()
    {
        // Shows the current step (ENCHANT_LV − 1) on the left and the next step (ENCHANT_LV) on
        // the right. Example: ENCHANT_LV 3 compares levels 2 and 3, with dan D and D + 1.
        if (levelTrainingInfo_ != null)
        {
            levelTrainingInfo_.root.SetActive(true);

            List<EquipTrainingData> datas = null;

            int _level = stepUpData_.ENCHANT_LV - 1; //순서 강화 레벨 순서대로 맞춰주고 왼쪽 오른쪽이보여지게 처리  0 1 , 1 2 , 2 3 , 3 4 
            int _dan = EquipTrainingDataManager.GetDan(selectedCharId_, _level, slot_);
            datas = EquipTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, _level, slot_, TRAING_EQUIP_TYPE.TYPE_DAN_UP);

            levelTrainingInfo_.labelLevel[0].text = string.Format(Localization.Localize("COMMON10"), _dan);
            // The static label is written by both calls, so it ends up naming the ability type of
            // the next step.
            UpdateDanUpText(ref datas, ref levelTrainingInfo_.labelValue[0] , ref levelTrainingInfo_.labelstaitc);

            // The right-hand dan is the left-hand dan plus one rather than a separate lookup.
            _dan = _dan + 1; 
            datas = EquipTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, stepUpData_.ENCHANT_LV, slot_, TRAING_EQUIP_TYPE.TYPE_DAN_UP);
            levelTrainingInfo_.labelLevel[1].text = string.Format(Localization.Localize("COMMON10"), _dan);
            UpdateDanUpText(ref datas, ref levelTrainingInfo_.labelValue[1] , ref levelTrainingInfo_.labelstaitc);

            // 특훈 4단계 이상은 전직 변경 표시를 한다.
            //
            if (null != objChangeDesc_)
                objChangeDesc_.SetActive(_dan == CommonConst.T_E_SKILL_1 || _dan == CommonConst.T_E_SKILL_2 || _dan == CommonConst.T_E_SKILL_3);
        }
    }

    // 업글 타입의 데이터를 갱신합니다.
    //
    void UpdateDanUpText(ref List<EquipTrainingData> list, ref UILabel label, ref UILabel lablestatic)
    {
        // If several entries match, the last one wins; with no match the label shows type 0 and
        // value 0.
        string strText = string.Empty;
        float abilValue = 0;
		int abilType = 0;

        for (int i = 0; i < list.Count; ++i)
        {
            EquipTrainingData data = list[i];
            if (data != null && data.training_type == TRAING_EQUIP_TYPE.TYPE_DAN_UP)
            {
                abilValue = data.value1;
				abilType = data.type1;
            }
        }
		lablestatic.text = Localization.Localize("EQUIPABIL_NAME_" + abilType);
		label.text = abilValue.ToString() ;
    }


    // 부가 능력치 타입의 데이터를 갱신합니다.
    //
    void UpdateAbilityInfo()
    {
        // Same left and right layout as UpdateLevelInfo, but for ability entries.
        if (abilityTrainingInfo_ != null)
        {
            abilityTrainingInfo_.root.SetActive(true);

            List<EquipTrainingData> datas = null;

            int _level = stepUpData_.ENCHANT_LV - 1;
            datas = EquipTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, _level, slot_, TRAING_EQUIP_TYPE.TYPE_ABILITY);
            UpdateAbilityText(ref datas, ref abilityTrainingInfo_.labelDesc[0]);

            datas = EquipTrainingDataManager.Instance.GetAttachDataListWithType(selectedCharId_, stepUpData_.ENCHANT_LV, slot_, TRAING_EQUIP_TYPE.TYPE_ABILITY);
            UpdateAbilityText(ref datas, ref abilityTrainingInfo_.labelDesc[1]);
        }
    }

    // 능력치의 세부정보를 갱신합니다.
    //
    void UpdateAbilityText(ref List<EquipTrainingData> list, ref UILabel label)
    {
        // Sorts the list passed in, in place, by type1 ascending so the lines appear in a fixed
        // order.
        list.Sort((arg1, arg2) =>
        {
            if (arg1.type1 > arg2.type1) return 1;
            if (arg1.type1 < arg2.type1) return -1;
            return 0;
        });

        string strText = string.Empty;

        for (int i = 0; i < list.Count; ++i)
        {
            EquipTrainingData data = list[i];
            if (data != null && data.training_type == TRAING_EQUIP_TYPE.TYPE_ABILITY)
            {
                // Each matching entry adds one line for type1 and, when type2 is not 0, a second
                // line for type2.
                strText += string.Format(Localization.Localize("EQUIPABIL" + data.type1), data.value1) + "\n";
                
				if (data.type2 != 0) 
				{
					strText += string.Format(Localization.Localize("EQUIPABIL" + data.type2), data.value2) + "\n";
				}
			}
        }
        label.text = strText;
    }

    /// <summary>
    /// Counts how many required materials the character has already given. Each owned entry is
    /// checked against every required entry and its qty is added on each match. Summons-type ids
    /// are stored as item id × 100 + level; others are compared after converting to a
    /// level-specific id when the level is above 0.
    /// </summary>
    int GetMaterialGiveCnt(ref CharacterData data)
    {
        int iCnt = 0;

        for (int i = 0; i < data.trainingEquip_info.Count; ++i)
        {
            for (int k = 0; k < stepUpData_.charMatList.Length; ++k)
            {
                int itemID = stepUpData_.charMatList[k].id;
                int lvo = stepUpData_.charMatList[k].lv;

		        bool isSummons = EquipTrainingDataManager.IsSummonsType( itemID );
                if( isSummons )
                {
                    // Example: characterId 123405 splits into level 5 and item 1234.
                    int lv = data.trainingEquip_info[i].characterId % 100;
                    if (lvo == lv)
                    {
                        int itemid = data.trainingEquip_info[i].characterId / 100;
                        if (itemID == itemid)
                        {
                            iCnt += data.trainingEquip_info[i].qty;
                        }
                    }
                }
                else
                {
                    // A level of 0 keeps the base id for the comparison.
                    if( lvo > 0 )
                        itemID = EquipTrainingDataManager.GetLvItemID(itemID, lvo);
                    if (itemID == data.trainingEquip_info[i].characterId)
                    {
                        iCnt += data.trainingEquip_info[i].qty;
                    }
                }
            }
        }
        return iCnt;
    }

    // 완성되었을때 이펙트를 표시합니다.
    //
    void PlayGaugeEffect()
    {
        // Destroys any previous effect instance before loading the per-character one, so replays
        // do not stack.
        if (null != gaugeEff_.prefab)
        {
            gaugeEff_.Destroy();
            gaugeEff_.prefab = null;
        }

        // The effect path is the base path suffixed with the character id.
        string _path = string.Format("{0}_{1}.prefab", GAUGE_EFF_BASE, selectedCharId_);
        gaugeEff_.prefabBundlePath = _path;
        gaugeEff_.Play();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }    

    /// <summary>
    /// Registers for the escape key only while enabled; OnDisable removes it again.
    /// </summary>
    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        OnClickClose();
        // Returning true reports that the escape was handled by closing this popup.
        return true;
    }

    void SettingSlot(int characterClass, TRAININGSLOT_TYPE slotType_)
    {
        if (null == slotBase_)
        {
            string path = SLOT_BASE_PREFAB_PATH;
            // Picks the prefab variant by character class through the {0} placeholder.
            GameObject obj = AssetBundleLoader.Load<GameObject>(string.Format(path, characterClass));
            if (null != obj)
            {
                GameObject gnj = GameObject.Instantiate(obj) as GameObject;
                if (null != gnj)
                {
                    slotBase_ = gnj.GetComponent<TrainingSlotBase>();
                    if (null != slotBase_)
                    {
						float nScale = slotType_==TRAININGSLOT_TYPE.SKILL? 0.7f: 1.0f;
						// Uses the parent's layer so the slot is drawn with the rest of this
						// popup.
						CommonUtil.ChangeLayer(slotBase_.gameObject, m_slotBaseTrans.gameObject.layer);
						slotBase_.cachedTransform.parent = m_slotBaseTrans;
						slotBase_.cachedTransform.localPosition = Vector3.zero;
						slotBase_.cachedTransform.localScale = Vector3.one;
						// Init is called only after parenting and resetting the transform.
						slotBase_.Init(slotType_);
                    }
                }
            }
        }
    }

    #region Event Receiver
    /// <summary>
    /// 특훈 팝업 창을 닫습니다.
    /// </summary>
    [NGUIEventHandler]
    public void OnClickClose()
    {
        this.OnClose();
    }


    #endregion Event Receiver


    //////////////////////////////////////////////////////////////////////////
    // 특훈 재료 처리
    //////////////////////////////////////////////////////////////////////////
    void UpdateMatList()
    {
        // Same matching as GetMaterialGiveCnt, but it keeps only the first owned entry that
        // matches each required entry.
        for (int i = 0; i < stepUpData_.charMatList.Length; ++i)
        {
            if (i < matCharSlotList_.Length)
            {
                TrainingEquipStepUpMatCharData charMatData = stepUpData_.charMatList[i];

                int itemID = charMatData.id;
                int lv = charMatData.lv;

                TrainingMaterialCharData matCharData = null;
 
                if( EquipTrainingDataManager.IsSummonsType( itemID ) )
                {
                    for( int k = 0; k < selectedCharData_.trainingEquip_info.Count; ++k )
                    {
                        TrainingMaterialCharData data = selectedCharData_.trainingEquip_info[ k ];
                        if( null != data )
                        {
                            int        lvo = data.characterId % 100;
                            if( lv == lvo )
                            {
                                int itemid = data.characterId / 100;
                                if( itemID == itemid )
                                {
                                    matCharData = data;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if( lv > 0 )
                        itemID = EquipTrainingDataManager.GetLvItemID( itemID, lv );

                    // Find returns null when nothing matches, which leads to an owned count of 0.
                    matCharData = selectedCharData_.trainingEquip_info.Find((arg) => { return arg.characterId == itemID; });
                }

                int haveQty = (matCharData != null) ? matCharData.qty : 0;

                // Outside PREPARED every slot shows 0 owned, matching the empty gauge.
                if (slotState_ != TRAININGSLOT_STATE.PREPARED) haveQty = 0;

                // Required entries with id 0 hide their slot.
                matCharSlotList_[i].gameObject.SetActive((charMatData.id == 0) ? false : true);
                matCharSlotList_[i].SetData(charMatData.id, charMatData.lv, haveQty, charMatData.qty, TRAININGSLOT_STATE.PREPARED == slotState_, new TrainingEquipMaterialSlot.OnClickEvent(OnMatSelectListener));
            }
        }

        // 여기서 따로 특훈 버튼 활성 여부를 지연처리
        //
        base.StopCoroutine("TrainingButtonEnabldDelay");
        base.StartCoroutine("TrainingButtonEnabldDelay");
    }

    /// <summary>
    /// After 0.5 s, the normal button needs PREPARED, the given count reaching the needed count and
    /// IsPrice still true. The ticket button needs PREPARED and enough of the jade that matches the
    /// character group; any other group leaves it disabled.
    /// </summary>
    IEnumerator TrainingButtonEnabldDelay()
    {
		bool isNeedTicket = true;

        yield return new WaitForSeconds(0.5f);

        // 특훈 버튼 활성 여부 처리
        //
        if (null != btnTraining_)
            btnTraining_.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED) && (GetMaterialGiveCnt(ref selectedCharData_) >= needTotalCnt_) && (isNeedTicket == IsPrice);
		if(null != m_TicketTrainingBTN)
		{
			bool boolHaveTicket = false;
			if(selectedCharData_.characterGroup == CHARACTER_GROUP.PARTRON_SAINT)
				boolHaveTicket = ( FriendManager.instance.myData.GetMaterialQty(CommonConst.EC_PartronSaintJade) >= stepUpData_.NEED_TICKET )? true: false;
			else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
				boolHaveTicket = ( FriendManager.instance.myData.GetMaterialQty(CommonConst.EEC_DestructionJade) >= stepUpData_.NEED_TICKET )? true: false;
			else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
				boolHaveTicket = ( FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEC_DimentionalJade) >= stepUpData_.NEED_TICKET )? true: false;
			else if(selectedCharData_.characterGroup == CHARACTER_GROUP.GOD_OF_NATURE)
				boolHaveTicket = ( FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEEC_NatureJade) >= stepUpData_.NEED_TICKET )? true: false;

			m_TicketTrainingBTN.isEnabled = (slotState_ == TRAININGSLOT_STATE.PREPARED) && boolHaveTicket;
		}
    }

    /// <summary>
    /// Opens the material selection popup for one slot, with the character data passed by ref; the
    /// completion callback refreshes this popup.
    /// </summary>
    void OnMatSelectListener(int itemID, int count, int lv, int slotIdx)
    {
        TrainingEquipStepUpMatEquipSelectPopup.Show(ref selectedCharData_, itemID, count,lv, slot_, slotIdx, OnMatSelectCompleteListener);
    }

    void OnMatSelectCompleteListener()
    {
        // 재료 슬롯 초기화
        //
        if (null != tweenGage_)
        {
            // Animates the gauge from its current fill to the new ratio after 0.3 s. Slots refresh
            // only when tweenGage_ is assigned.
            float to = (float)GetMaterialGiveCnt(ref selectedCharData_) / (float)needTotalCnt_;
            tweenGage_.from = sprGage_.fillAmount;
            tweenGage_.to = to;
            tweenGage_.delay = 0.3f;
            tweenGage_.ResetToBeginning();
            tweenGage_.PlayForward();

            AudioManager.PlaySFX("training_gauge");
            UpdateMatList();
        }
    }

	/// <summary>
	/// 특훈 처리 요청을 합니다.
	/// </summary>
	[NGUIEventHandler]
	public void OnClickTraining()
	{
        // Both buttons are disabled before sending so the request cannot be sent twice; the next
        // UpdateMatList re-enables them.
        if (null != btnTraining_)
            btnTraining_.isEnabled = false;
		if (null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

		MyData data = FriendManager.instance.myData;

        System.Text.StringBuilder buf = new System.Text.StringBuilder(128);
        // The request is built as a query string; ticket_use=0 selects the normal price path, and
        // onSuccess is named as the callback.
        buf.Append("enchantorientalitem?sid=").Append(FriendManager.instance.myData.sid);
        buf.Append("&csn=").Append(selectedCharData_.csn);
        buf.Append("&subcategory=").Append((int)slot_);
		buf.Append("&ticket_use=0");
        WWWUtil.instance.Get(buf.ToString(), this, typeof(WWWPacket.EnchantEquipOriental), "onSuccess", true);
	}

	/// <summary>
	/// 특훈 처리 요청을 합니다.
	/// </summary>
	[NGUIEventHandler]
	public void OnClickUseTicketTraining()
	{
		// Dimensional and nature characters get a different confirmation text.
		string strOneTextKey = "TRAINING_POPUP_2";
		if(selectedCharData_ != null )
		{
			if(selectedCharData_.isDimentionalCharacter == true || selectedCharData_.isNatureCharacter == true )
				strOneTextKey = "TRAINING_POPUP_2_DIM";
		}
		
		// Confirming calls ConfirmUseTicket by name on this object.
		PopupUI.instance.ShowOkCancel(Localization.Localize(strOneTextKey), this.gameObject, "ConfirmUseTicket",string.Empty);	
	}
	
	/// <summary>
	/// Same request as OnClickTraining, except that ticket_use is 1.
	/// </summary>
	public void ConfirmUseTicket()
	{
		if (null != btnTraining_)
			btnTraining_.isEnabled = false;
		if (null != m_TicketTrainingBTN)
			m_TicketTrainingBTN.isEnabled = false;

		System.Text.StringBuilder buf = new System.Text.StringBuilder(128);
		buf.Append("enchantorientalitem?sid=").Append(FriendManager.instance.myData.sid);
		buf.Append("&csn=").Append(selectedCharData_.csn);
		buf.Append("&subcategory=").Append((int)slot_);
		buf.Append("&ticket_use=1");
		WWWUtil.instance.Get(buf.ToString(), this, typeof(WWWPacket.EnchantEquipOriental), "onSuccess", true);
	}

    // 특훈 처리 요청을 합니다.
    //
    void onSuccess(IJsonPacket response, string text, bool failed)
    {
        // On failure the popup closes first, then the server's error text is mapped to a localized
        // message; any unknown text is shown inside the ERROR0 format.
        if (failed)
        {
            OnClose();

            // JSON 파싱에러보다는 자세한 에러메시지 제공
            if (text.Equals("not-exists-character") )
                PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR1"));
			else if (text.Equals("not-oriental-character"))
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR2"));		// 고대무기만 가능
			else if (text.Equals("max-enchant-level"))
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR3"));		// 최대치 달성
			else if (text.Equals("not-enough-material"))
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR10"));	// 특훈재료 선택하지 않음
			else if (text.Equals("not-enough-coin"))
				PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));	// 코인 조각 부족
			else if (text.Equals("not-enough-enchant- material"))
				PopupUI.instance.ShowOk(Localization.Localize("TRAINIG_EQUIP_ERROR9"));		// 강화 조각 부족
			else if (text.Equals("stored-character"))
				PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"));		// 창고에 보관중인 캐릭터
			else
			{
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text));
			}
        }
        else
        {
			// 강화 정보 획득
			int oldEnchantLv = GetCharacterEnchantLv();
			// The old level was read above, before SetCharacterEnchantLv overwrites it, so the
			// completion call below can receive both values.
			List<CyraVan.ModifyMaterialData> materialData = new List<CyraVan.ModifyMaterialData>();

            WWWPacket.EnchantEquipOriental packet = response as WWWPacket.EnchantEquipOriental;
            if (packet != null)
            {
                // The character's training entries are cleared and rebuilt from the response,
                // since the server consumes the given materials.
                selectedCharData_.trainingEquip_info.Clear();

                MyData data = FriendManager.instance.myData;
                data.coin = packet.detail.coin;

                //캐릭터 자체의 강화 레벨을 갱신한다.
                //
                SetCharacterEnchantLv(packet.detail.enchant_lv);

                for (int i = 0; i < packet.detail.materials.Count; ++i)
                {
					// Quantities are read before and after each update to record the change;
					// changes are recorded only for item ids above 0.
					int oldVal = FriendManager.instance.myData.GetMaterialQty(packet.detail.materials[i].itemid);
                    data.SetMaterialList(packet.detail.materials[i].itemid, packet.detail.materials[i].qty);
					int newVal = FriendManager.instance.myData.GetMaterialQty(packet.detail.materials[i].itemid);
					if(packet.detail.materials[i].itemid > 0 )
						materialData.Add(new CyraVan.ModifyMaterialData(packet.detail.materials[i].itemid, oldVal, newVal));
					
                }

                // 특훈 캐릭터
                //
                for (int i = 0; i < packet.detail.training_info.Count; ++i)
                {
                    WWWPacket.TrainingEquipInfo info = packet.detail.training_info[i];
                    // Each returned training entry is stored with 0 as its third argument.
                    selectedCharData_.trainingEquip_info.Add(new TrainingMaterialCharData(info.itemid, info.qty, 0));
                }

                // 특훈 요구 소모 처리
                //
                MissionManager.UpdateMissionList(packet.detail.mission_list);

                // The listener runs before the UI_UPDATE event is sent.
                if (completeListener_ != null)
                    completeListener_();

                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent("UI_UPDATE"));
            }


			// Runs even when the response is not the expected packet; in that case the old and new
			// levels are equal and the material list is empty.
			CyraVan.TrainingEquipComplete(selectedCharData_.csn, selectedCharData_.character, GetCharacterEnchantLv(), oldEnchantLv, slot_, materialData);



		}
    }

    /// <summary>
    /// Writes the level into the field for the equipment kind of slot_, grouping the four families
    /// by weapon, armor, necklace, ring and orb; other sub-categories change nothing.
    /// </summary>
    void SetCharacterEnchantLv(int EnchantLv)
    {
        switch (slot_)
        {
            case E_SUB_CATE.eSC_ORIENT_WEAPON:
            case E_SUB_CATE.eSC_DESTRUCTION_WEAPON:
			case E_SUB_CATE.eSC_DIMENTIONAL_WEAPON:
			case E_SUB_CATE.eSC_NATURE_WEAPON:
				selectedCharData_.weapon_item_id = EnchantLv;
                break;

            case E_SUB_CATE.eSC_ORIENT_ARMOR:
            case E_SUB_CATE.eSC_DESTRUCTION_ARMOR:
			case E_SUB_CATE.eSC_DIMENTIONAL_ARMOR:
			case E_SUB_CATE.eSC_NATURE_ARMOR:
				selectedCharData_.armor_item_id = EnchantLv;
                break;

            case E_SUB_CATE.eSC_ORIENT_NECKLACE:
            case E_SUB_CATE.eSC_DESTRUCTION_NECKLACE:
			case E_SUB_CATE.eSC_DIMENTIONAL_NECKLACE:
			case E_SUB_CATE.eSC_NATURE_NECKLACE:
				selectedCharData_.necklace_item_id = EnchantLv;
                break;

            case E_SUB_CATE.eSC_ORIENT_RING:
            case E_SUB_CATE.eSC_DESTRUCTION_RING:
			case E_SUB_CATE.eSC_DIMENTIONAL_RING:
			case E_SUB_CATE.eSC_NATURE_RING:
				selectedCharData_.ring_item_id = EnchantLv;
                break;

            case E_SUB_CATE.eSC_ORIENT_ORB:
            case E_SUB_CATE.eSC_DESTRUCTION_ORB:
			case E_SUB_CATE.eSC_DIMENTIONAL_ORB:
			case E_SUB_CATE.eSC_NATURE_ORB:
				selectedCharData_.orb_item_id = EnchantLv;
                break;
        }
    }

	/// <summary>
	/// Reads the same field that SetCharacterEnchantLv writes, and returns 0 for any other
	/// sub-category.
	/// </summary>
	int GetCharacterEnchantLv()
	{
		switch (slot_)
		{
			case E_SUB_CATE.eSC_ORIENT_WEAPON:
			case E_SUB_CATE.eSC_DESTRUCTION_WEAPON:
			case E_SUB_CATE.eSC_DIMENTIONAL_WEAPON:
			case E_SUB_CATE.eSC_NATURE_WEAPON:
				return selectedCharData_.weapon_item_id;

			case E_SUB_CATE.eSC_ORIENT_ARMOR:
			case E_SUB_CATE.eSC_DESTRUCTION_ARMOR:
			case E_SUB_CATE.eSC_DIMENTIONAL_ARMOR:
			case E_SUB_CATE.eSC_NATURE_ARMOR:
				return selectedCharData_.armor_item_id;

			case E_SUB_CATE.eSC_ORIENT_NECKLACE:
			case E_SUB_CATE.eSC_DESTRUCTION_NECKLACE:
			case E_SUB_CATE.eSC_DIMENTIONAL_NECKLACE:
			case E_SUB_CATE.eSC_NATURE_NECKLACE:
				return selectedCharData_.necklace_item_id;

			case E_SUB_CATE.eSC_ORIENT_RING:
			case E_SUB_CATE.eSC_DESTRUCTION_RING:
			case E_SUB_CATE.eSC_DIMENTIONAL_RING:
			case E_SUB_CATE.eSC_NATURE_RING:
				return selectedCharData_.ring_item_id;

			case E_SUB_CATE.eSC_ORIENT_ORB:
			case E_SUB_CATE.eSC_DESTRUCTION_ORB:
			case E_SUB_CATE.eSC_DIMENTIONAL_ORB:
			case E_SUB_CATE.eSC_NATURE_ORB:
				return selectedCharData_.orb_item_id;
		}
 
		return 0;
	}
}
