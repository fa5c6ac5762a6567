/*
 * Shows one Chance Land battle-deck slot, chosen by slotIndex, and rebuilds its icon, level,
 * enchant, grade, equipment, attack type, ban mark and HP bar whenever the deck changes. No data
 * is cached: every read of mData asks ChanceLandDataManager for the deck character at slotIndex.
 * Start subscribes UpdateUI to the set-deck event and OnDestroy unsubscribes, while OnEnable
 * refreshes only after Start has run. An empty slot hides its widgets through ClearUI.
 * ShowCharInfoManager opens the character info view with callbacks that either mark this character
 * as the team popup's selection or remove it from the deck.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/manage/Character/CharacterSlot_ChanceLand")]
public class CharacterSlot_ChanceLand : MonoBehaviour, Monster.IEventListener {

    public UILabel lvLabel;
	public UILabel enchantLabel;
	public UISprite iconSprite;
	
	public UIImageGauge	 gradeGauge;
	
	public UIAtkTypeIcons atkTypeIcons;
	
	public EquipmentGroup equipGroup;
	
	public GameObject banMark;
    public UISlider hpSlider;
	
	public int slotIndex = 0;
	
	private bool mStarted = false;
	
	/// <summary>
	/// Looked up on each access, so repeated uses within one UpdateUI each call the manager again.
	/// </summary>
	private CharacterData	mData
	{
		get
		{
			return ChanceLandDataManager.instance.GetBattleDeckCharacterData(slotIndex);
		}
	}
	
	void Start()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.UI_POPUP_CHANCELAND_SETDECK, this, "UpdateUI");
		mStarted = true;
		UpdateUI();
	}
	
	void OnEnable()
	{
		// Before Start has run, the listener and first refresh have not happened yet, so skipping
		// here avoids a double refresh on first activation.
		if(mStarted)
		{
			UpdateUI();
		}
	}
	
	public void ClearUI()
	{
        if( null != iconSprite )
			iconSprite.gameObject.SetActive(false);
		
		if( null != lvLabel )
			lvLabel.text = string.Empty;
			
		if( null != enchantLabel )
			enchantLabel.text = string.Empty;
				
        // Only the gauge's active child sprites are found and hidden, since
        // GetComponentsInChildren without true skips inactive ones; a missing gauge yields an
        // empty array.
        UISprite[] ui_sprite = (null != gradeGauge) ? gradeGauge.GetComponentsInChildren<UISprite>() : new UISprite[0];
        for(int i = 0; i < ui_sprite.Length; ++i)
        {
            ui_sprite[i].cachedGameObject.SetActive(false);
        }
		
		if( null != equipGroup )
			equipGroup.ClearUI();
        
        if( null != atkTypeIcons )
            atkTypeIcons.gameObject.SetActive(false);
			
		if(banMark != null)
			banMark.SetActive(false);
        
        if (hpSlider != null)
            hpSlider.gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
	}
	
	public void UpdateUI()
	{
		if(null == mData)
		{
			ClearUI();
			return;
		}
		
		if( null != iconSprite )
		{
			iconSprite.gameObject.SetActive(true);
			if(mData.skinIdx > 0)
			{
				CommonUtil.SetCharacterIcon(iconSprite, mData.skinIdx, mData.enchant_lv);
			}
			else
			{
				CommonUtil.SetCharacterIcon(iconSprite, mData.character, mData.enchant_lv);
			}
		}
		
		if( null != lvLabel )
			lvLabel.text = string.Format(Localization.Localize("LOBBY90"), mData.level);
				
		if( null != enchantLabel )
		{
			// The label is hidden at enchant level 0 but its text is still written; training
			// characters show a rank string from CharTrainingDataManager, others show the level as
			// "+N", e.g. "+3".
			enchantLabel.gameObject.SetActive( (mData.enchant_lv > 0) );
			
			if (mData.isTrainingCharacter)
			{
				enchantLabel.text = CharTrainingDataManager.GetDanString(mData.character, mData.enchant_lv);
			}
			else
			{
                enchantLabel.text = string.Format("+{0}", mData.enchant_lv);
			}
		}

		if( null != gradeGauge ){
			gradeGauge.SetCountForCharacterGrade(mData, 1f);
			
			
			if(mData.HasDarkEnchanted)
			{
				gradeGauge.SetDarkEnchant();
			}
			else
			{
				gradeGauge.ResetColor();
			}
        }
		
		if( null != equipGroup )
			equipGroup.SetData(mData);
			
        if( null != atkTypeIcons )
        {
            atkTypeIcons.gameObject.SetActive(true);
            atkTypeIcons.attackType = mData.characterAttackType;
        }
		
		// 밴 캐릭터
		if(banMark != null)
		{
			// The mark is shown whenever the manager returns any ban condition for this character.
			CharacterBanCondition banCondition = ChanceLandDataManager.instance.GetCharacterBanCondition(mData);
			banMark.SetActive(banCondition != null);
		}
		// HP 바 설정
        if (hpSlider != null)
        {
			// The slider is shown only when the manager has a Chance Land record for this csn; hp
			// is scaled by 0.01, so a value of 75 fills 0.75 of the bar.
			WWWPacket.ChanceLandCharacterData clData = ChanceLandDataManager.instance.GetChanceLandCharacterData(mData.csn);
			if(clData != null)
			{
                hpSlider.gameObject.SetActive(true);
				hpSlider.value = clData.hp * 0.01f;
			}
        }
	}
	
	void ShowCharInfoManager()
	{
        if (mData == null)
        {
            return;
        }

		// 팀 설정 각성때문에 다시 수정
		CharacterInfoManage.instance.abliltyGameMode = E_ABLILTY_MODE.TEAM;
		CharacterInfoManage.instance.ShowCharacterInfo(mData, CharacterInfoManage.AccessType.ChanceLandTeamChange, null);

		// Selecting from the info view records this slot's csn with type 0 in the team popup, then
		// shows the selection arrow according to the popup's same-character check.
		CharacterInfoManage.instance.clickSelectCharacter_ = delegate(CharacterData c)
		{
			AbstractPopupUI<PopupSetChanceLandTeam>.instance.selectedType = 0;
			AbstractPopupUI<PopupSetChanceLandTeam>.instance.selectedCsn = mData.csn;
			// 오리지날 체짐 일때 처리
			
			AbstractPopupUI<PopupSetChanceLandTeam>.instance.ShowSelectionArrow(AbstractPopupUI<PopupSetChanceLandTeam>.instance.IsSameCharacter_Oriental_Destruction());
		};
		// Unselecting removes the character at slotIndex from the battle deck, clears this slot
		// and sends the deck-list event so the list refreshes.
		CharacterInfoManage.instance.clickUnselectCharacter_ = delegate(CharacterData c)
		{
        	DeckInfo deck = ChanceLandDataManager.instance.GetBattleDeckInfo();
            if (deck != null)
            {
                deck.RemoveCharacterData(0, slotIndex);
            }
            ClearUI();
			
			Monster.EventManager.SendEvent(GlobalEvents.UI_POPOP_CHANCELAND_SETDECK_LIST, true);
		};
	}
}
