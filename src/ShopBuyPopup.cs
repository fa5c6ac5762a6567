/*
 * Shows a purchase confirmation popup for shop items, gifts, guild costumes and exchange-shop
 * slots. It fills its NGUI widgets from the chosen data and, when the purchase is confirmed, sends
 * a named message to a GameObject the caller supplies. ShowBuy, ShowGift and ShowBuyWithAmount
 * store the shop record, receiver and method name, then call UpdateUI, which rebuilds the labels,
 * icon, price, mileage and step-up panels from that record. ShowGuildCostume and ShowExchangePopup
 * set widgets directly without UpdateUI. The amount widget and the tooltip and step-up buttons
 * later re-enter UpdateUI or toggle panels, and the popup is registered for back-key closing while
 * enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class ShopBuyPopup : AbstractPopupUI<ShopBuyPopup>, IEscapeListener
{
	public UIButton m_buttonBuy;

	public UILabel m_labelTitle;

	public UITexture m_texture;

	public UILabel m_labelDesc;
	public UILabel m_labelMileage;

	public UISprite m_spritePrice;
	public UILabel m_labelPrice;
	public UILabel m_labelBilling;
	public UILabel m_labelNormal;
	public UIButton m_buttonTooltip;
	public GameObject m_objectTooltip;
	public UILabel m_labelTooltip;
    
    

    public MyPriceList m_priceList;

	public GameObject m_objectCooltime;
	public UILabel m_labelCooltime;

	public UICostumeGrade m_costumeGrade;

	/// <summary>
	/// Shop record currently shown. A non-null value makes the next ShowBuy, ShowGift or
	/// ShowBuyWithAmount hide the popup first, and UpdateUI returns at once while it is null.
	/// </summary>
	private ShopMasterData m_data = null;
	private GameObject m_eventReceiver = null;
	/// <summary>
	/// Non-empty only after ShowGift, because ShowBuy and ShowBuyWithAmount clear it. IsGift and
	/// UpdateUI switch the description and price wording on it.
	/// </summary>
	private string m_giftTargetName = string.Empty;
	/// <summary>
	/// Method that SendMessage invokes on m_eventReceiver when Buy is clicked; with a null receiver
	/// or an empty name, no message is sent.
	/// </summary>
	private string m_eventMethodName = string.Empty;

	public UIAmount	m_amount;
	public UILabel m_lablePeriod;
	public UILabel m_buyButtonLabel;

	public GameObject m_StepObject;
	public UITexture m_StepTexture;
	public UILabel m_StepTotlaCount;
	public UILabel m_StepOrde;
	public UILabel m_StepReward;		

	public GameObject m_StepObjectOpen;
	public List<GameObject> m_StepOpenListRewardCompleate;
	public UITexture m_StepOpenTexture;
	public UILabel m_StepOpenTotlaCount;
	public UILabel m_StepOpenTooltip;
	public UILabel m_StepOpenOrde;
	public UILabel m_StepOpenReward;

	/// <summary>
	/// Step-up order copied from the record's step-up data in ShowBuy; it keeps its previous value
	/// when the record has none.
	/// </summary>
	int m_stepup_Order = -1;
	/// <summary>
	/// Static, so the open or closed state of the step-up detail panel carries over to every
	/// instance and every later showing; it starts open.
	/// </summary>
	static bool m_bstepOpen = true;

	/// <summary>
	/// Overlay shown on the buy button for a locked sequence item; UpdateUI hides it at the start
	/// of every refresh.
	/// </summary>
	public GameObject lockButton;

	public bool IsGift()
	{
		return(!string.IsNullOrEmpty(m_giftTargetName));
	}

	//-----------------------------------------------
	// IEscapeListener
	//-----------------------------------------------
	public bool OnEscapeMessage()
	{
		// Returning true tells the escape dispatcher that the back key was handled by closing this
		// popup.
		OnClose();
		return true;
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	/// <summary>
	/// 상품 구매 팝업
	/// </summary>
	public void ShowBuy(ShopMasterData _data, GameObject _eventReceiver, string _eventMethodName)
	{
		// A record still on display means the popup is showing, so it is hidden before being shown
		// again with the new data.
		if (m_data != null)
        {
            HidePopup();
        }

        OnShow();

		m_eventReceiver = _eventReceiver;
		m_eventMethodName = _eventMethodName;

		m_data = _data;
		m_giftTargetName = string.Empty;

		// Only the order is stored here; the step-up panel itself is built in UpdateUI from the
		// same data.
		ShopStepUpData stepUp_data = m_data.GetStepUpData();
		if (stepUp_data != null) {
			m_stepup_Order = stepUp_data.orde;
		}
		
		UpdateUI();
	}

	/// <summary>
	/// 선물 구매 팝업
	/// </summary>
	public void ShowGift(
            ShopMasterData _data,
		    string targetName,
		    GameObject _eventReceiver,
		    string _eventMethodName)
	{
		if (m_data != null)
        {
            HidePopup();
        }

        OnShow();

		m_eventReceiver = _eventReceiver;
		m_eventMethodName = _eventMethodName;

		m_data = _data;
		// The target name both marks the popup as a gift and is inserted into the gift description
		// by UpdateUI.
		m_giftTargetName = targetName;

		UpdateUI();
	}

	/// <summary>
	/// 길드 코스튬 구매 팝업
	/// </summary>
	public void ShowGuildCostume(int costume_id, int price, CostumeGrade grade, GameObject _eventReceiver, string _eventMethodName)
	{
		// m_data is left as it is and UpdateUI is not called, so every widget this popup needs is
		// set directly below.
		OnShow();

		m_eventReceiver = _eventReceiver;
		m_eventMethodName = _eventMethodName;

		//-----------------------------------------------
		// UI 셋팅
		string characterName = CharacterDataManager.GetCharacterName(costume_id);

		CommonUtil.SetCharacterTexture(m_texture, costume_id, 0, true);

		m_labelTitle.text = string.Format(Localization.Localize("COSTUME14"), characterName);
		
		// 선텍 라루비 스프라이트
		m_spritePrice.spriteName = "ico_send_ruby";
		m_spritePrice.MakePixelPerfect();

		// The format groups thousands and prints zero as "0", e.g. 12500 becomes "12,500".
		string priceString = string.Format ("{0:#,###0}", price);

		m_labelPrice.text = string.Format(Localization.Localize("SHOPBUYPOPUP_BUY"), priceString);

		m_labelDesc.text = Localization.Localize("COSTUME17");

		// 패키지에 설명과 마일레지가 합쳐져있어서 MileAge는 꺼줌.
		m_labelMileage.cachedGameObject.SetActive(false);

		m_labelNormal.gameObject.SetActive(false);

		m_costumeGrade.Init(grade);
	}


	/// <summary>
	/// 개수 조정이 가능한 상품 구매 팝업
	/// </summary>
	public void ShowBuyWithAmount(
		ShopMasterData _data,
		GameObject _eventReceiver,
		string _eventMethodName)
	{
		if (m_data != null)
        {
            HidePopup();
        }

        OnShow();

		m_eventReceiver = _eventReceiver;
		m_eventMethodName = _eventMethodName;

		m_data = _data;
		m_giftTargetName = string.Empty;

		// Non-period items get max -1, while period items get the purchases left in the current
		// period as max. A max of 0 makes both min and the starting amount 0 instead of 1; e.g. 3
		// purchases left gives the range 1..3, starting at 1.
		if (m_amount != null) {
			m_amount.max = -1;
			if (m_data.isPeriodItem == true) {
				//기간제 상품인 경우
				m_amount.max = m_data.GetAbleLimitedPeriodBuyCount ();	//기간내 구입 가능 수량
			}
			m_amount.min = m_amount.max != 0 ? 1 : 0;	//구입가능이 0일 경우 최소값은 0
			m_amount.amount = m_amount.min;
			// Activating the widget is what sends UpdateUI into its amount branch, which hides the
			// description and mileage and multiplies the price.
			m_amount.gameObject.SetActive (true);
		}

		UpdateUI();
	}

	//신규 교환소 팝업
	public void ShowExchangePopup(ExchangeShopSlotData data ,GameObject _eventReceiver, string _eventMethodName)
	{
		// A null slot, or a goods id with no exchange item, destroys the popup instead of showing
		// empty widgets.
		if (data == null)
		{
			Debug.LogError("data has null.");
			DestroyPopup();
			return;
		}
        OnShow();
        ExchangeItemData productData = ExchangeManager.instance.GetData(data.goods_id);
        if (productData != null)
		{
			m_eventReceiver = _eventReceiver;
			m_eventMethodName = _eventMethodName;
			// 타이틀
			m_labelTitle.text = CommonUtil.GetRewardName(productData.reward_type,productData.reward_id);
			string iconPath = "ui/shopItem/" + productData.Icon;
			// The alpha texture path is derived from the icon path; the icon is applied only if
			// the main texture loads.
			string alphaPath = CommonUtil.GetAlphaTexturePath(iconPath);


			Texture texture = AssetBundleLoader.Load<Texture>(iconPath);
			Texture alphaTexture = AssetBundleLoader.Load<Texture>(alphaPath);

			if (texture != null)
			{
				CommonUtil.SetExtendTexture(m_texture, texture, alphaTexture);
			}

			string rewardText = CommonUtil.GetMissionRewardText(productData.reward_type, productData.reward_id, productData.reward_qty, true);
			// 설명
			if (data.shopType != EXCHANGESHOPTYPE.RAIDE)
			{
				m_labelDesc.text = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP5"), rewardText, productData.limit_buy_count);
			}
			else
			{
				m_labelDesc.text = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP12"), rewardText);
			}
			// 선텍 라루비 스프라이트
			CommonUtil.SetSprite(m_spritePrice, CommonUtil.GetMoneysSpriteName(productData.buy_type, productData.buy_id), 1);
			CommonUtil.SetRewardSpriteSize(ref m_spritePrice, 32);
			// 가격
			string priceString = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP6"),(string.Format("{0:#,###0}", productData.buy_qty)));

			m_labelPrice.text = priceString;
			// The price list shows only the one currency this exchange item is bought with.
			List<MyPriceListData> moneyList = new List<MyPriceListData>();
			MyPriceListData buyMoney = new MyPriceListData(productData.buy_type, productData.buy_id);
			moneyList.Add(buyMoney);
			m_priceList.SetPriceList(moneyList);

			m_buyButtonLabel.text = Localization.Localize("LOBBY_EXCHANGE_SHOP4");
			
            m_labelMileage.cachedGameObject.SetActive(false);

            m_labelNormal.gameObject.SetActive(false);
            
		}
		else
		{
			Debug.LogError("productData has null.");
			DestroyPopup();
			return;
		}
		
	}

    /// <summary>
    /// Maps a price type to the player's current balance of that currency, read from
    /// FriendManager's data. Any type not listed returns 0, and raid points are cast to int.
    /// </summary>
    private int GetPriceTypeValue(ITEM_PRICE_TYPE type)
    {
        if (type == ITEM_PRICE_TYPE.COIN)
        {
            return FriendManager.instance.myData.coin;
        }
        else if(type == ITEM_PRICE_TYPE.CASH)
        {
            return FriendManager.instance.myData.cash;
        }
        else if (type == ITEM_PRICE_TYPE.FRIENDPOINT)
        {
            return FriendManager.instance.myData.friendship;
        }
		else if (type == ITEM_PRICE_TYPE.RAID)
        {
            return (int)FriendManager.instance.myData.raid_point;
        }
		else if (type == ITEM_PRICE_TYPE.MILEAGE)
		{
			return FriendManager.instance.myData.mileage_pnt;
		}
        else if (type == ITEM_PRICE_TYPE.KEY)
        {
            return FriendManager.instance.myData.life;
        }
        else if (type == ITEM_PRICE_TYPE.RUBY)
		{
			// 라루비 사용 처리를 위해 유료+무료 라루비 반환
			return FriendManager.instance.myData.ruby;
		}
		else if (type == ITEM_PRICE_TYPE.GUILD_RUBY)
		{
			// 길드 소유 라루비
			return FriendManager.instance.myData.guildData.guild_ruby;
		}

        return 0;
    }

	/// <summary>
	/// UI 갱신
	/// </summary>
	private void UpdateUI()
	{
		if (m_data == null)
        {
            return;
        }

		ShopExtraData extraData = m_data.GetExtraData();
		bool isDoubleBonus = (extraData != null) ? extraData.IsDoubleBonus() : false;
		bool useBilling = !string.IsNullOrEmpty(m_data.billing_code);
		bool isGift = !string.IsNullOrEmpty(m_giftTargetName);
		ShopStepUpData stepUp_data = m_data.GetStepUpData();

		// The discounted price replaces the base price only when positive: price 500 with discount
		// 400 shows 400, while a discount of 0 keeps 500.
		int tempPrice = m_data.GetPrice();
		if(0 < m_data.GetDiscountedPrice())
		{
			tempPrice = m_data.GetDiscountedPrice();
		}

		if(lockButton != null)
			lockButton.SetActive(false);

		// A sequence item whose record is valid but which has no sequence key list in ShopManager
		// gets a disabled buy button and the lock overlay.
		if(m_data.isSequenceBuyItem == true)
		{
			List<int> checkKey = ShopManager.instance.GetDicSequenceItemKeyToList(m_data.sn);
			if(m_data.IsValid() == true && checkKey == null)
			{
				m_buttonBuy.isEnabled = false;
				if(lockButton != null)
					lockButton.SetActive(true);
			}
		}

		if (null != m_labelTitle)
        {
            m_labelTitle.text = m_data.name;
        }

		if (null != m_texture)
		{
			Texture texture = m_data.GetIconMainTexture();
			if (null != texture)
			{
				m_texture.gameObject.SetActive(true);
				m_texture.mainTexture = texture;
				m_texture.alphaTexture = m_data.GetIconAlphaTexture();
				// For a non-square icon, the pixel rectangle is a square whose side is the texture
				// width. For a 256x512 texture, ConvertToTexCoords turns it into a UV rect of
				// width 1 and height 0.5.
				if(texture.width != texture.height)
					m_texture.uvRect = NGUIMath.ConvertToTexCoords(new Rect(0, 0, texture.width, texture.width), texture.width, texture.height);
			}
			else
			{
				m_texture.gameObject.SetActive(false);
			}
		}

		// This branch depends on the amount widget being active, which in this class only
		// ShowBuyWithAmount sets.
		if (null != m_amount && m_amount.gameObject.activeInHierarchy)
		{
			//수량 조정 버튼이 켜져있는 경우
			if( m_labelDesc != null )
				m_labelDesc.gameObject.SetActive(false);
			if( m_labelMileage != null )
				m_labelMileage.gameObject.SetActive(false);

			//기간제 표시가 필요한 경우
			if (null != m_lablePeriod) {
				if (m_data.isPeriodItem == true) {
					//기간제 상품
					m_lablePeriod.gameObject.SetActive(true);
					StringBuilder tempText = new StringBuilder(128);
					// Shows the purchases still possible in the current period against the
					// period's total limit.
					tempText.AppendFormat (Localization.Localize ("LOBBY_EVENT_SHOP_LIMIT"), m_data.GetAbleLimitedPeriodBuyCount(), m_data.limit_period_buy_count);
					m_lablePeriod.text = tempText.ToString ();
				} else {
					//일반 상품
					m_lablePeriod.gameObject.SetActive(false);
				}
			}

			//가격 계산
			tempPrice *= m_amount.amount;
		}
		else
		{
			if (null != m_labelDesc)
			{
				// Gift wording replaces the description entirely. Otherwise the description is
				// followed by at most one note, checked in order: double bonus, guild meal limit,
				// period limit, total limit.
				StringBuilder text = new StringBuilder(256);
				if (isGift)
				{
					// 선물할 사람 문구
					text.AppendFormat(Localization.Localize("SHOP11"), m_giftTargetName);
				}
				else
				{
					// 설명. 추가 정보
					text.Append(m_data.description);

					if (isDoubleBonus)
					{
						text.AppendFormat(" (+{0})", m_data.plus_bonus_qty);
					}
					else if(m_data.isGuildEatItem() == true)
					{
						// 길드 식사권은 일반 구매 중 제한 알려주기
						text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_GUILDEAT"));
					}
					else if (LIMIT_PERIOD_TYPE.NONE != m_data.GetPeriodType() && 0 < m_data.limit_period_buy_count)
					{
						// 기간제 한정 수량 구매
						if (m_data.GetPeriodType() == LIMIT_PERIOD_TYPE.DAILY)
						{
							text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_LIMIT2"), m_data.limit_period_buy_count);
						}
						else if (m_data.GetPeriodType() == LIMIT_PERIOD_TYPE.WEEK)
						{
							text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_LIMIT3"), m_data.limit_period_buy_count);
						}
						else if (m_data.GetPeriodType() == LIMIT_PERIOD_TYPE.MONTH)
						{
							text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_LIMIT4"), m_data.limit_period_buy_count);
						}
						else if (m_data.GetPeriodType() == LIMIT_PERIOD_TYPE.HALF_MONTH)
						{
							text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_LIMIT6"), m_data.limit_period_buy_count);
						}
					}
					else if ( 0 < m_data.limit_buy_count)
					{
						// 무한 반복 상품 외에 구매제한
						text.Append("\n").AppendFormat(Localization.Localize("SHOPBUYPOPUP_LIMIT1"), m_data.limit_buy_count);
					}
				}

				m_labelDesc.gameObject.SetActive(true);
				m_labelDesc.text = text.ToString();
			}

			if (null != m_labelMileage)
			{
				// A cash price counts one-to-one as mileage, plus any fixed bonus. It uses the
				// price before the crack-stone discount applied further down. The label format is
				// chosen by which values are positive: cash 500 with bonus 50 uses the two-value
				// text, and bonus alone uses the third.
				int priceMileage = 0;
				int bonusMileage = 0;

				if (ITEM_PRICE_TYPE.CASH == m_data.GetPriceType())
				{
					// 라루가 가격일 경우 구매 시 라루 수량을 발생 마일레지 수량으로 적용
					priceMileage = tempPrice;
				}

				if (0 < m_data.bonus_mileage)
				{
					// 기본으로 적용되는 마일레지
					bonusMileage = m_data.bonus_mileage;
				}

				if ((0 < priceMileage) || (0 < bonusMileage))
				{
					m_labelMileage.gameObject.SetActive(true);
					if ((0 < priceMileage) && (0 < bonusMileage))
					{
						m_labelMileage.text = string.Format(Localization.Localize("SHOPBUYPOPUP_MILEAGE2"), priceMileage, bonusMileage); 
					}
					else if (0 < priceMileage)
					{
						m_labelMileage.text = string.Format(Localization.Localize("SHOPBUYPOPUP_MILEAGE1"), priceMileage); 
					}
					else
					{
						m_labelMileage.text = string.Format(Localization.Localize("SHOPBUYPOPUP_MILEAGE3"), bonusMileage); 
					}
				}
				else
				{
					m_labelMileage.gameObject.SetActive(false);
				}
			}
		}

		if (null != m_labelPrice)
		{
			string priceString = string.Empty;
            
			// With price type NONE, priceString stays empty, yet the price label is still
			// formatted with it below.
			if (ITEM_PRICE_TYPE.NONE != m_data.GetPriceType())
			{
				// 달러라면 소숫점 둘째자리 표시
				if (ITEM_PRICE_TYPE.CURRENCY_USD != m_data.GetPriceType())
				{

					// Example: a 10 percent ability discount on 1,000 gives floor(1000 - 100) =
					// 900. This changes only the shown price text.
					if(m_data.GetItemType() == ITEM_TYPE_INDEX.Crack_bless_item)
					{
						//상품이 "균열석" 이라면 만약 추가 할인 값이 있다면 해당 값만큼 할인 시키자.
						int discount_per = CommonUtil.GetAbliltyDisCount (E_ABLILTY_SUB_TAB.SPECIAL_DISCOUNT);
						if(discount_per>0)
						{
							float discount_value = tempPrice * (discount_per/100f);
							tempPrice = Mathf.FloorToInt(tempPrice - discount_value);
						}
					}

					priceString = string.Format("{0:#,###0}", tempPrice);
				}
				else
				{
					// 센트의 경우 화폐 주단위가 다르다.
					priceString = string.Format("{0,0:f2}", tempPrice * 0.01f);
				}
			}

            StringBuilder textBuilder = new StringBuilder(128);
            
			if (isGift)
			{
				textBuilder.AppendFormat(Localization.Localize("SHOPBUYPOPUP_GIFT"), priceString);
			}
			else if (m_data.GetTabIndex() == SHOP_TAB.GACHA && !string.IsNullOrEmpty(priceString))
			{
				textBuilder.AppendFormat(Localization.Localize ("SHOPBUYPOPUP_BUY_GACHA"), priceString);
			}
			else
			{
				textBuilder.AppendFormat(Localization.Localize("SHOPBUYPOPUP_BUY"), priceString);
			}

			m_labelPrice.text = textBuilder.ToString();
		}

		if (null != m_spritePrice)
		{
			if (ITEM_PRICE_TYPE.NONE != m_data.GetPriceType())
			{
				// 가격 이미지
				m_spritePrice.gameObject.SetActive(true);
				m_spritePrice.spriteName = m_data.GetPriceIconName();
				CommonUtil.SetRewardSpriteSize(ref m_spritePrice, 32);

				// Alignment is turned on after the sprite is resized so it positions against the
				// rendered size.
				UIButtonLabelAlign labelAlign = m_spritePrice.GetComponent<UIButtonLabelAlign>();
				if (null != labelAlign)
				{
					// 렌더링된 내용을 기준으로 먼저 위치 조정한다
					labelAlign.SetActive(true);
				}
			}
			else
			{
				m_spritePrice.gameObject.SetActive(false);
			}
		}

		if (null != m_labelNormal)
		{
			// The purchase notice appears only for items without a billing code; the billing note
			// appears only for billing items that are not gifts.
			if (!useBilling)
			{
				m_labelNormal.gameObject.SetActive(true);
				m_labelNormal.text = GetBuyMessage(m_data.GetItemType());
			}
			else
			{
				m_labelNormal.gameObject.SetActive(false);
			}
		}

		if (null != m_labelBilling)
			m_labelBilling.gameObject.SetActive(useBilling && !isGift);

		if (null != m_buttonTooltip && null != m_labelTooltip)
		{
			string tipKey = "SHOPITEM_TOOLTIP_" + m_data.sn;
			string tipText = Localization.Localize(tipKey);

			// Localize's result is compared with the key itself; an equal result is treated as
			// meaning no tooltip exists for this item serial.
			if (tipText != tipKey)
			{
				m_buttonTooltip.gameObject.SetActive(true);
			}
			else
			{
				m_buttonTooltip.gameObject.SetActive(false);
			}
		}

		// IAP 단계형 별빛소환 상품이면
		if (stepUp_data != null) {
			m_StepObject.SetActive (true);
			m_StepObjectOpen.SetActive (m_bstepOpen);
			m_buttonTooltip.gameObject.SetActive (!m_bstepOpen);
			ShopBuyUserInfo buyInfo = ShopManager.GetShopBuyUserInfo (stepUp_data.shop_sn);

			m_StepTotlaCount.text = string.Format (Localization.Localize ("STEPUPGACH_TOTAL_CNT"), buyInfo.step_up_buy_count);
			// The stored order is zero-based, so it is shown plus one.
			m_StepOrde.text = string.Format(Localization.Localize ("STEPUPGACH_ORDE"), stepUp_data.orde + 1);

			StepUpCountList rewardData = m_data.GetStepUpRewardData (stepUp_data, buyInfo.step_up_buy_count);
			if (rewardData.reward_type == (int)REWARD_TYPE.CHARACTER) {
				m_StepReward.text = string.Format (Localization.Localize ("MISSION_TIMEATTACK30"), CharacterDataManager.GetCharacterName(rewardData.reward_value));
			} else {
				m_StepReward.text = string.Format (Localization.Localize ("MISSION_TIMEATTACK30"), Localization.Localize ("REWARDNAME" + rewardData.reward_type.ToString()));
			}

			// A completion marker is active once the total step-up purchases reach its threshold.
			// m_StepOpenListRewardCompleate needs at least as many entries as
			// CommonConst.StepUpRewardCount.
			for (int i = 0; i < CommonConst.StepUpRewardCount.Length; ++i) {
				if (buyInfo.step_up_buy_count >= CommonConst.StepUpRewardCount[i]) {
					m_StepOpenListRewardCompleate[i].SetActive (true);
				} else {
					m_StepOpenListRewardCompleate[i].SetActive (false);
				}
			}

			// One texture serves both step-up panels; if it fails to load, both keep whatever
			// texture they already had.
			Texture texture = AssetBundleLoader.Load<Texture>("ui/shopItem/img_" + stepUp_data.strfilename + ".png");
			if (null != texture) {
				
				m_StepTexture.cachedGameObject.SetActive(true);
				m_StepTexture.mainTexture = texture;
			}

			if (null != texture) {
				m_StepOpenTexture.cachedGameObject.SetActive (true);
				m_StepOpenTexture.mainTexture = texture;
			}

			m_StepOpenTotlaCount.text = string.Format (Localization.Localize ("STEPUPGACH_TOTAL_CNT"), buyInfo.step_up_buy_count); 
			m_StepOpenOrde.text = string.Format(Localization.Localize ("STEPUPGACH_ORDE"), stepUp_data.orde + 1);

			if (rewardData.reward_type == (int)REWARD_TYPE.CHARACTER) {
				m_StepOpenReward.text = string.Format (Localization.Localize ("MISSION_TIMEATTACK30"), CharacterDataManager.GetCharacterName(rewardData.reward_value));
			} else {
				m_StepOpenReward.text = string.Format (Localization.Localize ("MISSION_TIMEATTACK30"), Localization.Localize ("REWARDNAME"+rewardData.reward_type.ToString()));
			}

			// The tooltip key uses the same one-based order as the label.
			string tipKey = "STPEUPGACH_ITEM_TOOLTIP_" + (stepUp_data.orde + 1).ToString();
			m_StepOpenTooltip.text = Localization.Localize(tipKey);

		} else {
			m_StepObject.SetActive(false);
			m_StepObjectOpen.SetActive(false);
		}

		//---------------------------------------------
		// 구버전 보상 UI
		if (null != m_objectCooltime && null != m_labelCooltime && m_data.isGuildEatItem())
        {
            float remainTime = m_data.GetRemainSec();
            if (0 < remainTime)
            {
                m_objectCooltime.SetActive(true);
                m_labelCooltime.text = string.Format(Localization.Localize("SHOP79"), CommonUtil.GetKoreanTimeString(remainTime, true),false);
                // Stopping before starting keeps exactly one countdown coroutine running across
                // repeated refreshes.
                StopCoroutine("UpdateCooltime");
                StartCoroutine("UpdateCooltime");
            }
            else
            {
                m_objectCooltime.SetActive(false);
                StopCoroutine("UpdateCooltime");
            }
            if (null != m_buttonBuy)
            {
                m_buttonBuy.isEnabled = (remainTime <= 0);
            }
        }

        // Guild meal items show both the cash and ruby balances in the price list.
        if (null != m_priceList && m_data.isGuildEatItem())
        {
            List<MyPriceListData> moneyList = new List<MyPriceListData>();
            MyPriceListData cashMoney = new MyPriceListData(REWARD_TYPE.CASH, 0);
            MyPriceListData rubyMoney = new MyPriceListData(REWARD_TYPE.RUBY, 0);
            moneyList.Add(cashMoney); moneyList.Add(rubyMoney);
            m_priceList.SetPriceList(moneyList);
        }

		if (null != m_buyButtonLabel) {
			m_buyButtonLabel.text = Localization.Localize("COMMON102_static");
		}

	}

	/// <summary>
	/// Maps an item type to a purchase notice. Types not listed return an empty string, which
	/// leaves the notice label blank.
	/// </summary>
	private string GetBuyMessage(ITEM_TYPE_INDEX itemType)
	{
		switch (itemType)
		{
			case ITEM_TYPE_INDEX.Monster_Pack_Quest:
			case ITEM_TYPE_INDEX.Monster_Gacha_Special:
			case ITEM_TYPE_INDEX.Monster_Pack_Premium:
			case ITEM_TYPE_INDEX.Monster_Pack_High:
			case ITEM_TYPE_INDEX.Monster_Gacha_Premium:
			case ITEM_TYPE_INDEX.Monster_Gacha_High:
				return Localization.Localize("SHOPBUYPOPUP_MSG1");

			case ITEM_TYPE_INDEX.Common_Item:
			case ITEM_TYPE_INDEX.Spot_Item:
			case ITEM_TYPE_INDEX.ItemHonorPoint:
			case ITEM_TYPE_INDEX.ItemConquestPoint:
			case ITEM_TYPE_INDEX.ItemVictoryPoint:
			case ITEM_TYPE_INDEX.DailyBoxPran:
			case ITEM_TYPE_INDEX.Beyond_LuckyBox:
			case ITEM_TYPE_INDEX.ItemMileagePoint:
			case ITEM_TYPE_INDEX.EventShop:
			case ITEM_TYPE_INDEX.Friend_LuckyBox:
			case ITEM_TYPE_INDEX.Crack_bless_item:
			case ITEM_TYPE_INDEX.ChangeNick:
				return Localization.Localize("SHOPBUYPOPUP_MSG2");
            
			case ITEM_TYPE_INDEX.Equipment_Gacha_Special:
				return Localization.Localize("SHOPBUYPOPUP_MSG3");

			case ITEM_TYPE_INDEX.Soulstone_Gacha_Special:
				return Localization.Localize("SHOPBUYPOPUP_MSG4");
		}

		return string.Empty;
	}

	/// <summary>
	/// Refreshes the countdown once a second until no time remains, then hides the cooldown and
	/// re-enables buying. It is started by name so that StopCoroutine("UpdateCooltime") can stop
	/// it.
	/// </summary>
	private IEnumerator UpdateCooltime()
	{
		WaitForSeconds delay = new WaitForSeconds(1.0f);
		while (true)
		{
			float remainTime = m_data.GetRemainSec();
			if (remainTime <= 0.0f)
            {
                break;
            }

			m_labelCooltime.text = string.Format(Localization.Localize("SHOP79"), CommonUtil.GetKoreanTimeString(remainTime, true), false);

			yield return delay;
		}

		m_objectCooltime.SetActive(false);
		if (null != m_buttonBuy)
		{
			m_buttonBuy.isEnabled = true;
		}
	}

	/// <summary>
	/// 구입 버튼 클릭
	/// </summary>
	private void OnClickBuy()
	{
		// When the amount widget is active, the amount comes from it instead of 1.
		int amount = 1;
		if (null != m_amount && m_amount.gameObject.activeInHierarchy)
			amount = m_amount.amount;

		// The popup closes before the receiver is notified. SendMessage carries no argument, so
		// the receiver works only from its own state.
		OnClose();

		if (null != m_eventReceiver && !string.IsNullOrEmpty(m_eventMethodName))
		{
			m_eventReceiver.SendMessage(m_eventMethodName);
		}
	}

	/// <summary>
	/// 취소 버튼 클릭
	/// </summary>
	private void OnClickCancel()
	{
		OnClose();
	}

	private void OnClickBillingTip(GameObject sender)
	{
		Vector3 pos = sender.transform.position;

		// The billing help tooltip is anchored at the clicked object's world position.
		TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), pos.x, pos.y, 0, TextAnchor.LowerCenter, 0.0f);
	}

	/// <summary>
	/// 툴팁 버튼 클릭
	/// </summary>
	private void OnClickTooltip()
	{
		if (null != m_objectTooltip)
		{
			m_objectTooltip.SetActive(true);

			if (null != m_data && null != m_labelTooltip)
			{
				string tipKey = "SHOPITEM_TOOLTIP_" + m_data.sn;
				string tipText = Localization.Localize(tipKey);

				// Uses the same rule as UpdateUI: a result equal to the key means no tooltip, so
				// the label is emptied.
				if (tipText != tipKey)
				{
					m_labelTooltip.text = tipText;
				}
				else
				{
					m_labelTooltip.text = string.Empty;
				}
			}
		}
	}

	private void OnClickCloseTooltip()
	{
		if (null != m_objectTooltip)
		{
			m_objectTooltip.SetActive(false);
		}
	}

	/// <summary>
	/// The amount widget calls this on each change, so the price is recomputed from the new amount.
	/// </summary>
	[NGUIEventHandler]
	private void OnChangeAmount()
	{
		UpdateUI();
	}

	private void OnClickStepUp()
	{
		//지금 연출 중이면 리턴
		if (m_StepObjectOpen.activeInHierarchy)
		{
			return;
		}

		m_StepObjectOpen.SetActive (true);
		m_buttonTooltip.gameObject.SetActive (false);
		m_objectTooltip.SetActive(false);
		// Setting the static flag makes later refreshes and showings open the panel too.
		m_bstepOpen = true;
	}

	private void OnClickStepUp_Close()
	{
		m_StepObjectOpen.SetActive (false);
		m_bstepOpen = false;

		// Closing restores the tooltip button with the same key check that UpdateUI uses.
		if (null != m_buttonTooltip && null != m_labelTooltip)
		{
			string tipKey = "SHOPITEM_TOOLTIP_" + m_data.sn;
			string tipText = Localization.Localize(tipKey);

			if (tipText != tipKey)
			{
				m_buttonTooltip.gameObject.SetActive(true);
			}
			else
			{
				m_buttonTooltip.gameObject.SetActive(false);
			}
		}
	}	
}
