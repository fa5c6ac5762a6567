/// <summary>
/// Shows a shop item's price, using the discounted price when there is one, with a currency icon
/// chosen by price type, and fills the prompt and description labels for monster gacha and halidom
/// package items. The icon is then placed next to the label's printed text, and Hide just
/// deactivates the object.
/// </summary>
[UnityEngine.AddComponentMenu("Script/UI/newLobby/popup/RewardPriceInfo")]
public class RewardPriceInfo : UnityEngine.MonoBehaviour
{
	public UISprite priceSprite;
	public UILabel priceLabel;
	public UILabel gotoMsgLabel;
	public UILabel descLabel;

	public void Hide ()
	{
		gameObject.SetActive (false);
	}
	
	public void SetPrice (ShopMasterData data)
	{
		gameObject.SetActive (true);
		// A discounted price above zero wins; zero or less falls back to the list price.
		if (0 < data.GetDiscountedPrice ())
		{
			priceLabel.text = data.GetDiscountedPrice ().ToString ();
		}
		else
		{
			priceLabel.text = data.GetPrice ().ToString ();
		}

		CommonUtil.SetLocalPositionX (priceLabel.gameObject, -25f);
		
		if (data.GetPriceType() == ITEM_PRICE_TYPE.CASH)
		{
			CommonUtil.SetSprite (priceSprite, "ico_Crystal", 0.5f);
			gotoMsgLabel.gameObject.SetActive(true);

			if(data.isMonsterGacha)
			{
				gotoMsgLabel.text = Localization.Localize("SHOP23");
				descLabel.text = Localization.LocalizeStatic ("PREFAB37");
			}
			else if(data.isHalidomPackage)
			{
				// Halidom packages move the price label right and hide the prompt label shown for
				// other cash items.
				CommonUtil.SetLocalPositionX (priceLabel.gameObject, 10f);
				gotoMsgLabel.gameObject.SetActive(false);
				descLabel.text = Localization.Localize("SHOP41");
			}
		}
		else
		{
			CommonUtil.SetSprite (priceSprite, "ico_heart", 0.6f);

			if(data.isMonsterGacha)
			{	
				gotoMsgLabel.text = Localization.Localize("SHOP23");
				descLabel.text = Localization.LocalizeStatic ("PREFAB37");
			}
			gotoMsgLabel.gameObject.SetActive(false);
		}

		// The icon goes 2 units left of the label's x minus its printed width. With the label at
		// -25 and a printed width of 40, it lands at -67. This must run after the text and x
		// position are final.
		UnityEngine.Vector2 labelBounds = priceLabel.printedSize;
		CommonUtil.SetLocalPositionX (priceSprite.gameObject, priceLabel.transform.localPosition.x - labelBounds.x - 2);
	}
}
