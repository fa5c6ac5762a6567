/*
 * Runs one slot in the exchange shop list. SetData caches the slot record and looks up its goods
 * entry through ExchangeManager, then UpdateUI draws labels, the currency sprite and the sold and
 * disabled states. Buy and extend clicks open a confirmation popup whose callback, SendExchange or
 * SendExtend, sends a server request. The success handlers write the JSON reply into the cached
 * slot record and player data, then dispatch EXCHANGE_SLOT_REFRESH so every registered slot, this
 * one included, reruns UpdateUI. The handlers read both cached records, so SetData must run before
 * any of them.
 */
using UnityEngine;
using System;
using DownloadData;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/Exchange/ExchangeShopSlot")]
public class ExchangeShopSlot : MonoBehaviour
{
    public UITexture m_texture;
    public UISprite m_currencySpr;
    public UILabel m_nameLabel;
    public UILabel m_priceLabel;
    public UILabel m_buyCntLabel;
    public UIButton m_buyButton;
    public UIButton m_extendButton;
    public GameObject m_priceObj;
    public GameObject m_soldObj;
    public GameObject m_disableObj;
    public BoxCollider2D m_disableCollider;
    public CustomEffectComponent m_effect;

    /// <summary>
    /// Per-slot server state: slot index, goods id, shop type, trade count and the lock/extend
    /// flags. The success handlers change it in place, so the next UpdateUI shows the new values.
    /// </summary>
    private ExchangeShopSlotData m_slotData = null;
    /// <summary>
    /// Catalogue entry for the slot's goods_id, holding price, purchase limit, reward and icon
    /// name.
    /// </summary>
    private ExchangeItemData m_itemData = null;

    public void SetData(ExchangeShopSlotData data)
    {
        if (data == null)
        {
            Debug.LogError("data has null.");
            return;
        }

        m_slotData = data;
        m_itemData = ExchangeManager.instance.GetData(m_slotData.goods_id);
        if (m_itemData == null)
        {
            Debug.LogError("m_productData has null.");
            return;
        }

        UpdateUI();
    }

    /// <summary>
    /// RAIDE slots are never reported as sold here. Other slots count as sold once trade_count
    /// reaches limit_buy_count; for example, 3 trades against a limit of 3 gives true. If either
    /// record is missing, the result is false.
    /// </summary>
    public bool IsSoldSlot()
    {
        if (m_slotData != null && m_slotData.shopType == EXCHANGESHOPTYPE.RAIDE)
            return false;

        if (m_slotData != null && m_itemData != null)
            return (m_slotData.trade_count >= m_itemData.limit_buy_count);

        return false;
    }

    void Awake()
    {
        // UpdateUI is registered by name. Success handlers dispatch this event, so one purchase
        // redraws every slot listening for it.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.EXCHANGE_SLOT_REFRESH, gameObject, "UpdateUI");
    }

    void OnDestroy()
    {
        // IsCreated is checked first so teardown does not go through Instance when no manager
        // exists.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
    }

    void UpdateUI()
    {
        if (m_slotData != null)
        {
            SetProductTexture();

            // The "#,###0" format groups thousands, so 12345 shows as "12,345" and 0 still shows
            // as "0".
            m_priceLabel.text = string.Format("{0:#,###0}", m_itemData.buy_qty);
            
            // This sprite scale is 0.8 for RUBY or ENCHANT_MATERIAL prices and 0.6 for every other
            // currency.
            float textureSizeRate_ = 0.6f;

            if(m_itemData.buy_type == REWARD_TYPE.RUBY || m_itemData.buy_type == REWARD_TYPE.ENCHANT_MATERIAL)
            {
                textureSizeRate_ = 0.8f;
            }

            CommonUtil.SetSprite(m_currencySpr, CommonUtil.GetMoneysSpriteName(m_itemData.buy_type, m_itemData.buy_id) , textureSizeRate_);
            CommonUtil.SetRewardSpriteSize(ref m_currencySpr, 25);

            // The GAMESREWARD0 template gets the reward name and quantity. This label text is
            // reused later as the success popup text.
            m_nameLabel.text = string.Format(Localization.Localize("GAMESREWARD0"),
                CommonUtil.GetRewardName(m_itemData.reward_type, m_itemData.reward_id),
                m_itemData.reward_qty);

            // A RAIDE slot with limit 0 shows a fixed localized text. Any other slot shows
            // remaining/limit; for example, limit 5 with 2 trades shows "(3/5)".
            if (m_slotData.shopType == EXCHANGESHOPTYPE.RAIDE && m_itemData.limit_buy_count == 0)
            {
                m_buyCntLabel.text = Localization.Localize("LOBBY_EXCHANGE_SHOP11");
            }
            else
            {
                m_buyCntLabel.text = string.Format("({0}/{1})", m_itemData.limit_buy_count - m_slotData.trade_count, m_itemData.limit_buy_count);
            }

            bool isSold = IsSoldSlot();

            m_priceObj.SetActive(!isSold);
            m_soldObj.SetActive(isSold);

            // A locked slot shows the overlay and hides the buy button. The overlay collider is
            // enabled exactly when extension is not possible, which is the case OnClickDisable
            // handles.
            bool isDisable = m_slotData.isDisableSlot;
            m_disableObj.SetActive(isDisable);
            if (isDisable)
            {
                m_extendButton.isEnabled = m_slotData.isCanBuyExtend;
                m_disableCollider.enabled = !m_slotData.isCanBuyExtend;
            }

            m_buyButton.gameObject.SetActive(!isDisable);
            // A sold slot keeps its buy button visible but disabled.
            m_buyButton.isEnabled = !isSold;
        }
    }

