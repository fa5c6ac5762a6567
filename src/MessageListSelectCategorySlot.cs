/*
 * Shows one message category in the selection popup, either a main category or a sub category, and
 * forwards clicks on it to the popup singleton MessageListSelectPopupUI.instance. SetData stores
 * one kind of category, resets the other to NONE and redraws. UpdateUI rebuilds the name, the
 * decoration, the count badge, the check mark and the button state by asking the popup singleton.
 * OnEnable redraws again, so a slot that is shown again picks up state that changed while it was
 * hidden.
 */
using UnityEngine;
using System.Text;

// 카테고리
[AddComponentMenu("Script/UI/newLobby/message/MessageListSelectCategorySlot")]
public class MessageListSelectCategorySlot : MonoBehaviour 
{
    public UILabel m_labelName;
    public GameObject m_objectNameDeco;
    public UILabel m_labelCount;
    public UISprite m_spriteCheck;
    public UIButton m_button;

    /// <summary>
    /// After either SetData call, at most one of these two fields is not NONE, and the main
    /// category is always tested first.
    /// </summary>
    private MessageListSelectPopupUI.eMAIN_CATEGORY m_mainCategory = MessageListSelectPopupUI.eMAIN_CATEGORY.NONE;
    private MessageListSelectPopupUI.eSUB_CATEGORY m_subCategory = MessageListSelectPopupUI.eSUB_CATEGORY.NONE;

    public void SetData(MessageListSelectPopupUI.eMAIN_CATEGORY category)
    {
        m_mainCategory = category;
        m_subCategory = MessageListSelectPopupUI.eSUB_CATEGORY.NONE;
        UpdateUI();
    }

    public void SetData(MessageListSelectPopupUI.eSUB_CATEGORY category)
    {
        m_mainCategory = MessageListSelectPopupUI.eMAIN_CATEGORY.NONE;
        m_subCategory = category;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // One buffer serves two uses: first the localization key, then the count text.
        StringBuilder buffer = new StringBuilder(64);
                
        if (null != m_labelName)
        {
            if (m_mainCategory != MessageListSelectPopupUI.eMAIN_CATEGORY.NONE)
            {
                // For a main category whose enum name is X, the key becomes MESSAGE_MSP_MC_X,
                // which is then passed to Localization.Localize.
                buffer.AppendFormat("MESSAGE_MSP_MC_{0}", m_mainCategory.ToString());
            }
            else if (m_subCategory != MessageListSelectPopupUI.eSUB_CATEGORY.NONE)
            {
                buffer.AppendFormat("MESSAGE_MSP_SC_{0}", m_subCategory.ToString());
            }

            // The buffer is empty only when both categories are NONE, and then the label is
            // cleared.
            if (string.IsNullOrEmpty(buffer.ToString()) == false)
            {
                m_labelName.text = Localization.Localize(buffer.ToString());
            }
            else
            {
                m_labelName.text = string.Empty;
            }
        }

        if (null != m_objectNameDeco)
        {
            // The decoration is hidden first and shown again only for the CHARACTER_GRADE4_BELOW
            // sub category.
            m_objectNameDeco.gameObject.SetActive(false);
            if (m_subCategory == MessageListSelectPopupUI.eSUB_CATEGORY.CHARACTER_GRADE4_BELOW)
            {
                m_objectNameDeco.gameObject.SetActive(true);
            }
        }

        if (null != m_labelCount)
        {
            int count = 0;
            // Only main categories ask for a count, so sub category slots, or a missing popup,
            // leave the count at 0 and the badge hidden.
            if (null != MessageListSelectPopupUI.instance && m_mainCategory != MessageListSelectPopupUI.eMAIN_CATEGORY.NONE)
            {
                count = MessageListSelectPopupUI.instance.GetMainCategoryCount(m_mainCategory);
            }

            if (0 < count)
            {
                // Clears the localization key before the buffer is reused for the count.
                buffer.Remove(0, buffer.Length);
                // The count is capped for display, so 42 shows "(42)" and 100 or more shows
                // "(99+)".
                buffer.AppendFormat("({0})", (100 > count) ? count.ToString() : "99+");
                    
                m_labelCount.gameObject.SetActive(true);
                m_labelCount.text = buffer.ToString();
            }
            else
            {
                m_labelCount.gameObject.SetActive(false);
            }
        }

        if (null != m_spriteCheck)
        {
            // With no popup instance, the check mark stays hidden.
            bool isSelected = false;
            if (null != MessageListSelectPopupUI.instance)
            {
                if (m_mainCategory != MessageListSelectPopupUI.eMAIN_CATEGORY.NONE)
                {
                    isSelected = MessageListSelectPopupUI.instance.isSelectedMainCategory(m_mainCategory);
                }
                else if (m_subCategory != MessageListSelectPopupUI.eSUB_CATEGORY.NONE)
                {
                    isSelected = MessageListSelectPopupUI.instance.isSelectedSubCategory(m_subCategory);
                }
            }

            m_spriteCheck.gameObject.SetActive(isSelected);
        }

        if(null != m_button)
        {
            // Main category slots always stay enabled, and only sub categories ask the popup
            // whether they can be picked.
            bool enableState = true;
            if (null != MessageListSelectPopupUI.instance && m_subCategory != MessageListSelectPopupUI.eSUB_CATEGORY.NONE)
            {
                enableState = MessageListSelectPopupUI.instance.isEnableSubCategory(m_subCategory);
            }

            m_button.isEnabled = enableState;
            // The second argument makes NGUI apply the Normal or Disabled color at once instead of
            // tweening to it.
            m_button.SetState((enableState == true ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
        }

    }

    void OnEnable()
    {
        UpdateUI();
    }

    [NGUIEventHandler]
    private void onClickButton()
    {
        // Only the popup is told about the click, and this slot does not redraw its own check mark
        // here.
        if (null != MessageListSelectPopupUI.instance)
        {
            if (m_mainCategory != MessageListSelectPopupUI.eMAIN_CATEGORY.NONE)
            {
                MessageListSelectPopupUI.instance.SelectMainCategory(m_mainCategory);
            }
            else if (m_subCategory != MessageListSelectPopupUI.eSUB_CATEGORY.NONE)
            {
                MessageListSelectPopupUI.instance.SelectSubCategory(m_subCategory);
            }
        }
    }
}
