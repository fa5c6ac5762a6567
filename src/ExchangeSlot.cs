/*
 * Provides one entry tile of the exchange menu. SetData keeps the event menu record only when its
 * key equals the hash of steventKeyValue, and it hides the new icon in every case. On click, the
 * three trade shop keys request trade status for their shop type and switch scene once the reply
 * arrives; every other key follows the record's quick link.
 */
using UnityEngine;
using EventMenu;

[AddComponentMenu("Script/UI/newLobby/Exchange/ExchangeSlot")]
public class ExchangeSlot : MonoBehaviour
{
    public GameObject m_ObjNewIcon;

    EventMenuData m_data = null;

    public string steventKeyValue = string.Empty;
    public EventMenuHashCode stEventKeyValue_{
        // The key is the string's GetHashCode cast to the hash type, so it only matches keys built
        // by that same hashing.
        get { return (EventMenuHashCode)steventKeyValue.GetHashCode(); } 
    }    

    public void SetData(EventMenuData data)
    {
        // Null or mismatched data leaves the previous record in place.
        if(data != null && data.eventKeyValue == stEventKeyValue_)
        {
            m_data = data;
        }

        if(null != m_ObjNewIcon)
            m_ObjNewIcon.SetActive(false);
    }

    public void UpdateUI()
    {
    }

    void SendTradeStatus(EXCHANGESHOPTYPE type)
    {
        ExchangeClient.SendTradeStatus(type, OnSucessOpenShop, false);
    }

    [NGUIEventHandler]
    void OnClickSlot()
    {
        if (m_data != null)
        {
            if (EventMenuKeyValues.exchange_shop == m_data.eventKeyValue)
            {
                SendTradeStatus(EXCHANGESHOPTYPE.MIHO);
            }
            else if (EventMenuKeyValues.exchange_raid == m_data.eventKeyValue)
            {
                SendTradeStatus(EXCHANGESHOPTYPE.RAIDE);
            }
            else if (EventMenuKeyValues.mina_gacha == m_data.eventKeyValue)
            {
                SendTradeStatus(EXCHANGESHOPTYPE.MINA);
            }
            else if(EventMenuKeyValues.exchange_gilin == m_data.eventKeyValue || EventMenuKeyValues.exchange_immortal == m_data.eventKeyValue)
            {
                // These two keys pass the record id to the quick link, and every other key passes
                // eventParam.
                CommonUtil.QuickLink(m_data.quick_link, m_data.id);
            }
            else
            {
                CommonUtil.QuickLink(m_data.quick_link, m_data.eventParam);
            }
        }
        else
            Debug.LogError("m_data has null.");
    }

    private void OnSucessOpenShop(ExchangeShopData data)
    {
        // MINA goes to the gacha scene and other types go to the shop scene. The status event is
        // sent in the switch callback, so the new scene receives the data.
        if(data.shop_type == EXCHANGESHOPTYPE.MINA)
            LobbySceneBase.instance.SwitchScene(LobbyScene.ExchangeGacha, false, -1, () => {
                Monster.EventManager.SendEvent(GlobalEvents.UI_EXCHANGE_GACHASHOP_GET_STATUS, true, new object[] {data});
			});
        else
            LobbySceneBase.instance.SwitchScene(LobbyScene.ExchangeShop, false, -1, () => {
                Monster.EventManager.SendEvent(GlobalEvents.UI_EXCHANGE_SHOP_GET_STATUS, true, new object[] {data});
			});
    }
}
