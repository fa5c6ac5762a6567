/*
 * Popup for a package item whose purchase comes with a list of missions. If the popup is not yet
 * shown, Show first requests the mission list from the server and opens the popup only when the
 * reply arrives. If it is already shown, Show refreshes it at once. UpdateUI loads the background,
 * sets the titles, and refreshes the buy or progress bubble, the price and the sorted mission
 * grid. While building the grid, it may claim one pending mission reward. The reward reply is
 * passed to ProcessReward with UpdateMission as the callback name. UpdateMission sets
 * needUpdateUI, and Update then rebuilds the popup on the next frame. Buying goes through
 * ShopBuyClient, with this popup passed as the billing result listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ShopBuyMissionPopup : AbstractPopupUI<ShopBuyMissionPopup>, IEscapeListener, IBillingResultListener
{
	public BundleTexture m_texture = null;
	public UILabel m_labelTitle = null;
	public UILabel m_labelTitleBack = null;

	public GameObject m_objectBuyBubble = null;
	public UILabel[] m_labelBuyBubble = null;
	public UISprite[] m_spriteBuyBubblePrice = null;
	public GameObject m_objectProgressBubble = null;

	public UILabel m_labelPrice = null;
	public UISprite m_spritePrice = null;

	public UIScrollView m_scrollViewMission = null;
	public UICustomGrid m_gridMission = null;
	public GameObject m_prefabMission = null;

	ShopMasterData m_data = null;
	/// <summary>
	/// Deferred refresh flag. Update clears it and runs UpdateUI once, so several requests within
	/// one frame cause a single rebuild.
	/// </summary>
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
		// Without item data, the previous shop tab is left unchanged.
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

	public void Show(ShopMasterData data, GameObject eventListener = null, string methodName = "")
	{
		m_data = data;
		// These fields are stored because a first show opens the popup only later, in
		// OnSuccessMissionList, which passes them to OnShow.
		eventListener_ = eventListener;
		methodName_ = methodName;

		if( !IsShow() )
		{
			SendGetMissionList();
		}
		else
		{
			UpdateUI();
		}
	}

	public void Close()
	{
		OnClose();
	}
	
	void SendGetMissionList()
	{
		// The request carries the player's sid. The reply is delivered by name to
		// OnSuccessMissionList on this GameObject.
		string query = "getmissionlist?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(query, gameObject, "OnSuccessMissionList", "LoadTitle", true, false, true);
	}

	void OnSuccessMissionList(string text)
	{
		MissionManager.ReceiveMissionList(text);

		// If the popup is already open when the reply arrives, it is only refreshed and not opened
		// a second time.
		if( !IsShow() )
		{
			OnShow(eventListener_, methodName_);
		}
		
		UpdateUI();
	}
	
	void UpdateUI()
	{
		if( m_data != null )
		{
			if ( null != m_texture )
			{
				string url = string.Empty;
				// Finds the row whose first column equals the item's sn and uses that row's index
				// into the background URL array. If there is no match, or the index is past the
				// end of that array, the URL stays empty and is still passed to LoadTexture.
				for( int i=0; i < CommonConst.SHOP_GROW_PACKAGE.GetLength(0); ++i )
				{
					if( CommonConst.SHOP_GROW_PACKAGE[i,0] == m_data.sn && i < CommonConst.SHOP_GROW_PACKAGE_BG.Length )
					{
						url = CommonConst.SHOP_GROW_PACKAGE_BG[i];
						break;
					}
				}
				
				m_texture.LoadTexture(url, string.Empty);
			}
			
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
			// Once the package's starting mission applies, the progress bubble replaces the buy
			// bubble.
			if(MissionManager.CheckGrowPackageStartMission(m_data.sn))
			{
				m_objectBuyBubble.SetActive(false);
				m_objectProgressBubble.SetActive(true);
			}
			else
			{
				// The bubble texts are only filled when there are exactly 3 labels and 2 price
				// sprites; otherwise the buy bubble is shown with its existing text. Label 0 is
				// never written.
				if( ( m_labelBuyBubble.Length == 3 ) && ( m_spriteBuyBubblePrice.Length == 2 ) )
				{
					int price = m_data.GetDiscountedPrice();
					if( price <= 0 )
						price = m_data.GetPrice();
					
					string currencyUnit = string.Empty;
					if( ITEM_PRICE_TYPE.NONE != m_data.GetPriceType() )
					{
						if(  m_data.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD )
						{
							// The first bubble shows ten times the price. USD 499 cents gives
							// "49.90 " and a non-USD price of 300 gives "3,000 ". The trailing
							// space separates the amount from the localized text.
							currencyUnit = string.Format( "{0,0:f2} ", (price * 10f) * 0.01f );
						}
						else
						{
							currencyUnit = string.Format( "{0:#,###0} ", (price * 10 ) );
						}
					}
					m_labelBuyBubble[1].text = string.Format(Localization.Localize("SHOP_BUY_MISSION_BUBBLE_3"), currencyUnit);
					
					currencyUnit = string.Empty;
					if( ITEM_PRICE_TYPE.NONE != m_data.GetPriceType() )
					{
						if(  m_data.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD )
						{
							currencyUnit = string.Format( "{0,0:f2} ", price * 0.01f );
						}
						else
						{
							currencyUnit = string.Format( "{0:#,###0} ", price );
						}
					}
					m_labelBuyBubble[2].text = string.Format(Localization.Localize("SHOP_BUY_MISSION_BUBBLE_4"), currencyUnit);
					
					for( int i=0; i < m_spriteBuyBubblePrice.Length; ++i )
					{
						if( null != m_spriteBuyBubblePrice[i] )
						{
							m_spriteBuyBubblePrice[i].gameObject.SetActive(false);
							
							// The aspect ratio is set to Free so MakePixelPerfect can apply the
							// sprite's native size. It is then set to BasedOnHeight, so the height
							// set below also scales the width.
							m_spriteBuyBubblePrice[i].keepAspectRatio = UIWidget.AspectRatioSource.Free;
							m_spriteBuyBubblePrice[i].spriteName = m_data.GetPriceIconName();
							m_spriteBuyBubblePrice[i].MakePixelPerfect();
							
							m_spriteBuyBubblePrice[i].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
							
							// 높이 20 기준으로 다운사이징
							m_spriteBuyBubblePrice[i].height = ( 20 < m_spritePrice.height ) ? 20 : m_spritePrice.height;
							
							m_spriteBuyBubblePrice[i].gameObject.SetActive(true);
						}
					}
					
					//Label 레이아웃
					CommonUtil.SetLocalPositionX( m_labelBuyBubble[1].gameObject,  m_spriteBuyBubblePrice[0].transform.localPosition.x );
				}
				
				m_objectBuyBubble.SetActive(true);
				m_objectProgressBubble.SetActive(false);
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
				
				// Moves the price sprite to the label's x position.
				CommonUtil.SetLocalPositionX(m_spritePrice.gameObject, m_labelPrice.transform.localPosition.x);
			}
		}
	}

	void UpdateMissionList()
	{
		if( null != m_scrollViewMission && null != m_gridMission && null != m_prefabMission )
		{
			// The grid is emptied on every refresh; it stays empty if no missions are returned.
			m_gridMission.Clear();
			
			List<object> list = new List<object>();
			List<MissionData> missionList = MissionManager.GetGrowPackageMission( m_data.sn );
			if( missionList != null )
			{
				// 완료 및 보상 수령 여부 1 순위 - "보상Good!, 완료Good!" 내용을 모두 보상Good!, 완료Bad! 다음으로 계산하는 처리를 추가했습니다.
				// 순서 2 순위
				// ID 3 순위
				missionList.Sort(delegate(MissionData a, MissionData b){
					if ((a.reward_yn == false) && (b.reward_yn == true))
					{
						return -1;
					}
					else if ((a.reward_yn == true) && (b.reward_yn == false))
					{
						return 1;
					}
					if ((a.accomplish_yn == true) && (b.accomplish_yn == false))
					{
						return -1;
					}
					else if ((a.accomplish_yn == false) && (b.accomplish_yn == true))
					{
						return 1;
					}
					if (a.order < b.order)
					{
						return -1;
					}
					if (a.order > b.order)
					{
						return 1;
					}
					if (a.id < b.id)
					{
						return -1;
					}
					if (a.id > b.id)
					{
						return 1;
					}
					return 0;
				});							

				// isComp stays true only if every mission is both accomplished and rewarded. An
				// empty list also leaves it true, but the count check below skips that case.
				bool isComp = true;
				for( int i=0; i < missionList.Count; ++i )
				{
					if(false == missionList[i].accomplish_yn || false == missionList[i].reward_yn)
						isComp = false;
					
					list.Add( missionList[i] );
				}

				if( 0 < missionList.Count )
				{
					if( isComp )
					{
						// When everything is done, the quest of the first mission after sorting is
						// opened, and shop item slots are told to refresh.
						QuestData questData = missionList[0].GetQuestData();				
						if( questData != null )
						{
							MissionControlShortcutPopupUI.instance.ShowOpenQuest(questData, questData.ClearSpeech);
							Monster.EventManager.SendEvent(GlobalEvents.UpdateUIShopItemSlot,true);
						}
					}
					else
					{
						// Claims at most one reward per refresh. If the reward reply ends in
						// UpdateMission, the next rebuild claims the next accomplished, unrewarded
						// mission.
						MissionData rewardMission = GetRewardMission();
						if( rewardMission != null )
							SendReward(rewardMission.id);
					}
				}
			}
			
			if( 0 < list.Count )
			{
				m_gridMission.SetDataList(m_prefabMission, list);
				m_gridMission.repositionNow = true;
			}
			
			m_scrollViewMission.ResetPosition();
		}
	}
	
	public MissionData GetRewardMission()
	{
		if( m_data != null )
		{
			List<MissionData> missionList = MissionManager.GetGrowPackageMission( m_data.sn );
			if( missionList != null )
			{
				// Returns the first mission that is accomplished but not yet rewarded, in the
				// order the list comes back from MissionManager.
				return missionList.Find( (data) => { return (data.accomplish_yn && false == data.reward_yn); } );		
			}
		}
		
		return null;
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
	
	[NGUIEventHandler]
	void OnClickBuy()
	{
		if( m_data != null )
		{
			Monster.TManager<ShopBuyClient>.Instance.Buy( m_data, this);
		}
	}
	
	[NGUIEventHandler]
	void OnClickClose()
	{
		Close();
	}

	[NGUIEventHandler]
	void OnClickBillingTip(UnityEngine.GameObject sender)
    {
        // The tooltip is anchored at the clicked button's world position.
        Vector3 position = sender.transform.position;

        TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), position.x, position.y, 0f, TextAnchor.LowerCenter, 0f, true, true);        
    }
}
