/*
 * Variant of the mission-purchase popup for the monthly magical item. Show opens the popup at once
 * and always requests the mission list; the server reply triggers UpdateUI. For a monthly magical
 * item whose timer has not ended, the progress bubble is shown and RemainTimer counts down on the
 * button label. At zero, the countdown closes the popup and shows an error popup with MoveToLobby
 * as its callback. Missions come from a fixed id range rather than from the item, and Close stops
 * the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ShopBuyMissionPopup_MagicalM : AbstractPopupUI<ShopBuyMissionPopup_MagicalM>, IEscapeListener, IBillingResultListener
{
	public UILabel m_labelTitle = null;
	public UILabel m_labelTitleBack = null;


	public GameObject m_objectBuyBubble = null;
	public GameObject m_objectProgressBubble = null;

	public UILabel m_labelPrice = null;
	public UISprite m_spritePrice = null;

	public UILabel m_labelTimerButton = null;

	public UIScrollView m_scrollViewMission = null;
	public UICustomGrid m_gridMission = null;
	public GameObject m_prefabMission = null;

	ShopMasterData m_data = null;
	bool m_needUpdateUI = false;
	
	public bool needUpdateUI
	{
		get { return m_needUpdateUI; }
		set { m_needUpdateUI = value; }
	}

	public bool OnEscapeMessage()
	{
		Close();
		return true;
	}

	public void onSetPrevShopTab( )
	{
		if( m_data!= null )
		{
			SharedData.prevShopTab = m_data.GetTabIndex();
		}
	}

	public void onReloadShopData()
	{
		CustomEventObj evt = new CustomEventObj( string.Empty );
		evt.type = CustomEventObj.UI_REFRESH_SHOP;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}

	public void onSuccessBuyItem( )
	{
		Close();
	}
	
	public void onFailedBuyItem( )
	{
		// empty
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}
	
	void Update()
	{
		if( m_needUpdateUI )
		{
			m_needUpdateUI = false;
			UpdateUI();
		}
	}

	public void Show(ShopMasterData data)
	{
		m_data = data;

		if( !IsShow() )
		{
			OnShow(null, string.Empty);
		}

		SendGetMissionList();
	}

	public void Close()
	{
		// The countdown is stopped by name before closing, so it cannot fire its timeout popup
		// after the popup is gone.
		StopCoroutine("RemainTimer");

		OnClose();
	}
	
	void SendGetMissionList()
	{
		string query = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(query, gameObject, "OnSuccessMissionList", "LoadTitle", true, false, true);
	}

	void OnSuccessMissionList(string text)
	{
		MissionManager.ReceiveMissionList(text);

		UpdateUI();
	}
	
	void UpdateUI()
	{
		if( m_data != null )
		{
			if( null != m_labelTitle )
			{
				m_labelTitle.text = m_data.name;			
			}
			
			if( null != m_labelTitleBack )
			{
				m_labelTitleBack.text = m_data.name;
			}

			UpdateBuyBubble();

			UpdatePrice();

			UpdateMissionList();
		}
	}

	void UpdateBuyBubble()
	{
		if( m_data != null )
		{
			// For items that are not monthly magical, neither bubble is changed and no countdown
			// starts.
			if(m_data.isMonthlyMagical)
			{
				if(false == TimerManager.instance.MonthlyMagical165Timer.IsTimeEnd())
				{
					m_objectBuyBubble.SetActive(false);
					m_objectProgressBubble.SetActive(true);

					// Restarting by name keeps a single countdown running across repeated
					// refreshes.
					StopCoroutine("RemainTimer");
					StartCoroutine("RemainTimer");
				}
				else
				{
					m_objectBuyBubble.SetActive(true);
					m_objectProgressBubble.SetActive(false);
				}

			}
		}
	}

	void UpdatePrice()
	{
		if( m_data != null && null != m_labelPrice && null != m_spritePrice )
		{
			int price = m_data.GetDiscountedPrice();
			if( price <= 0 )
				price = m_data.GetPrice();
			
			StringBuilder strMoney = new StringBuilder(128);
			if( ITEM_PRICE_TYPE.NONE != m_data.GetPriceType() )
			{
				if(  m_data.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD )
				{
					strMoney.AppendFormat("{0,0:f2} ", price * 0.01f );
				}
				else
				{
					strMoney.AppendFormat( "{0:#,###0} ", price );
				}
			}
			
			strMoney.Append( Localization.LocalizeStatic("SHOP3") );			
			m_labelPrice.text = strMoney.ToString();
			
			
			//UISprite_PriceType
			m_spritePrice.gameObject.SetActive(false);
			
			if( ITEM_PRICE_TYPE.NONE != m_data.GetPriceType() )
			{
				m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				m_spritePrice.spriteName = m_data.GetPriceIconName();
				m_spritePrice.MakePixelPerfect();
				
				m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				
				// 높이 22 기준으로 다운사이징
				m_spritePrice.height = ( 22 < m_spritePrice.height ) ? 22 : m_spritePrice.height;
				
				m_spritePrice.gameObject.SetActive(true);
				
				CommonUtil.SetLocalPositionX(m_spritePrice.gameObject, m_labelPrice.transform.localPosition.x);
			}
		}
	}

	void UpdateMissionList()
	{
		if( null != m_scrollViewMission && null != m_gridMission && null != m_prefabMission )
		{
			m_gridMission.Clear();
			
			var list = new System.Collections.Generic.List<MissionData> ();
			// The range is inclusive, so MAX - MIN + 1 entries are added. Each entry is whatever
			// GetMissionData returns for that id, added unchecked.
			for( int missionId=CommonData.MonthlyMagicalMissionID_MIN; missionId <= CommonData.MonthlyMagicalMissionID_MAX; ++missionId )
			{
				list.Add( MissionManager.GetMissionData( missionId ) );
			}
			if( 0 < list.Count )
			{
				m_gridMission.SetDataList(m_prefabMission, list);
				m_gridMission.repositionNow = true;
			}
			m_scrollViewMission.ResetPosition();
		}
	}

	public void SendReward(int missionID)
	{
		MissionManager.SendGetReward( missionID, gameObject, "OnRewardSuccess" );
	}
	
	void OnRewardSuccess(string text)
	{
		MissionManager.ProcessReward( text, gameObject, string.Empty, "UpdateMission" );
	}

	void UpdateMission()
	{
		needUpdateUI = true;

		//UI 갱신
		NewIcon.SetShopNewIcon();
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		Monster.EventManager.SendEvent(GlobalEvents.UpdateUIShopItemSlot,true);
	}

	IEnumerator RemainTimer()
	{
		// The remaining time is read once. After that it is reduced locally by each delay rather
		// than read again from the timer.
		var time = TimerManager.instance.MonthlyMagical165Timer.UpdateTimer();
		var delay = 1;
		var sb = new StringBuilder(128);
		while( true )
		{


			if( 0 < time )
			{
				var timeString = string.Empty;
				sb.Remove(0, sb.Length);
				// Under one day, the label is refreshed every second. Otherwise the next wake-up
				// is when the time falls to one day. Example: time = SecPerDay + 3600 waits 3600
				// s. The time then equals SecPerDay, which still takes the longer branch, so it
				// waits max(1, 0) = 1 s. After that it switches to per-second updates.
				if (TimeConst.SecPerDay > time)
				{
					timeString = TimerManager.GetHourMinuteTimeString( time, true );
					delay = 1; //이후 1초마다 재갱신 예약.
				}
				else
				{
					timeString = TimerManager.GetVeryShortKoreanTimeString( time );
					delay = Mathf.Max( 1, time - TimeConst.SecPerDay );
				}

				sb.AppendFormat (Localization.Localize ("MONTHLY_MAGICAL_BUY_BTN"), timeString);

				if( null != m_labelTimerButton )
				{
					m_labelTimerButton.text = sb.ToString();
				}

				yield return new WaitForSeconds(delay);
				time -= delay;

			}
			else
			{
				// Once the time reaches zero, the popup is closed if it is showing. The error
				// popup is then shown with MoveToLobby as the callback on this GameObject, and the
				// loop ends.
				if (ShopBuyMissionPopup_MagicalM.IsShow ())
				{
					ShopBuyMissionPopup_MagicalM.instance.OnEscapeMessage ();
				}
				PopupUI.instance.ShowOk( Localization.Localize("ERROR275"), this.gameObject, "MoveToLobby");		
				break;
			}
		}
	}

	[NGUIEventHandler]
	void OnClickBuy()
	{
		if( m_data != null )
		{
			// Buying goes through ShopBuyClient with this popup as the billing result listener;
			// onSuccessBuyItem closes it.
			Monster.TManager<ShopBuyClient>.Instance.Buy( m_data, this);
		}
	}

	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}
}
