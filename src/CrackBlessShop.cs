/*
 * Shows the player's current targets and the remaining count when the count is above zero, and a
 * separate "off" panel otherwise. The display is rebuilt each time the popup is enabled. While
 * enabled, the popup is registered with the lobby's escape handling, and escape closes it. Buttons
 * either jump to the shop item or open the target selection screen, closing this popup in both
 * cases.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CrackBlessShop : AbstractPopupUI<CrackBlessShop>, IEscapeListener
{
    public GameObject m_objectOn;
    public UICustomGrid m_gridItemList;
    public GameObject m_prefabItemList;
    public UILabel m_labelCount;

    public GameObject m_objectOff;

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
        UpdateUI();
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// Escape always closes this popup and returns true.
    /// </summary>
    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }

    /// <summary>
    /// The count alone decides which panel is active. The on and off objects are always set to
    /// opposite states.
    /// </summary>
    private void UpdateUI()
    {
        bool isOpen = 0 < FriendManager.instance.myData.crackBlessCount;
        
        if (null != m_objectOn) m_objectOn.gameObject.SetActive(isOpen ? true : false);
        if (isOpen)
        {
            if (null != m_gridItemList && null != m_prefabItemList)
            {
                m_gridItemList.Clear();
                // The target list is copied into a List<object> as SetDataList takes it.
                List<object> targets = new List<object>(FriendManager.instance.myData.crackBlessTargets.ToArray());
                m_gridItemList.SetDataList(m_prefabItemList, targets);
                m_gridItemList.repositionNow = true;
            }
            if (null != m_labelCount)
            {
                StringBuilder sb = new StringBuilder(64);
                // CRACK_BLESS_17 is formatted with the current count first and the limit second.
                sb.AppendFormat(Localization.Localize("CRACK_BLESS_17"), FriendManager.instance.myData.crackBlessCount, FriendManager.instance.myData.crackBlessLimitCount);
                m_labelCount.text = sb.ToString();
            }
        }

        if (null != m_objectOff) m_objectOff.gameObject.SetActive(isOpen ? false : true);
    }

    [NGUIEventHandler]
    private void OnClickGotoShop()
    {
        CommonUtil.QuickLink(QUICK_LINK_TYPE.SHOP_ITEM, CommonData.CrackBlessItemSN);
        OnClose();
    }

    [NGUIEventHandler]
    private void OnClickChangeCharacter()
    {
        // Opens the selection screen with zero for both arguments, then closes this popup.
        CrackBless.instance.Show(0L, 0);
        OnClose();
    }
}
