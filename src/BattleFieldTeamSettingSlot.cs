using UnityEngine;

/// <summary>
/// BattleFieldTeamSettingSlot.
/// 길드 영지전 팀 설정 화면 슬롯 UI.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldTeamSettingSlot")]
public class BattleFieldTeamSettingSlot : MonoBehaviour, Monster.IEventListener
{
    public GameObject	m_characterObject;
	public UILabel		m_levelLabel;
	public UILabel		m_enchantLabel;
	public UISprite		m_iconSprite;
    public UISprite     m_strategySprite;
	public UIImageGauge m_gradeGauge;

    public StrategyGroup m_strategyGroup;       // 전술 그룹.
    public UIButton[]   _strategyButton;        // 변경 가능/불가능 버튼.

    //==================================================================================================================
    // Member
    //==================================================================================================================

    // 펫 슬롯 여부.
    bool                m_isPet                 = false;
    CharacterData       m_data                  = null;

    //==================================================================================================================
    // Property
    //==================================================================================================================

    bool IsEmpty
    {
        get
        {
            return (null == m_data);
        }
    }

    int SlotIndex
    {
        get
        {
            // An empty slot yields -1; otherwise the index is looked up by the character's csn, so
            // it follows the manager's deck order rather than this slot's position.
            return IsEmpty ? -1 : GuildBattleFieldDataManager.instance.GetCharacterSlotIndex(m_data.csn);
        }
    }

	public void SetData(CharacterData data, bool isActiveSet)
	{
        m_isPet = false;
		m_data = data;
        // m_isPet must be set before UpdateUI, which picks the character or pet layout from it.
        UpdateUI();

        if (null != m_strategyGroup)
        {
            // The callback is reassigned on every SetData, so the group always reports to the
            // slot's current data.
            m_strategyGroup.OnChangedStrategyEvent = OnChangedStrategyEvent;
            // Tactic changes are allowed only when the slot holds a character and team setting is
            // active.
            m_strategyGroup.EnableChange = !IsEmpty && isActiveSet;
        }
	}

    /// <summary>
    /// 펫 데이터 설정.
    /// </summary>
    /// <param name="data"></param>
    public void SetData(PetData data)
    {
        m_isPet = true;
        // A PetData is stored in the CharacterData field, and m_isPet alone tells the two apart
        // afterwards.
        m_data = data;

        UpdateUI();
    }

    /// <summary>
    /// 해당 슬롯의 캐릭터 데이터를 반환한다.
    /// </summary>
    /// <returns></returns>
    public CharacterData GetCharacterData()
    {
        return m_data;
    }

    /// <summary>
    /// UI 갱신.
    /// </summary>
    void UpdateUI()
    {
        m_characterObject.SetActive(!IsEmpty);
        if (!IsEmpty)
        {
            if (m_isPet)
            {
                UpdatePetUI();
            }
            else
            {
                UpdateCharacterUI();
            }
        }
    }

    /// <summary>
    /// 캐릭터 슬롯 UI 갱신.
    /// </summary>
    void UpdateCharacterUI()
    {
        // A positive skin index replaces the base character for the icon.
        CommonUtil.SetCharacterIcon(m_iconSprite, m_data.skinIdx > 0 ? m_data.skinIdx : m_data.character, m_data.enchant_lv);
		m_levelLabel.text = string.Format(Localization.Localize("LOBBY90"), m_data.level); // Lv
		// The enchant label is shown only when the enchant level is above zero.
		m_enchantLabel.cachedGameObject.SetActive(m_data.enchant_lv > 0);
		// Lv+
		CommonUtil.SetCharacterEnchantLabel(m_enchantLabel, m_data);
        m_strategySprite.spriteName = CommonUtil.GetSpriteByStrategyType(m_data.strategyTypeBattleField);

        if (null != m_strategyGroup)
        {
            m_strategyGroup.SetData(m_data.strategyTypeBattleField);
            m_strategyGroup._isViewDescObj = true;
        }
		m_gradeGauge.SetCountForCharacterGrade(m_data, 1f);
    }

    /// <summary>
    /// 펫 슬롯 UI 갱신.
    /// </summary>
    void UpdatePetUI()
    {
        CommonUtil.SetCharacterIcon(m_iconSprite, m_data.skinIdx > 0 ? m_data.skinIdx : m_data.character, m_data.enchant_lv);
		m_enchantLabel.cachedGameObject.SetActive(m_data.enchant_lv > 0);
		m_enchantLabel.text = "+" + m_data.enchant_lv;
		m_gradeGauge.SetCountForCharacterGrade(m_data, 1f);
    }

