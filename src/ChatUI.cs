/*
 * Hosts the chat window as one persistent instance: Install loads the prefab once, Awake caches
 * the sibling ChatClient and GuildChatClient components and keeps the object across scene loads,
 * and most static wrappers forward to that instance, doing nothing when it is absent. Outgoing
 * chat is built from the local player's data, filtered against a ban word list loaded at install,
 * and routed to the general or guild client by the current ChatMode. ChatMode values double as
 * indexes into chatObjects, the tabs and the new-mark groups, with index 2 holding the note list.
 * Notes are fetched, sorted, deleted and counted through SharedData and web requests whose replies
 * arrive in named callback methods. While the window is open, other pickable UI cameras are
 * switched off and are restored on close.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using UnityEngine;
using System;
using Monster;

/// <summary>
/// 채팅 UI 최상위 객체.
/// 인스턴스 생성을 책임지고, 자체 레이어로 UI카메라를 사용함.
/// 기본적으로 채팅 & 쪽지, 길드 채팅 창 및 길드 채팅 서버를 담당.
/// </summary>
[AddComponentMenu("Script/UI/chat/ChatUI")]
public class ChatUI : MonoBehaviour, IEscapeListener
{
    /// <summary>
    /// Set only by Install and cleared in OnDestroy; Install checks it so a second chat UI is never
    /// created while one exists.
    /// </summary>
    public static ChatUI instance = null;   // 이 컴포넌트의 인스턴스

    /// <summary>
    /// Camera of the main chat window; ShowUI toggles its game object, and it stays pickable
    /// (camera list 0) while the window is open. Show narrows its event mask to the UI_Chat layer
    /// when the mask is still zero.
    /// </summary>
    public UICamera rootCamera = null;  // 최상의 UI 계층
    // 캐릭터 정보 UI. 채팅에서 쓰는건 이것만.
    public UICamera characterInfoCamera = null;
    /// <summary>
    /// Channel selection popup; when it blocks other cameras it uses camera list 1, the same list
    /// as the character info popup.
    /// </summary>
    public UICamera channelInfoCamera = null;
    public UIButton buttonChannel = null;
    public UIPanel chatUIPanel = null;
    /// <summary>
    /// Indexed by (int)ChatMode: 0 general chat, 1 guild chat, 2 notes. ShowChatObjects activates
    /// only the entry matching the mode.
    /// </summary>
    public ChatUIObject[] chatObjects;
    /// <summary>
    /// Its rootParent is repointed to the visible chat list whenever the mode changes.
    /// </summary>
    public NewChatPreview _newChatPreview;

    public enum ChatMode
    {
        All = 0,
        Guild,
        Message,
        Max
    };

    /// <summary>
    /// Both clients are looked up on this same game object in Awake, so the prefab must carry them.
    /// </summary>
    private ChatClient _chatClient;
    private GuildChatClient _guildChatClient;
    /// <summary>
    /// Changed only through ChangeChatMode, which also updates the channel button and the visible
    /// chat object.
    /// </summary>
    private ChatMode _currentChatMode = ChatMode.All;
    private bool _isChangeTab = false;
    private bool _isInitModeChat = false;

    public ChatClient chatClient { get { return _chatClient; } }
    public GuildChatClient guildChatClient { get { return _guildChatClient; } }
    /// <summary>
    /// Guild chat counts as available only when the player's guild id is nonzero.
    /// </summary>
    public bool IsOpenGuildCaht { get { return FriendManager.instance.myData.guildData.gid != 0; } }
    public ChatMode CurrentChatMode { 
        get {
            return _currentChatMode;
        }
        set {
            // Assigning the property performs the full mode switch rather than just storing the
            // value.
            ChangeChatMode(value);
        }
    }

    public bool IsChangeTab
    {
        //채팅모드 바꿀때 보낼 것인지 안 보낼 것 인지.(중복데이터 전송방지)
        //true: 안보냄, false: 보냄.
        get { return _isChangeTab; }
        set { _isChangeTab = value; }
    }

    public bool IsInitModeChat
    {
        //채팅UI 초기화 할 때 중복되지않게 유지
        get { return _isInitModeChat; }
        set {
            // Only the false to true transition clears _isChangeTab, so starting a new chat
            // initialisation lets the next mode change send again; setting true twice leaves
            // _isChangeTab alone.
            if (_isInitModeChat == false && value == true)
            {
                _isChangeTab = false;
            }
            _isInitModeChat = value;
        }
    }

    #region 쪽지 모드
    /// <summary>
    /// Indexed like ChatMode: 0 general, 1 guild, 2 notes. The click handlers, ShowUI and
    /// CheckModeRoutine read these checkboxes.
    /// </summary>
    public UICustomCheckbox[] _tabs;
    public GameObject[] _noteDeleteGroup;
    public GameObject[] _noteNormalGroup;
    /// <summary>
    /// Colliders on the received and sent note tabs; they are disabled while in delete mode so the
    /// tab cannot switch during a selection.
    /// </summary>
    public BoxCollider2D[] _noteTabCollider;
    public UICustomCheckbox _NoteAllDelectChk;
    public UILabel _noteNotice;
    public UILabel _noteStaticLabel;
    public UILabel _noteReadLabel;
    public UILabel _noteCount;
    public UIButton _noteDeleteBtn;
    public ChatNoteRefersh _refreshGroup;
    public UIButton _confirmDelete;
    public UILabel _deleteCount;

    /// <summary>
    /// Selects which note list, received or sent, is sorted, counted and deleted from.
    /// </summary>
    E_CHAT_NOTE_MODE _currentNoteMode = E_CHAT_NOTE_MODE.eNM_RECEIVENOTE;
    E_CHAT_NOTE_DELETE_MODE _currNoteDeleteMode = E_CHAT_NOTE_DELETE_MODE.eDM_NONE;
    public E_CHAT_NOTE_MODE currNoteMode { get { return _currentNoteMode; } set { _currentNoteMode = value; } }
    public E_CHAT_NOTE_DELETE_MODE currNoteDeleteMode { get { return _currNoteDeleteMode; } set { _currNoteDeleteMode = value; } }
    /// <summary>
    /// Loop condition for UpdateCount; cleared when the window is hidden so the polling coroutine
    /// ends.
    /// </summary>
    bool _isUpdate = false;
    /// <summary>
    /// Set by SendNoteDeletePacket so DeleteNoteSucceeded applies the same kind of deletion locally
    /// after the server replies.
    /// </summary>
    E_CHATNTOE_DELETE_TYPE _deleteType = E_CHATNTOE_DELETE_TYPE.eCDT_NONE;
	/// <summary>
	/// Starts as eCST_NONE; the sort handlers set it, and tab switches and server refreshes reapply
	/// it.
	/// </summary>
	E_CHAT_SORT_TYPE _sortType = E_CHAT_SORT_TYPE.eCST_NONE;
    #endregion

	public E_CHAT_SORT_TYPE sortType {
		get { return _sortType; }
		set { _sortType = value; }
	}

    #region Ban Words

    /// <summary>
    /// Filled by LoadBanWords with the words whose type is 1; Filter and IsBanWord scan it in
    /// order.
    /// </summary>
    List<string> banWordList_ = new List<string>();

    #endregion


    /// <summary>
    /// Cameras whose picking EnableCollision turned off, one list per layer: index 0 for the main
    /// window, index 1 for the character and channel popups, so each group can be restored
    /// separately.
    /// </summary>
    List<UICamera>[] cameraLayerList_ = new List<UICamera>[] {
        new List<UICamera>(),
        new List<UICamera>()
    };

    #region New Mark
    /// <summary>
    /// Index 1 shows unread guild chat and index 2 new notes; UpdateCount refreshes them every
    /// second while the window is open.
    /// </summary>
    public NewMarkGroup[] _newMarkGroup; // Tab_message
    #endregion
    #region Component method

    private void OnDestroy()
    {
        // Removes the object pool created in Awake, so a later Install can create it again.
        PathologicalGames.PoolManager.Pools.Destroy("chat_ui");
        instance = null;
    }

    #endregion
    #region Global function
    /// <summary>
    /// 인스턴스 생성. 해당 프리팹 로드해서 생성.s
    /// 로드를 통하기 때문에 프리팹에 미리 달아놔야함.
    /// </summary>
    public static void Install()
    {
        #region 프리팹으로부터 UI관련 인스턴스 생성
        // A second call while an instance exists does nothing.
        if (null != instance)
        {
            return;
        }

        GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/ChatUI.prefab");
        if (null != prefab)
        {
            // Awake runs during Instantiate when the prefab is active, so the pool, the cached
            // clients and scene persistence are set up before the lines below run.
            GameObject container = UnityEngine.Object.Instantiate(prefab)as GameObject;


            instance = container.GetComponent<ChatUI>(); // 컴포넌트 인스턴스 참조
            // A missing ban word asset leaves the list empty, and Filter then returns messages
            // unchanged.
            instance.LoadBanWords();    // 금지단어 로딩
            

            // The window starts hidden; Start later selects general chat mode.
            ShowList(false);    // UI패널 숨김.
        }
        else
        {
            Debug.LogError("prefab has null.");
        }
        #endregion
    }

    /// <summary>
    /// 전역 참조 UI를 보여줌. (습관적으로 False 로 보이게 할 것.)
    /// </summary>
    public static void ShowWithMode(ChatMode mode, bool bShow)
    {
        // The container is activated before the mode change, so ChangeChatMode works on active
        // chat objects.
        Show(bShow);
        instance.ChangeChatMode(mode);
    }

    public static void SetPreviewHide(bool hide)
    {
        if (null == instance)
        {
            return;
        }
        // The same flag goes to both clients, so previews stay in step whichever chat is current.
        instance.chatClient.SetPreviewHide(hide);
        instance.guildChatClient.SetPreviewHide(hide);
    }

    public static void Show(bool bShow)
    {
        if (null == instance)
        {
            return;
        }
        // Activates only the container; the chat window itself opens through ShowList.
        instance.gameObject.SetActive(bShow);

        // 끄면 ui도 닫는다
        if (!bShow)
        {
            // Hiding the container also runs the full ShowUI(false) clean-up, restoring cameras
            // and the virtual pad.
            ShowList(false);
        }

        if (bShow && instance.rootCamera.eventReceiverMask == 0)
        {
            // Example: if UI_Chat were layer 8 the mask becomes 1 << 8 = 256, so only that layer
            // receives events; a mask that is already nonzero is kept.
            instance.rootCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("UI_Chat");
        }
    }

    /// <summary>
    /// 전역 참조. 채팅창 표시.
    /// </summary>
    public static void ShowList(bool bShow)
    {
        if (null == instance)
        {
            return;
        }

        instance.ShowUI(bShow);
    }

    public static void SendChat(string msg_type, string msg)
    {
        if (null == instance)
        {
            return;
        }

        instance.SendChatMsg(msg_type, msg);
    }

    public static void SendOnlyGuildChat(string msg_type, string msg)
    {
        if (instance == null)
        {
            return;
        }

        instance.SendOnlyGuildChatMsg(msg_type, msg);
    }

    public static void ShowCharacterInfo(int character, int enchant_lv)
    {
        if (null == instance)
        {
            return;
        }
        instance.ShowCharacterInfoUI(character, enchant_lv);
    }

    /// <summary>
    /// 채팅 접속을 종료함. 일반 채팅 + 길드 채팅
    /// </summary>
    public static void Disconnect()
    {
        if (null == instance)
        {
            return;
        }

        // Closes both connections; the guild client takes one extra flag.
        instance.GetComponent<ChatClient>().DisConnect(true);
        instance.GetComponent<GuildChatClient>().DisConnect(true, true);
    }

    public static bool IsVisiblePopup()
    {
        // True while the main window camera is active, which ShowUI controls.
        return instance.rootCamera.gameObject.activeSelf;
    }

    public static void RetryConnectGuildChatServer()
    {
        GuildChatClient guildChatClient = instance.GetComponent<GuildChatClient>();
        // Only a failed guild connection is reset; any other status is left as it is.
        if (guildChatClient != null && guildChatClient.GetConnectionStatus() == GuildChatClient.ConnectionStatus.Failure)
        {
            guildChatClient.ResetTryConnect();
        }
    }

    public static void ResetHashAndLogin()
    {
        instance.GetComponent<GuildChatClient>().ResetHashAndLogin();
    }

    public static void CleanChatMessages(ChatMode chatMode)
    {
        switch (chatMode)
        {
            // General chat has nothing to clear here; only guild messages are cleared, and Message
            // mode matches no case.
            case ChatMode.All:
                break;

            case ChatMode.Guild:
                instance.GetComponent<GuildChatClient>().CleanChatMessages();
                break;
        }
    }
    #endregion

    #region Public method

    /// <summary>
    /// 이스케이프 키에 대한 반응.
    /// </summary>
    /// <returns>true를 넘기면 상위 클래스로 이벤트를 넘김. UI닫기등 종료의 경우 반드시 false.</returns>
    public bool OnEscapeMessage()
    {
        OnClose();
        return false;
    }

    /// <summary>
    /// 채팅 UI 보임/숨김
    /// </summary>
    public void ShowUI(bool bShow)
    {
        if (bShow)
        {
            // Set before UpdateCount starts so its while loop runs.
            _isUpdate = true;
            // Started by name so the StopCoroutine call with the same name can end it;
            // CheckModeRoutine ends by itself after one frame.
            StartCoroutine("UpdateCount");
            StartCoroutine("CheckModeRoutine");
            // Registered so Escape reaches OnEscapeMessage, which closes the window through
            // OnClose.
            LobbySceneBase.AddEscapeUI(this);
        }
        else
        {
            _isUpdate = false;
            StopCoroutine("UpdateCount");
            LobbySceneBase.RemoveEscapeUI(this);
            // Hides the channel popup and restores the cameras recorded in list 1.
            HideChannelInfo();

            // Each popup is closed only if it exists and is showing, so hiding never creates a
            // popup.
            if (AbstractPopupUI<ChatWriteMessage>.IsCreated() && AbstractPopupUI<ChatWriteMessage>.IsShow())
            {
                ChatWriteMessage.Close();
            }
            if (AbstractPopupUI<ChatAddressList>.IsCreated() && AbstractPopupUI<ChatAddressList>.IsShow())
            {
                ChatAddressList.Close();
            }
            if (AbstractPopupUI<ChatUserPopUp>.IsCreated() && AbstractPopupUI<ChatUserPopUp>.IsShow())
            {
                ChatUserPopUp.Close();
            }

            // Closing while in delete mode cancels it, which unlocks the note tabs and clears the
            // pending selection.
            if (currNoteDeleteMode == E_CHAT_NOTE_DELETE_MODE.eDM_DELETE)
            {
                CancelDelteNote();
            }

            // The shared popup is hidden unless SharedData.isGuildOccupy is set.
            if (PopupUI.IsShow() && !SharedData.isGuildOccupy)
            {
                PopupUI.instance.Hide();
            }
        }

        rootCamera.gameObject.SetActive(bShow);
        // Opening switches off picking on every other pickable UI camera and records them in list
        // 0; closing re-enables exactly those.
        EnableCollision(!bShow, rootCamera, 0);

        if (null != ControlUIManager.instance)
        {
            if (bShow)
            {
                // The virtual pad is hidden while chat is open and enabled again on close.
                ControlUIManager.instance.HideVirtualPad();
            }
            else
            {
                ControlUIManager.instance.EnableVirtualPad();
            }
        }

        //쪽지 탭이 켜진상태에서 창을 끄고 다시 열었을때 버튼 Enable이 false가 되는 현상 방지
        //밑에 & 조건이 없을 시 Start 전에 List를 Get하는 경우가 있음. Null Exception 처리해도 됨.
        if (_tabs[2].gameObject.activeInHierarchy && 
            _tabs[2].IsStart() && _tabs[2].isChecked && _refreshGroup._btn.isEnabled)
        {
            // Reopening on the notes tab requests the note list again, but only after the refresh
            // cooldown has ended.
            NoteListPacketRefresh();
        }
    }

    /// <summary>
    /// 채팅 메시지를 보냄.
    /// </summary>
    public void SendChatMsg(string msg_type, string msg)
    {
        // A null or empty profile image url becomes string.Empty.
        string profileUrl = string.IsNullOrEmpty(FriendManager.instance.myData.kakaoUserData.profile_image_url) ?
                            string.Empty : FriendManager.instance.myData.kakaoUserData.profile_image_url;
        // Players with block_info set send no profile image.
        profileUrl = FriendManager.instance.myData.block_info ? string.Empty : profileUrl;

        int characterId = 0;
        // The character sent with the message is the skin index when it is above zero, otherwise
        // the base character id; the enchant level always comes from the main character record.
        CharacterData mainCharaData = FriendManager.instance.GetMyCharacterData(FriendManager.instance.myData.csn);
        // 멀티태그 체크
        if (mainCharaData.skinIdx > 0)
        {
            characterId = mainCharaData.skinIdx;
        }
        else
        {
            characterId = mainCharaData.character;
        }

        // Only "CO" messages are filtered and routed by mode, and in Message mode nothing is sent.
        // Any other type goes unfiltered to both clients.
        if (msg_type == "CO")
        {
            switch (_currentChatMode)
            {
                case ChatMode.All:
                    _chatClient.SendChat(msg_type, Filter(msg), profileUrl, characterId, mainCharaData.enchant_lv);
                    break;

                case ChatMode.Guild:
                    // Without a guild, a localized notice is shown instead of sending.
                    if (IsOpenGuildCaht)
                    {
                        _guildChatClient.SendChat(msg_type, Filter(msg), profileUrl, characterId, mainCharaData.enchant_lv);
                    }
                    else
                    {
                        PopupUI.instance.ShowOk(Localization.Localize("CHAT100"));
                    }
                    break;
            }
        }
        else
        {
            // 특수문자 대비.. 전체/길드 모두 똑같이 보냄  
            _chatClient.SendChat(msg_type, msg, profileUrl, characterId, mainCharaData.enchant_lv);
            _guildChatClient.SendChat(msg_type, msg, profileUrl, characterId, mainCharaData.enchant_lv);
        }
    }

    /// <summary>
    /// 채팅에 로컬 메시지를 출력
    /// </summary>
    public void AppendLocalMsg(string msg)
    {
        _chatClient.AppenChatMsg(msg);
    }

    public void SendOnlyGuildChatMsg(string msg_type, string msg)
    {
        // Sent with no profile url, zero character and enchant values, and without passing through
        // Filter.
        _guildChatClient.SendChat(msg_type, msg, string.Empty, 0, 0);
    }

    /// <summary>
    /// 캐릭터 정보
    /// 이 부분때문에 여기 모듈이 commonPrefab 에 들어가 있음.
    /// </summary>
    public void ShowCharacterInfoUI(int character, int enchant_lv)
    {
        // Created lazily from the prefab and parented under this object; HideCharacterInfo
        // destroys it, so each reopen after a close loads it again.
        if (null == characterInfoCamera)
        {
            GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/ChatCharacterInfo.prefab");
            GameObject container = UnityEngine.Object.Instantiate(prefab) as GameObject;
            container.transform.parent = transform;
            container.transform.localPosition = Vector3.zero;
            container.transform.localScale = Vector3.one;

            characterInfoCamera = container.GetComponent<UICamera>();
        }

        // Only this popup stays pickable; the cameras it blocks are recorded in list 1.
        EnableCollision(false, characterInfoCamera, 1);
        CharacterData chardata = new CharacterData();
        chardata.character = character;
        chardata.enchant_lv = enchant_lv;

        // The character is shown at a maximum level: the beyond maximum when CheckBeyondCharacter
        // passes, the default maximum otherwise.
        if (CharacterDataManager.CheckBeyondCharacter(character))
        {
            chardata.level = CommonConst.BeyondCharacterMaxLevel;
        }
        else
        {
            chardata.level = CommonConst.DefaultMaxCharacterLevel;
        }

        ChatCharacterInfo info = instance.characterInfoCamera.GetComponent<ChatCharacterInfo>();
        info.gameObject.SetActive(true);
        info.data = chardata;
        // UpdateUI is invoked by message after the data is assigned, so the popup draws the new
        // character.
        info.SendMessage("UpdateUI");
    }

    #endregion

    #region Protected method
    /// <summary>
    /// 최초 초기화
    /// </summary>
    private void Awake()
    {
        #region 필요시 PCM 생성
        // The pool is created only when missing; OnDestroy removes it, so a new install creates it
        // again.
        if (!PathologicalGames.PoolManager.Pools.ContainsKey("chat_ui"))
        {
            PathologicalGames.PoolManager.Pools.Create("chat_ui", gameObject);
        }
        #endregion

        _chatClient = gameObject.GetComponent<ChatClient>();
        _guildChatClient = gameObject.GetComponent<GuildChatClient>();

        // Keeps the chat UI, its clients and their connections across scene loads.
        DontDestroyOnLoad(gameObject);

    }//Awake

    /// <summary>
    /// 최초 표시할 것들 설정
    /// </summary>
    private void Start()
    {
        // Runs once after Awake and selects general chat, so tabs and chat objects start
        // consistent.
        ChangeChatMode(ChatMode.All);
    }

    /// <summary>
    /// 갱신 사항 검사 대기
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// 캐릭터 정보 UI를 닫음.
    /// </summary>
    public void HideCharacterInfo()
    {
        if (null != characterInfoCamera)
        {
            // Cameras are restored first, then the popup is destroyed and its reference cleared so
            // ShowCharacterInfoUI rebuilds it; unused assets are unloaded afterwards.
            EnableCollision(true, characterInfoCamera, 1);

            UnityEngine.Object.Destroy(instance.characterInfoCamera.gameObject);
            instance.characterInfoCamera = null;

            Resources.UnloadUnusedAssets();
        }
    }

    #region EnableCollision

    //! 타겟 카메라를 제외한 피킹을 막음.
    void EnableCollision(bool enable, UICamera targetCamera, int layer)
    {
        // The same layer must be passed when enabling as when disabling, or a different set of
        // cameras is restored.
        List<UICamera> cameraList = cameraLayerList_[layer];

        if (false == enable)
        {
            // The list is rebuilt on each disable and holds only the cameras this call switches
            // off.
            cameraList.Clear();

            UICamera[] allCameras = FindObjectsOfType(typeof(UICamera)) as UICamera[];
            foreach (UICamera camera
                in allCameras)
            {
                if (camera == targetCamera)
                {
                    continue;
                }

                // Only cameras that were pickable are disabled and recorded, so restoring never
                // turns on a camera that was already off.
                if (true == camera.IsCollisionEnabled())
                {
                    camera.EnableCollision(false);
                    cameraList.Add(camera);
                }
            }
        }
        else
        {
            for (int i = 0; i < cameraList.Count; ++i)
            {
                UICamera camera = cameraList[i];
                // Cameras destroyed since they were recorded compare equal to null and are
                // skipped.
                if (null != camera)
                {
                    camera.EnableCollision(true);
                }
            }
        }
    }
    #endregion

    #region Ban Words

    /// <summary>
    ///금지단어 룩업 테이블
    /// </summary>

    /*
     * 
     * 
     * Structor: { "word": string, "type" :int}
      */


    void LoadBanWords()
    {
        TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/TB_M_BAN_WORD.txt");
        if (null == asset)
        {
            return;
        }

        // Values carry over between objects: an object lacking a property reuses the previous
        // object's value.
        int type_ = 0;
        string word_ = null;
        LitJson.JsonReader reader = new LitJson.JsonReader(asset.text);
        while (reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(reader))
            {
                // The decision is made at each object end; for example { "word": "x", "type": 1 }
                // is added, while the same word with type 2 is skipped.
                if (type_ == 1)
                {
                    banWordList_.Add(word_);
                }
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "word"))
                {
                    word_ = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "type"))
                {
                    type_ = JsonUtil.GetValueInt(reader);
                }
            }
        }

        reader.Close();
    }

    /// <summary>
    /// 필터
    /// </summary>
    public string Filter(string msg)
    {
        // Ban words are applied in list order, and each IndexOf search starts again from the
        // beginning of the already masked message.
        for (int i = 0; i < banWordList_.Count; ++i)
        {
            string banWord = banWordList_[i];

            while (true)
            {
                // Matching ignores case using the current culture.
                int target = msg.IndexOf(banWord, StringComparison.CurrentCultureIgnoreCase);
                if (target >= 0)
                {
                    // Example: ban word "abc" in "xABCy" is found at 1, the typed "ABC" is cut out
                    // and GetReplaceWord inserts "A##", giving "xA##y".
                    string targetWord = msg.Substring(target, banWord.Length);
                    msg = msg.Remove(target, banWord.Length);
                    msg = msg.Insert(target, GetReplaceWord(targetWord));
                    
                }
                else
                {
                    break;
                }

            }
        }

        return msg;
    }

    public bool IsBanWord(string msg)
    {
        // Returns true on the first ban word found anywhere in msg, using the same
        // case-insensitive match as Filter.
        for (int i = 0; i < banWordList_.Count; ++i)
        {
            string banWord = banWordList_[i];

            while (true)
            {
                int target = msg.IndexOf(banWord, StringComparison.CurrentCultureIgnoreCase);
                if (target >= 0)
                {
                    return true;
                }
                else
                {
                    break;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the first character as typed and masks the rest with '#', so the result is as long as
    /// the match.
    /// </summary>
    private string GetReplaceWord(string banWord)
    {
        // A single character has nothing to keep and becomes "#".
        if (banWord.Length == 1)
        {
            return "#";
        }

        string tempReWord;
        // Example: "abcd" gives j = 3, the loop appends three '#', and the result is "a###".
        int j = banWord.Length - 1;
        tempReWord = banWord.Substring(0, 1);

        while (j-- > 0)
        {
            tempReWord += "#";
        }
        return tempReWord;
    }

    #endregion

    #endregion


    #region Event handler

    /// <summary>
    /// 닫기 버튼.
    /// </summary>
    void OnClose()
    {
        ShowUI(false);
    }

    /// <summary>
    /// Checkbox handlers fire on both check and uncheck; each returns unless its own tab is now
    /// checked, so only the newly selected tab changes the mode.
    /// </summary>
    void OnClickChatAll()
    {
        //확인사살
        if (!_tabs[0].isChecked)
        {
            return;
        }

        // Selecting general chat resets normalChatting from 1 to 0; other values are left.
        if(TManager<GameConfig>.Instance.normalChatting == 1)
        {
            TManager<GameConfig>.Instance.normalChatting = 0;
        }

        ChangeChatMode(ChatMode.All);
    }

    void OnClickChatGuild()
    {
        //확인사살
        if (!_tabs[1].isChecked)
        {
            return;
        }

        ChangeChatMode(ChatMode.Guild);
    }

    void OnClickChatMessage()
    {
        //확인사살
        if (!_tabs[2].isChecked)
        {
            return;
        }

        ChangeChatMode(ChatMode.Message);

    }

    /// <summary>
    /// Any value other than the three tabs, such as Max, changes nothing.
    /// </summary>
    void ChangeChatMode(ChatMode mode)
    {
        switch (mode)
        {
            case ChatMode.All:
                _currentChatMode = ChatMode.All;
                // The channel button is shown only in general chat.
                buttonChannel.gameObject.SetActive(true);
                ShowChatObjects(ChatMode.All);
                break;
            case ChatMode.Guild:
                _currentChatMode = ChatMode.Guild;
                buttonChannel.gameObject.SetActive(false);
                ShowChatObjects(ChatMode.Guild);
                break;
            case ChatMode.Message:
                _currentChatMode = ChatMode.Message;
                buttonChannel.gameObject.SetActive(false);
                ShowChatObjects(ChatMode.Message);
				// When the refresh cooldown has ended the list is fetched from the server;
				// otherwise the cached SharedData notes are redrawn.
				if (_refreshGroup._btn.isEnabled == true)
					NoteListPacketRefresh();
				else {
					RefreshNoteList ();
				}
                
                // Reapplies the current delete mode so the notes tab shows the matching button
                // group.
                ChangeDeleteNoteMode();
				break;
        }
    }

    void ChangeDeleteNoteMode()
    {
        if (_currNoteDeleteMode == E_CHAT_NOTE_DELETE_MODE.eDM_DELETE)
        {
            SetVisibleGameObject(ref _noteDeleteGroup, true);
            SetVisibleGameObject(ref _noteNormalGroup, false);
        }
        else
        {
            SetVisibleGameObject(ref _noteDeleteGroup, false);
            SetVisibleGameObject(ref _noteNormalGroup, true);
            // The read label appears only for sent notes.
            _noteReadLabel.gameObject.SetActive(currNoteMode == E_CHAT_NOTE_MODE.eNM_SENDNOTE);
        }

        // The list, empty notice, note count and delete counter are all refreshed to match the
        // mode.
        chatObjects[2]._chatList.ChangeDeleteNoteMode();
        RefreshNoteNotice();
        RefreshNoteDeleteCount();
    }

    void SetVisibleGameObject(ref GameObject[] _gameObectGroup, bool a_visible)
    {
		// Null entries in the group are skipped.
		for( int i=0; i<_gameObectGroup.Length; i++ )
		{
			if( _gameObectGroup[i] )
			{
	            _gameObectGroup[i].SetActive(a_visible);
			}
		}
    }

    void ShowChatObjects(ChatMode mode)
    {
        for (int i = 0; i < chatObjects.Length; ++i)
        {
            
            // Relies on chatObjects being ordered like ChatMode, so index equals (int)mode.
            chatObjects[i].SetActive(i == (int) mode);
            // Input fields are turned off in Message mode and on in the other two.
            chatObjects[i].SetActiveInput(!(mode == ChatMode.Message));
        }
        _newChatPreview.rootParent = chatObjects[(int)mode].chatList.gameObject;
    }

    void ShowChannelInfo()
    {
        // Blocks the other cameras in list 1 before showing the popup, which opens at the current
        // channel.
        EnableCollision(false, channelInfoCamera, 1);
        channelInfoCamera.gameObject.SetActive(true);
        ChatChannelSelect info = instance.channelInfoCamera.GetComponent<ChatChannelSelect>();
        info.OpenChannelInfo(chatClient.CurChannelIndex);
        info.gameObject.SetActive(true);
    }

    public void HideChannelInfo()
    {
        EnableCollision(true, channelInfoCamera, 1);
        channelInfoCamera.gameObject.SetActive(false);
    }

    public void SetChannelGroup(int nCurGroup)
    {
        ChatChannelSelect info = instance.channelInfoCamera.GetComponent<ChatChannelSelect>();
        info.ShowChannelList(nCurGroup);

        info._nCurSelectGroup = nCurGroup;
    }

    public void SetChannel(int nChannel)
    {
        if (chatClient != null)
        {
            // After a failed connection the client connects again straight to the chosen channel;
            // otherwise it asks to join it on the existing connection.
            if(chatClient.GetConnectionStatus() == ChatClient.ConnectionStatus.Failure)
            {
                chatClient.TryConnect(nChannel);
            }
            else
            {
                chatClient.SendJoinChannel(nChannel, false);
            }
        }

        HideChannelInfo();
    }

    public bool IsCurChannel(int nChannel)
    {
        if (chatClient == null)
            return false;

        if (chatClient.CurChannelIndex == nChannel)
            return true;

        return false;
    }

    public bool IsCurChannelGroup(int nGroup)
    {
        if (chatClient == null)
            return false;

        // Channels group in hundreds: index 1 to 100 gives group 0, and 101 gives (101 - 1) / 100
        // = 1.
        int nCurChannel = (chatClient.CurChannelIndex - 1) / 100;

        return nCurChannel == nGroup;
    }

    public void NoticeGuildNoticeChat()
    {
        if (guildChatClient != null)
        {
            guildChatClient.ProcessChatMessageNotice();
        }
    }
    #endregion

    #region NGUIEventHandler

    #region WriteNote
    [NGUIEventHandler]
    void WriteNote()
    {

        // Opens the write popup in write mode with empty and null arguments.
        AbstractPopupUI<ChatWriteMessage>.instance.OnShow(E_NOTE_MODE.eNM_WRITE, string.Empty, null, string.Empty);
    }
    #endregion

    [NGUIEventHandler]
    void BlockList()
    {
        AbstractPopupUI<ChatBlockList>.instance.OnShow(null, string.Empty);
    }

    #region DeleteNote

    [NGUIEventHandler]
    void DeleteNote()
    {
        // Entering delete mode swaps the button groups and locks the note tabs until
        // CancelDelteNote or a close restores them.
        currNoteDeleteMode = E_CHAT_NOTE_DELETE_MODE.eDM_DELETE;
        ChangeDeleteNoteMode();
        NoteEnableCollider(false);

    }

    #endregion

    #region Sort
    [NGUIEventHandler]
    void SortByDate(bool a_bChecked)
    {
		// Sort handlers react only when their checkbox becomes checked.
		if (!a_bChecked)
			return;

		// The chosen sort is stored so tab switches and server refreshes sort the same way.
		sortType = E_CHAT_SORT_TYPE.eCST_DATE;

        if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE)
		{
			SharedData.SortReceiveNote(sortType);
		}
        else
		{
			SharedData.SortSendNote(sortType);
		}

		RefreshNoteList();
    }

    [NGUIEventHandler]
    void SortByNicname(bool a_bChecked)
    {
		if (!a_bChecked)
			return;

		sortType = E_CHAT_SORT_TYPE.eCST_NICKNAME;

        if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE)
		{
			SharedData.SortReceiveNote(sortType);
		}
        else
		{
			SharedData.SortSendNote(sortType);
		}

		RefreshNoteList();
    }
    #endregion

    #region DeleteControl
    [NGUIEventHandler]
    void CancelDelteNote()
    {
        // Leaves delete mode, unchecks select-all and every row, unlocks the tabs, and empties the
        // shared selection list.
        currNoteDeleteMode = E_CHAT_NOTE_DELETE_MODE.eDM_NONE;
        ChangeDeleteNoteMode();
        _NoteAllDelectChk.isChecked = false;
        AllDeleteChk(false);
        NoteEnableCollider(true);
        SharedData.ClearNoteDeleteList();
    }

    [NGUIEventHandler]
    void ConfirmDeleteNote()
    {
		// Asks for confirmation showing the selected count; SendNoteDeletePacket runs only if the
		// player accepts.
		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("CHAT142"), SharedData.NoteDeleteCount()), gameObject, "SendNoteDeletePacket");
    }
	#endregion
	#region Send Note Delete

	void SendNoteDeletePacket()
    {
        int countdata = 0;
        if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE)
        {
            countdata = SharedData.GetReceiveNoteListCount();
        }
        else
        {
            countdata = SharedData.GetSendNoteListCount();
        }

		System.Type type = typeof(WWWPacket.NoteDelete);
        StringBuilder builder = new StringBuilder(100);
        // When every note in the current list is selected, the request uses an all-delete type and
        // sends no ids.
        bool isAllCheck = (countdata == SharedData.NoteDeleteCount()) ? true : false;

        if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE && isAllCheck)
            _deleteType = E_CHATNTOE_DELETE_TYPE.eCDT_RECEIVE_ALL;
        else if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE && !isAllCheck)
            _deleteType = E_CHATNTOE_DELETE_TYPE.eCDT_RECEIVE;
        else if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_SENDNOTE && isAllCheck)
            _deleteType = E_CHATNTOE_DELETE_TYPE.eCDT_SEND_ALL;
        else if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_SENDNOTE && !isAllCheck)
            _deleteType = E_CHATNTOE_DELETE_TYPE.eCDT_SEND;

        if (_deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_RECEIVE_ALL || _deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_SEND_ALL)
        {
            builder.Append("notedelete?sid=").Append(FriendManager.instance.myData.sid)
                .Append("&delete_type=").Append((int)_deleteType);
        }
        else
        {
            // Example: selected ids 11 and 12 give "...&delete_nsns=11 12 ", and TrimEnd removes
            // the final space.
            builder.Append("notedelete?sid=").Append(FriendManager.instance.myData.sid)
                .Append("&delete_type=").Append((int)_deleteType)
                .Append("&delete_nsns=");
            for (int i = 0; i < SharedData.NoteDeleteCount(); ++i)
            {
                builder.Append(SharedData.GetChatNoteDeleteByIndex(i)).Append(" ");
            }
        }
           
		// The reply is handled by DeleteNoteSucceeded.
		WWWUtil.instance.Get(builder.ToString().TrimEnd(), this, type, "DeleteNoteSucceeded", true, false, true);
    }

	void DeleteNoteSucceeded(IJsonPacket a_packet, string a_text, bool a_failed)
    {
		if (a_failed)
		{
            PopupUI.instance.ShowOk(a_text);
			return;
		}

        // Local lists change only after the server succeeds, using the type chosen when the
        // request was built; a failure leaves the lists and selection untouched.
        if (_deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_RECEIVE)
        {
            for (int i = 0; i < SharedData.NoteDeleteCount(); ++i)
            {
                long nsn = SharedData.GetChatNoteDeleteByIndex(i);
                SharedData.DeleteReceiveNoteByNSN(nsn);
            }
        }
        else if (_deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_RECEIVE_ALL)
        {
            SharedData.AllDeleteReceiveNote();
            _NoteAllDelectChk.isChecked = false;
        }
        else if (_deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_SEND)
        {
            for (int i = 0; i < SharedData.NoteDeleteCount(); ++i)
            {
                long nsn = SharedData.GetChatNoteDeleteByIndex(i);
                SharedData.DeleteSendNoteByNSN(nsn);
            }
        }
        else if (_deleteType == E_CHATNTOE_DELETE_TYPE.eCDT_SEND_ALL)
        {
            SharedData.AllDeleteSendNote();
            _NoteAllDelectChk.isChecked = false;
        }

        // The selection is cleared only here, after local removal, and then the list, notice and
        // counters are redrawn.
        SharedData.ClearNoteDeleteList();

        RefreshNoteList();
        RefreshNoteNotice();
        RefreshNoteDeleteCount();
        PopupUI.instance.ShowOk(Localization.Localize("CHAT143"));
	}
    #endregion

    #region Tab
    void ReceiveNoteTab(bool a_bChecked)
    {
        // Tab changes are ignored in delete mode so a selection cannot span both lists.
        if (currNoteDeleteMode == E_CHAT_NOTE_DELETE_MODE.eDM_DELETE)
            return;
        
        if (a_bChecked)
        {
            currNoteMode = E_CHAT_NOTE_MODE.eNM_RECEIVENOTE;
			// Switching lists re-sorts with the saved sort type before redrawing.
			SharedData.SortReceiveNote(this.sortType);
            chatObjects[2].chatList.RefreshNoteList();
            chatObjects[2]._chatList.ChangeDeleteNoteMode();
            _noteNotice.text = Localization.Localize("CHAT121");
            _noteStaticLabel.text = Localization.Localize("CHAT115");
            _noteReadLabel.gameObject.SetActive(false);
			RefreshNoteNotice();
        }
    }

    void SendNoteTab(bool a_bChecked)
    {
        if (currNoteDeleteMode == E_CHAT_NOTE_DELETE_MODE.eDM_DELETE)
            return;

        if (a_bChecked)
        {
            currNoteMode = E_CHAT_NOTE_MODE.eNM_SENDNOTE;
			SharedData.SortSendNote(this.sortType);
            chatObjects[2].chatList.RefreshNoteList();
            chatObjects[2]._chatList.ChangeDeleteNoteMode();
            _noteNotice.text = Localization.Localize("CHAT122");
            _noteStaticLabel.text = Localization.Localize("CHAT117");
            _noteReadLabel.gameObject.SetActive(true);
			RefreshNoteNotice();
        }
    }

    void NoteEnableCollider(bool a_enable)
    {
		for( int i=0; i<_noteTabCollider.Length; i++ )
		{
			if( _noteTabCollider[i] )
			{
	            _noteTabCollider[i].enabled = a_enable;
			}
		}
    }

    #endregion

    #region OthersEvent
    void AllDeleteChk(bool a_checked)
    {
        // Selects or deselects every row of the note list, then updates the counter and confirm
        // button.
        chatObjects[2]._chatList.ChangeDeleteState(a_checked);
        RefreshNoteDeleteCount();
    }

    void RefreshNoteDeleteCount()
    {
        // Confirm stays disabled until at least one note is selected.
        _confirmDelete.isEnabled = (SharedData.NoteDeleteCount() > 0) ? true : false;
        _deleteCount.text = string.Format(Localization.Localize("CHAT134"), SharedData.NoteDeleteCount());
    }

	public void RefreshNoteList()
    {
        chatObjects[2]._chatList.RefreshNoteList();
    }

    IEnumerator UpdateCount()
    {
        // One WaitForSeconds object is reused for every iteration.
        WaitForSeconds delay = new WaitForSeconds(1.0f);

        while(_isUpdate)
        {
            // Polls once a second while open: unread guild messages from chat object 1 and new
            // notes from SharedData.
            int guildCount = chatObjects[1]._chatList.GetCountNotReadChat();
            _newMarkGroup[1].SetCount(guildCount);

			int noteCount = SharedData.newNotecount;
            _newMarkGroup[2].SetCount(noteCount);
            yield return delay;
        }
    }

    IEnumerator CheckModeRoutine()
    {
        // Runs once per opening, after the current frame ends; in guild battle scenes it checks
        // the guild tab if it is not already checked.
        yield return new WaitForEndOfFrame();

        if (IsGuildScene() && _tabs[1].isChecked == false)
        {
            _tabs[1].isChecked = true;
        }
    }

    private bool IsGuildScene()
    {
        return LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleFieldLobby) || LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleField);
    }

    #endregion

    #region New
    public int RefreshNewMarkCount()
    {
        int newCountGuild = chatObjects[1]._chatList.GetCountNotReadChat();
        
        // Badge total: unread guild chat plus new notes; general chat is not counted.
        int newAllCount = newCountGuild + SharedData.newNotecount;

        return newAllCount;
    }

    #endregion

   #region NoteList
    [NGUIEventHandler]
    void NoteListPacketRefresh()
    {
        // Stopping first restarts the three-second cooldown on every request.
        StopCoroutine("EnableRefreshButton");
        StartCoroutine("EnableRefreshButton");

        System.Type type = typeof(WWWPacket.NoteList);
        StringBuilder builder = new StringBuilder(100);
        builder.Append("notelistget?sid=").Append(FriendManager.instance.myData.sid);
        // The reply is handled by ResponseNoteListRefresh.
        WWWUtil.instance.Get(builder.ToString(), this, type, "ResponseNoteListRefresh", true, false, true);
    }

    void ResponseNoteListRefresh(IJsonPacket a_packet, string a_text, bool a_failed)
    {
        if (a_failed)
        {
            PopupUI.instance.ShowOk(a_text);
            return;
        }

        WWWPacket.NoteList p = a_packet as WWWPacket.NoteList;
        // A reply without detail shows a notice and leaves the cached lists unchanged.
        if (p.detail == null)
        {
            PopupUI.instance.ShowOk("packet is null", this.gameObject, "Cancel");
            return;
        }

        // 서버 시간.
        SharedData.ServerNow = p.now;

        // 받은 목록 초기화. 
        SharedData.AllDeleteReceiveNote();
        // Both lists are cleared and rebuilt from the reply, so the server copy replaces whatever
        // was cached.
        for (int i = 0; i < p.detail._note_receive_list.Count; i++)
        {

            stNoteList data = new stNoteList();

            data.Init();
            // Image urls arrive encrypted and are decrypted with CryptUtil before storing.
            data._imgURL = CryptUtil.AESDecryptURL(p.detail._note_receive_list[i].send_img_url);
            // A received note is new when it was registered after the last read time; sent notes
            // are never new.
            data._isNew = (p.detail.lst_read_dt < p.detail._note_receive_list[i].reg_dt) ? true : false;
            data._message = p.detail._note_receive_list[i].msg;
            data._nickname = p.detail._note_receive_list[i].send_nick;
            data._nsn = p.detail._note_receive_list[i].nsn;
            data._regdt = p.detail._note_receive_list[i].reg_dt;
            data._usn = p.detail._note_receive_list[i].send_usn;
            // Received notes carry no read time; only sent notes record when they were read.
            data._readdt = 0;
            data._thumbnail = p.detail._note_receive_list[i].send_ctype;
            data._enchant_lv = p.detail._note_receive_list[i].send_enchant_lv;

            SharedData.AddReceiveNoteData(data);
        }

        // 보낸 쪽지
        SharedData.AllDeleteSendNote();
        for (int i = 0; i < p.detail._note_send_list.Count; i++)
        {
            stNoteList data = new stNoteList();
            data.Init();
            data._imgURL = CryptUtil.AESDecryptURL(p.detail._note_send_list[i].receive_img_url);
            data._isNew = false;
            data._message = p.detail._note_send_list[i].msg;
            data._nickname = p.detail._note_send_list[i].receive_nick;
            data._nsn = p.detail._note_send_list[i].nsn;
            data._regdt = p.detail._note_send_list[i].reg_dt;
            data._usn = p.detail._note_send_list[i].receive_usn;
            data._readdt = p.detail._note_send_list[i].read_dt;
            data._thumbnail = p.detail._note_send_list[i].receive_ctype;
            data._enchant_lv = p.detail._note_send_list[i].receive_enchant_lv;

            SharedData.AddSendNoteData(data);
        }

		// Both lists are re-sorted with the saved sort type before the note list is redrawn.
		SharedData.SortSendNote(this.sortType);
		SharedData.SortReceiveNote(this.sortType);
        chatObjects[2].chatList.RefreshNoteList();

        // Reset to zero once the fresh list is loaded, so the note badge clears at the next
        // UpdateCount tick.
        SharedData.newNotecount = 0;

        RefreshNoteNotice();
    }

    public void RefreshNoteNotice()
    {
        int count = 0;
        if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_RECEIVENOTE)
        {
            count = SharedData.GetReceiveNoteListCount();
            // The empty notice shows when the current list has no notes.
            _noteNotice.gameObject.SetActive((count <= 0) ? true : false);
        }
        else if (_currentNoteMode == E_CHAT_NOTE_MODE.eNM_SENDNOTE)
        {
            count = SharedData.GetSendNoteListCount();
            _noteNotice.gameObject.SetActive((count <= 0) ? true : false);
        }

        // Example: 7 received notes give "7/100" and enable the delete button; 0 disables it. In
        // any other note mode the count stays 0.
        _noteCount.text = count.ToString() + "/100";
        _noteDeleteBtn.isEnabled = (count > 0) ? true : false;
    }

    IEnumerator EnableRefreshButton()
    {
        _refreshGroup._btn.isEnabled = false;
        // The label counts down "0:03", "0:02", "0:01", one second each, with the button, icon and
        // collider disabled.
        int waitSecond = 3;
        while (waitSecond > 0)
        {
            _refreshGroup._label.text = string.Format("0:0{0}", waitSecond);
            _refreshGroup._label.alignment = NGUIText.Alignment.Center;
            _refreshGroup._icon.gameObject.SetActive(false);
            _refreshGroup._collider.enabled = false;
            yield return new WaitForSeconds(1.0f);
            waitSecond--;
        }

        // After about three seconds the button, icon, collider and localized label are restored,
        // and ChangeChatMode and ShowUI may request the list again.
        _refreshGroup._btn.isEnabled = true;
        _refreshGroup._label.text = Localization.Localize("FRIEND47");
        _refreshGroup._label.alignment = NGUIText.Alignment.Right;
        _refreshGroup._icon.gameObject.SetActive(true);
        _refreshGroup._collider.enabled = true;
    }

    #endregion
    #endregion

    #region public functions
	
    public void RequestNotifyGuildBuff(int buffId, long now, long end_dt)
    {
        // Forwarded only when the guild chat client exists; otherwise the request is dropped.
        if (_guildChatClient != null)
        {
            _guildChatClient.RequestNotifyGuildBuff(buffId, now, end_dt);
        }
    }

    public void RequestGuildMemberStatus(long usn, int member_grade, bool isMandate)
    {
        if(_guildChatClient != null)
        {
            _guildChatClient.RequestGuildMemberStatus(usn, member_grade, isMandate);
        }
    }
    #endregion
}
