/*
 * Fills a grid with the guild's applicant list. The grid is rebuilt on each UI_GUILD_UPDATE event
 * and on the first frame after being shown.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMembersJoin")]
public class GuildManageMembersJoin : MonoBehaviour
{
    public GameObject m_prefab;
    public UICustomGrid m_grid;

    private bool m_isNeedUpdate = false;

    void Awake()
    {
        // The event calls UpdateUI directly, by name, whereas OnEnable defers the rebuild to
        // Update.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject, "UpdateUI");
    }
    void OnDestroy()
    {
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject);
        }
    }
    void OnEnable()
    {
        m_isNeedUpdate = true;
    }

    void Update()
    {
        if (m_isNeedUpdate)
        {
            UpdateUI();
            m_isNeedUpdate = false;
        }
    }

    void UpdateUI()
    {
        if (null != m_prefab && null != m_grid)
        {
            // The grid is cleared and refilled from a fresh copy of applicant_list each time.
            m_grid.Clear();

            List<object> objList = new List<object>();
            objList.AddRange(GuildMain.instance.guildData.applicant_list.ToArray());

            m_grid.SetDataList(m_prefab, objList);
            m_grid.repositionNow = true;
        }
    }

}