    /// <summary>
    /// 캐릭터 슬롯 클릭.
    /// </summary>
    void OnClickThumb()
    {
        if (IsEmpty)
            return;

        // 캐릭터 정보 닫힐 때까지 팀구성 팝업 숨김.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.SetVisible(false);

        CharacterInfoManage.AccessType accessType = CharacterInfoManage.AccessType.Information;

        if (GuildBattleFieldDataManager.instance.IsActiveTeamSetting())
        {
            // 팀세팅은 가능한 상태.
            CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.GUILE_OCCUPATION;

            accessType = CharacterInfoManage.AccessType.GuildBattlefield;
            // The select and unselect handlers are set on the shared info manager on every click,
            // so the last slot clicked receives them.
            CharacterInfoManage.instance.ShowCharacterInfo(m_data, accessType, OnCloseCharacterInfo);
            CharacterInfoManage.instance.clickSelectCharacter_ = OnClickSelectCharacter;
            CharacterInfoManage.instance.clickUnselectCharacter_ = OnClickUnselectCharacter;
        }
        else
        {
            // info only.
            AbstractPopupUI<UserCharacterInfoPopup>.instance.SetAccessType(CharacterInfoManage.AccessType.UserInfo);
            UserCharacterInfoPopup.Show(m_data, FriendManager.instance.myData.guildData.GetApplyData(), FriendManager.instance.myData.usn);
            // The string must match the name of OnCloseUserCharacterInfo below; rename both
            // together.
            Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_CharacterInfo_Close, this, "OnCloseUserCharacterInfo");
        }
    }

    /// <summary>
    /// 펫 슬롯 클릭.
    /// </summary>
    void OnClickThumbPet()
    {
        if (IsEmpty)
            return;

        // 캐릭터 정보 닫힐 때까지 팀구성 팝업 숨김.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.SetVisible(false);

        if (GuildBattleFieldDataManager.instance.IsActiveTeamSetting())
        {
            // 팀세팅은 가능한 상태.
            AbstractPopupUI<PetInfoManage>.instance.Show(m_data as PetData, PetInfoManage.PETINFO_VIEW_MASK.INFO_RIGHT_BOTTOM_BUTTON, OnCloseCharacterInfo, null, string.Empty);
            AbstractPopupUI<PetInfoManage>.instance.clickSelectPet_ = OnClickSelectPet;
            AbstractPopupUI<PetInfoManage>.instance.clickUnselectPet_ = OnClickUnselectPet;
        }
        else
        {
            // info only.
            AbstractPopupUI<PetInfoManage>.instance.Show(m_data as PetData, PetInfoManage.PETINFO_VIEW_MASK.NONE, OnClosePetInfo, null, string.Empty);
        }
    }

    /// <summary>
    /// 캐릭터 정보 창에서 닫기 클릭 시.
    /// </summary>
    void OnCloseCharacterInfo()
    {
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.SetVisible(true);
    }

    /// <summary>
    /// 유저 검색 등에서 나온 캐릭터 정보 창에서 닫기 클릭 시.
    /// </summary>
    void OnCloseUserCharacterInfo()
    {
        // The listener is removed on close, so repeated clicks do not add it more than once.
        Monster.EventManager.RemoveEventListener(GlobalEvents.Event_UI_CharacterInfo_Close, this);
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.SetVisible(true);
    }

    /// <summary>
    /// 캐릭터 정보창에서 선택 클릭 시.
    /// </summary>
    /// <param name="data"></param>
    void OnClickSelectCharacter(CharacterData data)
    {
        // 캐릭터 정보창 닫고.
        OnCloseCharacterInfo();

        // 미선택인 상태의 슬롯 클릭으로 처리.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.OnClickCharacterSlot(data);
    }

    /// <summary>
    /// 캐릭터 정보창에서 취소 클릭 시.
    /// </summary>
    /// <param name="data"></param>
    void OnClickUnselectCharacter(CharacterData data)
    {
        // 캐릭터 정보창 닫고.
        OnCloseCharacterInfo();

        // 선택된 상태의 슬롯 클릭으로 처리.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.OnClickUnselectCharacter(data);
    }

    /// <summary>
    /// 펫 정보창에서 닫기 클릭 시.
    /// </summary>
    void OnClosePetInfo()
    {
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.SetVisible(true);
    }

    /// <summary>
    /// 펫 정보창에서 선택 클릭 시.
    /// </summary>
    /// <param name="data"></param>
    void OnClickSelectPet(PetData data)
    {
        // 펫 정보창 닫고.
        OnClosePetInfo();

        // 미선택인 상태의 슬롯 클릭으로 처리.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.OnClickSelectPet(data);
    }

    /// <summary>
    /// 펫 정보창에서 취소 클릭 시.
    /// </summary>
    /// <param name="data"></param>
    void OnClickUnselectPet(PetData data)
    {
        // 펫 정보창 닫고.
        OnClosePetInfo();

        // 선택된 상태의 슬롯 클릭으로 처리.
        AbstractPopupUI<BattleFieldTeamSettingPopup>.instance.OnClickUnselectPet(data);
    }

    /// <summary>
    /// 전술을 변경한다.(from StrategyGroup.cs).
    /// </summary>
    /// <param name="type"></param>
    void OnChangedStrategyEvent(StrategyType type)
    {
        if (!IsEmpty)
        {
            m_strategySprite.spriteName = CommonUtil.GetSpriteByStrategyType(type);
            // The tactic is written to both m_data and the deck entry at this slot's index; when
            // no deck entry exists, only m_data changes.
            m_data.strategyTypeBattleField = type;

            // SlotIndex is looked up again here, so the deck entry is found by csn at the time of
            // the change.
            CharacterData cData = GuildBattleFieldDataManager.instance.GetDeckCharacterData(SlotIndex);
            if (cData != null)
            {
                cData.strategyTypeBattleField = type;
            }
        }
    }

    public void DisableStrategyButton(bool a_enable)
    {
        // a_enable is passed straight to isEnabled, so true enables the buttons.
        for (int i = 0; i < _strategyButton.Length; i++)
        {
            _strategyButton[i].isEnabled = a_enable;
        }
              
    }

}
