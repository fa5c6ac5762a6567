/*
 * Drives a guild board view made of a one-entry notice grid and a free-post grid. Enabling the
 * object, or a UI_GUILD_UPDATE event, rebuilds the notice from local guild data and requests page
 * 1 of the board. Writing a post and the UI_REFRESH_GUILD_BOARD_LIST event both feed server JSON
 * into RefreshBoardListData. That method records the server time as last read, parses the
 * board_list array into grid rows and passes any mission_list to MissionManager. Server failures
 * become localized popups.
 */
using UnityEngine;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/guild/GuildBoardList")]
public class GuildBoardList : MonoBehaviour {

    public GameObject _gridBoardItem;

    public UICustomGrid _gridNoticeList = null;
    public UICustomGrid _gridFreeList = null;

    /// <summary>
    /// Listeners are registered by method name on this GameObject, so UpdateUI, UpdateNotice and
    /// RefreshBoardList must keep matching these strings.
    /// </summary>
    void Awake()
    {
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, gameObject, "UpdateUI");
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_REFRESH_GUILD_NOTICE, gameObject, "UpdateNotice");
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_REFRESH_GUILD_BOARD_LIST, gameObject, "RefreshBoardList");
    }

    void OnDestroy()
    {
        // Removal runs only while the EventManager exists.
        if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, gameObject);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_REFRESH_GUILD_NOTICE, gameObject);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_REFRESH_GUILD_BOARD_LIST, gameObject);
        }

    }

    void OnEnable()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        UpdateNotice();
        UpdateGuildBoardList();
    }

    void OnClickWrite()
    {
        // The input box caps text at CommonData.guildBoardCharsMax and hands the submitted string
        // to OnSubmitWriteBoard.
        TextInputBox.Show(Localization.instance.GetStatic("GUILDMODE102"), string.Empty, Localization.instance.GetStatic("GUILD0"), CommonData.guildBoardCharsMax, OnSubmitWriteBoard);
    }

    void UpdateNotice()
    {
        _gridNoticeList.Clear();

        GuildData guildData = FriendManager.instance.myData.guildData;
        // The notice row is attributed to the member whose usn equals the guild's gmu value. Its
        // nick, character, enchant level, grade and costume are copied into a GuildFreeBoard
        // flagged as a notice.
        GuildMemberData gm = guildData.member_list.Find(x => x.usn == FriendManager.instance.myData.guildData.gmu);

        GuildFreeBoard count = new GuildFreeBoard();
        count.text = guildData.notice.ToString();
        count.character = gm.character;
		count.enchant_lv = gm.enchant_lv;
        count.nick = gm.nick;
        count.member_grade = gm.member_grade;
        count.skinIdx = gm.skinIdx;
        count.notice = true;

        var list = new System.Collections.Generic.List<object>(1);
        list.Add(count);

        _gridNoticeList.SetDataList(_gridBoardItem, list);
    }

    void UpdateGuildBoardList()
    {
        SendGuildBoardList();
    }

    void OnSubmitWriteBoard(string msg)
    {
        SendWriteGuildBoard(msg);
    }

    void RefreshBoardList(CustomEvent evt)
    {
        // Events without a "data" argument are ignored.
        if(evt.arguments.ContainsKey("data"))
            RefreshBoardListData((string)evt.arguments["data"]);
    }

    void RefreshBoardListData(string data)
    {
        // A first reader pulls only "now". The document is then read again from the start, because
        // the scan below consumes its own reader.
        long now = 0;
        {
            JsonReader reader = new JsonReader(data);
            now = long.Parse(JsonUtil.GetValue(reader, "now"));
        }

        // A zero time or a guild other than the player's skips the read marker. Otherwise "now" is
        // stored, cast to int, under a key built from the player's usn, and UI_MSG_NEW_UPDATE is
        // dispatched.
        if (now != 0 && GuildMain.instance.guildData.isMyGuild())
        {
            {
                PlayerPrefs.SetInt(string.Format("GUILD_BBS_READBOARD_{0}", FriendManager.instance.myData.usn), (int)now);
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }
        }

        {
            JsonReader reader = new JsonReader(data);
            // Tokens are scanned in order; ParseBoardList consumes the board_list array from this
            // same reader, so scanning resumes after it.
            while (reader.Read())
            {
                if (JsonUtil.IsPropertyName(reader, "board_list"))
                {
                    ParseBoardList(reader, now);
                }else if(JsonUtil.IsPropertyName(reader, "mission_list"))
                {
                    MissionManager.UpdateMissionList(reader, true, true);
                }
            }
        }
    }

    void SendGuildBoardList()
    {
        StringBuilder sb = new StringBuilder(100);
        sb.Append("getguildboardlist?sid=").Append(FriendManager.instance.myData.sid);
        // This view only ever requests page 1; paging through later pages lives in GuildBoardMain.
        sb.Append("&page=").Append(1);

        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGetGuildBoardList", "onFailedGetGuildBoardList");
    }

    void onSuccessGetGuildBoardList(string data)
    {
        RefreshBoardListData(data);
    }

    void onFailedGetGuildBoardList(string reason)
    {
        PopupUI.instance.ShowOk(reason);
    }

    void SendWriteGuildBoard(string msg)
    {
        StringBuilder sb = new StringBuilder(150);
        sb.Append("writeguildboard?sid=").Append(FriendManager.instance.myData.sid);
        sb.Append("&text=").Append(CommonUtil.EscapeUriString(msg));

        WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessWriteGuildBoard", "onFailedWriteGulidBoard", true, false);
    }

    void onSuccessWriteGuildBoard(string data)
    {
        RefreshBoardListData(data);
    }

    void onFailedWriteGulidBoard(string reason)
    {
        // Each known server reason maps to a localized message; unknown reasons are shown as-is.
        if (reason == "text-not-exists") {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"), gameObject, "OnErrorOK");
        }
        else if (reason == "write-error")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR61"), gameObject, "OnErrorOK");
        }
        else if (reason == "guild-not-exists")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), gameObject, "OnErrorOK");
        }
        else if (reason == "self-leave")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD49"), gameObject, "OnErrorOK");
        }
        else if (reason == "not-guild-member")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), gameObject, "OnErrorOK");
        }
        else if (reason == "no-guild")
        {
            PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), gameObject, "OnErrorOK");
        }
        //길드 재가입 정책
        else if (reason == "guild-no-not-exists")
        {
            // This case alone passes no target object and uses MoveToLobbyStateAlram as the OK
            // callback.
            PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
        }
        else
        {
            PopupUI.instance.ShowOk(reason, gameObject, "OnErrorOK");
        }
    }



    /// <summary>
    /// Builds one GuildFreeBoard per JSON object in the array. An object start creates the row,
    /// property tokens fill its fields, and the object end checks the costume and appends the row.
    /// Reading stops at the closing bracket so the caller's scan continues after the array.
    /// </summary>
    void ParseBoardList(JsonReader reader, long now)
    {
        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>(50);
        GuildFreeBoard _item = null;

        while (reader.Read())
        {
            // The opening bracket is skipped; rows begin at object-start tokens.
            if (JsonUtil.IsArrayStartToken(reader))
            {
                continue;
            }

            if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }

            if (JsonUtil.IsObjectStartToken(reader))
            {
                _item = new GuildFreeBoard();
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // A costume whose base character differs from ctype is dropped by resetting
                // skinIdx to 0. For example, a costume_id whose base character is 3, paired with
                // ctype 5, ends with skinIdx 0.
                if(CharacterDataManager.GetCharacterIDWithoutSkin(_item.skinIdx) != _item.character)
                    _item.skinIdx = 0;

                list.Add(_item);
            }
            else if (JsonUtil.IsPropertyToken(reader))
            {

                if (JsonUtil.IsPropertyName(reader, "img_url"))
                {
                    _item.profileImageUrl = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "nick"))
                {
                    _item.nick = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "text"))
                {
                    _item.text = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "key"))
                {
                    _item.key = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "grade"))
                {
                    _item.grade = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "member_grade"))
                {
                    _item.member_grade = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "ctype"))
                {
                    _item.character = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
                {
                    _item.enchant_lv = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "write_time"))
                {
                    // The write time is set up relative to the server "now" read earlier, so both
                    // values must come from the same response.
                    _item.write_timer = new TimerData(0, 0);
                    _item.write_timer.Setup(JsonUtil.GetValueLong(reader), now);
                }
                else if (JsonUtil.IsPropertyName(reader, "usn"))
                {
                    _item.usn = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "costume_id"))
                {
                    _item.skinIdx = JsonUtil.GetValueInt(reader);
                }
            }

        }

        // Previous rows are cleared and replaced, even when the parsed list is empty.
        _gridFreeList.Clear();
        _gridFreeList.SetDataList(_gridBoardItem, list);
    }
    
}
