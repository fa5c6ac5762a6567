/*
 * Popup for the monthly adventure boost. While enabled it registers with the lobby escape
 * handling, so Escape or a click closes it. It shows one of two panels. If neither the monthly
 * boost timer nor the premium timer is running, it shows the purchase panel with the remaining
 * count. Otherwise it shows the active panel, with a bonus text that depends on which timers run
 * and a countdown coroutine. When the countdown runs out the popup rebuilds itself, so it switches
 * back to the purchase panel. The shop button picks which shop item to quick-link to and then
 * closes the popup.
 */
using Monster;
using System.Collections;
using System.Text;
using UnityEngine;

public class AdventureBooster : AbstractPopupUI<AdventureBooster>, IEscapeListener
{
	public GameObject _buyAbleObject;
	public UILabel _remaindCount;

	public GameObject _activeBoostObj;
	public UILabel _activeBoostCountLabel;
	public UILabel _activeBoostTimerLabel;
	public UILabel _activeBoostBonusCountLabel;

	bool IsActiveBoost
	{
		get
		{
			// True when the monthly boost has a target time and time left, or when the premium
			// timer has not ended.
			return TimerManager.instance.monthlyAdvBoostTimerData.targetTime != 0L && TimerManager.instance.monthlyAdvBoostTimerData.distanceTime > 0 ||
				!TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd();
		}
	}

	public bool OnEscapeMessage()
	{
		OnClose();

		return true;
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		UpdateUI();
	}

	private void OnDisable()
	{
		StopCoroutine(UpdateActiveTimeUI());
		LobbySceneBase.RemoveEscapeUI(this);
	}

	private void UpdateUI()
	{
		var isActiveBoost = TimerManager.instance.monthlyAdvBoostTimerData.targetTime != 0L && TimerManager.instance.monthlyAdvBoostTimerData.distanceTime > 0;
		var Premium700Active = !TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd();

		// `0 == (Premium700Active ? 1 : 0)` is just `!Premium700Active`, so this panel shows only
		// when neither timer is running, and the active panel below shows in every other case.
		_buyAbleObject.SetActive(!isActiveBoost && 0 == (Premium700Active ? 1 : 0));

		_activeBoostObj.SetActive(isActiveBoost || 1 == (Premium700Active ? 1 : 0));
		if (isActiveBoost || Premium700Active)
		{
			if (isActiveBoost && Premium700Active)
			{
				_activeBoostBonusCountLabel.text = Localization.Localize("ADV_BOOST_BONUS_PREMIUM");
			}
			else if (isActiveBoost)
			{
				_activeBoostBonusCountLabel.text = Localization.Localize("ADV_BOOST_BONUS");
			}
			else if (Premium700Active)
			{
				_activeBoostBonusCountLabel.text = Localization.Localize("ADV_BOOST_PREMIUM");
			}

			// Remaining uses are max minus used; with a max of 3 and 1 used, the format gets 2 and
			// 3.
			_activeBoostCountLabel.text = string.Format(Localization.Localize("ADV_BOOST_09"), SharedData.AdvBoostMaxCnt - SharedData.AdvBoostCnt, SharedData.AdvBoostMaxCnt);
			StartCoroutine(UpdateActiveTimeUI());
		}
		else
		{
			_remaindCount.text = string.Format(Localization.Localize("ADV_BOOST_02"), SharedData.AdvBoostMaxCnt - SharedData.AdvBoostCnt, SharedData.AdvBoostMaxCnt);
		}
	}

	IEnumerator UpdateActiveTimeUI()
	{
		// The capacity of 128 is an initial size only; the builder is not used further in the
		// loop.
		StringBuilder sb = new StringBuilder( 128 );
		float distanceTime = 0.0f;

		WaitForSeconds delay = new WaitForSeconds( 1f );
		while( true )
		{
			// Reset every tick, so a timer that has ended no longer contributes to the displayed
			// time.
			distanceTime = 0.0f;

			if (TimerManager.instance.monthlyAdvBoostTimerData.targetTime != 0L && TimerManager.instance.monthlyAdvBoostTimerData.distanceTime > 0)
			{
				TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
				distanceTime = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
			}

			if (!TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd())
			{
				TimerManager.instance.MonthlyPremium700Timer.Elapse();
				// Shows whichever timer lasts longer; boost 120 s and premium 3600 s display 3600
				// s.
				if (distanceTime < TimerManager.instance.MonthlyPremium700Timer.remainTime)
					distanceTime = TimerManager.instance.MonthlyPremium700Timer.remainTime;
			}

			if (distanceTime > 0.0f)
			{
				_activeBoostTimerLabel.text = CommonUtil.GetTimeString( distanceTime );
			}
			else
			{
				// Both timers are over, so the panels are rebuilt; UpdateUI does not restart this
				// coroutine in that state, and the loop ends.
				UpdateUI();
				break;
			}

			yield return delay;
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		OnClose();
	}

	[NGUIEventHandler]
	void OnClickMoveToShop()
	{
		// A positive id means a time-limited discounted listing for the boost exists, so the link
		// targets the discounted item.
		long shopId = ShopManager.instance.GetLimitEndTimeDiscountedGrossItem(CommonData.MonthlyAdvBoostItemDiscountSN);
		if (shopId > 0)
		{
			CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemDiscountSN);
		}
		else if (ShopManager.instance.IsExistInFilterList(CommonData.MonthlyAdvBoostItemSN))
		{
			CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemDiscountSN);
		}
		else
		{
			// Reached only when neither earlier check matched, so the link targets the regular
			// boost item.
			CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.MonthlyAdvBoostItemSN);
		}

		OnClose();
	}
}
