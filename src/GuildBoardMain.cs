/*
 * Singleton controller for the paged guild board. It shows and hides popups over the main camera,
 * parses server board pages into the free-post grid, builds the notice row, and tracks the current
 * page, the highest page allowed and one in-flight paging request. FreeBoardList calls
 * SendRequestPrevPage and SendRequestNextPage by message. The response comes back through SendPage
 * into RefreshBoardListData, which clears the request state once the page is handled. Edit and
 * notice popups reach it through instance.
 */
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/guild/GuildBoardMain")]
public class GuildBoardMain : MonoBehaviour
{
    public enum PopupType
    {
        Write,
        Edit,
        Notice
    }

    public UICamera _uiMain;
    /// <summary>
    /// Indexed by PopupType, so element order must be Write, Edit, Notice.
    /// </summary>
    public UICamera[] _uiPopup;

    bool _doUpdate = false;

    public GameObject _gridItemNotice;
    public GameObject _gridItemFree;

    public UICustomGrid _gridNoticeList = null;
    public UICustomGrid _gridFreeList = null;

	private static GuildBoardMain _instance = null;
	public static GuildBoardMain instance
	{
		get { return _instance; }
	}

	void OnDestroy()
	{


		_instance = null;
	}

	public GuildPopupUIBase ActivePopup(bool active,PopupType type)
	{
		// Main-camera collision is off while a popup is active and back on when it closes, so
		// input reaches only the popup.
		_uiMain.EnableCollision(!active);
		_uiPopup[(int)type].gameObject.SetActive(active);
		_uiPopup[(int)type].EnableCollision(active);
		
		return _uiPopup[(int)type].gameObject.GetComponentInChildren<GuildPopupUIBase>();
	}
	
	/// <summary>
	/// Same as the other overload but returns the first child component of type T.
	/// </summary>
	public T ActivePopup<T>(bool active,PopupType type) where T : GuildPopupUIBase
	{
		_uiMain.EnableCollision(!active);
		_uiPopup[(int)type].gameObject.SetActive(active);
		_uiPopup[(int)type].EnableCollision(active);

		return _uiPopup[(int)type].gameObject.GetComponentInChildren<T>();
	}

    public void RefreshGuildInfoData()
    {
    }

    private bool _isFirstEnable = true;

    void Awake()
    {
		_instance = this;
        // The instance is assigned before the object deactivates itself, so instance is usable
        // while the board starts hidden.
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        requestState_ = 0;

        // 값이 남아 있을 수 있으니 초기화해준다

        if (_isFirstEnable)
        {
            _isFirstEnable = false;
            return;
        }

        cur_page_ = 1;
        requestState_ = 0;
        cur_max = 2;

        _doUpdate = true;
    }

    void Update()
    {
        if (!_doUpdate) return;

        _doUpdate = false;

        
    }

    public void RefreshBoardListData(string data, bool scroll = false)
    {
        long now = 0;
        {
            JsonReader reader = new JsonReader(data);
            now = long.Parse(JsonUtil.GetValue(reader, "now"));
        }

        {
            JsonReader reader = new JsonReader(data);
            while (reader.Read())
            {
                if (JsonUtil.IsPropertyName(reader, "board_list"))
                {
                    ParseBoardList(reader, now, scroll);
                }else if(JsonUtil.IsPropertyName(reader, "mission_list"))
                {
                    MissionManager.UpdateMissionList(reader, true, true);
                }
            }
        }

        // Cleared only after ParseBoardList, which reads requestState_ to decide how to adjust the
        // page counters.
        requestState_ = 0;
    }

    /// <summary>
    /// Key of the post chosen for editing; GuildBoardEdit sends it and clears it after a successful
    /// edit.
    /// </summary>
    public string del_key = string.Empty;
    void ParseBoardList(JsonReader reader, long now, bool scroll)
    {
        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>(50);
        GuildFreeBoard _item = null;



        while (reader.Read())
        {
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
                else if (JsonUtil.IsPropertyName(reader, "write_time"))
                {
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

        // An empty page from a paging request undoes the move. After a previous-page request
        // cur_page_ goes back up. After a next-page request from page 3, cur_page_ returns from 4
        // to 3 and cur_max becomes 3, so SendRequestNextPage stops asking. The grid keeps its
        // current rows.
        if (list.Count == 0 && scroll)
        {
            if (requestState_ == 1)
            {
                ++cur_page_;
            }
            else if (requestState_ == 2)
            {
                --cur_page_;
                cur_max = cur_page_;
            }
            return;
        }

        // A non-empty next page raises cur_max to one past it; landing on page 4 sets cur_max to
        // 5, allowing one more request.
        if (requestState_ == 2)
        {
            cur_max = cur_page_ + 1;
        }

        _gridFreeList.Clear();
        _gridFreeList.SetDataList(_gridItemFree, list);
    }

    public void setNoticeList()
    {
        _gridNoticeList.Clear();

        var list = new System.Collections.Generic.List<object>(1);

        GuildData guildData = FriendManager.instance.myData.guildData;
        // Builds the notice row from the member whose usn equals the guild's gmu.
        GuildMemberData gm = guildData.member_list.Find(x => x.usn == FriendManager.instance.myData.guildData.gmu);

        GuildFreeBoard count = new GuildFreeBoard();
        count.text = guildData.notice.ToString();
        count.character = gm.character;
        count.nick = gm.nick;
        count.member_grade = gm.member_grade;
        count.skinIdx = gm.skinIdx;
        count.notice = true;

        list.Add(count);

        _gridNoticeList.SetDataList(_gridItemNotice, list);
    }

    public int cur_page_ = 1;
    public int cur_max = 2;
    /// <summary>
    /// 0 means no paging request pending, 1 a previous-page request, 2 a next-page request.
    /// </summary>
    int requestState_ = 0;


    public void SendRequestPrevPage()
    {
        // Page 1 has no previous page. A pending request blocks new ones, since FreeBoardList
        // sends its message every frame while the panel is past the edge.
        if (cur_page_ <= 1)
        {
            return;
        }

        if (requestState_ != 0)
        {
            return;
        }

        requestState_ = 1;


        // The page moves before the response arrives; ParseBoardList moves it back if that page
        // comes back empty.
        --cur_page_;

        string url = null;
        {
            url = "getguildboardlist?sid=" + FriendManager.instance.myData.sid;
            url += "&page=" + cur_page_;
        }

        WWWUtil.instance.Get(url, gameObject, "SendPage", string.Empty, true, false);
    }

    public void SendRequestNextPage()
    {
        if (requestState_ != 0) return;
        // Next is refused once cur_page_ reaches cur_max.
        if (cur_max <= cur_page_) return;

        requestState_ = 2;

        ++cur_page_;

        string url = null;
        {
            url = "getguildboardlist?sid=" + FriendManager.instance.myData.sid;
            url += "&page=" + cur_page_;
        }

        WWWUtil.instance.Get(url, gameObject, "SendPage", string.Empty, true, false);
    }


    void SendPage(string data)
    {
        RefreshBoardListData(data, true);

    }
}
