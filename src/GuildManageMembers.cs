/*
 * Manages the member sub-tabs (list, setting, join) inside the guild screen. On each show it
 * returns to the list tab, shows the setting and join tabs according to the player's grade, then
 * checks the box and shows the page matching the current tab. Checkbox events switch tabs and
 * redraw only when the tab actually changes.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMembers")]
public class GuildManageMembers : MonoBehaviour
{
    /// <summary>
    /// Values serve both as indices into m_tabs and as radioButtonID values.
    /// </summary>
    public enum TAB_TYPE
    {
        LIST = 0,
        SETTING,
        JOIN,
    }
    
    public UICustomCheckbox[] m_tabs;
    public GameObject[] m_tabObjects;

    private TAB_TYPE m_currentTab = TAB_TYPE.LIST;

    void Awake()
    {
    }

    void OnEnable()
    {
        m_currentTab = TAB_TYPE.LIST;
        // The guild master sees setting and join, and a sub master sees only join. Other grades
        // and other guilds see neither, while the list tab is never hidden here.
        if(GuildMain.instance.guildData.isMyGuild()) {
            int master_grade = GuildMain.instance.guildData.my_grade;
            if(master_grade == (int)GuildMemberData.ePERMISSION.GUILD_MASTER) {
                m_tabs[(int)TAB_TYPE.SETTING].gameObject.SetActive(true);
                m_tabs[(int)TAB_TYPE.JOIN].gameObject.SetActive(true);
            }
            else if(master_grade == (int)GuildMemberData.ePERMISSION.SUB_GUILD_MASTER) {
                m_tabs[(int)TAB_TYPE.SETTING].gameObject.SetActive(false);
                m_tabs[(int)TAB_TYPE.JOIN].gameObject.SetActive(true);
            }
            else {
                m_tabs[(int)TAB_TYPE.SETTING].gameObject.SetActive(false);
                m_tabs[(int)TAB_TYPE.JOIN].gameObject.SetActive(false);
            }
        }
        else {
            m_tabs[(int)TAB_TYPE.SETTING].gameObject.SetActive(false);
            m_tabs[(int)TAB_TYPE.JOIN].gameObject.SetActive(false);
        }
        UpdateUI();
    }

    private void UpdateUI()
    {
        for(int i = 0; i < m_tabs.Length; ++i) {
            if(null != m_tabs[i]) {
                if(m_tabs[i].radioButtonID == (int)m_currentTab) {
                    m_tabs[i].isChecked = true;

                    // m_tabObjects may be shorter than m_tabs; missing or null pages are skipped.
                    if(m_tabObjects.Length > i && null != m_tabObjects[i]) {
                        m_tabObjects[i].SetActive(true);
                    }
                }
                else {
                    // Boxes reporting IsStart() keep their checked state.
                    if(!m_tabs[i].IsStart()) {
                        m_tabs[i].isChecked = false;
                    }

                    if(m_tabObjects.Length > i && null != m_tabObjects[i]) {
                         m_tabObjects[i].SetActive(false);
                    }
                }
            }
        }
    }

    #region TAB SELECT
    void OnActivate(bool isChecked)
    {
        if( isChecked ) {
            TAB_TYPE index = (TAB_TYPE)UICustomCheckbox.current.radioButtonID;
            if (index != m_currentTab)
            {
                m_currentTab = index;
                UpdateUI();
            }
        }
    }
    #endregion
}
