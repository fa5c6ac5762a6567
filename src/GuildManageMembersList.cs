/*
 * Shows guild members in a grid sorted by login status or by contribution, and sends friendship
 * points to all members at once. A redraw runs on UI_GUILD_UPDATE, or on the first frame after
 * showing or after a sort change, and rebuilds the list from GuildMain's guild data with one of
 * two comparators. Each comparator falls back to the other criterion, then puts the guild master
 * first, then orders by nickname. The send-all flow confirms, sends, and either starts send timers
 * or offers a member refresh when the server's member list differs from the local one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMembersList")]
public class GuildManageMembersList : MonoBehaviour
{
    public GameObject m_prefabMemberList = null;
    public UICustomGrid m_gridMemberList = null;

    /// <summary>
    /// Index 0 decides the login order direction and index 1 the contribution direction. Both
    /// comparators read these whatever the sort mode is.
    /// </summary>
    public UICustomCheckbox[] m_checkBoxSort;   // 로그인순 , 공헌도순 으로 정렬하는 체크박스 0 번  = 로그인 순 1 번 공헌도 순

    public UIButton m_buttonFriendShipAll = null;   // 하트 모두 보내기 버튼
    private bool m_isNeedUpdate = false;

    /// <summary>
    /// Stays true until the first list build; sort events arriving before then are ignored.
    /// </summary>
    private bool m_isFirst = true;
    /// <summary>
    /// True uses SortFuncLogIn and false SortFuncContribute. It is reset to login order on every
    /// show.
    /// </summary>
    private bool m_sortLogin = true;   // 정렬할 때 로그인 순으로 할 지 공헌도 순으로 할 지 체크

    void Awake()
    {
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
        m_sortLogin = true;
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
        if (null != m_buttonFriendShipAll)
        {
            m_buttonFriendShipAll.gameObject.SetActive(GuildMain.instance.guildData.isMyGuild() ? true : false);
        }
        UpdateMemberList();
    }

    void UpdateMemberList()
    {
        if (null != m_gridMemberList && null != m_prefabMemberList)
        {
            m_gridMemberList.Clear();

            List<object> objList = new List<object>(50);
            // The entries are copied, so sorting never reorders member_list itself.
            objList.AddRange(GuildMain.instance.guildData.member_list.ToArray());
            // Sort picks the object overloads. Inside them, calls with GuildMemberData arguments
            // resolve to the typed overloads.
            if (m_sortLogin)
                objList.Sort(SortFuncLogIn);
            else
                objList.Sort(SortFuncContribute);

            m_gridMemberList.SetDataList(m_prefabMemberList, objList);
            m_gridMemberList.repositionNow = true;
        }
        m_isFirst = false;
    }


    // 멤버의 로그인 여부와 공헌도로 정렬한다.
    private int SortFuncLogIn(GuildMemberData a, GuildMemberData b)
    {

        // Null entries, or the same member twice, compare equal (0).
        if (a != null && b != null && a.usn != b.usn)
        {
            // 길마가 있으면 온라인 리스트를 가져와서 설정한다.
            bool aLogin = false;
            bool bLogin = false;

            // Online status is known only for the player's own guild. In any other guild both
            // members count as offline, so only remainTime decides.
            if (GuildMain.instance.guildData.isMyGuild())
            {
                if (-1 < GuildMain.instance.guildData.online_member_list.FindIndex(usn => usn == a.usn))
                {
                    aLogin = true;
                }
                if (-1 < GuildMain.instance.guildData.online_member_list.FindIndex(usn => usn == b.usn))
                {
                    bLogin = true;
                }
            }
            //오름차 내림차 구해오기
            if (m_checkBoxSort != null && null != m_checkBoxSort[0])
            {
                // Checked means online members come first, and among offline members the smaller
                // login_timer.remainTime comes first; two online members tie. For example, offline
                // members with remainTime 30 and 120 return -1, so 30 comes first.
                if (m_checkBoxSort[0].isChecked)
                {
                    if (aLogin != bLogin)
                    {
                        if (aLogin)
                            return -1;
                        else if (bLogin)
                            return 1;
                    }
                    else if (!aLogin)
                    {
                        if (a.login_timer.remainTime < b.login_timer.remainTime)
                            return -1;
                        else if (a.login_timer.remainTime > b.login_timer.remainTime)
                            return 1;
                    }
                }
                else
                {
                    // Unchecked reverses both rules: offline members come first, and the larger
                    // remainTime comes first.
                    if (aLogin != bLogin)
                    {
                        if (aLogin)
                            return 1;
                        else if (bLogin)
                            return -1;
                    }
                    else if (!aLogin)
                    {
                        if (a.login_timer.remainTime > b.login_timer.remainTime)
                            return -1;
                        else if (a.login_timer.remainTime < b.login_timer.remainTime)
                            return 1;
                    }
                }
            }
        }
        return 0;
    }
    private int SortFuncContribute(GuildMemberData a, GuildMemberData b)
    {
        if (a != null && b != null && a.usn != b.usn)
        {
            // When box 1 is checked, members sort by member_point descending; for example, a=500
            // and b=200 return -1, so 500 comes first. Unchecked sorts ascending, and without the
            // box every pair ties.
            if (m_checkBoxSort != null && null != m_checkBoxSort[1])
            {
                // 공헌도 순으로 정렬한다.
                if (m_checkBoxSort[1].isChecked)
                {
                    if (a.member_point < b.member_point)
                        return 1;
                    else if (a.member_point > b.member_point)
                        return -1;
                }
                else
                {
                    if (a.member_point > b.member_point)
                        return 1;
                    else if (a.member_point < b.member_point)
                        return -1;
                }
            }
        }
        return 0;
    }

    private int SortFuncLogIn(object obj1, object obj2)
    {
        int nResult = 0;
        // The casts assume every list entry is a GuildMemberData.
        GuildMemberData obj1Data = (GuildMemberData)obj1;
        GuildMemberData obj2Data = (GuildMemberData)obj2;
        if (null != obj1Data && null != obj2Data && obj1Data.usn != obj2Data.usn)
        {
            // 로그인이 오름차 내림차 에 우선한다 
            nResult = SortFuncLogIn(obj1Data, obj2Data);
            if (nResult == 0)
            {
                // 로그인이 같으면  공헌도 로 비교
                nResult = SortFuncContribute(obj1Data,obj2Data);
                if(nResult == 0)
                {
                    // When both criteria tie, the member whose usn equals gmu goes first.
                    // Otherwise String.Compare on the nicknames decides.
                    if(obj1Data.usn == GuildMain.instance.guildData.gmu) {
                        nResult = -1;   // 길드마스터다
                    }
                    else if(obj2Data.usn == GuildMain.instance.guildData.gmu) {
                        nResult = 1;
                    }
                    else {
                        // 비교함수가 리턴한 값이 0 보다 작으면 x가 y 보다 앞에 오며, 0은 x와 y가 같음을 ,0보다 크면 y가 x 보다 앞에 옴을 나타냅니다.
                        nResult = String.Compare(obj1Data.nick, obj2Data.nick);
                    }
                }
            }
        }
        return nResult;
    }

    private int SortFuncContribute(object obj1, object obj2)
    {
        int nResult = 0;
        GuildMemberData obj1Data = (GuildMemberData)obj1;
        GuildMemberData obj2Data = (GuildMemberData)obj2;
        if (null != obj1Data && null != obj2Data && obj1Data.usn != obj2Data.usn)
        {
            // 공헌도가  오름차 내림차 에 우선한다 
            nResult = SortFuncContribute(obj1Data, obj2Data);
            if (nResult == 0)
            {
                // 공헌도 같으면 로그인으로 비교
                nResult = SortFuncLogIn(obj1Data,obj2Data);
                if(nResult == 0)
                {
                    if(obj1Data.usn == GuildMain.instance.guildData.gmu) {
                        nResult = -1;   // 길드마스터다
                    }
                    else if(obj2Data.usn == GuildMain.instance.guildData.gmu) {
                        nResult = 1;
                    }
                    else {
                        // 비교함수가 리턴한 값이 0 보다 작으면 x가 y 보다 앞에 오며, 0은 x와 y가 같음을 ,0보다 크면 y가 x 보다 앞에 옴을 나타냅니다.
                        nResult = String.Compare(obj1Data.nick, obj2Data.nick);
                    }
                }
            }
        }
        return nResult;
    }
    void OnActivateSort(bool isCheck) // sorting
    {
        // The chosen mode is applied by the next Update through m_isNeedUpdate.
        if (!m_isFirst && null != UICustomCheckbox.current)
        {
            // radioButtonID 0 selects login order; any other value selects contribution order.
            m_sortLogin = UICustomCheckbox.current.radioButtonID == 0 ? true : false;
            m_isNeedUpdate = true;

        }
    }

    [NGUIEventHandler]
    void OnClickFriendshipAll()
    {
        if (GuildMain.instance.guildData.isMyGuild())
        {
            // Looks in the player's guild data for any member other than the player whose
            // friendship sender is sendable. If none is found GUILD99 is shown; otherwise a
            // confirmation calls RequestFriendshipAll.
            GuildMemberData valid = FriendManager.instance.myData.guildData.member_list.Find((GuildMemberData member) =>
            {
                if (member.usn != FriendManager.instance.myData.usn && member.friendship_sender.IsSendable())
                    return true;
                return false;
            });
            if (valid == null)
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILD99"), null, string.Empty);
            }
            else
            {
                // 우정포인트를 보내시겠습니까?
                PopupUI.instance.ShowOkCancel(Localization.Localize("GUILD100"), this.gameObject, "RequestFriendshipAll", string.Empty);
            }
        }
    }

    void RequestFriendshipAll()
    {
        StringBuilder szRequest = new StringBuilder(256);
        szRequest.Append("sendfriendshippoint?sid=").Append(FriendManager.instance.myData.sid);
        szRequest.Append("&send_type=").Append((int)SEND_FRIENDSHIP_POINT_TYPE.GUILD);//길마 => 모두

        // The reply is read as a SendFriendShipPoint packet and handed to onSuccessFriendshipAll
        // by name.
        WWWUtil.instance.Get(szRequest.ToString(), this, typeof(WWWPacket.SendFriendShipPoint), "onSuccessFriendshipAll", true, false, true);
    }

    void onSuccessFriendshipAll(IJsonPacket packet, string text, bool failed)
    {
        if (failed)
        {
            // Only these failure texts show a popup; other failure texts show none.
            if (text.Contains("invalid-parameter"))
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("ERROR88"), null, string.Empty);
            }
            else if (text.Contains("not-exist-guild-members") || text.Contains("no-guild-member"))
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR195"), this.gameObject, "RefreshMember");
            }
        }
        else
        {
            WWWPacket.SendFriendShipPoint packetData = packet as WWWPacket.SendFriendShipPoint;
            // A success without detail changes nothing.
            if (packetData.detail != null)
            {
                MissionManager.UpdateMissionList(packetData.detail.mission_list,true,true);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

                // 길드 멤버 구성이 바꼈다는 알림창을 띄운다.
                if (!CheckValidMember(packetData.detail.result_list))
                {
                    // If the server's recipients and the local member list differ, no timers are
                    // started. The popup's OK refreshes the members instead.
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD101"), this.gameObject, "RefreshMember");
                }
                else
                {
                    for (int i = 0; i < packetData.detail.result_list.Count; i++)
                    {
                        WWWPacket.SendFriendShipPoint.Result memberResult = packetData.detail.result_list[i];
                        // Only results flagged is_send == 1 start a member's send timer, and
                        // results whose usn is not in the local list are skipped.
                        if (memberResult.is_send == 1)
                        {
                            GuildMemberData memberData = FriendManager.instance.myData.guildData.member_list.Find((GuildMemberData member) =>
                            {
                                return member.usn == memberResult.usn;
                            });
                            if (memberData != null)
                            {
                                memberData.friendship_sender.StartTime();

                                CyraVan.GiftFPoint(memberData.usn);
                            }
                        }
                    }
                    // The sound and redraw happen even if no result had is_send set.
                    AudioManager.PlaySFX("Heart_send", 0, false);
                    onUpdatedMyGuildInfo();
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the server results and the local member list hold the same members, with
    /// the player's own usn excluded on both sides. The first pass requires each local member to
    /// appear in the results and marks the matched result index. The second pass requires each
    /// unmarked result to appear in the local list. For example, local {me, A, B} against results
    /// {A, B, C}: A and B are marked, but C is not local, so the result is false. A duplicate
    /// result for A stays unmarked but is found locally, so it passes.
    /// </summary>
    public bool CheckValidMember(List<WWWPacket.SendFriendShipPoint.Result> guildMemeber)
    {
        bool valid = true;
        GuildData guildData = FriendManager.instance.myData.guildData;

        // One bit per result entry, set when a local member matched it.
        System.Collections.BitArray bits = new System.Collections.BitArray(guildMemeber.Count,false);

        // 내가 가진 길드 유저가 다 있는지 체크
        for (int i = 0; i < guildData.member_list.Count; i++)
        {
            if (guildData.member_list[i].usn == FriendManager.instance.myData.usn)
                continue;

            int idx = guildMemeber.FindIndex(arg => arg.usn == guildData.member_list[i].usn);
            if (idx == -1)
            {
                valid = false;
                break;
            }
            bits.Set(idx, true);
        }

        // 서버에서 보낸 리스트가 다 있는지 체크
        if (valid)
        {
            for (int i = 0; i < guildMemeber.Count; i++)
            {
                if (guildMemeber[i].usn == FriendManager.instance.myData.usn)
                    continue;

                if (bits.Get(i))
                    continue;

                if (-1 == guildData.member_list.FindIndex( arg => arg.usn == guildMemeber[i].usn))
                {
                    valid = false;
                    break;
                }
            }
        }

        return valid;
    }

    public void RefreshMember()
    {
        // Asks for a fresh guild sync and redraws the list when it completes.
        GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendUpdateMyGuildInfo(this.gameObject, "onUpdatedMyGuildInfo", true);
    }
    void onUpdatedMyGuildInfo()
    {
        UpdateUI();
    }
}
