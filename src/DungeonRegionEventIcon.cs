/*
 * Shows one event icon, whose type is chosen in the inspector. On enable and on each
 * UI_REGION_UPDATE_EVENT_ICON event it works out whether the event is active, then sets the
 * sprite, count label and effect. In Crack mode only the equipment-drop and crack bless types can
 * show, in the event dungeon none do, and elsewhere burning time, adventure booster, crack stone
 * and pet icons can show. Clicks open the popup for the type, and the booster's shop button links
 * to a shop item.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/DungeonRegionEventIcon")]
public class DungeonRegionEventIcon : MonoBehaviour
{
	public enum EVENT_TYPE
	{
		BURNING_TIME,		// 버닝타임
		ADV_BOOST,			// 모험가 부스터
		CRACK_STONE_UP,	// 상급 크랙 드랍률 업
		CHAR_EQUIP_UP,	// 장비 드랍률 업
		CRACK_BLESS,		// 크랙의 축복
		PET_UP				// 환상동물 획득확률업
	}

	public UISprite m_spriteIcon;
	public UILabel m_labelCount;
	public CustomEffectComponent m_objectEffect;
	public GameObject m_shopButton;
	public EVENT_TYPE m_type;

	private readonly string ADV_BOOSTER_DEFAULT_EFFECT_PATH = "effect_new/1 Project/Prefab09/ui_effect_BurningTime/BurningTime_effect.prefab";
	private readonly string ADV_BOOSTER_BONUS_EFFECT_PATH = "effect_new/1 Project/Prefab09/ui_effect_BurningTime/advanture_bonus_effect.prefab";

	void Start ()
	{
		// Added in Start and removed in OnDestroy, so the subscription follows the object's
		// lifetime rather than its enabled state.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_REGION_UPDATE_EVENT_ICON, gameObject, "UpdateUI");
	}

	void OnDestroy()
	{
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_REGION_UPDATE_EVENT_ICON, gameObject);
		}
	}
	
	void Update () { }
	void OnEnable()
	{
		UpdateUI();
	}

	void OnDisable()
	{
		// The effect is destroyed on disable; UpdateUI plays it again when the icon is active.
		if (null != m_objectEffect)
			m_objectEffect.Destroy();
	}

	void UpdateUI()
	{
		// An empty sprite name hides the whole icon, success turns the effect on, and the count
		// label shows only above zero.
		string iconSpriteName = string.Empty;
		bool success = false;
		int countLabel = 0;


		if (m_shopButton != null)
		{
			m_shopButton.SetActive(false);
		}

		GameMode gameMode = SharedData.GetGameMode();
		if (gameMode == GameMode.Crack)
		{
			if (m_type == EVENT_TYPE.CHAR_EQUIP_UP)
			{
				success = SharedData.character_equipment_event_enabled;
				iconSpriteName = success ? "ico_burning7" : string.Empty;
			}
			else if (m_type == EVENT_TYPE.CRACK_BLESS)
			{
				// The bless icon always shows, on or off, with the remaining bless count.
				success = 0 < FriendManager.instance.myData.crackBlessCount ? true : false;
				iconSpriteName = success ? SpriteDefine._SPRITE_CRACK_BLESS_ON_ : SpriteDefine._SPRITE_CRACK_BLESS_OFF_;
				countLabel = FriendManager.instance.myData.crackBlessCount;
			}
		}
		else if (gameMode == GameMode.EventDungeon)
		{
			// No sprite is set, so the else branch below hides everything.
			success = false;
		}
		//버닝타임
		else if (m_type == EVENT_TYPE.BURNING_TIME)
		{
			success = SharedData.BurningTime;
			iconSpriteName = success ? "ico_burning" : "ico_burning2";
		}
		//모험가 부스터
		else if (m_type == EVENT_TYPE.ADV_BOOST)
		{
			success = SharedData.isRemaindAdvBoost();

			string sprite = "ico_burning3";
			string effectPath = ADV_BOOSTER_DEFAULT_EFFECT_PATH;

			// The bonus look applies while the monthly booster timer has a target and time left;
			// otherwise the shop button follows IsMonthlyOpenableWithKey. A running premium timer
			// below also forces the bonus look but leaves the shop button alone.
			if (TimerManager.instance.monthlyAdvBoostTimerData.targetTime != 0 && TimerManager.instance.monthlyAdvBoostTimerData.distanceTime > 0)
			{
				sprite = "ico_burning3_1";
				effectPath = ADV_BOOSTER_BONUS_EFFECT_PATH;

				if (m_shopButton != null)
				{
					m_shopButton.SetActive(false);
				}
			}
			else
			{
				if (m_shopButton != null)
				{
					m_shopButton.SetActive(CommonUtil.IsMonthlyOpenableWithKey(CommonConst.MONTHLY_ADVBOOST_DATE_KEY));
				}
			}
			if (!TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd())
			{
				sprite = "ico_burning3_1";
				effectPath = ADV_BOOSTER_BONUS_EFFECT_PATH;
			}

			// The effect is turned off and its prefab cleared while the path changes; the block
			// below plays it again.
			m_objectEffect.gameObject.SetActive(false);
			m_objectEffect.prefabBundlePath = effectPath;
			m_objectEffect.prefab = null;
			iconSpriteName = success ? sprite : "ico_burning4";
			// Boosts left equal max minus used, so 5 minus 2 shows 3.
			countLabel = SharedData.AdvBoostMaxCnt - SharedData.AdvBoostCnt;
		}
		//상급 크랙(보석) 드랍률 업
		else if (m_type == EVENT_TYPE.CRACK_STONE_UP)
		{
			success = SharedData.crackstone_event_enabled;
			iconSpriteName = success ? "ico_burning5" : string.Empty;
		}
		//환상동물 획득 확률 업
		else if (m_type == EVENT_TYPE.PET_UP)
		{
			success = SharedData.pet_event_enabled && !SharedData.crackstone_event_enabled; // 크랙스톤확률업 이벤트, 펫획득확률업 이벤트 동시 진행중이면,  보석업아이콘만 표시
			iconSpriteName = success ? "ico_burning10" : string.Empty;
		}



		if (!string.IsNullOrEmpty(iconSpriteName))
		{
			if (null != m_spriteIcon)
			{
				m_spriteIcon.gameObject.SetActive(true);
				m_spriteIcon.spriteName = iconSpriteName;
			}

			if (null != m_objectEffect)
			{
				m_objectEffect.gameObject.SetActive(success);
				if (success) m_objectEffect.Play();
			}

			if (null != m_labelCount)
			{
				m_labelCount.gameObject.SetActive(0 < countLabel);
				m_labelCount.text = countLabel.ToString();
			}
		}
		else
		{
			if (null != m_spriteIcon)
			{
				m_spriteIcon.gameObject.SetActive(false);
			}

			if (null != m_labelCount)
			{
				m_labelCount.gameObject.SetActive(false);
			}

			if (null != m_objectEffect)
			{
				m_objectEffect.gameObject.SetActive(false);
			}
		}
	}

	[NGUIEventHandler]
	void OnButtonClick()
	{
		if (m_type == EVENT_TYPE.BURNING_TIME)
		{
			BurningTimeSchedule.Show();
		}
		else if (m_type == EVENT_TYPE.ADV_BOOST)
		{
			AbstractPopupUI<AdventureBooster>.instance.OnShow();
		}
		else if (m_type == EVENT_TYPE.CRACK_STONE_UP || m_type == EVENT_TYPE.CHAR_EQUIP_UP || m_type == EVENT_TYPE.PET_UP)
		{
			if (null != DungeonRegionEventPopup.instance)
			{
				DungeonRegionEventPopup.instance.Show(m_type);
			}
		}
		else if (m_type == EVENT_TYPE.CRACK_BLESS)
		{
			AbstractPopupUI<CrackBlessShop>.instance.OnShow();
		}
	}

	[NGUIEventHandler]
	void OnClickMoveToShop()
	{
		if(m_type == EVENT_TYPE.ADV_BOOST)
		{
			// Today's date is stored as ticks under the monthly key before the shop opens.
			PlayerPrefs.SetString(CommonConst.MONTHLY_ADVBOOST_DATE_KEY, System.DateTime.Today.Ticks.ToString());

			// Links to the discounted item when it has a limit end time or the base item is in the
			// filter list, and otherwise to the base item.
			long endTime = ShopManager.instance.GetLimitEndTimeDiscountedGrossItem(CommonData.MonthlyAdvBoostItemDiscountSN);
            if (endTime > 0)
            {
				CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemDiscountSN);
			}
            else if(ShopManager.instance.IsExistInFilterList(CommonData.MonthlyAdvBoostItemSN))
            {
				CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemDiscountSN);
			}
			else
            {
				CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemSN);
			}
		}
	}
}
