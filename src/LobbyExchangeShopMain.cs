/*
 * Runs the exchange shop screen: it starts hidden, and a status event delivers shop data to
 * SetData. SetData dispatches background and title events, loads the shop-type speech lines,
 * restarts the speech loop and calls UpdateUI. UpdateUI rebuilds the product grid, starts the
 * end-time countdown and sets up the reset button. The reset flow goes from the click, through a
 * confirm popup and a status request, back into SetData with fresh data. OnDisable drops the
 * listeners and stops both coroutines and the timer delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/lobby/LobbyExchangeShopMain")]
public class LobbyExchangeShopMain : MonoBehaviour, IEventListener
{
	public UILabel m_speechLabel;
	public UILabel m_timerLabel;
	public GameObject m_speechObj;
	public UICustomGrid m_grid;
	public GameObject m_prefab;
	public GameObject[] m_prefabBg;
	public UIButton m_resetButton;
	public UILabel m_resetLabel;
	public GameObject m_helpButton;

	private ExchangeShopData m_data;
	private TimerData m_timer = new TimerData();
	private List<string> m_speechList = new List<string>();

	void Awake()
	{	
		// Starts hidden; the lobby scene gets the object through AddUI and shows it later.
		gameObject.SetActive(false);
		if(null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.ExchangeShop, gameObject);

		if(Monster.EventManager.IsCreate())
			Monster.EventManager.AddEventListener(GlobalEvents.UI_EXCHANGE_SHOP_GET_STATUS, this, "SetData");
	}

	void OnDestroy ()
	{
		if( Monster.EventManager.IsCreate() ) {
			Monster.EventManager.RemoveEventListener(this);
		}
	}

	void OnEnable()
	{
		// Added on every enable. OnDisable removes all listeners for this gameObject, so the two
		// calls stay paired.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.EXCHANGE_REFRESH, gameObject, "CheckSoldAllProduct");
	}

	void OnDisable ()
	{
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);

		TimeoutObject.RemoveDelegate(OnRefreshNowDt);
		StopCoroutine("RemainTimer");
		StopCoroutine("SpeechRoutine");
	}

	private void SetData(ExchangeShopData data)
	{
		m_data = data;

		if(null != m_data)
		{
			CustomEventObj obj;

			//배경 루트 관리
			obj = new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP);
			obj.arguments.Add("subtype", m_data.shop_type);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(obj);

			//상단 타이틀 변경
			obj = new CustomEventObj("UI_TITLE");
			// The title key is built from the numeric shop type, e.g. type 1 gives
			// "TOPUI_TITLE73_1".
			obj.arguments.Add("title", Localization.Localize(string.Format("TOPUI_TITLE73_{0}", (int)m_data.shop_type)));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(obj);

			m_speechList.Clear();

			if( m_data.shop_type == EXCHANGESHOPTYPE.MIHO) {
				m_speechList.AddRange(ContentsLocalizeManager.GetTextList(CONTENTS_ROOT_TYPE.EXCHANGE_SHOP_SPEECH));
			} else {
				m_speechList.AddRange(ContentsLocalizeManager.GetTextList(CONTENTS_ROOT_TYPE.EXCHANGE_SHOP_RAIDE_SPEECH));
			}

			// Stopping first keeps a single speech loop running when SetData is called again.
			StopCoroutine("SpeechRoutine");
			StartCoroutine("SpeechRoutine");

			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		m_helpButton.SetActive( false );

		if( null == m_data ) {
			Debug.LogError("m_data has null.");
			return ;
		}


		m_prefabBg[0].SetActive(false);
		m_prefabBg[1].SetActive(false);

		// The shop type's enum value minus one picks the background: value 1 shows m_prefabBg[0]
		// and value 2 shows m_prefabBg[1].
		m_prefabBg[ (int)m_data.shop_type - 1 ].SetActive(true);

		m_grid.ClearImmediate();

		if( 0 < m_data.slot_data.Count ) {
			m_grid.SetDataList( m_prefab, CommonUtil.GetObjectList<ExchangeShopSlotData>( m_data.slot_data ) );
			m_grid.Reposition();
		}

		// Counts down from the player's current server time to end_dt. OnRefreshNowDt re-bases the
		// timer whenever a new server time arrives.
		m_timer.Setup(FriendManager.instance.myData.now, m_data.end_dt);
		TimeoutObject.SetDelegate(OnRefreshNowDt);
		StopCoroutine("RemainTimer");
		StartCoroutine("RemainTimer");

		CheckSoldAllProduct();

		if(null != m_resetButton)
			m_resetButton.gameObject.SetActive(m_isActiveReset);
		
		if(m_isActiveReset)
		{
			if(null != m_resetLabel)
				m_resetLabel.text = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP35"), m_data.remain_cnt);

			if(null != m_resetButton)
				m_resetButton.isEnabled = m_data.remain_cnt > 0;
		}
	}

	void OnEndTime()
	{
		LobbySceneBase.instance.SwitchToPrevScene();
	}

	/// <summary>
	/// Reset is offered only in the MIHO shop, and only while the SPECIAL_MIHOSHOP_RESET ability
	/// count is positive.
	/// </summary>
	bool m_isActiveReset { 
		get { 
			if(null == m_data)
				return false;

			if(m_data.shop_type == EXCHANGESHOPTYPE.MIHO)
			{
				int techCount = CommonUtil.GetAbliltyDisCount(E_ABLILTY_SUB_TAB.SPECIAL_MIHOSHOP_RESET);
				if(techCount > 0)
				{
					return true;
				}
			}
			return false; 
		}
	}

	private IEnumerator RemainTimer()
	{
		WaitForSeconds delay = new WaitForSeconds(1.0f);
		
		while(true)
		{
			// A RAIDE shop never expires: its label is cleared on every tick and the loop keeps
			// going. Any other shop ticks down once a second. At zero it closes other popups,
			// shows the end notice (OnEndTime then returns to the previous scene) and stops.
			if( m_timer.remainTime > 0f || m_data.shop_type == EXCHANGESHOPTYPE.RAIDE ) {

				if( m_data.shop_type == EXCHANGESHOPTYPE.RAIDE ) {
					m_timerLabel.text = string.Empty;

				} else {

					m_timer.Elapse();
					m_timerLabel.text = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP1"),
					                                  TimerManager.GetKoreanTimeString(m_timer.remainTime));
				}

			} else {

				m_timerLabel.text = string.Empty;

				if(PopupUI.IsShow())
					PopupUI.instance.OnEscapeMessage( );

				PopupUI.instance.ShowOk( Localization.Localize("LOBBY_EXCHANGE_SHOP2"), gameObject, "OnEndTime" );

				if(ShopBuyPopup.IsCreated())
					ShopBuyPopup.instance.OnEscapeMessage( );
	
				if(RewardItemUI.IsCreated())
					RewardItemUI.instance.OnEscapeMessage( );

				if(MissionControlShortcutPopupUI.IsShow())
					MissionControlShortcutPopupUI.instance.OnEscapeMessage();

				break;
			}

			yield return delay;
		}

		yield break;
	}

	private IEnumerator SpeechRoutine()
	{
		WaitForSeconds activeDelay = new WaitForSeconds(6.0f);
		WaitForSeconds disableDelay = new WaitForSeconds(2.0f);
		
		while(true)
		{
			m_speechObj.SetActive(true);
			
			// Picks a random line each cycle; the upper bound of the int Random.Range is
			// exclusive.
			int rnd = Random.Range(0, m_speechList.Count);
			m_speechLabel.text = m_speechList[rnd];
			yield return activeDelay;
			
			m_speechObj.SetActive(false);
			yield return disableDelay;
		}
	}

	/// <summary>
	/// True when the trade counts of the slots that reached their limit add up to at least the
	/// total of all limits. For limits 3 and 2 with trades 3 and 1, that is 3 &gt;= 5, which is
	/// false. With trades 3 and 2 it is 5 &gt;= 5, which is true. An empty grid gives 0 &gt;= 0,
	/// which is true. Slots without item data are skipped.
	/// </summary>
	private bool IsBuyAllProduct()
	{
		if( m_data.shop_type == EXCHANGESHOPTYPE.RAIDE ) {
			return false;
		}

		int _slotMaxCount = m_grid.GetItemCount();
		int _limit_count = 0;
		int _trade_count = 0;

		if( 0 < _slotMaxCount ) {
			for( int slotIdx=0; slotIdx < _slotMaxCount; ++slotIdx ) {
				ExchangeShopSlotData _slot_data = m_grid.GetItemObject(slotIdx) as ExchangeShopSlotData;

				if( null == _slot_data ) {
					continue;
				}

				ExchangeItemData _product_data = ExchangeManager.instance.GetData( _slot_data.goods_id );

				if( null == _product_data ) {
					continue;
				}

				if( _slot_data.trade_count >= _product_data.limit_buy_count ) {
					_trade_count += _slot_data.trade_count;
				}

				_limit_count += _product_data.limit_buy_count;
			}
		}

		return _trade_count >= _limit_count;
	}

	[NGUIEventHandler]
	private void OnClickResetButton()
	{
		// Repeats the conditions behind the button's visibility in case the handler fires anyway.
		if(!m_isActiveReset || null == m_data || m_data.shop_type != EXCHANGESHOPTYPE.MIHO)
		{
			Debug.LogError("Can't use this method. Plz check this!");
			return;
		}

		if(0 < m_data.remain_cnt)
		{
			// Counts the slots whose trade_count is zero. That count fills the confirm message;
			// when it is zero, a notice is shown instead.
			int soldCount = 0;
			for(int i=0;i<m_data.slot_data.Count;i++)
			{
				if(0 == m_data.slot_data[i].trade_count)
					soldCount++;
			}

			if(soldCount > 0)
			{
				string msg = string.Format(Localization.Localize("LOBBY_EXCHANGE_SHOP33"), soldCount);
				PopupUI.instance.ShowOkCancel(msg, SendResetProduct);
			}
			else
			{
				PopupUI.instance.ShowOk( Localization.Localize("LOBBY_EXCHANGE_SHOP34"), null, string.Empty );
			}
		}
	}

	private void SendResetProduct()
	{
		// The reply goes to OnSucessResetShop, which rebuilds the whole screen through SetData.
		ExchangeClient.SendTradeStatus(m_data.shop_type, OnSucessResetShop, true);
	}
	
	void OnSucessResetShop(ExchangeShopData data)
	{
		SetData(data);
		CyraVan.ExchangeShopRefresh(data);
	}

	private void CheckSoldAllProduct()
	{
		if( IsBuyAllProduct() ) {
			MissionControlShortcutPopupUI.instance.ShowWithText( 32, Localization.Localize("LOBBY_EXCHANGE_SHOP7"), Localization.Localize("LOBBY_EXCHANGE_SHOP8"), null );
		}
	}
	
	private void OnRefreshNowDt(long now)
	{
		// Keeps the same end time and recomputes the remaining time from the new now. This is
		// skipped while no end time has been set.
		if(0 < m_timer.dest)
			m_timer.Setup(now, m_timer.dest);
	}

	[NGUIEventHandler]
	private void OnClickHelpBtn()
	{
		CommonHelpPopup.OpenForType(CommonHelpPopup.HelpType.EXCHANGE);
	}
}
