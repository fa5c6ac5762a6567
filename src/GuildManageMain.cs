/*
 * Runs the guild management screen. Each time it is shown, it resets to the information tab and
 * syncs guild data with the server where needed, then requests a redraw through the
 * UI_GUILD_UPDATE event. For another guild the redraw is requested at once. For the player's own
 * guild, UserDataUpdateUtil refreshes the guild first, and onCheckSendManagePacket then either
 * sends the guildmanage request (manager grades) or requests the redraw directly. Redraw requests
 * only set a flag that Update consumes, so the level label and tabs are rebuilt at most once per
 * frame.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageMain")]
public class GuildManageMain : MonoBehaviour
{
    /// <summary>
    /// Each value is compared with a checkbox's radioButtonID and, in OpenTab, with the position in
    /// tabCheckbox and tabObject, so both arrays follow this order.
    /// </summary>
    private enum eTAB_GUILDMANAGE
    {
        eGUILDMANAGE_INFORMATION = 0,
        eGUILDMANAGE_MAMBER,
        eGUILDMANAGE_BOARD,
        eGUILDMANAGE_EXCHANGE,

        eGUILDMANAGE_END
    }

    public UILabel m_labelLevel = null;

    /// <summary>
    /// Parallel arrays: OpenTab reads tabObject[i] for each tabCheckbox[i] without a bounds check,
    /// so tabObject needs at least as many entries.
    /// </summary>
    public UICustomCheckbox[] tabCheckbox;
    public GameObject[] tabObject;

    // 추가된 탭 2개
    public GuildManageBoard m_board = null;         // 소식
    public GuildManageExchange m_exchange = null;   // 교환소

    //write page 
    public GuildManageMenuPopup m_popupMenu = null; // 건물메뉴
    public GuildBuildingLevelupPopup m_popupBuildLevelup = null;
    public GuildManageBoardWritePopup m_popupBoardWrite = null;     // 소식 작성
    public GuildManageBoardDetailPopup m_popupBoardDetail = null;   // 소식 상세보기
    public GuildManageExchangePopup m_popupExchange = null;         // 교환소 물물교환

    /// <summary>
    /// Shown on enable only while SharedData reports the EXCHAGE_RUBY_COUNTUP guild event as
    /// active.
    /// </summary>
    public GameObject m_eventExchangeMark = null;


    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so instance is null before the panel wakes and after
    /// it is destroyed.
    /// </summary>
    private static GuildManageMain _instance = null;
    public static GuildManageMain instance { get { return _instance; } }

    public GuildManageBoard board { get { return m_board; } }
    public GuildManageExchange exchange { get { return m_exchange; } }

    public GuildManageMenuPopup popupMenu       { get { return m_popupMenu; } }
    public GuildBuildingLevelupPopup popupBuildLevelup  { get { return m_popupBuildLevelup; } }
    public GuildManageBoardWritePopup popupBoardWrite   { get { return m_popupBoardWrite ;} }
    public GuildManageBoardDetailPopup popupBoardDetail { get { return m_popupBoardDetail; } }
    public GuildManageExchangePopup popupExchange       { get { return m_popupExchange; } }

    /// <summary>
    /// Set once a guild data refresh for this showing has finished (in onSuccessUpdateUI).
    /// OnDisable resets it for the next opening.
    /// </summary>
    public bool _successGuildSettingPacket = false;

    private eTAB_GUILDMANAGE m_currentTab = eTAB_GUILDMANAGE.eGUILDMANAGE_INFORMATION;

    private bool m_isNeedUpdate = false;

    private void OnDestroy()
    {
        // The listener is removed only when the EventManager reports that it exists.
        if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject);
        }
        _instance = null;
    }

    private void Awake()
    {
        _instance = this;
        // The panel starts hidden and is registered with the lobby as the GuildManage UI. Showing
        // it later runs OnEnable.
        this.gameObject.SetActive(false);

        if(null != LobbySceneBase.instance) {
            LobbySceneBase.instance.AddUI(LobbyScene.GuildManage, this.gameObject);
        }
        // The handler is given by name, so SetNeedUpdateUI must keep that name.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject, "SetNeedUpdateUI");
    }

    private void OnEnable()
    {
        // 초기값 셋팅
        m_currentTab = eTAB_GUILDMANAGE.eGUILDMANAGE_INFORMATION;

        // Guild 첫 화면 오픈시 새로 정보 갱신
        GuildData guildData = GuildMain.instance.guildData;
        // Another guild's data is used as already loaded, so the redraw is requested at once. The
        // own guild is refreshed first, and its callback decides whether the manage packet is also
        // needed.
        if(!guildData.isMyGuild()) {
            onSuccessUpdateUI();
        }
        else {
            // 가입된 길드
            // 이 화면으로 진입시 서버와 데이터 동기화 요구
            GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendUpdateMyGuildInfoAll(this.gameObject, "onCheckSendManagePacket");
        }
        
        // 이벤트 중 교환소 표시
        m_eventExchangeMark.SetActive(SharedData.IsActiveGuildEvnet(GuildEventKey.EXCHAGE_RUBY_COUNTUP));
    }

    void OnDisable()
    {
        // Cleared so the next opening waits for its own refresh. All tab pages are then hidden,
        // and the menu, building level-up, board write and board detail popups are closed.
        _successGuildSettingPacket = false;

        if(null != tabObject) {
            for(int i = 0; i < tabObject.Length; ++i) {
                if(null != tabObject[i]) {
                    tabObject[i].SetActive(false);
                }
            }
        }

        // popup menu delete check
        if(null != m_popupMenu) {
            m_popupMenu.Close();
        }
        if(null != m_popupBuildLevelup) {
            m_popupBuildLevelup.Close();
        }
        if(null != m_popupBoardWrite) {
            m_popupBoardWrite.Close();
        }
        if(null != m_popupBoardDetail) {
            m_popupBoardDetail.Close();
        }
    }

    /// <summary>
    /// Only flags a redraw. The work happens in the next Update, which collapses several requests
    /// within one frame into a single UpdateUI.
    /// </summary>
    private void SetNeedUpdateUI()
    {
        m_isNeedUpdate = true;
    }

    void Update()
    {
        if(m_isNeedUpdate) {
            // Cleared before UpdateUI, so a request raised during the redraw is served next frame
            // instead of being lost.
            m_isNeedUpdate = false;
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        if(null != m_labelLevel) {
            StringBuilder szLevel = new StringBuilder(64);
            // For guild level 7 this gives LV7.
            szLevel.AppendFormat("LV{0}", GuildMain.instance.guildData.level);

            m_labelLevel.text = szLevel.ToString();
        }
        OpenTab();
    }

    private void OpenTab()
    {
        // 타 유저 길드로 이동시 UICustomCheckbox 가 보이다 말다 하는 경우 발생, 일단 비출력 처리함 
        int index  = 0;
        // A pending curFriendDuel index overrides the remembered tab once and is reset to -1.
        // m_currentTab itself is left unchanged.
        if(FriendManager.instance.curFriendDuel != -1) {
            index = FriendManager.instance.curFriendDuel;
            FriendManager.instance.curFriendDuel = -1;
        }
        else
            index = (int)m_currentTab;

        bool isMyGuild = GuildMain.instance.guildData.isMyGuild();
        for(int i = 0; i < tabCheckbox.Length; ++i) {
            // For a guild that is not the player's, the board and exchange checkboxes and their
            // pages are hidden and skipped.
            if (isMyGuild == false && (i == (int)eTAB_GUILDMANAGE.eGUILDMANAGE_BOARD || i == (int)eTAB_GUILDMANAGE.eGUILDMANAGE_EXCHANGE))
            {
                tabCheckbox[i].gameObject.SetActive(false);
                tabObject[i].gameObject.SetActive(false);
                continue;
            }
            tabCheckbox[i].gameObject.SetActive(true);

            // Selection matches by radioButtonID, while the hiding above uses the array position.
            if(tabCheckbox[i].radioButtonID == index) {
                tabCheckbox[i].isChecked = true;
                tabObject[i].gameObject.SetActive(true);
            }
            else {
                // Checkboxes for which IsStart() is true keep their checked state, but their page
                // is still hidden.
                if(!tabCheckbox[i].IsStart())
                    tabCheckbox[i].isChecked = false;
                tabObject[i].gameObject.SetActive(false);
            }
        }
    }


    #region CALLBACKS
    /// <summary>
    /// Request Guild Data
    /// </summary>
    #region REQUEST GUILD DATA
    public void RefreshGuildInfoData()
    {
        // Public entry that resends the guildmanage request. The reply arrives in
        // onSuccessGuildInfo or onFailed.
        SendGuildManageData();
        return;
    }

    // 패킷 전송
    private void SendGuildManageData()
    {
        StringBuilder szRequest = new StringBuilder(100);
        szRequest.Append("guildmanage?sid=").Append(FriendManager.instance.myData.sid);
        szRequest.Append("&gid=").Append(GuildMain.instance.guildData.gid);

        // With sid 5 and gid 12 the request is guildmanage?sid=5&gid=12. The reply handlers are
        // looked up by name on this object.
        WWWUtil.instance.Get(szRequest.ToString(), this.gameObject, "onSuccessGuildInfo", "onFailed", true, false, true);
    }

    // 패킷 수신 
    private void onSuccessGuildInfo(string data)
    {
        // The reply is parsed into the player's own guild data before the redraw is requested.
        GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.ParseGuildInfo(data, false, ref FriendManager.instance.myData.guildData);
        onSuccessUpdateUI();
    }
    private void onFailed(string reason)
    {
        // Known server reasons map to localized messages, and permission-denied calls
        // MoveToGuildInfo on this object. Any other reason is shown as raw text with MoveToLobby
        // as the OK callback.
        if(reason == "not-guild-master") {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD47"), null, string.Empty);
        }
        else if(reason == "no-gid") {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
        }
        else if(reason == "permission-denied") {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), this.gameObject, "MoveToGuildInfo");
        }
        else if("guild-not-exists" == reason) {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
        }
        else { 
            PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
        }
    }

    void onCheckSendManagePacket()
    {
        GuildData guildData = GuildMain.instance.guildData;
        // Only manager grades fetch the extra guildmanage data. Other members redraw with what the
        // sync returned.
        if(guildData.isManagerGrade) {
            SendGuildManageData();
        }
        else {
            onSuccessUpdateUI();
        }
    }

    /// <summary>
    /// UI 업데이트가 가능하도록 PACKET COMPLETE 함수 호출
    /// </summary>
    void onSuccessUpdateUI()
    {
        // Broadcasting UI_GUILD_UPDATE reaches this component's SetNeedUpdateUI and the member
        // pages' UpdateUI listeners alike.
        _successGuildSettingPacket = true;
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GUILD_UPDATE));
    }
    #endregion
    #endregion
    #region TAB SELECT
    void OnActivateTab(bool isChecked)
    {
        if( isChecked == true ) {
            // Only a newly checked box acts. Unchecks are ignored, and re-checking the current tab
            // causes no redraw.
            int index = UICustomCheckbox.current.radioButtonID;
            if(index != (int)m_currentTab) {
                m_currentTab = (eTAB_GUILDMANAGE)index;
                SetNeedUpdateUI();
            }
        }
    }
    #endregion
}
