/*
 * Shows one monthly buff icon whose timer is chosen by m_buffType. While less than a day remains,
 * the icon blinks through its TweenAlpha. Clicking it shows a tooltip with localized title and
 * text: one string while time remains and another once it has run out.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MonthlyItemBuffIcon")]
public class MonthlyItemBuffIcon : MonoBehaviour
{
	public MONTHLY_ITEM_TYPE m_buffType;

	private TweenAlpha m_tweener;

	/// <summary>
	/// Once set, Update stops rechecking, so the blink keeps playing until the object is disabled
	/// and re-enabled.
	/// </summary>
	private bool m_tweenPlay;

	private void Awake()
	{
		m_tweener = GetComponent<TweenAlpha>();
	}

	private void OnEnable()
	{
		// Resetting on enable makes the next Update re-evaluate the blink.
		m_tweenPlay = false;
	}

	private void Update()
	{
		if (!m_tweenPlay)
		{
			// Rounded up so a sub-second remainder still counts as time left.
			float remainTime = Mathf.CeilToInt(GetDistanceTime());
			m_tweenPlay = 0f < remainTime && remainTime < TimeConst.SecPerDay;
			// While the condition is false this runs every frame, keeping the tween rewound and
			// disabled.
			EnableBlank(m_tweenPlay);
		}
	}

	public void OnClick()
	{
		string text = string.Empty;
		string remainKey = string.Empty;
		string endedKey = string.Empty;
		// This default is kept only for a buff type that matches no branch below; in that case the
		// localization keys stay empty.
		float remainTime = GetDistanceTime();
		if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyShopItem)
		{
			// Calls Elapse before reading distanceTime, the same order GetDistanceTime uses for
			// these timer data objects.
			TimerManager.instance.monthlyShopItemTimerData.Elapse();
			remainTime = TimerManager.instance.monthlyShopItemTimerData.distanceTime;
			text = "MONTHLYSHOPITEM03";
			remainKey = "MONTHLYSHOPITEM04";
			endedKey = "MONTHLYSHOPITEM05";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMaterial28)
		{
			TimerManager.instance.monthlyMaterial28TimerData.Elapse();
			remainTime = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
			text = "MONTHLYSHOPITEM08";
			remainKey = "MONTHLYSHOPITEM09";
			endedKey = "MONTHLYSHOPITEM10";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyCristal_1)
		{
			TimerManager.instance.monthlyCristalTimerData1.Elapse();
			remainTime = TimerManager.instance.monthlyCristalTimerData1.distanceTime;
			text = "MONTHLYSHOPITEM11";
			remainKey = "MONTHLYSHOPITEM12";
			endedKey = "MONTHLYSHOPITEM13";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AdvBoost)
		{
			TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
			remainTime = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
			text = "MONTHLYSHOPITEM17";
			remainKey = "MONTHLYSHOPITEM18";
			endedKey = "MONTHLYSHOPITEM19";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.Premium_700)
		{
			remainTime = TimerManager.instance.MonthlyPremium700Timer.UpdateTimer();
			text = "MONTHLYSHOPITEM20";
			remainKey = "MONTHLYSHOPITEM21";
			endedKey = "MONTHLYSHOPITEM22";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMagical_165)
		{
			remainTime = TimerManager.instance.MonthlyMagical165Timer.UpdateTimer();
			text = "MONTHLYSHOPITEM23";
			remainKey = "MONTHLYSHOPITEM24";
			endedKey = "MONTHLYSHOPITEM25";
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AutoEnchant)
		{
			remainTime = TimerManager.instance.FreeAutoEnchantTimer.UpdateTimer();
			// When the free auto-enchant timer has run out, falls back to the monthly auto-enchant
			// timer.
			if (remainTime <= 0f)
			{
				remainTime = TimerManager.instance.MonthlyAutoEnchantTimer.UpdateTimer();
			}
			text = "LOBBY101";
			remainKey = "LOBBY102";
			endedKey = "LOBBY119";
		}
		string tooltipTitle = Localization.Localize(text);
		// A positive remainder picks the remaining-time text; zero or less picks the ended text.
		// Both are formatted with the same short time string.
		string tooltipLabel = string.Format((!(remainTime > 0f)) ? Localization.Localize(endedKey) : Localization.Localize(remainKey), TimerManager.GetVeryShortKoreanTimeString(remainTime));
		TooltipUI.Show(tooltipTitle, tooltipLabel, base.transform.position.x, base.transform.position.y);
	}

	public float GetRemainTime
	{
		get
		{
			return GetDistanceTime();
		}
	}

	private float GetDistanceTime()
	{
		// Stays 0 for a buff type matched by no branch, which counts as no time left.
		float remainTime = 0f;
		if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyShopItem)
		{
			TimerManager.instance.monthlyShopItemTimerData.Elapse();
			remainTime = TimerManager.instance.monthlyShopItemTimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMaterial28)
		{
			TimerManager.instance.monthlyMaterial28TimerData.Elapse();
			remainTime = TimerManager.instance.monthlyMaterial28TimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyCristal_1)
		{
			TimerManager.instance.monthlyCristalTimerData1.Elapse();
			remainTime = TimerManager.instance.monthlyCristalTimerData1.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AdvBoost)
		{
			TimerManager.instance.monthlyAdvBoostTimerData.Elapse();
			remainTime = TimerManager.instance.monthlyAdvBoostTimerData.distanceTime;
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.Premium_700)
		{
			remainTime = TimerManager.instance.MonthlyPremium700Timer.UpdateTimer();
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.MonthlyMagical_165)
		{
			remainTime = TimerManager.instance.MonthlyMagical165Timer.UpdateTimer();
		}
		else if (m_buffType == MONTHLY_ITEM_TYPE.AutoEnchant)
		{
			remainTime = TimerManager.instance.FreeAutoEnchantTimer.UpdateTimer();
			if (remainTime <= 0f)
			{
				remainTime = TimerManager.instance.MonthlyAutoEnchantTimer.UpdateTimer();
			}
		}
		return remainTime;
	}

	private void EnableBlank(bool enable)
	{
		if (null != m_tweener)
		{
			// Rewinds before any play, so each blink starts from the tween's beginning. When
			// disabling, it leaves the tween rewound and stopped. With no TweenAlpha on the
			// object, nothing blinks.
			m_tweener.ResetToBeginning();
			if (enable)
			{
				m_tweener.PlayForward();
			}
			m_tweener.enabled = enable;
		}
	}
}
