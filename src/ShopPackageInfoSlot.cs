/*
 * List row for one billing package. SetData stores the package, and the first Update after each
 * enable fills the price label, currency icon and banner texture. The prices of all its shop
 * masters are joined with slashes. The first valid master supplies the currency icon and, in
 * OnGotoShop, the shop entry to jump to.
 */
using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/lobby/ShopPackageInfoSlot")]
public class ShopPackageInfoSlot : MonoBehaviour
{
	public UITexture m_texture;

	public UILabel m_priceLabel;

	public UISprite m_currencySprite;

	private BillingPackageInfo m_info;

	/// <summary>
	/// Cleared in OnEnable, so UpdateUI runs once on the first Update after each activation.
	/// </summary>
	private bool m_isUpdate;

	private ShopMasterData m_firstMasterData;

	public void SetData(BillingPackageInfo info)
	{
		m_info = info;
	}

	private void OnEnable()
	{
		m_isUpdate = false;
	}

	private void Update()
	{
		if (!m_isUpdate)
		{
			UpdateUI();
			m_isUpdate = true;
		}
	}

	private void UpdateUI()
	{
		if (m_info == null)
		{
			Debug.LogError("m_info has null.");
			return;
		}
		if (m_info != null)
		{
			StringBuilder stringBuilder = new StringBuilder(50);
			var shopMasterList = m_info.GetShopMasterList();
			for (int i = 0; i < shopMasterList.Count; i++)
			{
				string priceWithData = getPriceWithData(shopMasterList[i]);
				stringBuilder.Append(priceWithData);
				// The separator goes only between entries, so a USD price of 499 cents and a price
				// of 1000 give "4.99 / 1,000".
				if (i < shopMasterList.Count - 1)
				{
					stringBuilder.Append(" / ");
				}
				if (shopMasterList[i] != null && shopMasterList[i].IsValid() && m_firstMasterData == null)
				{
					m_firstMasterData = shopMasterList[i];
				}
			}
			m_priceLabel.text = stringBuilder.ToString();
		}
		else
		{
			Debug.LogError("m_info has null");
		}
		if (m_firstMasterData != null)
		{
			m_currencySprite.spriteName = m_firstMasterData.GetPriceIconName();
		}
		else
		{
			Debug.LogError("m_firstMasterData has null.");
		}
		if (null != m_texture)
		{
			// The banner comes from the asset bundle under ui/package. If it is missing, the
			// texture widget is hidden; otherwise a shared alpha mask is applied.
			Texture texture = AssetBundleLoader.Load<Texture>("ui/package/" + m_info.banner_image + ".png");
			if (null != texture)
			{
				m_texture.cachedGameObject.SetActive(true);
				m_texture.mainTexture = texture;
				m_texture.alphaTexture = AssetBundleLoader.Load<Texture>("ui/package/package_banner_alpha.png");
			}
			else
			{
				m_texture.cachedGameObject.SetActive(false);
			}
		}
	}

	private string getPriceWithData(ShopMasterData master)
	{
		if (master == null)
		{
			Debug.LogError("master has null.");
			return string.Empty;
		}
		string empty = string.Empty;
		if (master.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD)
		{
			empty = string.Format("{0,0:f2}", (float)master.GetPrice() * 0.01f);
		}
		else
		{
			empty = string.Format("{0:#,###0}", master.GetPrice());
		}
		return empty;
	}

	private void OnGotoShop()
	{
		if (m_firstMasterData != null)
		{
			// Clearing the delegate first means the ClickClose run by Hide calls no Next. The
			// master is then looked up again by sn before the shop refresh event is sent.
			ShopBuyEvent.SetDelegate(null);
			ShopBuyEvent.Hide();
			SharedData.m_DragTargetData = ShopManager.instance.MasterTable.GetData(m_firstMasterData.sn);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_REFRESH_SHOP));
		}
		else
		{
			Debug.LogError("m_firstMasterData has null.");
		}
	}
}
