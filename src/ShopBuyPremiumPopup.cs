/*
 * Shows a purchase popup for one shop item whose availability follows a timer from TimerManager.
 * While time remains, the buy button is disabled and a countdown is shown; otherwise the price and
 * its icon are shown. Show stores the item and renders once, and other code can set needUpdateUI
 * to have Update render again. The countdown coroutine calls UpdateUI when it runs out, which
 * brings back the buy state. The popup is the billing listener passed to ShopBuyClient.Buy, so it
 * records the item's shop tab and asks the shop UI to refresh through EventManager.
 */
using UnityEngine;
using System.Collections;

public class ShopBuyPremiumPopup : AbstractPopupUI<ShopBuyPremiumPopup>, IEscapeListener, IBillingResultListener
{
	    public UIButton m_buttonBuy;

	    public GameObject m_objectBefore;
	    public UILabel m_labelPrice;
	    public UISprite m_spritePrice;

	    public GameObject m_objectAfter;
	    public UILabel m_labelTime;

	    // member
	    private ShopMasterData m_data = null;

		private bool m_needUpdateUI = false;
		/// <summary>
		/// Set from outside the popup; Update clears it and calls UpdateUI once, so several sets
		/// within one frame give a single render.
		/// </summary>
		public bool needUpdateUI { get{ return m_needUpdateUI; } set{ m_needUpdateUI = value; } }

		//===================================================
		// override
		public bool OnEscapeMessage()
		{
			Close ();

			return true;
		}

		// IBillingResultListener
		public void onSetPrevShopTab ()
		{
			// Needs Show to have run first, since m_data stays null until then.
			SharedData.prevShopTab = m_data.GetTabIndex ();
		}
		public void onReloadShopData ()
		{
            // When no EventManager exists, no refresh event is sent.
            if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            {
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_REFRESH_SHOP));
            }
		}
		public void onSuccessBuyItem ()
		{
		}
		public void onFailedBuyItem ()
		{
		}

	    //===============================================================================
	    // interface
	    public 	void Show(ShopMasterData data, GameObject eventListener = null, string methodName = "")
	    {
	        m_data = data;

			eventListener_ = eventListener;
			methodName_ = methodName;

	        UpdateUI();
	    }

	    public void Close()
	    {
	        OnClose();
	    }

	    void OnEnable()
	    {
			LobbySceneBase.AddEscapeUI( this );
		}

		void OnDisable()
		{
			LobbySceneBase.RemoveEscapeUI( this );

			StopAllCoroutines();
		}

	    void Update()
	    {
	        if (m_needUpdateUI)
	        {
	            m_needUpdateUI = false;
	            UpdateUI();
			}
		}

		//==================================================
		// private
		void UpdateUI()
		{
			// A positive remaining time means the item is still in its active period, so buying is
			// blocked.
			int remainTime = TimerManager.instance.MonthlyPremium700Timer.UpdateTimer();
			bool inTime = (remainTime > 0) ? true : false;

			if (null != m_buttonBuy)
			{
				m_buttonBuy.isEnabled = (inTime ? false : true);
				m_buttonBuy.SetState( (m_buttonBuy.isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
			}

			if (null != m_objectBefore)
			{
				m_objectBefore.SetActive( (inTime ? false : true) );
			}
			if (null != m_objectAfter)
			{
				m_objectAfter.SetActive( (inTime ? true : false) );
			}

			// Stops any countdown from an earlier call so that only one ITimerRoutine runs at a
			// time.
			StopAllCoroutines();

			if (inTime)
			{
				StartCoroutine("ITimerRoutine" , remainTime );
			}
			else if(null != m_data && null != m_labelPrice && null != m_spritePrice)
			{
				int price = m_data.GetDiscountedPrice();
				// A discounted price of zero or less means no discount, so the regular price is
				// shown.
				if (price <= 0)
				{
					price = m_data.GetPrice();
				}

				System.Text.StringBuilder sb = new System.Text.StringBuilder(128);
				if (ITEM_PRICE_TYPE.NONE != m_data.GetPriceType())
				{
					if (ITEM_PRICE_TYPE.CURRENCY_USD != m_data.GetPriceType())
					{
						// Whole-number prices get thousands separators, e.g. 12000 becomes "12,000
						// ".
						sb.AppendFormat("{0:#,###0} ", price);
					}
					else
					{
						// USD prices are held in cents: 499 becomes "4.99 ".
						sb.AppendFormat("{0,0:f2} ", price * 0.01f);
					}
				}
				
				sb.Append(Localization.LocalizeStatic("SHOP3"));
				m_labelPrice.text = sb.ToString();
				
				m_spritePrice.gameObject.SetActive( false );
				if (ITEM_PRICE_TYPE.NONE != m_data.GetPriceType())
				{
					m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.Free;
					
					m_spritePrice.spriteName = m_data.GetPriceIconName();
					m_spritePrice.MakePixelPerfect();

					// The sprite is first sized to its native pixels with free aspect, then locked
					// to height-based aspect, so capping the height at 36 also scales the width in
					// proportion; e.g. a 48-high icon shrinks to 36.
					m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
					m_spritePrice.height = 36 < m_spritePrice.height ? 36 : m_spritePrice.height;

					m_spritePrice.gameObject.SetActive( true );
				}
			}
		}

		//=========================================================
		IEnumerator ITimerRoutine(int time)
		{
			int delay = 1;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(128);

			while (0 < time)
			{
				string timeString = string.Empty;
				sb.Remove(0, sb.Length);

				// Under one day the label shows hours and minutes and refreshes every second. From
				// one day up it sleeps until exactly one day remains. With SecPerDay at 86400 and
				// time 90000, delay is 3600. The next pass sees 86400, takes the else branch and
				// waits 1 second, and per-second ticks follow.
				if (TimeConst.SecPerDay > time)
				{
					timeString = TimerManager.GetHourMinuteTimeString(time, true);
					delay = 1;
				}
				else
				{
					timeString = TimerManager.GetVeryShortKoreanTimeString(time);
					delay = Mathf.Max( 1, time - TimeConst.SecPerDay );
				}

				sb.AppendFormat( Localization.Localize("PREMIUM_PACKAGE_BUY_AFTER_BTN"), timeString );
				if (null != m_labelTime)
				{
					m_labelTime.text = sb.ToString();
				}

				yield return new WaitForSeconds(delay);
				time -= delay;
			}
			// Reads the timer again once the countdown ends, which re-enables the buy button and
			// shows the price.
			UpdateUI();
			yield return null;
		}

		//==================================================
		// event
	    [NGUIEventHandler]
	    void OnClickBuy()
	    {
			if(null != m_data)
			{
				Monster.TManager<ShopBuyClient>.Instance.Buy(m_data, this);
			}
	    }

	    [NGUIEventHandler]
	    void OnClickClose()
	    {
	        Close();
	    }

		[NGUIEventHandler]
		void OnClickBillingTip (GameObject sender)
		{
			Vector3 pos = sender.transform.position;
			TooltipUI.Show("", Localization.Localize("SHOP27"), pos.x, pos.y, 0f, TextAnchor.LowerCenter);
		}
}
