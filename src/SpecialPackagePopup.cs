/*
 * Popup for one shop package chosen by serial number: it shows the package's banner and price and
 * buys it through ShopBuyClient. For the daily buy package, when the player has no spot end time
 * yet, Show first asks the server to set the pop time. The UI is built only after OnSuccess stores
 * the returned times. Any purchase result, failure included, closes the popup. The close button
 * asks for confirmation, while Escape closes at once.
 */
using System.Text;
using UnityEngine;

public class SpecialPackagePopup : AbstractPopupUI<SpecialPackagePopup>, IEscapeListener, IBillingResultListener
{
	public BundleTexture m_bgTexture;

	public UILabel m_labelPrice;

	public UISprite m_spritePrice;

	private ShopMasterData m_data;

	/// <summary>
	/// Serial number from Show, resolved to m_data in UpdateUI.
	/// </summary>
	private int m_sn;

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	public void onSetPrevShopTab()
	{
	}

	public void onReloadShopData()
	{
	}

	public void onSuccessBuyItem()
	{
		OnClose();
	}

	public void onFailedBuyItem()
	{
		OnClose();
	}

	public void Show(int sn)
	{
		m_sn = sn;
		if (CommonData.DailyBuyPackageSn == sn && FriendManager.instance.myData.spot_end_time == 0L)
		{
			SendSetSpotGoodsPopTime();
		}
		else
		{
			UpdateUI();
		}
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	private void UpdateUI()
	{
		// Releases any earlier banner before the lookup. An unknown sn logs a warning and closes
		// the popup.
		m_bgTexture.Dispose();
		ShopMasterData data = ShopManager.instance.MasterTable.GetData(m_sn);
		if (data != null)
		{
			string url = "ui/package/" + data.banner_image + ".png";
			string alpha = "ui/package/" + data.banner_image + "_alpha.png";
			m_bgTexture.LoadTexture(url, alpha);
			m_data = data;
			UpdatePrice();
		}
		else
		{
			Debug.LogWarning("master has null.");
			OnClose();
		}
	}

	private void UpdatePrice()
	{
		if (m_data == null || null == m_labelPrice || null == m_spritePrice)
		{
			return;
		}
		// A discounted price of zero or less is treated as no discount, so the full price is
		// shown.
		int price = m_data.GetDiscountedPrice();
		if (price <= 0)
		{
			price = m_data.GetPrice();
		}
		StringBuilder stringBuilder = new StringBuilder(128);
		// Price type 0 shows only the SHOP3 text, with no amount and no icon. USD amounts are in
		// cents, so 1099 shows as 10.99 followed by the SHOP3 text.
		if (m_data.GetPriceType() != 0)
		{
			if (m_data.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD)
			{
				stringBuilder.AppendFormat("{0,0:f2} ", (float)price * 0.01f);
			}
			else
			{
				stringBuilder.AppendFormat("{0:#,###0} ", price);
			}
		}
		stringBuilder.Append(Localization.LocalizeStatic("SHOP3"));
		m_labelPrice.text = stringBuilder.ToString();
		m_spritePrice.gameObject.SetActive(false);
		if (m_data.GetPriceType() != 0)
		{
			// Free aspect lets MakePixelPerfect give the icon its native size. Switching to
			// BasedOnHeight then makes the width follow the height cap of 22, so a 30-pixel icon
			// shrinks to 22 and an 18-pixel one stays 18.
			m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			m_spritePrice.spriteName = m_data.GetPriceIconName();
			m_spritePrice.MakePixelPerfect();
			m_spritePrice.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			m_spritePrice.height = ((22 < m_spritePrice.height) ? 22 : m_spritePrice.height);
			m_spritePrice.gameObject.SetActive(true);
			CommonUtil.SetLocalPositionX(m_spritePrice.gameObject, m_labelPrice.transform.localPosition.x);
		}
	}

	private void SendSetSpotGoodsPopTime()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("setspotgoodspoptime?sid=").Append(FriendManager.instance.myData.sid);
		// The server answer goes to OnSuccess or OnFailed on this object, by message name.
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "OnSuccess", "OnFailed", false, false, true);
	}

	private void OnSuccess(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyToken(jsonReader))
			{
				if (JsonUtil.IsPropertyName(jsonReader, "now"))
				{
					FriendManager.instance.myData.now = JsonUtil.GetValueLong(jsonReader);
				}
				else if (JsonUtil.IsPropertyName(jsonReader, "spot_pop_end"))
				{
					FriendManager.instance.myData.spot_end_time = JsonUtil.GetValueLong(jsonReader);
				}
			}
		}
		jsonReader.Close();
		UpdateUI();
	}

	private void OnFailed(string error)
	{
		// The OK button of the error popup sends LoadTitle to this object.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), base.gameObject, "LoadTitle");
	}

	[NGUIEventHandler]
	private void OnClickBuy()
	{
		if (m_data != null)
		{
			Monster.TManager<ShopBuyClient>.Instance.Buy(m_data, this);
		}
	}

	[NGUIEventHandler]
	private void OnClickClose()
	{
		// The confirmation popup sends OnClose to this object when accepted.
		PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP20"), base.gameObject, "OnClose", string.Empty);
	}

	[NGUIEventHandler]
	private void OnClickBillingTip(GameObject sender)
	{
		Vector3 position = sender.transform.position;
		TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), position.x, position.y, 0f, TextAnchor.LowerCenter, 0f, dispDoubleColumn: true, isStackable: true);
	}
}
