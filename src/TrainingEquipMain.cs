/*
 * Drives the equipment training screen for one character. The UI_SELECT_TRAINING_EQUIP event calls
 * Init, which loads the character's background, transformation image and slot frame, selects the
 * weapon equipment slot, then refreshes the step slots, jade counters and equipment icons and
 * scrolls to the current step. Clicking a step opens TrainingEquipStepUpPopup with
 * OnEnchantCompleteListener as its callback; that starts ShowResultPopup, whose OK button calls
 * SetResultOkBtn. When GetTrainingEquipAll reports non-zero, Show_Add_MU_Skill runs the
 * transformation through RoutineChangeModel, or OnSkip cuts it short, and ShowResultPopupSkill
 * ends it. The chosen equipment slot is shared through CommonConst.EQUIPSLOT, and
 * CommonConst.IsTrainingEffectStart follows the skip button state.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/Training/Equip/TrainingEquipMain")]
public class TrainingEquipMain : MonoBehaviour, Monster.IEventListener, IEscapeListener
{
    /// <summary>
    /// Tells TrainingEquipStepUpResultPopup which result to show: ShowResultPopup passes NOMAL
    /// after a step-up, ShowResultPopupSkill passes ADDSKILL after the transformation.
    /// </summary>
    public enum RESULT_TYPE
    {
        NOMAL,
        ADDSKILL,
        /// <summary>The result of creating a training piece (another name of NOMAL).</summary>
        RESULT_CREATE = NOMAL,
    }

    /// <summary>
    /// Its direct children are scanned once in Awake, so their order becomes slotList_ order, which
    /// UpdateSlot, SetResultOkBtn and Routin_AllUpdate index by level or position.
    /// </summary>
    public Transform rootSlotList_;

    public UITexture texBg_;
    public CustomEffectComponent bgBottomEff_;
    public GameObject Effect_;
    public Transform rootStepListPanel_; //슬롯을 가지고 있는 부모

    public CustomEffectComponent changeModelEff_;     // 변신 
    public CustomEffectComponent[] changeModelBoomEff_; // 변신 빔

    public UIScrollView dragPanel_;
    public Transform firstSlot_;

    public GameObject _skipButtonObj;
    public Transform _EquipSlotPanel;

	public UITexture textureEffect;
    public CustomEffectComponent[] changeslotBoom;

    /// <summary>
    /// Indexed 0 to 4 by the loops in Init, UpdateEquipment and OnClickEquipSlot, and by
    /// GetTrainingEquipSlotIndex for the highlight, so it needs five filled entries.
    /// </summary>
    public EquipmentSlot[] _EquipmentSlot = new EquipmentSlot[5];

    public UISprite   _sprSlotBg;

    /// <summary>
    /// Four jade counters, rewritten by UpdateTicketQty after Init, after each equipment slot
    /// change and after each completed enchant.
    /// </summary>
    public UILabel m_OrientalTileECjade;
    public UILabel m_OrientalTileEECjade;
    public UILabel m_OrientalTileEEECjade;
    public UILabel m_OrientalTileEEEECjade;

    public UIAtlas enchantEastUI_Atlas_1;   // 잊혀진 거울의 정령, 붉은 사막의 지배자
    public UIAtlas enchantEastUI_Atlas_2;   // 만년석의 거인

    /// <summary>
    /// Passed by ref into both the step-up and result popups.
    /// </summary>
    private CharacterData selectedCharData_ = null;
    private int selectCharId = 0;
    private TrainingSlot selectedSlot_ = null; // 강화중인 슬롯    
    /// <summary>
    /// Set when the transformation starts and cleared in OnEnable or after ShowResultPopupSkill's
    /// half-second wait; while true, OnEscapeMessage does not leave the screen.
    /// </summary>
    private bool isShowingResultEff_ = false;

    private List<TrainingSlot> slotList_ = new List<TrainingSlot>();
    /// <summary>
    /// Overwritten on every slot click, even when the lookup returns null; both result popups
    /// receive it by ref.
    /// </summary>
    private TrainingEquipStepUpData curTrainingStepUpData = null;

    ///////////////////////////
    // 입력받은 슬롯의 배열 인덱스
    private int slotArrey_ = 0;
    ///////////////////////////

    protected readonly string BG_BOTTOM_EFF_BASE = "effect_new/1 Project/Prefab09/ui_effect/training_effect/BG/ui_effect_training_BG";

    /// <summary>
    /// Init and Show_Add_MU_Skill append the character id and a b, c or d suffix, e.g. id 12 at
    /// T_E_LV_2 loads ui/Training/img_mooshin_12c.png and img_mooshin_12c_alpha.png.
    /// </summary>
    protected readonly string BG_MOOSIN_IMG = "ui/Training/img_mooshin_";

    /// <summary>
    /// Scratch vector for DragTarget; only x is read.
    /// </summary>
    private Vector3 tempPos = Vector3.zero;

    /// <summary>
    /// Target of the latest DragSoft, used as the next slide's start point; Init sets it to 0 after
    /// resetting the panel.
    /// </summary>
    private float curMomentumX = 0f;

    //---------------------------------------------------------------------------
    // 생명주기 함수들
    //---------------------------------------------------------------------------
    private void Awake()
    {
        // Starts hidden; AddUI registers the object under LobbyScene.TrainingEquip only when a
        // LobbySceneBase instance already exists.
        gameObject.SetActive(false);

        if (null != LobbySceneBase.instance)
        {
            LobbySceneBase.instance.AddUI(LobbyScene.TrainingEquip, this.gameObject);
        }

        FindTrainingEquipSlot();

        // Init is bound by its name as a string, so renaming it breaks the binding without a
        // compile error; the listener stays while the object is inactive.
        EventManager.AddEventListener(GlobalEvents.UI_SELECT_TRAINING_EQUIP, this, "Init");
    }

    /// <summary>
    /// Removes spawned effects as OnDisable does, and only here unsubscribes from EventManager, so
    /// hidden screens still receive Init.
    /// </summary>
    private void OnDestroy()
    {
        if (null != bgBottomEff_.prefab)
        {
            bgBottomEff_.Destroy();
        }

        if (null != changeModelEff_.prefab)
        {
            changeModelEff_.Destroy();
        }

        for (int i = 0; i < changeModelBoomEff_.Length; ++i)
        {
            if (null != changeModelBoomEff_[i].prefab)
            {
                changeModelBoomEff_[i].Destroy();
            }
        }
               
        EventManager.RemoveEventListener(this);
    }
    
    /// <summary>
    /// Clearing both flags keeps a screen closed mid-transformation from refusing Escape or
    /// reporting the effect as running when reopened.
    /// </summary>
    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);


		isShowingResultEff_ = false;

        CommonConst.IsTrainingEffectStart = false;
        
		for (int i = 0;  i < slotList_.Count; ++i)
		{
			TrainingSlot slot = slotList_[i];
			if( null != slot ) slot.EnablePath(0);
		}        
    }

    /// <summary>
    /// Destroys effect instances only where a prefab exists; deactivating the object also stops
    /// this component's coroutines, so a transformation interrupted here never reaches
    /// ShowResultPopupSkill.
    /// </summary>
    private void OnDisable()
    {
        if (null != bgBottomEff_.prefab)
        {
            bgBottomEff_.Destroy();
        }

        if (null != changeModelEff_.prefab)
        {
            changeModelEff_.Destroy();
        }

        for (int i = 0; i < changeModelBoomEff_.Length; ++i)
        {
            if (null != changeModelBoomEff_[i].prefab)
            {
                changeModelBoomEff_[i].Destroy();
            }
        }

        LobbySceneBase.RemoveEscapeUI(this);

		for (int i = 0;  i < slotList_.Count; ++i)
		{
			TrainingSlot slot = slotList_[i];
			if( null != slot ) slot.DisablePath();
		}
    }

    //---------------------------------------------------------------------------
    // 인터페이스 함수들
    //---------------------------------------------------------------------------
	public bool OnEscapeMessage()
    {
		// While the transformation plays, Escape is ignored and false is returned; otherwise the
		// lobby returns to its previous scene and true is returned.
		if (isShowingResultEff_)
			return false;

        LobbySceneBase.instance.SwitchToPrevScene();
        return true;
    }

    //---------------------------------------------------------------------------
    // 기타 함수들
    //---------------------------------------------------------------------------
    private void FindTrainingEquipSlot()
    {
        Transform obj;
        // Children without a TrainingSlot are skipped, so a slotList_ index can differ from the
        // child index.
        for (int i = 0; i < rootSlotList_.childCount; ++i)
        {
            obj = rootSlotList_.GetChild(i);
            TrainingSlot trainingSlot = obj.GetComponent<TrainingSlot>();
            if (null != trainingSlot)
            {
                // Each slot reports clicks to OnClickSlot with its step and itself.
                trainingSlot.SetListener(OnClickSlot);
                slotList_.Add(trainingSlot);
            }
        }
    }

    /// <summary>
    /// skillList is not used here. Order matters: the character fields and CommonConst.EQUIPSLOT
    /// are set first, because PlayBGEffect, UpdateUI, DragTarget and UpdateEquipment at the end all
    /// read them.
    /// </summary>
    private void Init( CharacterData charData, List<CharacterSkillIcon> skillList)
    {
        selectedCharData_ = charData;
        selectCharId = charData.character;
        selectedSlot_ = null;

        // e.g. character id 12 loads ui/bg/enchantBg_EC_12.png.
        texBg_.mainTexture = AssetBundleLoader.Load<Texture>("ui/bg/enchantBg_EC_" + selectCharId + ".png");

        if (selectedCharData_ != null)
            SharedData.nowSelectCharGroup = selectedCharData_.characterGroup;


        if (null != rootStepListPanel_)
        {
            rootStepListPanel_.gameObject.SetActive(true);
        }

        // Preloads the c image and keeps it hidden; Show_Add_MU_Skill swaps in the image for the
        // reached step before showing it.
        string effTextureBaseStr = BG_MOOSIN_IMG + selectCharId;

        Texture color = null;  
        Texture alpha = null;

        color = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "c.png");
        alpha = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "c_alpha.png");

        textureEffect.mainTexture = color;
        textureEffect.alphaTexture = alpha;

        textureEffect.gameObject.SetActive(false);

        ///////////////////////////
        // 방어구 종류 선택
        for (int i = 0; i < 5; i++)
        {
            _EquipmentSlot[i].SetSelect(false);
        }

        // Every newly chosen character starts on the sub-category of its WEAPON item type, mapped
        // to the _EquipmentSlot index to highlight.
        CommonConst.EQUIPSLOT = CharacterDataManager.GetSubCategory(selectedCharData_.characterClass, EQUIP_ITEM_TYPE.WEAPON);
        slotArrey_ = CommonUtil.GetTrainingEquipSlotIndex(CommonConst.EQUIPSLOT);

        _EquipmentSlot[slotArrey_].SetSelect(true);

        if (null != _sprSlotBg)
        {
            // Atlas 1 is set first so atlas 2 from an earlier nature character does not carry
            // over; a character matching no branch keeps the previous sprite name.
            if(enchantEastUI_Atlas_1 != null) _sprSlotBg.atlas = enchantEastUI_Atlas_1;

            // Flags are tested in this order, so a character with several flags gets the first
            // match.
            if (selectedCharData_.isOrientalCharacter)
            {
                // 동방 캐릭터
                _sprSlotBg.spriteName = "frame_EE";
            }
            else if (selectedCharData_.isDestructionCharacter)
            {
                // 파괴 캐릭터
                _sprSlotBg.spriteName = "frame_EE2";
            }
            else if (selectedCharData_.isDimentionalCharacter)
            {
                // 차원 캐릭터
                _sprSlotBg.spriteName = "frame_EEE2";
            }
            else if (selectedCharData_.isNatureCharacter && enchantEastUI_Atlas_2 != null)
            {
                // 자연 캐릭터
                _sprSlotBg.atlas = enchantEastUI_Atlas_2;

                _sprSlotBg.spriteName = "frame_EEEE2";
            }
        }

        ///////////////////////////
        if (null != dragPanel_)
        {
            // Panel and curMomentumX both go back to the start so DragTarget's slide begins from
            // the reset position.
            dragPanel_.ResetPosition();
        }

        curMomentumX = 0f;

        PlayBGEffect();
        UpdateUI();        
        DragTarget();
        UpdateEquipment();
    }

    private void OnClickSlot(int step, TrainingSlot slot)
    {
		// A null result opens nothing and leaves selectedSlot_ unchanged.
		curTrainingStepUpData = EquipDataManager.instance.GetEquipStepUpData(selectCharId, (int)CommonConst.EQUIPSLOT, step);

        if (curTrainingStepUpData != null)
        {
            // Remembered so ShowResultPopup and ShowResultPopupSkill can play this slot's
            // completion effect.
            selectedSlot_ = slot;
            TrainingEquipStepUpPopup.Show(ref selectedCharData_,
                                          ref curTrainingStepUpData,
                                          slot.Type,
                                          slot.State,
                                          CommonConst.EQUIPSLOT,
                                          OnEnchantCompleteListener, slotArrey_);
        }
    }

    /// <summary>
    /// Callback from the step-up popup: refreshes jade counts, then restarts ShowResultPopup by
    /// name so a repeated call does not run two copies.
    /// </summary>
    private void OnEnchantCompleteListener()
    {
        UpdateTicketQty();

        StopCoroutine("ShowResultPopup");
        StartCoroutine("ShowResultPopup");
    }    

    private void PlayBGEffect()
    {
        // Prefab is cleared after Destroy so Play loads the per-character bundle, e.g. id 12 gives
        // ui_effect_training_BG_12.prefab.
        if(null != bgBottomEff_.prefab)
        {
            bgBottomEff_.Destroy();
            bgBottomEff_.prefab = null;
        }

        string bundlePath = string.Format("{0}_{1}.prefab", BG_BOTTOM_EFF_BASE, selectCharId);
        bgBottomEff_.prefabBundlePath = bundlePath;
        bgBottomEff_.Play();
    }

    //---------------------------------------------------------------------------
    // UI갱신 관련
    //---------------------------------------------------------------------------
    private void UpdateUI()
    {
        // Hides the skip button, which also shows the equipment panel, before rebuilding slots and
        // counters.
        SetSkipButtonActive(false);
        UpdateSlot();
        UpdateTicketQty();
    }

    private void UpdateTicketQty()
    {
        // Format #,###0 groups thousands and prints 0 for zero, e.g. 12345 shows as 12,345.
        m_OrientalTileECjade.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EC_PartronSaintJade));
        m_OrientalTileEECjade.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEC_DestructionJade));
        m_OrientalTileEEECjade.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEC_DimentionalJade));
        m_OrientalTileEEEECjade.text = string.Format("{0:#,###0}", FriendManager.instance.myData.GetMaterialQty(CommonConst.EEEEC_NatureJade));
    }

    void UpdateEquipment()
    {
        // i is cast to EQUIP_ITEM_TYPE, so _EquipmentSlot order follows that enum's values 0 to 4;
        // each slot gets OnClickEquipSlot as its click handler.
        for (int i = 0; i < 5; i++)
        {
            E_SUB_CATE baseEqipType = CharacterDataManager.GetSubCategory(selectedCharData_.characterClass, (EQUIP_ITEM_TYPE)i);
            // 장착중인 방어구 정보
            _EquipmentSlot[i].SetItemEqTraining(1, selectedCharData_, true, OnClickEquipSlot, i, baseEqipType);
        }
    }

    /// <summary>
    /// Switches the shared slot, moves the highlight, rebuilds slots and counters and scrolls;
    /// PlayBGEffect and UpdateEquipment are not rerun because neither reads CommonConst.EQUIPSLOT.
    /// </summary>
    void OnClickEquipSlot(E_SUB_CATE type)
    {
        ///////////////////////////
        // 방어구 종류 선택
        for (int i = 0; i < 5; i++)
        {
            _EquipmentSlot[i].SetSelect(false);
        }

        // 장착중인 장비를 현재 슬롯에 표시
        CommonConst.EQUIPSLOT = type;
        slotArrey_ = CommonUtil.GetTrainingEquipSlotIndex(CommonConst.EQUIPSLOT);
        _EquipmentSlot[slotArrey_].SetSelect(true);
        ///////////////////////////

        UpdateUI();
        DragTarget();
    }

    /// <summary>
    /// Finds the slot whose slotLevel equals the first enchant level of the current dan and scrolls
    /// it into line with firstSlot_. With firstSlot_ at x 0 and that slot at x 752, the offset is
    /// -752, and -752 / 1504 * -1 gives a target of 0.5. Level 0 or no matching slot gives target
    /// 0.
    /// </summary>
    private void DragTarget()
    {
        tempPos.Set(0f, 0f, 0f);

		int level = CommonUtil.GetTrainingEquipEnchantLv(selectedCharData_, CommonConst.EQUIPSLOT);
        if (0 < level)
        {
			// 슬롯 단계
            int dan = EquipTrainingDataManager.GetDan(selectCharId, level, CommonConst.EQUIPSLOT);
            int targetLv = EquipTrainingDataManager.GetEnchantLv(selectCharId, dan, CommonConst.EQUIPSLOT);
                    
            // Find returns the first slot with that level, or null.
            TrainingSlot slot = slotList_.Find(arg => arg.slotLevel == targetLv);
            if (null != slot)
            {
                tempPos.x = firstSlot_.transform.localPosition.x - slot.transform.localPosition.x;
            }
        }

        StartCoroutine(DragSoft(curMomentumX, tempPos.x / 1504.0f * -1.0f));
    }

    //---------------------------------------------------------------------------
    // 연출
    //---------------------------------------------------------------------------
    private IEnumerator DragSoft(float from, float to)
    {
        // Set before the slide runs, so a slide the user interrupts still counts as reaching its
        // target for the next DragTarget.
        curMomentumX = to;
        float _remainTime = 0f;
        WaitForFixedUpdate delay = new WaitForFixedUpdate();
        // Lerps over one second of Time.deltaTime, waiting for fixed updates between steps, and
        // stops at once when the user starts dragging.
        while (_remainTime < 1f)
        {
            float x = Mathf.Lerp(from, to, _remainTime / 1f);
            if(dragPanel_.isDragging)
            {
                break;
            }

            _remainTime += Time.deltaTime;
            dragPanel_.SetDragAmount(x, 0f, false);

            yield return delay;
        }

        yield return null;
    }

    //---------------------------------------------------------------------------
    // 슬롯에 관련된 함수들
    //---------------------------------------------------------------------------
    private void UpdateSlot()
    {
		// Every slot is cleared and rebuilt for the next level, level + 1; at T_E_LV_3 each slot
		// is then updated with its own 1-based position instead.
		int level = CommonUtil.GetTrainingEquipEnchantLv(selectedCharData_, CommonConst.EQUIPSLOT);
        for (int i = 0; i < slotList_.Count; ++i)
        {
            slotList_[i].DestroyEffect();
            slotList_[i].DestroySlot();
            slotList_[i].UpdateData(selectCharId, level + 1);
        }

		if( level == CommonConst.T_E_LV_3)
		{
			for (int i = 0; i < slotList_.Count; ++i)
			{
				slotList_[i].AllUpdate(selectCharId, i + 1);
			}
		}
    }    

    //---------------------------------------------------------------------------
    // 강화 완료후 연출
    //---------------------------------------------------------------------------
    private IEnumerator ShowResultPopup()
    {
        // Closes the step-up popup, opens the NOMAL result with SetResultOkBtn as its OK callback,
        // and waits a frame before the slot's sound and completion effect.
        TrainingEquipStepUpPopup.instance.OnClickClose();
        TrainingEquipStepUpResultPopup.Show(ref selectedCharData_, ref curTrainingStepUpData, RESULT_TYPE.NOMAL, SetResultOkBtn);
        yield return null;

        if (null != selectedSlot_)
        {
            AudioManager.PlaySFX("training_slot_result");
            selectedSlot_.PlayCompleteEffect();
        }
    }

    private IEnumerator ShowResultPopupSkill()
    {
        // Final step of the transformation, reached from RoutineChangeModel or OnSkip; the
        // ADDSKILL popup gets no callback.
        SetSkipButtonActive(false);
        if (null != selectedSlot_)
        {
            AudioManager.PlaySFX("training_slot_result");
            selectedSlot_.PlayCompleteEffect();
        }

        yield return new WaitForSeconds(0.5f);
		isShowingResultEff_ = false;

        TrainingEquipStepUpResultPopup.Show(ref selectedCharData_, ref curTrainingStepUpData, RESULT_TYPE.ADDSKILL, null);
    }

    //---------------------------------------------------------------------------
    // 갱신
    //---------------------------------------------------------------------------
    private void SetResultOkBtn(int slot, int lv)
    {
        // OK callback of the normal result popup with a changeslotBoom index and the reached level
        // lv. Refreshes the slot just completed, index level - 1, and the next, index level, each
        // only when its test passes: with level 2 it updates slotList_[1] if 1 is below T_E_LV_3
        // and slotList_[2] if 2 is below it.
        SetSkipButtonActive(false);        

        int level = CommonUtil.GetTrainingEquipEnchantLv(selectedCharData_, CommonConst.EQUIPSLOT);

        if ( level - 1 < CommonConst.T_E_LV_3)
        {
            slotList_[level - 1].UpdateData(selectCharId, level + 1);
        }
        if( level < CommonConst.T_E_LV_3)
        {
            slotList_[level].UpdateData(selectCharId, level + 1);
        }

		// At the top level every slot is updated after a 0.3 s delay by Routin_AllUpdate.
		if (level == CommonConst.T_E_LV_3)
		{
			StopCoroutine("Routin_AllUpdate");
			StartCoroutine("Routin_AllUpdate");
		}

        //특별한 처리
        if (0 != CommonUtil.GetTrainingEquipAll(selectedCharData_, lv))
        {
			// Set as the transformation starts, so Escape is blocked until ShowResultPopupSkill
			// clears it.
			isShowingResultEff_ = true;
            // Non-zero from GetTrainingEquipAll for lv starts the transformation; Escape stays
            // blocked until ShowResultPopupSkill.
            Show_Add_MU_Skill(lv);
        }

        // Equipment icons refresh at once, even while the transformation plays.
        UpdateEquipment();

        //스킬 슬롯 배치 애니메이션        
        if ( lv == CommonConst.T_E_LV_1 || lv == CommonConst.T_E_LV_2 || lv == CommonConst.T_E_LV_3 )
        {
            // slot must be a valid changeslotBoom index.
            StopCoroutine("RoutineChangeSlot");
            StartCoroutine("RoutineChangeSlot", slot);
        }
    }

	private IEnumerator Routin_AllUpdate()
	{
        //여기서 2가지 문제점 발견
        //1. 단계가 오브젝트 애니메이션이 플레이중에 바뀌지 않아야한다.(UI연출상)
        //2. 단계가 바뀌어도 데이터를 건드리지 않아야한다.(ex 데이터는 3단게로 표시하나, 효과는 1,2보너스 만 플레이 되어야함)
        yield return new WaitForSeconds(0.3f);

        // Same per-position update as UpdateSlot's top-level branch, run after the delay.
        for (int i = 0; i < slotList_.Count; ++i)
        {
            slotList_[i].AllUpdate(selectCharId, i + 1);
        }
    }

	/// <summary>
	/// Hides the step list, shows the effect root and the image for the reached step: d for
	/// T_E_LV_3, c for T_E_LV_2, b for any other lv. A texture that fails to load leaves the
	/// previous one in place.
	/// </summary>
	private void Show_Add_MU_Skill(int lv)
    {
        AudioManager.PlaySFX("training_change_model");

        // 외형이 변하는 부분
        rootStepListPanel_.gameObject.SetActive(false);
        Effect_.gameObject.SetActive(true);

        string effTextureBaseStr = BG_MOOSIN_IMG + selectCharId;

        Texture color = null;
        Texture alpha = null;

        if (CommonConst.T_E_LV_3 == lv)
        {
            color = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "d.png");
            alpha = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "d_alpha.png");
        }
        else if (CommonConst.T_E_LV_2 == lv)
        {
            color = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "c.png");
            alpha = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "c_alpha.png");
        }
        else
        {
            color = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "b.png");
            alpha = AssetBundleLoader.Load<Texture>(effTextureBaseStr + "b_alpha.png");
        }

        if (null != color)
        {
            textureEffect.mainTexture = color;
        }

        if (null != alpha)
        {
            textureEffect.alphaTexture = alpha;
        }

        textureEffect.gameObject.SetActive(true);

        StopCoroutine("RoutineChangeModel");
        StartCoroutine("RoutineChangeModel");
    }    

    //---------------------------------------------------------------------------
    //연출 루틴
    //---------------------------------------------------------------------------
    private IEnumerator RoutineChangeModel()
    {
        // Timeline: skip button on and beams restarted, 2.1 s later the model change effect plays,
        // 1.5 s after that the screen is restored and ShowResultPopupSkill runs.
        SetSkipButtonActive(true);

        // An existing instance is destroyed first so Play starts a fresh one.
        for (int i = 0; i < changeModelBoomEff_.Length; ++i)
        {
            if (null != changeModelBoomEff_[i].prefab)
            {
                changeModelBoomEff_[i].Destroy();
            }
            changeModelBoomEff_[i].Play();
        }

        yield return new WaitForSeconds(2.1f);

        if (null != changeModelEff_.prefab)
        {
            changeModelEff_.Destroy();
        }
        changeModelEff_.gameObject.SetActive(true);
        changeModelEff_.Play();

        yield return new WaitForSeconds(1.5f);

        changeModelEff_.gameObject.SetActive(false);
        Effect_.gameObject.SetActive(false);        
        rootStepListPanel_.gameObject.SetActive(true);
		textureEffect.gameObject.SetActive(false);

        StopCoroutine("ShowResultPopupSkill");
        StartCoroutine("ShowResultPopupSkill");
    }    

    private IEnumerator RoutineChangeSlot(int slot)
    {
        // Shows the burst on changeslotBoom[slot], replays it from a fresh instance and hides it
        // after 1.5 seconds.
        changeslotBoom[slot].gameObject.SetActive(true);

        if (null != changeslotBoom[slot].prefab)
        {
            changeslotBoom[slot].Destroy();
        }
        changeslotBoom[slot].Play();

        yield return new WaitForSeconds(1.5f);

        changeslotBoom[slot].gameObject.SetActive(false);
    }

    //---------------------------------------------------------------------------
    // 터치 대응
    //---------------------------------------------------------------------------
    [NGUIEventHandler]
    void OnSkip()
    {
        // Cuts the transformation short: stops the routine and its effects, restores the same
        // visibility RoutineChangeModel leaves, then runs ShowResultPopupSkill, so the ADDSKILL
        // popup still opens.
        SetSkipButtonActive(false);
        NGUITools.StopSound();

        // 강제 종료시킨다
        StopCoroutine("RoutineChangeModel");

        for (int i = 0; i < changeModelBoomEff_.Length; ++i)
        {
            changeModelBoomEff_[i].Stop();
        }
        changeModelEff_.Stop();

        changeModelEff_.gameObject.SetActive(false);
        Effect_.gameObject.SetActive(false);
        rootStepListPanel_.gameObject.SetActive(true);
        textureEffect.gameObject.SetActive(false);

        StopCoroutine("ShowResultPopupSkill");
        StartCoroutine("ShowResultPopupSkill");
    }

    //---------------------------------------------------------------------------
    // 기타
    //---------------------------------------------------------------------------
    void SetSkipButtonActive(bool isActive)
    {
        // The skip button can appear only when IsTutorialPlaying(TUTORIAL_STEP.NONE) is true; the
        // equipment panel is always the opposite of isActive.
        if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.NONE))
        {
            _skipButtonObj.SetActive(isActive);
        }
        else
        {
            _skipButtonObj.SetActive(false);
        }

        _EquipSlotPanel.gameObject.SetActive(!isActive);

        CommonConst.IsTrainingEffectStart = isActive;
    }
}
