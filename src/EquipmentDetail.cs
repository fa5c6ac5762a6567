/*
 * Shows one inventory equipment item in a detail panel and turns its buttons into server requests
 * or enchant-scene switches. SetData stores the item, its EquipData and the target character
 * serial, then UpdateUI fills the sections top to bottom. It passes a running Y down the chain so
 * each visible block sits below the one before, then sizes the backgrounds from where the last
 * block landed. UpdateButton writes a BUTTON_TYPE into each button's click message for
 * OnClickButton to dispatch. Requests go through WWWUtil with callback names on this gameObject,
 * and the handlers parse the JSON stream, update FriendManager and dispatch UI events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentDetail")]
public class EquipmentDetail : MonoBehaviour
{
	/// <summary>
	/// Values are cast to int and stored in each button's click message, then cast back in
	/// OnClickButton, so the member order must stay fixed. NONE (0) matches no case there, so a
	/// click on a button holding it does nothing.
	/// </summary>
	private enum BUTTON_TYPE
	{
		NONE,
		DECOMPOSE,
		EQUIP,
		UNEQUIP,
		ENCHANT,
		EVOLVE,
		BEYOND,
		GROW,
		IMMORTAL_BEYOND,
		OPTIONCHANGE,
	}

	/// <summary>
	/// Shown only for raid character equipment, and hidden again for character-equipment grade by
	/// WhereUseButtonHide. The enabled state of optionChangeButton follows the item's lock.
	/// </summary>
	[UnityEngine.HeaderAttribute("for Option Change Popup...")]
	public GameObject optionChangeButtonObj;
	public UIButton optionChangeButton;

	/// <summary>
	/// Toggled by WhereUsePopupToggle, which fills whereUsePopupText and switches between
	/// info_detail and notUseEquipmentText. whereUsePopupButton is shown only for
	/// character-equipment grade.
	/// </summary>
	[UnityEngine.SpaceAttribute(20f)]
	public GameObject whereUsePopup;
	public GameObject whereUsePopupButton;

	public UILabel whereUsePopupText;
	public GameObject info_detail;
	public GameObject notUseEquipmentText;

    /// <summary>
    /// When set, UpdateUISizeAndPosition stretches both background sprites down to the required
    /// block. resize_offset is subtracted from the inner height and resize_offset2 is added to the
    /// outer height.
    /// </summary>
    public bool is_UI_Resize;
	[UnityEngine.TooltipAttribute("_sprite_inner_back 크기 옵셋")]
	public int resize_offset;
	[UnityEngine.TooltipAttribute("_sprite_outer_back 크기 옵셋")]
	public int resize_offset2;

	/// <summary>
	/// When set, positoinCenterObject is moved so the resized outer background stays centred.
	/// GetPositionCenterObjectY reads or writes the same local Y.
	/// </summary>
	public bool is_UI_PositionCenter;
	public GameObject positoinCenterObject;
 
	/// <summary>
	/// Both accessors read positoinCenterObject directly, with no null check.
	/// </summary>
	public float GetPositionCenterObjectY
	{
		get {return positoinCenterObject.transform.localPosition.y;}
		set {positoinCenterObject.transform.SetLocalPositionY(value);}
	}

	public UISprite _sprite_inner_back;
	public UISprite _sprite_outer_back;

	public UITexture m_textureIcon;					// 아이콘
	public UISprite _spriteLocker;					// 잠금 스프라이트
    public UISprite _buttonSpriteLocker;            // 잠금 버튼 스프라이트
	public UILabel m_label_IconEnchantLv;			// 아이콘 옆 강화 단계
	public GameObject m_objectEquiped;				// 장착 표시용 아이콘
	public UIEquipGrade m_equipGrade;				// 장비 등급
	public UILabel m_labelName;						// 이름
	public UILabel m_labelEnchantLevel;				// 강화 레벨
	public UISlider m_Enchant_Slider;				// 강화 슬라이더
	public UILabel m_labelEnchant_Slider;			// 강화 경험치
	public UILabel m_labelBaseValue;				// 기본값

	public UILabel m_objectSpecial;					// 특수 옵션

	public TextAnchor m_skillIconTooltip_Anchor = TextAnchor.UpperRight;
	public UITexture m_textureSkillIcon;			// 스킬 아이콘           
	/// <summary>
	/// Kept after UpdateSkillInfo so ClickSkillIcon can show its tooltip; null when the item has no
	/// exclusive skill.
	/// </summary>
	private MyCharacterSkillData _skillData;		// 스킬 데이터

	public TextAnchor m_SetIconTooltip_Anchor = TextAnchor.UpperRight;
	/// <summary>
	/// These four set arrays are indexed in parallel. Icons and disable sprites are indexed by set
	/// member, and option labels by set option, so each array needs at least as many entries as the
	/// largest set shown.
	/// </summary>
	public UITexture[] m_textureSetIcons;			// 셋 아이템 아이콘
	public UISprite[] m_sprite_DisableIcons;		// 셋 아이템 아이콘 비활성 일때
	public UILabel[] m_labelSetOptions_static;		// 셋 아이템 n세트 효과 
	public UILabel[] m_labelSetOptions_desc;		// 셋 아이템 옵션 설명

	public UILabel m_label_Required;				// 필수 정보

	public GameObject m_gameObjLockStateNotice;		// 아이템 잠금 상태 변화 알림

	/// <summary>
	/// Section roots that the Update* layout methods move vertically. The final Y of
	/// m_Object_Required drives the background resize.
	/// </summary>
	public GameObject m_Object_Base;
	public GameObject m_Object_Special;
	public GameObject m_Object_Skill;
	public GameObject m_Object_Set;
	public GameObject m_Object_Required;

	/// <summary>
	/// Slot 0 is decompose, 1 is equip or unequip, 2 is enchant, grow, evolve or beyond, and 3 is
	/// immortal beyond. The three arrays share indexes, and slots 0 to 2 are updated only when all
	/// three entries are assigned.
	/// </summary>
	public UIButton[] m_buttons = new UIButton[4];			// 장비 탈부착 및 분해, 강화 버튼
	public UILabel[] m_labelButtons = new UILabel[4];		// 버튼 라벨
	public ClickMessageToParentInt[] m_buttonClickMessages = new ClickMessageToParentInt[4];	// 버튼 클릭 이벤트
	/// <summary>
	/// -1 means there is no target character. In that case the equip button is disabled, and the
	/// enchant flows set EnchantMain.CSN to 0 instead of hiding character info.
	/// </summary>
	private long m_csn = -1;								// 장착대상 csn

	public float iconSize = 37f;							// 버튼 아이콘 크기
	/// <summary>
	/// Gap in local units left below each stacked section.
	/// </summary>
	float optionOffset = 10f;

	private InventoryData m_Equiped_InventoryData;
	private EquipData m_Equiped_EquipData;

	/// <summary>
	/// A disabled button still receives this click, so that case shows an explanatory tooltip above
	/// the button instead of opening the popup. Otherwise the option change popup opens for the
	/// same item and character, and the detail popup is closed if it is showing.
	/// </summary>
	void OnClickOptionChangeButton()
	{
		if ( !optionChangeButton.isEnabled )
		{
            UnityEngine.Vector3 tooltipPos = this.optionChangeButtonObj.transform.position;
			TooltipUI.Show(Localization.Localize("RAID_EQUIP_CHANGE_OPTION2"), string.Empty, tooltipPos.x, tooltipPos.y, 0f, TextAnchor.LowerCenter, 1f);
			return;
		}

        // call popup
		RaidEquipOptionChangePopup.Show(m_Equiped_InventoryData, m_csn);

		{
			if (EquipmentDetailPopup.IsShow())
					EquipmentDetailPopup.instance.OnClickClose();
		}
	}

	void Start ()
	{
	}

	/// <summary>
	/// Entry point. data must not be null, since data.data is read at once. WhereUseButtonHide runs
	/// after UpdateUI, so for character-equipment grade its hiding of the option change button
	/// overrides UpdateUI's raid-equipment check.
	/// </summary>
	public void SetData(InventoryData data, long csn)
	{
		m_Equiped_InventoryData = data;
		m_Equiped_EquipData = data.data;
		m_csn = csn;

		UpdateUI();
		WhereUseButtonHide();
	}

	public void Hide()
	{
		EquipmentDetailPopup.instance.Hide();
	}

	/// <summary>
	/// Each Update* call takes the Y where its block should start and returns the Y just below it;
	/// a hidden block returns its input unchanged. Example: a base root at -50 with a 40-high label
	/// gives -100, and a 30-high special label placed there gives -140. With no skill or set block,
	/// the required block then lands at -140. UpdateButton and the resize must come last, because
	/// the resize reads the required block's final position.
	/// </summary>
	void UpdateUI()
	{
		// 옵션 변경 버튼은 레이드 장비에만 보이기
		if( this.optionChangeButtonObj != null )
		{
			if( this.m_Equiped_EquipData.isRaidCharacterEquipment )
			{// 레이드 장비는 보이기
				this.optionChangeButtonObj.SetActive( true );
			}
			else
			{
				this.optionChangeButtonObj.SetActive( false );
			}
		}

		UpdateBaseInfo();
		float height = UpdateBaseDesc();
		height = UpdateSpecialInfo(height);
		height = UpdateSkillInfo(height);
		height = UpdateSetInfo(height);
		height = UpdateRequired(height);
		UpdateButton();
        UpdateUISizeAndPosition();
	}

	/// <summary>
	/// Fills the icon, name, grade, equipped and lock markers and the enchant bar from the stored
	/// item. Every widget is optional and is skipped when unassigned. A negative enchant_lv hides
	/// both enchant labels.
	/// </summary>
	void UpdateBaseInfo()
	{
		if (null != m_textureIcon)
		{
			CommonUtil.SetExtendEquipTexture(m_textureIcon, m_Equiped_EquipData.iconpath);
		}

		if (null != m_labelName)
		{
			m_labelName.text = m_Equiped_EquipData.name;
		}

		if (0 <= m_Equiped_InventoryData.enchant_lv)
		{
			// The text is built once and written to both the name-side and the icon-side enchant
			// labels.
			StringBuilder temp = new StringBuilder(256);
			
			// ex): +10
			temp.AppendFormat("+{0}", m_Equiped_InventoryData.enchant_lv);

			if (null != m_labelEnchantLevel)
			{
				m_labelEnchantLevel.text = temp.ToString();
				m_labelEnchantLevel.gameObject.SetActive(true);
			}

			if (null != m_label_IconEnchantLv)
			{
				m_label_IconEnchantLv.text = temp.ToString();
				m_label_IconEnchantLv.gameObject.SetActive(true);
			}
		}
		else
		{
			if (null != m_labelEnchantLevel)
			{
				m_labelEnchantLevel.gameObject.SetActive(false);
			}

			if (null != m_label_IconEnchantLv)
			{
				m_label_IconEnchantLv.gameObject.SetActive(false);
			}
		}
	
		if (null != m_equipGrade)
		{
			m_equipGrade.Init((int)m_Equiped_EquipData.grade);
		}
		
		if (null != m_objectEquiped)
		{
			m_objectEquiped.gameObject.SetActive(m_Equiped_InventoryData.equipped);
		}

		if( _spriteLocker != null )
		{
			_spriteLocker.gameObject.SetActive(m_Equiped_InventoryData.locked);
		}

		if (null != m_labelEnchant_Slider  &&  null != m_Enchant_Slider)
		{
			// 엔소프트 장비, 고대 장비면 강화 bar를 없애준다.
			if (m_Equiped_EquipData.isAncient || m_Equiped_EquipData.isNCSoftEquipments)
			{
				m_Enchant_Slider.gameObject.SetActive(false);
			}
			else
			{
				// Below the cap for its kind, the bar shows progress toward the next level; at or
				// above the cap it is full and reads MAX. Beyond equipment is checked against its
				// own separate cap.
				bool isActiveSlider = false;

				// 초월 상세 강화 횟수를 분리했기때문에 분리형 장비는 상세 강화 여부에 따라 ui레벨 설정을 다르게 해준다.
				if (m_Equiped_EquipData.isBeyond)
				{
					isActiveSlider = (m_Equiped_InventoryData.enchant_lv < CommonConst.MaxBeyondEquipmentEnchantLevel);
				}
				else
				{
					isActiveSlider = (m_Equiped_InventoryData.enchant_lv < CommonConst.MaxEquipmentEnchantLevel);
				}

				if (isActiveSlider)
				{
					int maxExp = CommonUtil.GetEquipCurMaxExp(
						(int)m_Equiped_InventoryData.grade,
						m_Equiped_InventoryData.enchant_lv,
						m_Equiped_InventoryData.limitLv);

					// Example: enchant_exp 30 with maxExp 120 gives value 0.25 and text '30/120'.
					// The cast to float keeps the division from truncating to 0.
					m_Enchant_Slider.value = (float)m_Equiped_InventoryData.enchant_exp / maxExp;
					m_labelEnchant_Slider.text = string.Format("{0}/{1}", m_Equiped_InventoryData.enchant_exp, maxExp);
					m_Enchant_Slider.gameObject.SetActive(true);
				}
				else
				{
					m_Enchant_Slider.value = 1f;
					m_labelEnchant_Slider.text = "MAX";
					m_Enchant_Slider.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Starts the layout chain. The returned Y is the base block's top, minus the base label's
	/// height, minus the gap. When BaseInfo returns empty, the label keeps its previous text and
	/// height.
	/// </summary>
	float UpdateBaseDesc()
	{
		string desc_head = EquipData.BaseInfo( m_Equiped_EquipData, m_Equiped_InventoryData.enchant_lv );
		
		if (!string.IsNullOrEmpty(desc_head))
		{
			m_labelBaseValue.text = desc_head;
		}
		
		return m_Object_Base.transform.localPosition.y - m_labelBaseValue.height - optionOffset;
	}

	/// <summary>
	/// When there is special text, shows the special block at the given Y and returns the Y below
	/// its label. Otherwise it hides the block, clears the label and passes the Y through.
	/// </summary>
	float UpdateSpecialInfo(float height)
	{
		string desc_special = EquipData.SpecialIfno( m_Equiped_EquipData );

		if( !string.IsNullOrEmpty(desc_special) )
		{
			m_objectSpecial.text = desc_special;
			m_Object_Special.SetActive(true);
			m_Object_Special.transform.SetLocalPositionY(height);
			
			return m_Object_Special.transform.localPosition.y - m_objectSpecial.height - optionOffset;
		}

		m_Object_Special.SetActive(false);
		m_objectSpecial.text = string.Empty;
		return height;
	}
	
	/// <summary>
	/// Looks for the first skill that carries an EXCLUSIVE entry, searching active, then passive,
	/// then leader skills. The result is kept in _skillData for the icon tooltip.
	/// </summary>
	float UpdateSkillInfo(float height)
	{
		MyCharacterSkillDatas dats = MyCharacterSkillDatas.CreateEquipSkillData(m_Equiped_EquipData.id, m_Equiped_EquipData.limitCharID, m_Equiped_EquipData.limitLv);
				
		_skillData = dats.m_activeSkills.Find((MyCharacterSkillData arg) => true == arg.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.EXCLUSIVE));
		if (_skillData ==  null) 
		{
			_skillData = dats.m_passiveSkills.Find((MyCharacterSkillData arg) => true == arg.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.EXCLUSIVE));
			if (_skillData == null) 
			{
				_skillData = dats.m_leaderSkills.Find((MyCharacterSkillData arg) => true == arg.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.EXCLUSIVE));
			}
		}
		dats.Clear();

		if (_skillData != null)
		{
			if (null != m_textureSkillIcon)
			{
				// The icon path is built from the exclusive entry's iconNumber with an 'E' suffix.
				// When loading fails, the previous texture stays.
				Texture iconTexture = AssetBundleLoader.Load<Texture>(string.Format("ui/passiveIcons/{0}E.png", _skillData.datas[CHAR_SKILL_DATA_TYPE.EXCLUSIVE].iconNumber));
				if (null != iconTexture)
				{
					m_textureSkillIcon.mainTexture = iconTexture;
				}
			}
			
			m_Object_Skill.transform.SetLocalPositionY(height);
			m_Object_Skill.SetActive(true);
			
			// The skill block's height comes from the icon texture, so m_textureSkillIcon must be
			// assigned here even though the load above checks it for null.
			return m_Object_Skill.transform.localPosition.y - m_textureSkillIcon.height - optionOffset;
		}
		
		m_Object_Skill.SetActive(false);
		return height;
	}

	/// <summary>
	/// Only items with setData show the set block. The method decides which member icons look owned
	/// and how many pieces count toward set bonuses. It then stacks the option labels and returns
	/// the Y below the icons and labels.
	/// </summary>
	float UpdateSetInfo(float height)
	{
		if (m_Equiped_InventoryData.setData != null)
		{
			for (int i = 0; i < m_textureSetIcons.Length; i++)
			{
				m_textureSetIcons[i].gameObject.SetActive(false);
				m_sprite_DisableIcons[i].gameObject.SetActive(false);
			}

			List<int> setEquipIDList = m_Equiped_InventoryData.setData.equipmentIDList;
			int setEquipCount = setEquipIDList.Count;			
			bool[] isEquipedIcon = new bool[setEquipCount];

			// An unequipped item is previewed as if only it were worn. The count is 1, and only
			// members matching its main, sub and event categories are lit.
			int equipedCount = 0;
			if (m_Equiped_InventoryData.equipped == false)
			{
				equipedCount = 1;
				for (int i = 0; i < setEquipIDList.Count; i++)
				{
					EquipData targetSetEquipdata = EquipDataManager.GetEquipData(setEquipIDList[i]);

					// 셋 구성품의 대분류, 소분류, 이벤트 구분분류가 같으면 같은 장비
					if (targetSetEquipdata.mainCate == m_Equiped_EquipData.mainCate &&
					    targetSetEquipdata.subCate == m_Equiped_EquipData.subCate &&
						targetSetEquipdata.subEventCate == m_Equiped_EquipData.subEventCate)
					{
						isEquipedIcon[i] = true;
					}
					else
					{
						isEquipedIcon[i] = false;
					}
				}
			}
			else
			{
				// For an equipped item, the count is the number of pieces the target character
				// wears with the same setOptionIndex. Each worn piece lights the first set member
				// with the same subCate. If the character is not found, the count stays 0 and no
				// icon is lit.
				CharacterData data = FriendManager.instance.GetMyCharacterData(m_csn);
				if(data != null)
				{
					Dictionary<int,List<EquipData>> cshEquips = data.GetEquipSetInfo(EQUIP_ITEM_TYPE.NONE);		// 캐릭터가 착용한 셋장비 정보

					int targetSetIndex = m_Equiped_EquipData.setOptionIndex;
					List<EquipData> setItemList = cshEquips.ContainsKey(targetSetIndex) ? cshEquips[targetSetIndex] : new List<EquipData>();
					equipedCount = cshEquips.ContainsKey(targetSetIndex) ? setItemList.Count : 0;

					for (int i = 0; i < setItemList.Count; i++)
					{
						for (int j = 0; j < setEquipIDList.Count; j++)
						{
							EquipData targetSetEquipdata = EquipDataManager.GetEquipData(setEquipIDList[j]);
							
							// 셋 구성품의 소분류가 같으면 같은 장비
							if (targetSetEquipdata.subCate == setItemList[i].subCate)
							{
								isEquipedIcon[j] = true;
								break;
							}
						}
					}
				}
			}

			// iconHeight comes from the first shown icon only; with no members it stays 0.
			float iconHeight = 0f;
			for (int i = 0; i < setEquipCount; i++)
			{
				m_textureSetIcons[i].gameObject.SetActive(true);
				CommonUtil.SetExtendEquipTexture(m_textureSetIcons[i], EquipDataManager.GetEquipData(setEquipIDList[i]).iconpath);
				m_sprite_DisableIcons[i].gameObject.SetActive(!isEquipedIcon[i]);

				if (iconHeight <= 0f)
				{
					iconHeight = m_textureSetIcons[i].height;
				}
			}

			for (int i = 0; i < m_labelSetOptions_desc.Length; i++)
			{
				m_labelSetOptions_desc[i].gameObject.SetActive(false);
			}


			string colorTag;
			// Description labels stack downward from -35 inside the set block. Each label sits
			// below the sum of the earlier heights plus 4 per label. Example: heights 20 and 30
			// place them at -35 and -59, leaving descHeightSum at 58.
			float descTitleHeight = -35f;
			float descHeightSum = 0f;
			
			List<SetAbilDataDetail> setOptionDataList = m_Equiped_InventoryData.setData.optionList;						//장비세트 효과 리스트
			
			for (int i = 0; i < setOptionDataList.Count; i++)
			{
				// An option is coloured active when the counted pieces reach its enableCondition.
				// Example: with 2 pieces, a 2-piece option is active and a 4-piece option is
				// greyed. The trailing [-] closes the colour tag.
				colorTag = (equipedCount >= setOptionDataList[i].enableCondition) ? "[C9FF10]" : "[515151]";
				m_labelSetOptions_static[i].text = Localization.Localize("EQUIPMENT_DETAIL_INFO_N_SET", colorTag, setOptionDataList[i].enableCondition);
				m_labelSetOptions_desc[i].text = string.Format("{0}{1}[-]", colorTag, setOptionDataList[i].desc_CarriageReturn);

				Vector3 descTitlePos = m_labelSetOptions_desc[i].transform.localPosition;
				m_labelSetOptions_desc[i].transform.SetLocalPositionY(descTitleHeight - descHeightSum);
				m_labelSetOptions_desc[i].gameObject.SetActive(true);
				descHeightSum += m_labelSetOptions_desc[i].height;
				descHeightSum += 4f;
			}
			
			m_Object_Set.transform.SetLocalPositionY(height);
			m_Object_Set.SetActive(true);
			
			// Example: a set block at -140 with icon height 40 and descHeightSum 58 gives
			// -140-40-58-8 = -246 for the required block.
			return m_Object_Set.transform.localPosition.y - iconHeight - descHeightSum - 8f;
		}
		
		m_Object_Set.SetActive(false);
		return height;
	}

	/// <summary>
	/// Writes the level and character requirement and places the required block at the given Y,
	/// returning that Y unchanged as the last step of the chain. A limitLv of 0 is shown as level
	/// 1, and limitCharID 0 shows the no-character text.
	/// </summary>
	float UpdateRequired(float height)
	{
		if (null != m_label_Required)
		{
			int limitLv = m_Equiped_EquipData.limitLv == 0 ? 1 : m_Equiped_EquipData.limitLv;
			int limitID = m_Equiped_EquipData.limitCharID;
			string limitName = string.Empty;
			if (m_Equiped_EquipData.limitCharID == 0)
			{
				limitName = Localization.Localize("EQUIPMENT_DETAIL_INFO_REQUIRED_CHARACTER_NONE");
			}
			else
			{
				limitName = CharacterDataManager.GetCharacterName(limitID, 0);
			}
			m_label_Required.text = Localization.Localize("EQUIPMENT_DETAIL_INFO_REQUIRED_LV", limitLv, limitName);
		}
		m_Object_Required.transform.SetLocalPositionY(height);
		
		return height;
	}
    /// <summary>
    /// Stretches the backgrounds down to the required block. The inner height is the distance from
    /// the inner sprite's Y down to the required Y, less resize_offset, and the outer height adds
    /// resize_offset2 instead. Example: required block at -246, inner sprite at 0 and offset 20
    /// give an inner height of 226.
    /// </summary>
    void UpdateUISizeAndPosition()
    {
        if ( is_UI_Resize )
        {
            _sprite_inner_back.height = Convert.ToInt32(-m_Object_Required.transform.localPosition.y + _sprite_inner_back.transform.localPosition.y - resize_offset);
            _sprite_outer_back.height = Convert.ToInt32(-m_Object_Required.transform.localPosition.y + _sprite_outer_back.transform.localPosition.y + resize_offset2);
        }

		if(is_UI_PositionCenter)
		{
            // Shifts the center object by half the height change, negated. The subtraction and
            // halving are integer maths, so an odd difference drops the half unit. Example: outer
            // height 366 gives (466-366)/2*-1 = -50.
            positoinCenterObject.transform.SetLocalPositionY(((466 -_sprite_outer_back.height) / 2) * -1);   // 466는 처음 _sprite_outer_back.height
		}
	}

	/// <summary>
	/// Sets visibility, label, click index and lock state for each button slot from the item's
	/// kind, enchant level and lock and from the target character. Decompose, option change, grow
	/// and immortal beyond are blocked for locked items through UpdateButtonByLockState. A plain
	/// enchant passes false there, so the lock never blocks it.
	/// </summary>
	void UpdateButton()
	{
		bool isOrbCharacter = true;

		if( _spriteLocker != null )
		{
			_spriteLocker.gameObject.SetActive(m_Equiped_InventoryData.locked);
		}

		if( _buttonSpriteLocker != null )
		{
			_buttonSpriteLocker.spriteName = m_Equiped_InventoryData.locked ? "img_lock" : "img_unlock";
		}

		if( optionChangeButton != null )
		{
			this.UpdateButtonByLockState(this.optionChangeButton, this.m_Equiped_InventoryData.locked);
		}

		// 분해 버튼
		if (null != m_buttons[0] && null != m_labelButtons[0] && null != m_buttonClickMessages[0])
		{
			// Decompose is shown only for unequipped items.
			m_buttons[0].gameObject.SetActive(!m_Equiped_InventoryData.equipped);

			m_labelButtons[0].text = Localization.LocalizeStatic("DECOMPOSE01");
			m_buttonClickMessages[0].index = (int)BUTTON_TYPE.DECOMPOSE;

			this.UpdateButtonByLockState(this.m_buttons[0], this.m_Equiped_InventoryData.locked);
		}

		// 장착 버튼
		if (null != m_buttons[1] && null != m_labelButtons[1] && null != m_buttonClickMessages[1])
		{
			// Without a target character the equip button is disabled. ClickEquip reads this
			// enabled flag to show a tooltip instead of equipping.
			m_buttons[1].enabled = (-1 != m_csn);
			m_buttons[1].SetState((-1 == m_csn) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);

			if (m_Equiped_InventoryData.equipped)
			{
				// 해제
				m_labelButtons[1].text = Localization.LocalizeStatic("COMMON105");
				m_buttonClickMessages[1].index = (int)BUTTON_TYPE.UNEQUIP;
			}
			else
			{
				// 장착
				m_labelButtons[1].text = Localization.LocalizeStatic("COMMON61");
				m_buttonClickMessages[1].index = (int)BUTTON_TYPE.EQUIP;
				if (-1 != m_csn)
				{
					// 팝업에서 넘겨받은 캐릭터 CSN이 있는(캐릭터 정보창)경우 - 장착 버튼 비활성,상태 체크
					if (m_Equiped_EquipData.isCharacterEquipment || m_Equiped_EquipData.isRaidCharacterEquipment)
					{
						CharacterData characterData = FriendManager.instance.GetMyCharacterData(m_csn);
						if (null != characterData)
						{
							// Character equipment must match the target character's id, and both
							// character and raid equipment need a limitLv no higher than the
							// character's level. Example: limitLv 60 on a level 55 character
							// disables the button.
							bool isNotMatchCharacter = false;
							bool isInValidSlot = false;
							if (m_Equiped_EquipData.isCharacterEquipment)
							{
								isNotMatchCharacter = (m_Equiped_EquipData.limitCharID != characterData.character);
							}

							isInValidSlot = (m_Equiped_EquipData.limitLv > characterData.level);
							
							m_buttons[1].enabled = (!isNotMatchCharacter && !isInValidSlot);
							m_buttons[1].SetState(isNotMatchCharacter || isInValidSlot
								? UIButtonColor.State.Disabled 
								: UIButtonColor.State.Normal, true);
						}
					}
				}
			}
		}

		if (null != m_buttons[2] && null != m_labelButtons[2] && null != m_buttonClickMessages[2])
		{
			// Decides whether plain enchant is still possible, using the cap for the item's kind;
			// ancient items never enchant here. When it is not, the later branches choose, in
			// priority order, a disabled button, grow, beyond or evolve.
			bool mayEnchant = false;

			// 엔소프트 장비 분리형중 상세 강화버튼을 없애준다.
			if(m_Equiped_EquipData.isNCSoftEquipments)
			{
				mayEnchant = (m_Equiped_InventoryData.enchant_lv < CommonConst.MaxEquipmentEnchantLevel_NCSoft);
			}
			else if(m_Equiped_EquipData.isBeyond)
			{
				mayEnchant = (m_Equiped_InventoryData.enchant_lv < CommonConst.MaxBeyondEquipmentEnchantLevel);
			}
			else if (m_Equiped_EquipData.isAncient)
			{
				// 엔소프트 장비, 신화,초월,고대 장비 분리형 장비의 경우는 강화(또는 진화)버튼 비활성/숨김 처리
				mayEnchant = false;
			}
			else
			{
				mayEnchant = (m_Equiped_InventoryData.enchant_lv < CommonConst.MaxEquipmentEnchantLevel);
			}
			
			if (mayEnchant)
			{
				m_buttons[2].isEnabled = true;

				m_labelButtons[2].text = Localization.LocalizeStatic("COMMON48"); // 강화

				m_buttonClickMessages[2].index = (int)BUTTON_TYPE.ENCHANT;

				this.UpdateButtonByLockState(this.m_buttons[2], false);
			}
			else if (m_Equiped_EquipData.isNCSoftEquipments || m_Equiped_EquipData.isBeyond || m_Equiped_EquipData.isEvent || m_Equiped_EquipData.isAncient)
			{
				m_buttons[2].isEnabled = false;

				m_labelButtons[2].text = Localization.LocalizeStatic("COMMON48"); // 강화

				m_buttonClickMessages[2].index = (int)BUTTON_TYPE.NONE;
			}
			else if(m_Equiped_EquipData.isCharacterEquipment || m_Equiped_EquipData.isRaidCharacterEquipment)
			{
				// For character and raid equipment, growth raises limitLv up to a cap chosen from
				// the class of limitCharID. The immortal cap is checked first, then the adventurer
				// cap, then plain character equipment, and raid equipment uses the raid cap
				// otherwise.
				bool canGrow = false; // 성장 가능한가?(한계돌파)

				bool isImmortalCharacter = false;
				bool isAdventurerCharacter = false;

				{
					CHARACTER_CLASS classType = CharacterDataManager.GetCharacterClass(m_Equiped_EquipData.limitCharID);
					switch (classType)
					{
					case CHARACTER_CLASS.IMMORTAL:
						{
							isImmortalCharacter = true;
							break;
						}
					case CHARACTER_CLASS.ADVENTURER:
						{
							isAdventurerCharacter = true;
							break;
						}
					}
				}

				if (isImmortalCharacter)
				{
					canGrow = m_Equiped_EquipData.limitLv < CommonConst.MaxCharacterEquipmentMaxLevel_IMMORTAL;
				}
				else if (isAdventurerCharacter)
				{
					canGrow = m_Equiped_EquipData.limitLv < CommonConst.MaxCharacterEquipmentMaxLevel_ADVENTURER;
				}
				else if (m_Equiped_EquipData.isCharacterEquipment)
				{
					canGrow = m_Equiped_EquipData.limitLv < CommonConst.MaxCharacterEquipmentMaxLevel;
				}
				else
				{
					canGrow = m_Equiped_EquipData.limitLv < CommonConst.MaxCharacterRaidEquipmentMaxLevel;
				}


				if (canGrow)
				{
					// 성장
					m_labelButtons[2].text = Localization.LocalizeStatic("COMMON171");

					m_buttonClickMessages[2].index = (int)BUTTON_TYPE.GROW;

					this.UpdateButtonByLockState(this.m_buttons[2], this.m_Equiped_InventoryData.locked, Localization.Localize("ITEM_LOCK_TOOLTIP04") );
				}
				else
				{
					// At the cap, the button keeps the grow label but is forced into the locked
					// look with the 05 tooltip, or the 04 tooltip when the item is locked. A
					// limitLv that does not equal the cap falls through to a disabled enchant
					// label. The click index is NONE either way.
					int maxLevel = 0;

					if (isImmortalCharacter)
					{					
						maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel_IMMORTAL;					
					}
					else if (isAdventurerCharacter)
					{
						maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel_ADVENTURER;
					}
					else if (m_Equiped_EquipData.isCharacterEquipment)
					{
						maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel;
					}
					else if (m_Equiped_EquipData.isRaidCharacterEquipment)
					{
						maxLevel = CommonConst.MaxCharacterRaidEquipmentMaxLevel;
					}

					if(m_Equiped_EquipData.limitLv == maxLevel)
					{
						if( this.m_Equiped_InventoryData.locked )
						{
							this.UpdateButtonByLockState(this.m_buttons[2], this.m_Equiped_InventoryData.locked, Localization.Localize("ITEM_LOCK_TOOLTIP04") );
						}
						else
						{
							this.UpdateButtonByLockState(this.m_buttons[2], true, Localization.Localize("ITEM_LOCK_TOOLTIP05") );
						}

                        m_labelButtons[2].text = Localization.LocalizeStatic("COMMON171"); // 성장
					}
					else
					{
						m_buttons[2].isEnabled = false;

						m_labelButtons[2].text = Localization.LocalizeStatic("COMMON48"); // 강화
					}
					m_buttonClickMessages[2].index = (int)BUTTON_TYPE.NONE;
				}
			}
			else if (m_Equiped_EquipData.isLegendary)
			{
				m_buttons[2].isEnabled = true;

				m_labelButtons[2].text = Localization.Localize("ENCHANT21"); //초월

				m_buttonClickMessages[2].index = (int)BUTTON_TYPE.BEYOND;

				// The tutorial check can also block the button and show a main-quest tip instead
				// of the lock tooltip.
				CheckEnableButton(TUTORIAL_STEP.BEYOND_EQUIPMENT);
			}		
			else
			{
				m_buttons[2].isEnabled = true;

				m_labelButtons[2].text = Localization.Localize("ENCHANT24"); // 진화

				m_buttonClickMessages[2].index = (int)BUTTON_TYPE.EVOLVE;

				CheckEnableButton(TUTORIAL_STEP.EQUIP_EVOLVE);
			}

	
		}

		if (4 <= m_buttons.Length)
		{
			if (null != m_buttons[3])
			{
				// 불멸 또는 미소지까지 체크하여 신화 장비 초월가능 여부를 확인.
				bool isImmortal = CharacterDataManager.GetCharacterClass(m_Equiped_EquipData.limitCharID) == CHARACTER_CLASS.IMMORTAL;

				bool isPossibleBeyondCharacterSlot = CharacterDataManager.IsCharacterPossibleBeyond(m_Equiped_EquipData.limitCharID);
			
				if (null != m_labelButtons[3])
				{
					m_labelButtons[3].text = Localization.Localize("ENCHANT48");
				}
				// isOrbCharacter is never changed from true, and == binds tighter than &&.
				// Visibility therefore needs an immortal-class limit character whose slot
				// IsCharacterPossibleBeyond accepts.
				m_buttons[3].gameObject.SetActive(isImmortal && isOrbCharacter == isPossibleBeyondCharacterSlot);

				// Enabled only for character-equipment grade; UpdateButtonByLockState below can
				// still block it for locked items.
				m_buttons[3].isEnabled = (m_Equiped_EquipData.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT);

				if (null != m_buttonClickMessages[3])
				{
					m_buttonClickMessages[3].index = (int)BUTTON_TYPE.IMMORTAL_BEYOND;
				}

				this.UpdateButtonByLockState(this.m_buttons[3], this.m_Equiped_InventoryData.locked, Localization.Localize("ITEM_LOCK_TOOLTIP06"));
			}
		}
	}

	// 튜토리얼 : 해당 튜토리얼이 끝날때 까지 강화(진화 또는 초월) 버튼 비활성 한다.
	void CheckEnableButton(TUTORIAL_STEP step_)
	{

		// A tip is built only when the step maps to a main-quest mission, the tutorial is not
		// cleared, and that mission is not the player's last main-quest mission. The tip names the
		// chapter id and the mission title.
		string mainQuestTip = string.Empty;
		if (step_ != TUTORIAL_STEP.NONE)
		{
			int mainQuestId = MainQuestDataManager.instance.GetMainQuestMissionIdByTutorial(step_);
			if (0 < mainQuestId)																		// 메인 퀘스트와 연결 되어 있다.
			{
				// 해당 튜토리얼은 미달성 상태인데 연결된 메인 퀘스트는 완료 되었을 경우
				if (FriendManager.instance.CheckTutorialCleared(step_) == false &&
					mainQuestId != FriendManager.instance.myData.last_main_quest_mission)
				{
					MainQuestChapterData chapterData = MainQuestDataManager.instance.GetChapterDataByMissionId(mainQuestId);
					MissionData missionData = MissionManager.GetMissionData(mainQuestId);
					if (null != chapterData && null != missionData)
					{
						StringBuilder sb = new StringBuilder(64);
						sb.AppendFormat(Localization.Localize("QUEST_LOCK_TIP_2"), chapterData.id, missionData.title);
						mainQuestTip = sb.ToString();
					}
				}
			}
		}
			
		// 튜토리얼 임시 장비 검사
		if (false == m_Equiped_InventoryData.locked && false == string.IsNullOrEmpty(mainQuestTip))
		{
			// An unlocked item with a tip is blocked and shows the quest tip. Otherwise the lock
			// alone decides, using the 03 lock tooltip.
			this.UpdateButtonByLockState(this.m_buttons[2], true, mainQuestTip);
		}
		else
		{
			this.UpdateButtonByLockState(this.m_buttons[2], this.m_Equiped_InventoryData.locked, Localization.Localize("ITEM_LOCK_TOOLTIP03"));
		}
	}

	/// <summary>
	/// Locking disables the button and its click message and turns on the click tooltip with desc,
	/// so clicking a locked button explains why instead of acting. Unlocking reverses all three.
	/// </summary>
	void UpdateButtonByLockState(UIButton button, bool locked, string desc = "")
	{
		button.enabled = (false == locked);
		button.SetState(locked ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);

		var messageToParentInt = button.GetComponent<ClickMessageToParentInt>();
		if (null != messageToParentInt)
		{
			messageToParentInt.enabled = (false == locked);
		}

		var clickToTooltip = button.GetComponent<ClickToTooltip>();
		if (null != clickToTooltip)
		{
			clickToTooltip.enabled = locked;
			clickToTooltip.SetDesc(desc);
		}
	}

	/// <summary>
	/// Shows the exclusive skill tooltip at the icon's world position with a fixed size of 37.
	/// Nothing happens when no exclusive skill was found.
	/// </summary>
	void ClickSkillIcon()
	{
		if (null != m_textureSkillIcon && null != _skillData)
		{
			Vector3 position = m_textureSkillIcon.transform.position;
			float rt_height = m_textureSkillIcon.texture.texelSize.x;

			TooltipUI.ShowSkill(0, _skillData, position.x, position.y, 37f, m_skillIconTooltip_Anchor);
		}
	}

	/// <summary>
	/// index is 1-based, so 1 maps to the first set icon. Values outside 1 to the icon count are
	/// ignored, and the member id must also exist at that position.
	/// </summary>
	void ClickSetItemIcon(int index)
	{
		if (0 < index && index <= m_textureSetIcons.Length)
		{
			if (null != m_textureSetIcons[index - 1] && m_Equiped_InventoryData.setData != null)
			{
				Transform controlRoot = m_textureSetIcons[index - 1].transform;
				if (m_Equiped_InventoryData.setData.equipmentIDList.Valid(index - 1))
				{
					int key = m_Equiped_InventoryData.setData.equipmentIDList[index - 1];
					EquipData targetEquipData = EquipDataManager.GetEquipData(key);

					if (targetEquipData != null)
					{
						string setData_itemInfo = EquipDataManager.GetEquipName_ColorFormat(targetEquipData.grade, targetEquipData.base_name);
						TooltipUI.Show( setData_itemInfo, string.Empty, string.Empty, string.Empty, controlRoot.position.x, controlRoot.position.y, iconSize, m_SetIconTooltip_Anchor, 0f,  true, true );
					}
				}
			}
		}
	}

	/// <summary>
	/// Receives the BUTTON_TYPE stored in the click message. ENCHANT, EVOLVE and BEYOND all open
	/// the enchant scene, which picks its mode from the item itself.
	/// </summary>
	public void OnClickButton(int index)
	{
		switch ((BUTTON_TYPE)index)
		{
		case BUTTON_TYPE.DECOMPOSE:
			{
				ClickDecompose();
				break;
			}
			
		case BUTTON_TYPE.EQUIP:
			{
				ClickEquip();
				break;
			}
			
		case BUTTON_TYPE.UNEQUIP:
			{
				ClickEquipOff();
				break;
			}

		case BUTTON_TYPE.ENCHANT:
        case BUTTON_TYPE.EVOLVE:
        case BUTTON_TYPE.BEYOND:
			{
				ClickEnchant();
				break;
			}
		case BUTTON_TYPE.GROW:
			{
				ClickGrow();
				break;
			}
		case BUTTON_TYPE.IMMORTAL_BEYOND:
			{
				ClickImmortalBeyond();
				break;
			}
		}
	}

	/// <summary>
	/// Asks for confirmation first; when OK is pressed, the popup calls SendDecompose on this
	/// gameObject by name.
	/// </summary>
	void ClickDecompose()
	{
		StringBuilder temp = new StringBuilder(256);
		
		temp.AppendFormat(Localization.Localize("LOBBY118"),		// [{0}][등급{1}][-] [FFFFFF]{2}[-]을/를 분해 하시겠습니까?
			m_Equiped_EquipData.GetGradeColor(),
			m_Equiped_EquipData.GetGrade(),
			m_Equiped_EquipData.name);
		
		PopupUI.instance.ShowOkCancel(temp.ToString(), gameObject, "SendDecompose");
	}

	/// <summary>
	/// A disabled equip button means either a requirement mismatch or no target character, and each
	/// case has its own tooltip. When the character already holds an inventory entry for this
	/// EquipData, a confirmation routes to CheckWarningEquip; otherwise the request is sent
	/// directly.
	/// </summary>
	void ClickEquip()
	{
		if (null != m_buttons[1] && false == m_buttons[1].enabled)
		{
			if (-1 != m_csn)
			{
				TooltipUI.Show( 	string.Empty
					, Localization.Localize("EQUIPMENT_DETAIL_INFO_NOT_MATCHED_CHARACTER")
					, m_buttons[1].gameObject.transform.position.x, m_buttons[1].gameObject.transform.position.y, 0f, TextAnchor.LowerLeft);
			}
			else
			{
				TooltipUI.Show( 	string.Empty
					, Localization.Localize("LOBBY_EQUIP_TOOLTIP")
					, m_buttons[1].gameObject.transform.position.x, m_buttons[1].gameObject.transform.position.y, 0f, TextAnchor.LowerLeft);
			}
			return;
		}

		// 장착할수 있는지 체크
		if (CheckPossibleEquip())
		{
			CharacterData characterData = FriendManager.instance.GetMyCharacterData(m_csn);
			if (null != characterData)
			{
				InventoryData equipedInventoryData = characterData.getInventoryDataWithEquipData(m_Equiped_EquipData);
				if (null == equipedInventoryData)
				{
					SendEquip();
				}
				else
				{
					StringBuilder temp = new StringBuilder(256);
					temp.AppendFormat(Localization.Localize("LOBBY9"), m_Equiped_EquipData.name);
					PopupUI.instance.ShowOkCancel(temp.ToString(), gameObject, "CheckWarningEquip");
				}
			}
		}
	}

	/// <summary>
	/// Returns true only for EquipError.None. The listed errors show a popup, and any other error
	/// value returns false without a message.
	/// </summary>
	bool CheckPossibleEquip()
	{
		CharacterData characterData = FriendManager.instance.GetMyCharacterData(m_csn);
		EquipDataManager.EquipError resultError = EquipDataManager.CheckPossibleEquip(characterData, m_Equiped_EquipData);
		
		switch (resultError)
		{
		case EquipDataManager.EquipError.None:
			{
				return true;
			}
		case EquipDataManager.EquipError.NoCharacterData:
			{
				PopupUI.instance.ShowOk(EquipDataManager.EquipError.NoCharacterData.ToString(), null);
				break;
			}
		// 착용할 오브의 수량이 없음
		case EquipDataManager.EquipError.NotEnableOrbSlot:
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR01"), null);
				break;
			}
		case EquipDataManager.EquipError.NotOrbCharacter:
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR02"), null);
				break;
			}
		case EquipDataManager.EquipError.EquipedItemLocked:
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR03"), null);
				break;
			}
		case EquipDataManager.EquipError.AleadyEquipRaidItem:
			{
				PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR05"), null);
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// Runs after the first confirmation and re-checks that the item can be equipped before
	/// sending. The replaced item triggers a second confirmation only when its grade value exceeds
	/// 6; otherwise the request is sent at once.
	/// </summary>
	void CheckWarningEquip()
	{
		if (CheckPossibleEquip())
		{
			CharacterData characterData = FriendManager.instance.GetMyCharacterData(m_csn);
			if (null != characterData)
			{
				InventoryData equipedInventoryData = characterData.getInventoryDataWithEquipData(m_Equiped_EquipData);
				if (null == equipedInventoryData)
				{
					Debug.LogError("Null inventory data.");
				}
				else
				{
					if (6 < (int)equipedInventoryData.data.grade) // 영웅 등급 이상
					{
						StringBuilder temp = new StringBuilder(256);
						// 현재 장착중인 [FF00FF]영웅[-] [E0FFFF]가나다라 +5[-]장비를 [FFFF88]머나먼길 +9[-]장비로 교체경우 경고.
                        temp.AppendFormat(Localization.Localize("LOBBY72"),
                            equipedInventoryData.data.GetGradeColor(),
							equipedInventoryData.data.GetGrade(),
							equipedInventoryData.data.name,
                            equipedInventoryData.enchant_lv > 0 ? "[00FFFF]+" + equipedInventoryData.enchant_lv +"[-] " : string.Empty, // 강화 수치 보이도록 ex) +5, 0일때 안보이게 한다. 
							m_Equiped_EquipData.name);

						PopupUI.instance.ShowOkCancel(temp.ToString(), gameObject, "SendEquip");
					}
					else
					{
						SendEquip();
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the decompose query for this single isn, with grades fixed at 0; the response goes to
	/// onSuccessDecompose.
	/// </summary>
	void SendDecompose()
	{
		StringBuilder temp = new StringBuilder(256);
		temp.Append("decompositionitem?sid=");
		temp.Append(FriendManager.instance.myData.sid);
		temp.Append("&isns=");
		temp.Append(m_Equiped_InventoryData.isn);
		temp.Append("&grades=");
		temp.Append(0);
		WWWUtil.instance.Get(temp.ToString(), gameObject, "onSuccessDecompose", "onFail", false, false, true);
	}

	/// <summary>
	/// Walks the token stream once and hands each known property to a parser that consumes its
	/// array; fail_isns is ignored. Removed items and new material counts are applied to
	/// FriendManager during parsing. The UI update event, sound, popup close and result popup all
	/// come afterwards.
	/// </summary>
	void onSuccessDecompose(string text)
	{
        JsonReader node = new JsonReader(text);
        
		List<CyraVan.DecomposeLogData> successList = new List<CyraVan.DecomposeLogData>();
		List<CyraVan.ModifyMaterialData> modiFyDataList = new List<CyraVan.ModifyMaterialData>();
		List<DecomposeResultData> decomposedResultList = new List<DecomposeResultData>();

		while (node.Read())
		{
            string key = node.Token.ToString();
			if ("PropertyName" == key)
			{
				if (JsonUtil.IsPropertyName(node, "success_isns"))
				{
					ParseSuccesList(ref node, ref successList);
					continue;
				}

				if (JsonUtil.IsPropertyName(node, "fail_isns"))
				{
					// nothing to do now
					continue;
				}

				if (JsonUtil.IsPropertyName(node, "item_list"))
				{
					ParseMaterialList(ref node, ref decomposedResultList, ref modiFyDataList);
					continue;
				}
				
				if (JsonUtil.IsPropertyName(node, "mission_list"))
				{
					MissionManager.UpdateMissionList(node, true, true);
					continue;
				}

                if (JsonUtil.IsPropertyName(node, "president"))
                {
                    FriendManager.instance.ParsePresidentData(node, true);
                    continue;
                }
			}
		}


		node.Close();

		// The decompose log is written only when at least one item succeeded.
		if (0 < successList.Count)
		{
			CyraVan.EquipmentDecompose(ref successList, ref modiFyDataList);
        }

		// 분해가 끝난후 처리
        CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_UPDATE);
        evt.arguments.Add("onInventoryChange", true);
        EventManager.Instance.dispatchEvent(evt);

        AudioManager.PlaySFX("ui_transcendence_item_disassemble");
        EquipmentDetailPopup.instance.Hide();
        Equip_Soulstone_DecomposeResultPopup.Show(ref decomposedResultList);
    }

	/// <summary>
	/// Reads objects until the array ends, committing matId and mitem_cnt at each object end.
	/// mitem_cnt is the new total, so the gain is that total minus the stored count, which is read
	/// before SetMaterialList overwrites it. Example: 5 held and a total of 12 give a count of 7; a
	/// material not held starts from 0.
	/// </summary>
	void ParseMaterialList(ref JsonReader reader, ref List<DecomposeResultData> decomposedResultList, ref List<CyraVan.ModifyMaterialData> modfiyMaterialDataList)
	{
		DecomposeResultData resultData = null;
		int matId = 0;
		int totalCnt = 0;

		while (reader.Read())
		{
            string key = reader.Token.ToString();
			if ("ArrayEnd" == key)
			{
				break;
			}
			else if ("ObjectStart" == key)
			{
				// nothing to do now
				continue;
			}
			else if ("ObjectEnd" == key)
			{
				int originCount = 0;
				EnchantMaterialData data = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == matId);
				if (data != null)
				{
					originCount = data.StackCnt;
				}
				modfiyMaterialDataList.Add(new CyraVan.ModifyMaterialData(matId, originCount, totalCnt));
				FriendManager.instance.myData.SetMaterialList(matId, totalCnt);
				resultData = new DecomposeResultData();
				resultData.matId = matId;
				resultData.count = totalCnt - originCount;
				decomposedResultList.Add(resultData);
				continue;
			}
			else if ("PropertyName" == key)
			{
				if (JsonUtil.IsPropertyName(reader, "mitem_id"))
				{
					matId = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mitem_cnt"))
				{
					totalCnt = JsonUtil.GetValueInt(reader);
				}

				continue;
			}
		}
	}

	/// <summary>
	/// For each isn, the item id and enchant level are read from the inventory before
	/// RemoveInventory drops the entry, because the log needs both.
	/// </summary>
	void ParseSuccesList(ref JsonReader reader, ref List<CyraVan.DecomposeLogData> successList)
	{
		while (reader.Read())
		{
            string key = reader.Token.ToString();
			if ("ArrayEnd" == key)
			{
				break;
			}
			else if ("ObjectStart" == key)
			{
				// nothing to do now
				continue;
			}
			else if ("ObjectEnd" == key)
			{
				// nothing to do now
				continue;
			}
			else if ("PropertyName" == key)
			{
				if (JsonUtil.IsPropertyName(reader, "isn"))
				{
					long tempIsn = JsonUtil.GetValueLong(reader);
					// 장비테이블에서 분해된 장비의 ItemId 를 찾아 넣어줌.
					int tempMatId = FriendManager.instance.FindInventoryItemId(tempIsn);
					// 해당 장비의 강화레벨
					int tempEhLv = FriendManager.instance.FindInventoryItem(tempIsn).enchant_lv;
					successList.Add(new CyraVan.DecomposeLogData(tempIsn, tempMatId, tempEhLv));

					FriendManager.instance.RemoveInventory(tempIsn);
				}

				continue;
			}
		}
	}

	/// <summary>
	/// Two known error codes map to localized popups. Any other error shows a generic message whose
	/// OK calls LoadTitle.
	/// </summary>
	void OnFail(string error)
	{
		if (error.Equals("locked-item"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR198"), null);
		}
		else if (error.Equals("equpped-or-locked-item"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR199"), null);
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Equips isn onto m_csn. When the item belongs to an active costume set for that character, a
	/// setting parameter is added.
	/// </summary>
	void SendEquip()
	{
		StringBuilder sbSendEquip = new StringBuilder(256);
		sbSendEquip.Append("equip?sid=");
		sbSendEquip.Append(FriendManager.instance.myData.sid);
		sbSendEquip.Append("&csn=");
		sbSendEquip.Append(m_csn);
		sbSendEquip.Append("&isn=");
		sbSendEquip.Append(m_Equiped_InventoryData.isn);

		bool isActiveCostumeSet = CharacterDataManager.IsActiveSetEquip(m_csn, m_Equiped_InventoryData.item_id);
		if (isActiveCostumeSet)
		{
			sbSendEquip.Append("&setting=");
			sbSendEquip.Append(FriendManager.instance.myData.sid);
		}

		WWWUtil.instance.Get(sbSendEquip.ToString(), gameObject, "onSuccessEquip", "onFailEquip", true, false, true);
	}

	/// <summary>
	/// Slot isns absent from the response stay 0 and are passed on as 0. del_isn entries are
	/// removed at once. The slot values are applied to FriendManager after the stream closes,
	/// before logging, the status refresh and the UI events, so listeners see the new equipment.
	/// </summary>
	void onSuccessEquip(string text)
	{
		long weapon_isn = 0;
		long armor_isn = 0;
		long necklace_isn = 0;
		long ring_isn = 0;
		long orb_isn = 0;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
            string key = reader.Token.ToString();
			if ("PropertyName" != key)
			{
				continue;
			}

			switch (reader.Value.ToString())
			{
			case "del_isn":
				FriendManager.instance.RemoveInventory(JsonUtil.GetValueLong(reader));
				break;
			case "weapon_isn":
				weapon_isn = JsonUtil.GetValueLong(reader);
				break;
			case "armor_isn":
				armor_isn = JsonUtil.GetValueLong(reader);
				break;
			case "necklace_isn":
				necklace_isn = JsonUtil.GetValueLong(reader);
				break;
			case "ring_isn":
				ring_isn = JsonUtil.GetValueLong(reader);
				break;
			case "orb_isn":
				orb_isn = JsonUtil.GetValueLong(reader);
				break;
            case "president":
                FriendManager.instance.ParsePresidentData(reader, true);
                break;				
			case "mission_list":	// 미션 리스트
				MissionManager.UpdateStageMissionList(reader, true, true);
				break;
			}
		}
		reader.Close();

		FriendManager.instance.EquipInventory(m_csn, weapon_isn, armor_isn, necklace_isn, ring_isn, orb_isn);	// 아이템 창에도 적용

		// filebase 로그
		CyraVan.EquipItem(m_csn, weapon_isn, armor_isn, necklace_isn, ring_isn, orb_isn, m_Equiped_InventoryData.isn, m_Equiped_InventoryData.item_id);

        CharacterInfoManage.instance.myCharacterInfo.SendMessage("UpdateStatus");		// 스테이터스 정보 갱신

        CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_UPDATE);
        evt.arguments.Add("onInventoryChange", true);
        EventManager.Instance.dispatchEvent(evt);

        // 코스튬, 스킬, 초상화 업데이트
        EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_EQUIPMENT));

		AudioManager.PlaySFX("item_install");

		// 착용한 아이템 능력치 개방 아이콘 확인.
		if(CharacterAbliltyDataManager.Instance.IsNewIcon_Havetheability())
		{
			SharedData.isManageClear[0] = true;
			// 드래곤 후보 정령 캐릭터 상태에 뉴 아이콘 표시 갱신 이벤트.
			EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_COSTUME_CHANGE));
			EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}

		EquipmentDetailPopup.instance.Hide();
	}

	/// <summary>
	/// Error codes not listed here show nothing.
	/// </summary>
	void onFailEquip(string error)
	{
		if("disabled-equip-exclusive-limit" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR_EQUIPMENT_DETAIL_INFO_LIMIT_REQUIRED"), gameObject );
		}
		else if ("already-equipped-raiditem" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR05"), gameObject );
		}
		else if ("stored-character" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_CHAR_IN_STORAGE"), null);
		}
		else if ("stored-item" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("STORAGE_EQUIP_IN_STORAGE"), null);
		}
	}

	/// <summary>
	/// Unequipping is handed to the popup's equipOffPopup with the same item and character.
	/// </summary>
	void ClickEquipOff()
	{
		 EquipmentDetailPopup.instance.equipOffPopup.Show(m_Equiped_InventoryData, m_csn);
	}


	/// <summary>
	/// Only the president data is read back from the response.
	/// </summary>
	void ReqPresidentData()
	{
		string sendPresidentData = "getnewpresidentdata?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(sendPresidentData, gameObject, "onSuccessNewPresidentData", "LoadTitle", true, false, true);
	}

	void onSuccessNewPresidentData(string data)
	{
	
		JsonReader node = new JsonReader(data);
		while (node.Read())
		{
			if( JsonUtil.IsPropertyToken(node) )
			{
				if( JsonUtil.IsPropertyName(node, "president") )
				{
					FriendManager.instance.ParsePresidentData(node, true);
				}
			}
		}
		node.Close();
	}

	void ClickEnchant()
	{		
		SwitchToEnchantScene();
	}

	/// <summary>
	/// An equipped item whose limitLv is already at or above its character's level cannot grow and
	/// shows an error; for example, limitLv 60 on a level 60 character is refused. When summons
	/// data is missing it is fetched first, and onSuccessSummonsData then continues to the enchant
	/// scene.
	/// </summary>
	void ClickGrow()
	{
		if (m_Equiped_EquipData != null)
		{
			if (m_Equiped_EquipData.isCharacterEquipment || m_Equiped_EquipData.isRaidCharacterEquipment)
			{
				// 장착 - 해당 장비를 착용한 캐릭터의 레벨보다 낮으면 해당 버튼을 비활성화
				if (m_Equiped_InventoryData.equipped && m_csn != -1)	// 1번 : 장비를 착용함
				{
					CharacterData characterData = FriendManager.instance.GetMyCharacterData(m_csn);
					if (null != characterData)
					{
						if (m_Equiped_EquipData.limitLv >= characterData.level)  // 1-a : 착용중인 캐릭터에게 성장이 불가능함
						{
							PopupUI.instance.ShowOk(Localization.Localize("ERROR267"), null);		// 성장 불가 상태 입니다
							return;
						}
					}
				}
				
				// 소환 리스트가 없으면 먼저 요청한 후 강화창으로 이동
				if (!SummonsDataManager.isDataSet)
				{
					string sendSummonsData = "getsummonlist?sid=" + FriendManager.instance.myData.sid;
					WWWUtil.instance.Get(sendSummonsData, gameObject, "onSuccessSummonsData", string.Empty, true, false, true);
				}
				else
				{
					SwitchToEnchantScene();
				}
			}
		}
	}

	/// <summary>
	/// Refuses equipped items and locked items of the first-checked special kind, and stops when
	/// the beyond material entry is missing. It then prepares the lobby state as
	/// SwitchToEnchantScene does, fixes the mode to immortal beyond, and switches to the enchant
	/// scene with this item.
	/// </summary>
	void ClickImmortalBeyond()
	{		
		if (m_Equiped_EquipData.isNCSoftEquipments && m_Equiped_InventoryData.locked)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ITEM_LOCK03"), null);
			return;
		}

		if (m_Equiped_InventoryData.equipped)
		{
			PopupUI.instance.ShowOk(Localization.Localize("EQUIPERROR08"), null);
			return;			
		}
		
		if (null == EquipmentBeyondtMaterialDataMgr.Instance.GetData(CommonConst.EquipmentBeyoudImmortalDataIndex))
		{
			Debug.LogError("You have to check equipmentBeyondMaterialTable.txt --> No Data!");
			return;
		}
			
			
		// 착용중이 아닐 경우 기존 동작 유지(EquipmentSellList)
		if (m_csn == -1)
		{
			EnchantMain.instance.CSN = 0;
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != EquipmentSellList.instance)
			{
				EquipmentSellList.instance.selectedISN = m_Equiped_InventoryData.isn;                    
			}
		}
		else
		{
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				ManageMain.instance.isInfoOpen = true;
				ManageMain.instance.isShowSelectedCharacter = true;
				ManageMain.instance.selectedEquipmentISN = m_Equiped_InventoryData.isn;
			}
			CharacterInfoManage.instance.Hide(true);                                        
		}

		if (m_Equiped_EquipData != null)
		{
			EnchantMain.instance.mode = EnchantMain.EnchantMode.EquipMentBeyondImmortal;
		}
				
		// 강화창으로 씬 변경시 대상 장비를 넘긴다.
		EnchantMain.instance.targetEquipmentData = m_Equiped_InventoryData;
        LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false);

		EquipmentDetailPopup.instance.Hide();
	}

	void onSuccessSummonsData(string text)
	{
		SummonsDataManager.ParseSummonsData(text);
		SwitchToEnchantScene();
	}

	/// <summary>
	/// Hands the item to EnchantMain with a mode chosen from its kind and enchant level, then
	/// switches scenes and hides the popup. Without a target character, CSN is reset and the sell
	/// list selection is kept. With one, the manage screen is told to reopen this character's info,
	/// and character info is hidden.
	/// </summary>
	void SwitchToEnchantScene()
	{
		if (m_Equiped_EquipData.isNCSoftEquipments && m_Equiped_InventoryData.locked)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ITEM_LOCK03"), null);
			return;
		}

		// 착용중이 아닐 경우 기존 동작 유지(EquipmentSellList)
		if (m_csn == -1)
		{
			EnchantMain.instance.CSN = 0;
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != EquipmentSellList.instance)
			{
                EquipmentSellList.instance.selectedISN = m_Equiped_InventoryData.isn;
            }
		}
		else
		{
			if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
			{
				ManageMain.instance.isInfoOpen = true;
                ManageMain.instance.isShowSelectedCharacter = true;
                ManageMain.instance.selectedEquipmentISN = m_Equiped_InventoryData.isn;
			}
			CharacterInfoManage.instance.Hide(true);                                        
		}

		// 레전더리(신화) 장비라면
		if (m_Equiped_EquipData.isLegendary)
		{
			// Legendary items at the plain enchant cap go to beyond mode; below it they stay in
			// legendary enchant mode.
			if(m_Equiped_InventoryData.enchant_lv >= CommonConst.MaxEquipmentEnchantLevel)
			{
				EnchantMain.instance.mode = EnchantMain.EnchantMode.EquipmentBeyond;
			}
			else
			{
			EnchantMain.instance.mode = EnchantMain.EnchantMode.LegendEquipment;
			}
		}			
		else if (m_Equiped_EquipData.isNCSoftEquipments)
		{
			// 엔씨소프트 장비의 경우
			EnchantMain.instance.mode = EnchantMain.EnchantMode.NCSoftEquipment;
		}
		// 장비의 강화 횟수가 최대일 경우
		else if (m_Equiped_InventoryData.enchant_lv >= CommonConst.MaxEquipmentEnchantLevel)
		{
			#region 한계돌파 검사
			bool isImmortalCharacter = false;
			bool isAdventurerCharacter = false;

			{
				CHARACTER_CLASS classType = CharacterDataManager.GetCharacterClass(m_Equiped_EquipData.limitCharID);
				switch (classType)
				{
				case CHARACTER_CLASS.IMMORTAL:
					{
						isImmortalCharacter = true;
						break;
					}
				case CHARACTER_CLASS.ADVENTURER:
					{
						isAdventurerCharacter = true;
						break;
					}
				}
			}

			// At the enchant cap, character and raid equipment still below the class cap enter
			// grow mode, and everything else evolves.
			int maxLevel = 0;
			if (isImmortalCharacter)
			{
				maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel_IMMORTAL;
			}
			else if (isAdventurerCharacter)
			{
				maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel_ADVENTURER;
			}
			else
			{
				maxLevel = CommonConst.MaxCharacterEquipmentMaxLevel;			
			}
			#endregion

			// 강화횟수가 최대이며, 장착장비가 최대 레벨 미만에서만 성장 모드 (강화- > 성장 )
            if ((m_Equiped_EquipData.isCharacterEquipment || m_Equiped_EquipData.isRaidCharacterEquipment) && m_Equiped_EquipData.limitLv < maxLevel)
            {
                EnchantMain.instance.mode = EnchantMain.EnchantMode.CharacterEquipment_Grow;
            }
            else
            {
                EnchantMain.instance.mode = EnchantMain.EnchantMode.EquipmentEvolve;
            }
		}
		else if (m_Equiped_EquipData.isBeyond)
		{
			EnchantMain.instance.mode = EnchantMain.EnchantMode.BeyondEquipmentEnchant;			
		}
		else		// 기존 강화
		{
			EnchantMain.instance.mode = EnchantMain.EnchantMode.Equipment;

		}
		

		// 강화창으로 씬 변경시 대상 장비를 넘긴다.
		EnchantMain.instance.targetEquipmentData = m_Equiped_InventoryData;
        LobbySceneBase.instance.SwitchScene(LobbyScene.Enchant, false);

		EquipmentDetailPopup.instance.Hide();
	}

	#region 아이템 잠금 상태 변화 알림
	/// <summary>
	/// Restarts the alpha tween from its beginning so a repeated toggle replays the fade.
	/// HideLockStateNotice is the NGUI event handler that switches the notice off.
	/// </summary>
	void ShowLockStateNotice(bool locked)
	{
		m_gameObjLockStateNotice.SetActive(true);

		UILabel label = m_gameObjLockStateNotice.GetComponentInChildren<UILabel>();
		if (label != null) {
			label.text = Localization.instance.Get (locked ? "ITEM_LOCK01" : "ITEM_LOCK02");
		}

		TweenAlpha tween = m_gameObjLockStateNotice.GetComponent<TweenAlpha>();
		if (tween != null) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	[NGUIEventHandler]
	void HideLockStateNotice() {
		m_gameObjLockStateNotice.SetActive(false);
	}
	#endregion

	#region 아이템 잠금 상태 변경
	[NGUIEventHandler]
	void OnClickLock() {
		SendUpdateItemLock();
	}

	/// <summary>
	/// Requests the opposite of the current lock: lock_yn is 0 when the item is locked and 1 when
	/// it is not.
	/// </summary>
	void SendUpdateItemLock() {
		StringBuilder sb = new StringBuilder (50);
		sb.Append("updateitemlock?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&isn=").Append(m_Equiped_InventoryData.isn);
		sb.Append("&lock_yn=").Append(m_Equiped_InventoryData.locked ? 0 : 1);
		WWWUtil.instance.Get (sb.ToString(), gameObject, "onSuccessUpdateItemLock", "onFailedUpdateItemLock", true, false, true);
	}

	/// <summary>
	/// Applies the server's lock value, then reruns UpdateUI so the lock sprites and button states
	/// follow it. The popup is repositioned because the layout may change height. The global event
	/// carries isn and lock_yn for other views.
	/// </summary>
	void onSuccessUpdateItemLock(string data) {
		long isn = 0;
		bool lock_yn = false;

		{
			JsonReader node = new JsonReader(data);
			while (node.Read()) {
                if ( JsonUtil.IsPropertyToken(node) )
				{
                    if( JsonUtil.IsPropertyName(node, "isn") )
					{
						isn = JsonUtil.GetValueLong(node);
					}
                    else if( JsonUtil.IsPropertyName(node, "lock_yn") )
					{
						lock_yn = JsonUtil.GetValueBoolean(node);
					}
					// 미션 리스트
					else if (JsonUtil.IsPropertyName(node, "mission_list"))
					{
						MissionManager.UpdateMissionList(node, true, true);
					}
				}
			}
		}

		SetItemLockState (isn, lock_yn);
		UpdateUI ();
		AbstractPopupUI<EquipmentDetailPopup>.instance.UpdatePosition ();
        Monster.EventManager.SendEvent(GlobalEvents.UI_Update_ItemLockState, true, new object[] { isn, lock_yn });
	}

	/// <summary>
	/// Ignores responses for another item, or when the inventory entry is missing or not equal to
	/// the shown item, so the notice only appears for the item on screen.
	/// </summary>
	void SetItemLockState(long isn, bool lock_yn) {
		// 현재 장비의 데이터가 맞는지 확인 공통 동작
		if(isn != m_Equiped_InventoryData.isn) return;
		var item = FriendManager.instance.FindInventoryItem (isn);
		if(null == item || !item.Equals(m_Equiped_InventoryData))  return;

		if (null != item) {
			item.locked = lock_yn;
		}
		ShowLockStateNotice (lock_yn);
	}

	/// <summary>
	/// invalid-request is silently ignored; any other reason is shown raw, with a LoadTitle
	/// callback.
	/// </summary>
	void onFailedUpdateItemLock(string reason) {
		if ("invalid-request" == reason) {
		} else {
			PopupUI.instance.ShowOk(reason, null, "LoadTitle");
		}
	}
	#endregion

	#region 사용처
	/// <summary>
	/// Opening rebuilds the text each time, and closing only hides the popup. The equipment id must
	/// have at least four digits, since its first four are the material id; for example, id 12345
	/// gives material 1234.
	/// </summary>
	void WhereUsePopupToggle()
	{
		whereUsePopup.SetActive(!whereUsePopup.activeSelf);

		if(whereUsePopup.activeSelf)
		{
			string tempId = m_Equiped_EquipData.id.ToString();
			
			int materialItemId = int.Parse(tempId.Substring(0, 4));			// 맨앞 4자리 = 재료 장비 id
			List<TrainingEquipStepUpData> whereUseList = EquipDataManager.instance.AllWhereUseFromItemId(materialItemId);

			StringBuilder targetEqTemp = new StringBuilder(256);

			for (int i = 0; i < whereUseList.Count; i++)
			{
				StringBuilder idBuilder = new StringBuilder();
				// Example: TARGET_ID 5001 and SUBCATEGORY 2 concatenate to 50012.
				idBuilder.Append(whereUseList[i].TARGET_ID).Append(whereUseList[i].SUBCATEGORY);		// 맨앞 4자리와 쿼터/강철/순백 여부로 타겟 장비 식별.
				int targetEquipId = int.Parse(idBuilder.ToString());

				// The level comes from the first charMatList entry for this material, and is 0
				// when none matches.
				int tempTargetSelectedLevel = 0;
			    for(int j = 0; j < whereUseList[i].charMatList.Length; j++)
			    {
					if( whereUseList[i].charMatList[j].id == materialItemId )
			    	{
					    tempTargetSelectedLevel =  whereUseList[i].charMatList[j].lv;
					    break;
				    }
				}

				// An even ENCHANT_LV uses the _S text key, and an odd one uses the plain key.
				if(whereUseList[i].ENCHANT_LV % 2 == 0) 	// 짝수 진화 단계
				{
					targetEqTemp.AppendFormat(Localization.Localize("EQUIPMENT_DETAIL_INFO_WHERE_USE_S",
				    	tempTargetSelectedLevel,
				    	EquipDataManager.GetEquipName(targetEquipId),
						whereUseList[i].MENTAL_LV));
				}
				else // 홀수 예비 단계
				{
					targetEqTemp.AppendFormat(Localization.Localize("EQUIPMENT_DETAIL_INFO_WHERE_USE",
				    	tempTargetSelectedLevel,
				    	EquipDataManager.GetEquipName(targetEquipId),
						whereUseList[i].MENTAL_LV));
				}
				

				if (i < whereUseList.Count - 1) // 마지막 항목이 아닌 경우에만 개행 출력..
				{
					targetEqTemp.Append("\n");
				}
			}

			whereUsePopupText.text = targetEqTemp.ToString();

			if(whereUseList.Count == 0) // 어디에도 사용하지 않는 장비.
			{
				info_detail.SetActive(false);
				notUseEquipmentText.SetActive(true);
			}
			else
			{
				info_detail.SetActive(true);
				notUseEquipmentText.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Character-equipment grade shows the where-use button and hides the option change button;
	/// other grades hide only the where-use button.
	/// </summary>
	void WhereUseButtonHide()
	{
		if (m_Equiped_EquipData.grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT)
		{
			whereUsePopupButton.SetActive(true);
            if (this.optionChangeButtonObj != null)
            {
                optionChangeButtonObj.SetActive(false);
            }
        }
		else
		{
			whereUsePopupButton.SetActive(false);
		}
	}
	#endregion
}
