/*
 * Confirmation popup for buying one shop item. ShowBuy stores the item, a warning type, and a
 * receiver object with a method name, opens the popup and fills it in UpdateUI. UpdateUI sets the
 * title, the icon texture, the localized warning, the description, the price text and a price icon
 * scaled down to a height of 32. OnClickBuy closes the popup and then sends the stored method name
 * to the receiver. Cancel and escape close it without sending anything, and the info button shows
 * a tooltip.
 */
using UnityEngine;

public class ShopBuyDescPopup : AbstractPopupUI<ShopBuyDescPopup>, IEscapeListener
{
	public UILabel m_labelTitle = null;
	public UITexture m_texture = null;
	public UILabel m_labelDesc = null;
	public UILabel m_labelWarning = null;
	public UISprite m_spritePrice = null;
	public UILabel m_labelPrice = null;

	ShopMasterData m_data = null;
	GameObject m_eventReceiver = null;
	string m_eventMethodName = string.Empty;
	
	WARNING_POPUP_TYPE m_warningType = WARNING_POPUP_TYPE.NONE;

	public bool OnEscapeMessage()
	{

        base.OnClose();
        return true;
    }
	
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	/// <summary>
	/// m_data is never cleared in this class. After the first ShowBuy, every later call runs
	/// HidePopup before opening again.
	/// </summary>
	public void ShowBuy(ShopMasterData _data, WARNING_POPUP_TYPE type, GameObject _eventReceiver, string _eventMethodName)
	{
		if( m_data != null )
			HidePopup();
		
		OnShow(null, string.Empty);
		m_eventReceiver = _eventReceiver;
		m_eventMethodName = _eventMethodName;
		
		m_warningType = type;
		m_data = _data;
		
		UpdateUI();
	}

	void UpdateUI()
	{
		if( m_data != null )
		{
			ShopExtraData extraData = m_data.GetExtraData();
			bool isValidBillingItem = !string.IsNullOrEmpty(m_data.billing_code);
		
			if( null != m_labelTitle )
			{
				m_labelTitle.text = m_data.name;
			}
		
			if( null != m_texture )
			{
				Texture iconTexture = m_data.GetIconMainTexture();
				if( null != iconTexture )
				{
					m_texture.gameObject.SetActive(true);
					m_texture.mainTexture = iconTexture;
					m_texture.alphaTexture = m_data.GetIconAlphaTexture();
					// For a non-square icon the UV rect is cut to a width-by-width square from the
					// origin. Example: a 128×256 texture gives texture coordinates (0, 0, 1, 0.5).
					if( iconTexture.width != iconTexture.height )
					{
						m_texture.uvRect = NGUIMath.ConvertToTexCoords( new Rect(0,0,(float)iconTexture.width, (float)iconTexture.width), iconTexture.width, iconTexture.height);
					}
				}
				else
				{
					m_texture.gameObject.SetActive(false);
				}

				// The warning and description are set inside the m_texture check, so they only
				// change when m_texture is assigned.
				if( null != m_labelWarning )
				{
					// The key is "WARNING" followed by the enum's integer value; a type with value
					// 3 looks up "WARNING3".
					m_labelWarning.text = Localization.Localize( "WARNING" + (int)m_warningType );
				}

				if( null != m_labelDesc )
				{
					m_labelDesc.text = m_data.description;
				}
			}
			
			// A positive discounted price replaces the list price; zero or less keeps GetPrice().
			int price = m_data.GetPrice();
			if( 0 < m_data.GetDiscountedPrice() )
				price = m_data.GetDiscountedPrice();
			
			if( null != m_labelPrice )
			{
				string strLabel = string.Empty;
				// Price type NONE leaves the label empty.
				if( ITEM_PRICE_TYPE.NONE == m_data.GetPriceType() )
				{
				}
				else if(  m_data.GetPriceType() == ITEM_PRICE_TYPE.CURRENCY_USD )
				{
					// USD amounts are stored in cents and shown with two decimals: 1999 becomes
					// "19.99".
					strLabel = string.Format("{0,0:f2}", price * 0.01f);
				}
				else
				{
					// Other price types are shown as whole numbers with group separators: 12500
					// becomes "12,500", using the current culture's separator.
					strLabel = string.Format("{0:#,###0}", price);
				}
				
				m_labelPrice.text = strLabel;
			}
			
			if( null != m_spritePrice )
			{
				if( ITEM_PRICE_TYPE.NONE != m_data.GetPriceType() )
				{
					m_spritePrice.gameObject.SetActive(true);
					m_spritePrice.spriteName = m_data.GetPriceIconName();
					m_spritePrice.MakePixelPerfect();
					
					// 높이 32 기준으로 다운사이징
					int currentWidth = m_spritePrice.width;
					int currentHeight = m_spritePrice.height;
					// Sprites taller than 32 are shrunk to height 32 and keep their aspect ratio.
					// Example: 48×40 becomes round(48 × 32/40) = 38 wide and 32 high.
					if( currentHeight > 32 )
					{
						currentWidth = Mathf.RoundToInt( (float)currentWidth * (32.0f / currentHeight) );
						currentHeight = 32;
						m_spritePrice.width = currentWidth;
						m_spritePrice.height = currentHeight;
					}
					
					UIButtonLabelAlign btnLbAlignScript = m_spritePrice.GetComponent<UIButtonLabelAlign>();
					if( btnLbAlignScript != null )
					{
						btnLbAlignScript.SetActive(true);
					}
				}
				else
				{
					m_spritePrice.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The popup is closed before the receiver is notified, so the receiver's method runs with this
	/// popup already closed.
	/// </summary>
	void OnClickBuy()
	{
		base.OnClose();
		
		if( null != m_eventReceiver && !string.IsNullOrEmpty( m_eventMethodName ) )
		{
			m_eventReceiver.SendMessage( m_eventMethodName );
		}
	}

	void OnClickCancel()
	{
		base.OnClose();
	}

    void OnClickInfo()
    {
        Vector3 position = transform.localPosition;
        
        // The tooltip is placed at the popup's local position, not its world position.
        TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), position.x, position.y, 0f, TextAnchor.UpperCenter, 0f, true, true);        
    }
}
