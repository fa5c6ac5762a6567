/*
 * Battlefield guide popup with two tab sets, one used when the occupy season is alpha. Activation
 * starts UpdateUI, which waits for the frame to end, reads the checked tab and loads the matching
 * guide texture. It then sizes the widget and its collider to that texture and resets the scroll
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Monster.BattleField.Mono;

public class GuideBattleField : AbstractPopupUI<GuideBattleField>, IEscapeListener
{
    public List<UICustomCheckbox> m_checkBoxs;
    public GameObject m_tabObj;
    public List<UICustomCheckbox> m_checkAlphaBoxs;
    public GameObject m_tabAlphaObj;
    public UITexture m_texture;
    public UITable m_table;    
    public UIScrollView m_dragPanel;

    private WaitForEndOfFrame m_waitFrame = new WaitForEndOfFrame();

    private List<UICustomCheckbox> NowCheckBox
    {
        get
        {
            // The alpha tab set is used only if it is assigned; otherwise the normal set serves
            // both cases.
            if (FriendManager.instance.occupySeasonData.IsAlpha && m_checkAlphaBoxs != null)
            {
                return m_checkAlphaBoxs;
            }

            return m_checkBoxs;
        }
    }

    /// <summary>
    /// Returns the radioButtonID of the first checked box, or 0 when none is checked.
    /// </summary>
    private int NowPage
    {
        get
        {
            for(int i = 0; i < NowCheckBox.Count; ++i)
            {
                if (NowCheckBox[i].isChecked)
                    return NowCheckBox[i].radioButtonID;
            }

            return 0;
        }
    }

    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
        var isAlpha = FriendManager.instance.occupySeasonData.IsAlpha;
        m_tabObj.SetActive(!isAlpha);
        m_tabAlphaObj.SetActive(isAlpha);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    IEnumerator UpdateUI()
    {
        // Waiting for the end of the frame lets checkbox changes made this frame settle before
        // NowPage reads them.
        yield return m_waitFrame;

        var nowPage = NowPage;
        m_table.Reposition();
        // Page 3 loads ui/localization/guide/O_3.png; if the load returns null, the previous
        // texture and sizes stay.
        var texture = AssetBundleLoader.Load<Texture>(string.Format("ui/localization/guide/O_{0}.png", nowPage));
        if(null != texture)
        {
            m_texture.mainTexture = texture;
            m_texture.width = texture.width;
            m_texture.height = texture.height;
            var collider = m_texture.cachedGameObject.GetComponent<BoxCollider2D>();
            if (null != collider)
            {
                collider.size = new Vector2(texture.width, texture.height);
            }
        }

        m_dragPanel.ResetPosition();
    }

    void OnActivate(bool isActivate)
    {
        if(isActivate)
        {
            StartCoroutine("UpdateUI");
        }
    }
}