    void SetProductTexture()
    {
        // The alpha texture path is derived from the main icon path. Only the main texture must
        // load; the alpha texture is passed along whether or not it loaded.
        string icon = "ui/shopItem/" + m_itemData.Icon;
        string iconAlpha = CommonUtil.GetAlphaTexturePath(icon);

        Texture icTexture = AssetBundleLoader.Load<Texture>(icon);
        Texture icTextureAlpha = AssetBundleLoader.Load<Texture>(iconAlpha);

        if (null != icTexture)
        {
            CommonUtil.SetExtendTexture(m_texture, icTexture, icTextureAlpha);
        }
        else
            Debug.LogError(icon + " texture has null.");
    }

    void SendExchange()
    {
        // The balance is checked on the client first. On a shortfall, COMMON12 names the missing
        // currency and no request is sent.
        if (CommonUtil.GetMoneys(m_itemData.buy_type, m_itemData.buy_id) < m_itemData.buy_qty)
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("COMMON12"), CommonUtil.GetRewardName(m_itemData.buy_type, m_itemData.buy_id)));
            return;
        }

        // The query carries the session id, the shop hash code, the slot index, the goods id as
        // "index" and the shop type as an int. The reply is routed by method name to
        // OnSuccessExchange or OnFailed.
        string uri = "trade?sid=" + FriendManager.instance.myData.sid;
        uri += "&hash_code=" + ExchangeManager.instance.HashCode;
        uri += "&slot=" + m_slotData.slot;
        uri += "&index=" + m_slotData.goods_id;
        uri += "&trade_type=" + (int)m_slotData.shopType;
        WWWUtil.instance.Get(uri, gameObject, "OnSuccessExchange", "OnFailed");
    }

    /// <summary>
    /// Currency and reward fields start at NONE/0 and keep those values if the reply omits them.
    /// </summary>
    void OnSuccessExchange(string text)
    {
        REWARD_TYPE moneysType = REWARD_TYPE.NONE;
        int moneysId = 0;
        int moneysQty = 0;

        REWARD_TYPE rewardType = REWARD_TYPE.NONE;
        int rewardId = 0;
        int rewardQty = 0;

        JsonReader reader = new JsonReader(text);
        // Tokens are streamed and only known property names are acted on; all other tokens are
        // skipped.
        while(reader.Read())
        {
            if(!JsonUtil.IsPropertyToken(reader))
            {
                continue;
            }    

            if( JsonUtil.IsPropertyName(reader, "now") )
            {
                FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cur_type"))
            {
                moneysType = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cur_id"))
            {
                moneysId = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cur_qty"))
            {
                moneysQty = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "reward_type"))
            {
                rewardType = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "reward_id"))
            {
                rewardId = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "reward_qty"))
            {
                rewardQty = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "buy_count"))
            {
                // buy_count overwrites the shared trade count, which drives IsSoldSlot and the
                // remaining-count label on the next redraw.
                m_slotData.trade_count = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                // The reader is handed to MissionManager at its current position, so the mission
                // list is read from the same stream.
                MissionManager.UpdateMissionList(reader, true, true);
            }
        }

        reader.Close();

        // Currency is written only after the whole reply is read, because its type, id and
        // quantity arrive as separate properties.
        CommonUtil.SetMoneys(moneysType, moneysId, moneysQty);
        FriendManager.instance.SetUnreadMessage(FriendManager.UnReadType.CURRENCY);

        string reward_icon = "ui/shopItem/" + m_itemData.Icon;
        // OnEndExchangeSuccPopup is named as the popup's callback, so the wider EXCHANGE_REFRESH
        // waits until this popup ends, while the slot refresh below goes out at once.
        RewardItemUI.Show(Localization.Localize("LOBBY_EXCHANGE_SHOP3"), reward_icon, m_nameLabel.text, this.gameObject, "OnEndExchangeSuccPopup");

        if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.EXCHANGE_SLOT_REFRESH));
		}

        // MIHO purchases call ExchangeShop with false; every other shop type calls ExchangeRaid.
        if (m_slotData.shopType == EXCHANGESHOPTYPE.MIHO)
            CyraVan.ExchangeShop(false, m_slotData);
        else
            CyraVan.ExchangeRaid(m_slotData);
    }

    void SendExtend()
    {
        // Extension is paid in coin. The same ERROR65 message is shown when the server reports
        // not-enough-gold.
        if (m_slotData.openPrice > FriendManager.instance.myData.coin)
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));
            return;
        }

        string uri = "tradeopenslot?sid=" + FriendManager.instance.myData.sid;
        uri += "&open_slot=" + m_slotData.slot;
        uri += "&trade_type=" + (int)m_slotData.shopType;
        WWWUtil.instance.Get(uri, gameObject, "OnSuccessExtend", "OnFailed");
    }

    void OnSuccessExtend(string text)
    {
        JsonReader reader = new JsonReader(text);
        while(reader.Read())
        {
            if(!JsonUtil.IsPropertyToken(reader))
            {
                continue;
            }    

            if( JsonUtil.IsPropertyName(reader, "now") )
            {
                FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "open_slot"))
            {
                // The returned open_slot value goes to SetOpenSlot on the shared record, so the
                // refresh below redraws the slot with its new lock state.
                m_slotData.SetOpenSlot(JsonUtil.GetValueInt(reader));
            }
            else if (JsonUtil.IsPropertyName(reader, "mission_list"))
            {
                MissionManager.UpdateMissionList(reader, true, true);
            }
        }

        reader.Close();

        m_effect.Play();

        if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.EXCHANGE_SLOT_REFRESH));
        }
        // Unlike the purchase path, this call is made for every shop type, with true.
        CyraVan.ExchangeShop(true, m_slotData);
    }

    void OnFailed(string error)
    {
        // The first two errors and the invalid hash code leave the shop scene before showing their
        // message. not-enough-gold stays on the screen. Any other error shows ERROR4 with the raw
        // error text and sends LoadTitle to this object from the popup.
        if( error.Equals("not-open") ||
            error.Equals("trade-update") )
        {
            LobbySceneBase.instance.SwitchToPrevScene();
            PopupUI.instance.ShowOk(Localization.Localize("LOBBY_EXCHANGE_SHOP2"));

        }
        else if( error.Equals("invalid-hash-code") )
        {
            LobbySceneBase.instance.SwitchToPrevScene();
            PopupUI.instance.ShowOk(Localization.Localize("ERROR258"));

        }
        else if( error.Equals("not-enough-gold") )
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR65"));
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
        }
    }

    void OnEndExchangeSuccPopup()
    {
        if (GlobalReferencingMonoBehaviour <EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.EXCHANGE_REFRESH));
        }
    }

    //버튼 액션 - ExchangeShopSlot.prefab에 붙어있음 

    [NGUIEventHandler]
    void OnClickExchange()
    {
        // SendExchange is named as the popup callback, so the request goes out only through that
        // popup.
        ShopBuyPopup.instance.ShowExchangePopup(m_slotData, this.gameObject, "SendExchange");
    }

    [NGUIEventHandler]
    void OnClickExtend()
    {
        if (m_slotData.isCanBuyExtend)
        {
            PopupInnerUIObject.PopupInnerUIStyle innerStyle = new PopupInnerUIObject.PopupInnerUIStyle();
            // The confirmation shows the open price in ORBSLOT02, next to the player's current
            // coin with the gold icon.
            innerStyle.message = string.Format(Localization.instance.Get("ORBSLOT02"), m_slotData.openPrice);
            innerStyle.iconName = "ico_gold";
            innerStyle.numValue = FriendManager.instance.myData.coin;
            PopupUI.instance.ShowOkCancelWithInnerUI(innerStyle, this.gameObject, "SendExtend");
        }
        else
        {
            Debug.LogError("m_slotData.isCanBuyExtend has true");
            // The button is resynced to the flag so the unavailable action cannot be clicked
            // again.
            m_extendButton.isEnabled = m_slotData.isCanBuyExtend;
        }
    }

    void OnClickDisable()
    {

        // This only reacts when extension is not purchasable; in that case the shortcut popup
        // explains how to unlock the slot.
        if (m_slotData.isCanBuyExtend == false) 
        {
            MissionControlShortcutPopupUI.instance.ShowWithText(32,
                                                                Localization.Localize("LOBBY_EXCHANGE_SHOP7"), 
                                                                Localization.Localize("LOBBY_EXCHANGE_SHOP9"),
                                                                null);
        }
    }
}
