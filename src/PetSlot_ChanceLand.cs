/*
 * Shows the pet in the ChanceLand battle deck. The pet is not stored: each access reads it from
 * ChanceLandDataManager, so every redraw reflects the current deck. The slot redraws on Start, on
 * each later enable and on the set-deck event, and clears itself when there is no pet.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/manage/Pet/PetSlot_ChanceLand")]
public class PetSlot_ChanceLand : MonoBehaviour, Monster.IEventListener 
{
	private PetData mData {
		get {
			return ChanceLandDataManager.instance.GetBattleDeckPetData();
		}
	}
	
	public UISprite m_spriteIcon;
	public UILabel m_labelEnchant;
	public UIImageGauge m_imageGauge;
	public UIAtkTypeIcons atkTypeIcons;
	
	private bool mStarted = false;
	
	void Start()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.UI_POPUP_CHANCELAND_SETDECK, this, "UpdateUI");
		mStarted = true;
		UpdateUI();
	}

	void OnEnable()
	{
		// Before Start has run, the first draw is left to Start.
		if(mStarted)
		{
			UpdateUI();
		}
	}
	
	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
	}	

	public void UpdateUI()
	{
		if(mData == null )
		{
			ClearUI();
			return ;
		}
		
		// Outside ChanceLand mode, with a pet present, nothing is redrawn or cleared.
		if( SharedData.GetGameMode() == GameMode.CHANCELAND )
		{
			if( mData == null ) 
			{
				ClearUI();
				return;
			}
			
			if(null != m_spriteIcon)
			{
				m_spriteIcon.gameObject.SetActive(true);
				CommonUtil.SetCharacterIcon(m_spriteIcon, mData.character);
			}
			
			if(null != m_labelEnchant)
			{
				// The text is set even at level 0 but is visible only above 0; level 2 shows +2.
				m_labelEnchant.gameObject.SetActive(mData.enchant_lv > 0);
				m_labelEnchant.text = string.Format("+{0}", mData.enchant_lv);
			}
			
			if(null != m_imageGauge)
			{
				m_imageGauge.SetCountForCharacterGrade(mData, 1.0f);
				m_imageGauge.ResetColor();
			}			
			
			if( atkTypeIcons != null )
			{
				atkTypeIcons.gameObject.SetActive(true);
				atkTypeIcons.petAttackType = mData.petAttackType;
			}
		}
	}

	public void ClearUI()
	{
		if(null != m_spriteIcon)
		{
			m_spriteIcon.gameObject.SetActive(false);
		}
		
		if(null != m_labelEnchant)
		{
			m_labelEnchant.text = string.Empty;
		}
		
		UISprite[] sprites = m_imageGauge.GetComponentsInChildren<UISprite>();
		for(int j = 0; j < sprites.Length; j++)
		{
			sprites[j].cachedGameObject.SetActive(false);
		}
		
		if( atkTypeIcons != null )
		{
			atkTypeIcons.gameObject.SetActive(false);
		}
	}

	void ShowPetInfoManager()
	{
		if(mData == null)	return ;
		
		AbstractPopupUI<PetInfoManage>.instance.Show(mData, PetInfoManage.PETINFO_VIEW_MASK.INFO_RIGHT_BOTTOM_BUTTON);
		// The unselect button removes deck position 0, clears this slot and sends the deck list
		// event with true.
		AbstractPopupUI<PetInfoManage>.instance.clickUnselectPet_ 
			= delegate(PetData p) {
				DeckInfo deckInfo = ChanceLandDataManager.instance.GetBattleDeckInfo();
				if(deckInfo != null)
					deckInfo.RemovePetData(0);
				ClearUI();
				Monster.EventManager.SendEvent(GlobalEvents.UI_POPOP_CHANCELAND_SETDECK_LIST, true);
			};
	}
}
