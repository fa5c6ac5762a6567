/*
 * Drives one purchase button. SetData shows either the formatted price with its currency icon or,
 * while the master reports remaining seconds, a countdown label with the button disabled.
 * UpdateTimer is meant to be called each frame: it refreshes the countdown text and, once the
 * remaining time reaches zero, calls SetData again to switch back to the price view. SetData must
 * run before UpdateTimer, which does nothing while master is null.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopBuyButton
{
	public UIButton button;

	public UILabel priceLabel;

	public UILabel timeLabel;

	public UISprite icon;

	public ShopMasterData master;

	public GameObject[] priceObjs;

	/// <summary>
	/// True while a countdown is shown; set only by SetData and read by UpdateTimer.
	/// </summary>
	private bool isSetTimer;

	public virtual void SetData(ShopMasterData master)
	{
		this.master = master;
		if (master == null)
		{
			Debug.LogError("master has null.");
			button.isEnabled = false;
			icon.cachedGameObject.SetActive(value: false);
			priceLabel.cachedGameObject.SetActive(value: false);
			timeLabel.cachedGameObject.SetActive(value: true);
			timeLabel.text = Localization.Localize("DAILYBOX_FREE_BUY_MAX");
		}
		else
		{
			if (master.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD)
			{
				// USD prices are held in cents, so 499 becomes 4.99.
				priceLabel.text = string.Format("{0,0:f2}", (float)master.GetPrice() * 0.01f);
			}
			else
			{
				priceLabel.text = string.Format("{0:#,###0}", master.GetPrice());
			}
			isSetTimer = master.GetRemainSec() > 0;
			CommonUtil.SetSprite(icon, master.GetPriceIconName(), 34);
			priceLabel.cachedGameObject.SetActive(!isSetTimer);
			icon.gameObject.SetActive(!isSetTimer);
			timeLabel.gameObject.SetActive(isSetTimer);
			button.isEnabled = !isSetTimer;
			for (int i = 0; i < priceObjs.Length; i++)
			{
				priceObjs[i].SetActive(!isSetTimer);
			}
			if (isSetTimer)
			{
				timeLabel.text = string.Format(Localization.Localize("DAILYBOX_FREE_BUY_NOT_YET"), CommonUtil.GetTimeString(master.GetRemainSec()));
			}
			else
			{
				timeLabel.text = string.Empty;
			}
		}
	}

	public void UpdateTimer()
	{
		if (master == null)
		{
			return;
		}
		if (isSetTimer)
		{
			if (master.GetRemainSec() == 0L)
			{
				SetData(master);
			}
			else
			{
				timeLabel.text = string.Format(Localization.Localize("DAILYBOX_FREE_BUY_NOT_YET"), CommonUtil.GetTimeString(master.GetRemainSec()));
			}
		}
	}

	public void SetActive(bool isVisible)
	{
		if (button != null)
		{
			button.gameObject.SetActive(isVisible);
		}
	}
}
