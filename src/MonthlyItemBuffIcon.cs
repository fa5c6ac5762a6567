using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MonthlyItemBuffIcon")]
public class MonthlyItemBuffIcon : MonoBehaviour
{
	public MONTHLY_ITEM_TYPE m_buffType;

	private TweenAlpha m_tweener;

	private bool m_tweenPlay;

	private void Awake()
	{
		m_tweener = GetComponent<TweenAlpha>();
	}

	/// <summary>
	/// Resetting here makes the under-a-day check run again each time the icon is re-enabled.
	/// </summary>
	private void OnEnable()
	{
		m_tweenPlay = false;
	}

	private void Update()
	{
		// Once the blink starts, checks stop until the next enable. Before that,
		// EnableBlank(false) resets the tween every frame.
		if (!m_tweenPlay)
		{
			// Rounding up makes 0.2 seconds count as 1, so only exactly zero or less ends the
			// range.
			float num = Mathf.CeilToInt(GetDistanceTime());
			m_tweenPlay = 0f < num && num < TimeConst.SecPerDay;
			EnableBlank(m_tweenPlay);
		}
	}

	public void OnClick()
	{
		string text = string.Empty;
		string text2 = string.Empty;
		string text3 = string.Empty;
		float num = GetDistanceTime();
		if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyShopItem)
		{
			// Elapse advances the timer data before distanceTime is read. The same branches appear
			// in GetDistanceTime and must stay in step.
			TimerManager.instance.monthlyShopItemTimerData.Elapse();
			num = TimerManager.instance.monthlyShopItemTimerData.distanceTime;
			text = "MONTHLYSHOPITEM03";
			text2 = "MONTHLYSHOPITEM04";
			text3 = "MONTHLYSHOPITEM05";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMaterial28)
		{
			TimerManager.instance.monthlyMaterial28TimerData.Elapse();
			num = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
			text = "MONTHLYSHOPITEM08";
			text2 = "MONTHLYSHOPITEM09";
			text3 = "MONTHLYSHOPITEM10";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyCristal_1)
		{
			TimerManager.instance.monthlyCristalTimerData1.Elapse();
			num = TimerManager.instance.monthlyCristalTimerData1.distanceTime;
			text = "MONTHLYSHOPITEM11";
			text2 = "MONTHLYSHOPITEM12";
			text3 = "MONTHLYSHOPITEM13";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AdvBoost)
		{
			TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
			num = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
			text = "MONTHLYSHOPITEM17";
			text2 = "MONTHLYSHOPITEM18";
			text3 = "MONTHLYSHOPITEM19";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.Premium_700)
		{
			num = TimerManager.instance.MonthlyPremium700Timer.UpdateTimer();
			text = "MONTHLYSHOPITEM20";
			text2 = "MONTHLYSHOPITEM21";
			text3 = "MONTHLYSHOPITEM22";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMagical_165)
		{
			num = TimerManager.instance.MonthlyMagical165Timer.UpdateTimer();
			text = "MONTHLYSHOPITEM23";
			text2 = "MONTHLYSHOPITEM24";
			text3 = "MONTHLYSHOPITEM25";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AutoEnchant)
		{
			num = TimerManager.instance.FreeAutoEnchantTimer.UpdateTimer();
			// The free auto enchant timer takes precedence. The monthly timer is read only once
			// the free one is at 0 or below.
			if (num <= 0f)
			{
				num = TimerManager.instance.MonthlyAutoEnchantTimer.UpdateTimer();
			}
			text = "LOBBY101";
			text2 = "LOBBY102";
			text3 = "LOBBY119";
		}
		string tooltipTitle = Localization.Localize(text);
		// Remaining time above 0 uses the second key's template, otherwise the third (ended) key.
		string tooltipLabel = string.Format((!(num > 0f)) ? Localization.Localize(text3) : Localization.Localize(text2), TimerManager.GetVeryShortKoreanTimeString(num));
		TooltipUI.Show(tooltipTitle, tooltipLabel, base.transform.position.x, base.transform.position.y);
	}

	/// <summary>
	/// LobbyBuff reads this to decide whether to open the finish-remind tooltip.
	/// </summary>
	public float GetRemainTime
	{
		get
		{
			return GetDistanceTime();
		}
	}

	/// <summary>
	/// Types not listed here return 0, which counts as finished.
	/// </summary>
	private float GetDistanceTime()
	{
		float num = 0f;
		if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyShopItem)
		{
			TimerManager.instance.monthlyShopItemTimerData.Elapse();
			num = TimerManager.instance.monthlyShopItemTimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMaterial28)
		{
			TimerManager.instance.monthlyMaterial28TimerData.Elapse();
			num = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyCristal_1)
		{
			TimerManager.instance.monthlyCristalTimerData1.Elapse();
			num = TimerManager.instance.monthlyCristalTimerData1.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AdvBoost)
		{
			TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
			num = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.Premium_700)
		{
			num = TimerManager.instance.MonthlyPremium700Timer.UpdateTimer();
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMagical_165)
		{
			num = TimerManager.instance.MonthlyMagical165Timer.UpdateTimer();
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AutoEnchant)
		{
			num = TimerManager.instance.FreeAutoEnchantTimer.UpdateTimer();
			if (num <= 0f)
			{
				num = TimerManager.instance.MonthlyAutoEnchantTimer.UpdateTimer();
			}
		}
		return num;
	}

	private void EnableBlank(bool enable)
	{
		if (null != m_tweener)
		{
			// Resetting before play makes the tween start from its first value. When disabled, it
			// stays reset at the start.
			m_tweener.ResetToBeginning();
			if (enable)
			{
				m_tweener.PlayForward();
			}
			m_tweener.enabled = enable;
		}
	}
}
