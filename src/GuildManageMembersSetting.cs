/*
 * Shows three guild member grids from GuildMain's guild data. They hold the master (members whose
 * usn equals gmu), the sub masters (grade SUB_GUILD_MASTER) and every member. All three are
 * rebuilt together on UI_GUILD_UPDATE and on the first frame after showing, each from a fresh
 * sorted copy. The first two grids also write their count followed by the GUILDMODE27 text into a
 * label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMembersSetting")]
public class GuildManageMembersSetting : MonoBehaviour
{
    // master
    public GameObject m_prefabMaster = null;
    public UICustomGrid m_gridMaster = null;
    public UILabel m_labelMasterCount = null;

    // sub master
    public GameObject m_prefabSubMaster = null;
    public UICustomGrid m_gridSubMaster = null;
    public UILabel m_labelSubMasterCount = null;

    // members
    public GameObject m_prefabMembers = null;
    public UICustomGrid m_gridMembers = null;

    private bool m_isNeedUpdate = false;

    void Awake()
    {
        // UpdateUI is called by name when the event fires.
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
        UpdateMasterList();
        UpdateSubMasterList();
        UpdateMemberList();
    }

    void UpdateMasterList()
    {
        if (null != m_gridMaster && null != m_prefabMaster)
        {
            m_gridMaster.Clear();

            List<object> objList = new List<object>();
            // The master grid is picked by gmu rather than by member_grade, while SortFunc orders
            // by member_grade.
            objList.AddRange(GuildMain.instance.guildData.member_list.FindAll(member => member.usn == GuildMain.instance.guildData.gmu).ToArray());
            objList.Sort(SortFunc);

            m_gridMaster.SetDataList(m_prefabMaster, objList);
            m_gridMaster.repositionNow = true;

            if (null != m_labelMasterCount)
            {
                StringBuilder szText = new StringBuilder(64);
                // For example, one master yields 1 followed by the localized GUILDMODE27 text.
                szText.Append(objList.Count).Append(Localization.LocalizeStatic("GUILDMODE27"));            // 명

                m_labelMasterCount.text = szText.ToString();
            }
        }
    }

    void UpdateSubMasterList()
    {
        if (null != m_gridSubMaster && null != m_prefabSubMaster)
        {
            m_gridSubMaster.Clear();

            List<object> objList = new List<object>();
            objList.AddRange(GuildMain.instance.guildData.member_list.FindAll(member => member.member_grade == (int)GuildMemberData.ePERMISSION.SUB_GUILD_MASTER).ToArray());
            objList.Sort(SortFunc);

            m_gridSubMaster.SetDataList(m_prefabSubMaster, objList);
            m_gridSubMaster.repositionNow = true;

            if (null != m_labelSubMasterCount)
            {
                StringBuilder szText = new StringBuilder(64);
                szText.Append(objList.Count).Append(Localization.LocalizeStatic("GUILDMODE27"));            // 명

                m_labelSubMasterCount.text = szText.ToString();
            }
        }
    }

    void UpdateMemberList()
    {
        if (null != m_gridMembers && null != m_prefabMembers)
        {
            m_gridMembers.Clear();

            List<object> objList = new List<object>();
            // Includes everyone; members with master or sub master grade sort to the top.
            objList.AddRange(GuildMain.instance.guildData.member_list.ToArray());
            objList.Sort(SortFunc);

            m_gridMembers.SetDataList(m_prefabMembers, objList);
            m_gridMembers.repositionNow = true;
        }
    }

    /// <summary>
    /// Orders the guild master grade first, then sub master, then everyone else. Members of equal
    /// grade, or of two different other grades, fall back to String.Compare on nick. For example, a
    /// sub master against a plain member returns -1. The casts assume every entry is a
    /// GuildMemberData.
    /// </summary>
    private int SortFunc(object left, object right)
    {
        GuildMemberData user1 = (GuildMemberData)left;
        GuildMemberData user2 = (GuildMemberData)right;
        if (user1.member_grade != user2.member_grade)
        {
            if (user1.member_grade == (int)GuildMemberData.ePERMISSION.GUILD_MASTER)
            {
                return -1;
            }
            else if (user2.member_grade == (int)GuildMemberData.ePERMISSION.GUILD_MASTER)
            {
                return 1;
            }

            if (user1.member_grade == (int)GuildMemberData.ePERMISSION.SUB_GUILD_MASTER)
            {
                return -1;
            }
            else if (user2.member_grade == (int)GuildMemberData.ePERMISSION.SUB_GUILD_MASTER)
            {
                return 1;
            }
        }

        return string.Compare(user1.nick, user2.nick);
    }
}
