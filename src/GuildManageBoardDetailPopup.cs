/*
 * Shows one guild board article in a popup with its replies, and sends the article and reply
 * requests to the server through WWWUtil, naming its success and failure callbacks as methods on
 * this GameObject. Show stores the article and asks for the reply list. Each success handler
 * parses the JSON, replaces m_replys and sets m_isNeedUpdate, and the next Update redraws the
 * labels, buttons and reply grid once. Close deactivates the object, so OnDisable clears m_data.
 * It also empties the replies and dispatches a UI_GUILD_UPDATE event. Failure handlers turn server
 * reason strings into localized OK popups, and some of those popups lead on to a board or reply
 * refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoardDetailPopup")]
public class GuildManageBoardDetailPopup : MonoBehaviour, IEscapeListener
{

	public UISprite m_spriteMaster;
	public UILabel m_labelTitle;
	public GuildManageBoardName m_boardName;
	public UILabel m_labelWriteTime;
	public UILabel m_labelContent;
	public UIButton m_buttonModify;
	public UIButton m_buttonDelete;
	public UIButton m_buttonNotice;
	public UILabel m_labelReplyCount;
	public UICustomGrid m_gridReply;
	public GameObject m_prefabReply;
	public UIInput m_inputReply;
	public UIButton m_buttonReplyWrite;
	/// <summary>
	/// The article on display, set by Show and set to null in OnDisable, so it is null whenever the
	/// popup is inactive.
	/// </summary>
	private GuildManageBoardData m_data;
	/// <summary>
	/// Replies of the current article, sorted oldest first by write_dt after each parse and emptied
	/// by Close and at the start of each parse.
	/// </summary>
	private List<GuildManageBoardReplyData> m_replys = new List<GuildManageBoardReplyData>();
	/// <summary>
	/// Redraw flag: Update calls UpdateUI at most once per frame while it is set, so several
	/// responses in one frame cause a single redraw.
	/// </summary>
	private bool m_isNeedUpdate = true;


	public GuildManageBoardData data
	{
		get { return m_data; }
	}

	/// <summary>
	/// Escape closes the popup and always returns true.
	/// </summary>
	public bool OnEscapeMessage()
	{
		Close();
		return true;
	}

	/// <summary>
	/// Needs a non-null article with a non-empty key; anything else closes the popup. Activation
	/// comes first, so OnEnable registers the escape listener before the request is sent.
	/// </summary>
	public void Show(GuildManageBoardData data)
	{
		if ((null != data) && (!string.IsNullOrEmpty(data.key)))
		{
			this.gameObject.SetActive(true);
			m_data = data;
			// Must follow the assignment above, because the request URL reads m_data.key.
			RequestBoardReplyList();
			if (null != m_inputReply)
			{
				m_inputReply.value = string.Empty;
				m_inputReply.defaultText = Localization.Localize("GUILD_MANAGE_BOARD_WRITE_REPLY_TIP");
				m_inputReply.characterLimit = CommonData.guildBoardReplyMax;
			}
			if (null != m_buttonReplyWrite)
			{
				// The send button stays disabled until OnChangeWriteReply sees non-blank text.
				m_buttonReplyWrite.isEnabled = false;
			}
			// Draws the article on the next Update with whatever m_replys holds now; the reply
			// list is drawn again when the request returns.
			m_isNeedUpdate = true;
		}
		else
		{
			Close();
		}
	}

	public void Close()
	{
		// Deactivation runs OnDisable, which clears m_data and unregisters the escape listener.
		this.gameObject.SetActive(false);
		m_replys.Clear();
		// The event is dispatched only when EventManager reports it is created.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_GUILD_UPDATE));
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		// Responses that arrive after closing find no article here.
		m_data = null;
		LobbySceneBase.RemoveEscapeUI(this);
	}

	void Update()
	{
		if (m_isNeedUpdate)
		{
			m_isNeedUpdate = false;

			UpdateUI();
		}
	}

	/// <summary>
	/// Builds the article widgets only when m_data is set, but always rebuilds the reply grid from
	/// m_replys; every widget reference is optional and skipped when null.
	/// </summary>
	private void UpdateUI()
	{
		if (null != m_data)
		{
			// One builder is shared by the time and reply-count labels and is emptied before each
			// use.
			StringBuilder builder = new StringBuilder(128);

			// 운영자 표시
			string spriteName = string.Empty;
			// Master shows "guild_manager", SubMaster shows "part_manager", and any other grade
			// hides the sprite.
			if (m_data.member_grade == (int)GuildMemberGrade.Master)
			{
				spriteName = "guild_manager";
			}
			else if (m_data.member_grade == (int)GuildMemberGrade.SubMaster)
			{
				spriteName = "part_manager";
			}
			if (null != m_spriteMaster)
			{
				if (!string.IsNullOrEmpty(spriteName))
				{
					m_spriteMaster.spriteName = spriteName;
					m_spriteMaster.gameObject.SetActive(true);
				}
				else
				{
					m_spriteMaster.gameObject.SetActive(false);
				}
			}
			
			// 제목
			if (null != m_labelTitle)
			{
				m_labelTitle.text = m_data.GetTitleString();
			}
			
			// 이름
			if (null != m_boardName)
			{
				// A positive costume_id takes the place of the character value, e.g. costume_id 0
				// and character 5 pass 5, and costume_id 12 passes 12.
				m_boardName.SetName(m_data.usn, m_data.member_grade, m_data.name, m_data.img_url, (m_data.costume_id > 0) ? m_data.costume_id : m_data.character, m_data.enchant_lv);
			}
			
			// 작성시간
			if (null != m_labelWriteTime)
			{
				// The remaining time is rounded up to an int, e.g. 12.3 becomes 13; when that
				// gives an empty string, the GUILD72 text is used instead.
				string timeString = TimerManager.GetShortKoreanTimeString(Mathf.CeilToInt(m_data.write_timer.remainTime));
				if ( string.IsNullOrEmpty(timeString))
					timeString = Localization.instance.Get("GUILD72");

				builder.Remove(0, builder.Length);
				// The GUILD70 text is a format string whose {0} receives the time text.
				builder.AppendFormat(Localization.instance.Get("GUILD70"), timeString);
				m_labelWriteTime.text = builder.ToString();
			}
			
			// 내용
			if (null != m_labelContent)
			{
				m_labelContent.text = m_data.content;
			}
			
			// 댓글 수
			if (null != m_labelReplyCount)
			{
				builder.Remove(0, builder.Length);
				builder.Append(Localization.Localize("GUILD_MANAGE_BOARD_REPLY"));
				builder.Append(" ");
				// The count comes from the parsed list, e.g. three replies give "<localized text>
				// 3".
				builder.Append(m_replys.Count);
				m_labelReplyCount.text = builder.ToString();
			}
			
			// 수정버튼
			if (null != m_buttonModify)
			{
				// Notices can be edited by master-grade viewers and other posts by their author
				// (matching usn). Boast posts show the button but disabled, matching the early
				// return in OnClickModity.
				if ((m_data.type == GuildManageBoardData.TYPE.NOTICE && GuildMain.instance.guildData.isMasterGrade) ||
					(m_data.type != GuildManageBoardData.TYPE.NOTICE && m_data.usn == FriendManager.instance.myData.usn))
				{
					m_buttonModify.gameObject.SetActive(true);
					bool isBoast = (m_data.type == GuildManageBoardData.TYPE.BOAST);
					m_buttonModify.isEnabled = !isBoast;
				}
				else
				{
					m_buttonModify.gameObject.SetActive(false);
				}
			}
			
			// 핀고정/해제 버튼
			if (null != m_buttonNotice)
			{
				// Pinning is offered only on notices and only to master-grade viewers.
				if ((m_data.type == GuildManageBoardData.TYPE.NOTICE) && GuildMain.instance.guildData.isMasterGrade)
				{
					m_buttonNotice.gameObject.SetActive(true);
				}
				else
				{
					m_buttonNotice.gameObject.SetActive(false);
				}
			}

			// 삭제버튼
			if (null != m_buttonDelete)
			{
				// Notices never show Delete; other posts show it to master-grade viewers and to
				// the author.
				if ((m_data.type != GuildManageBoardData.TYPE.NOTICE) &&
					(GuildMain.instance.guildData.isMasterGrade || m_data.usn == FriendManager.instance.myData.usn) )
				{
					m_buttonDelete.gameObject.SetActive(true);
				}
				else
				{
					m_buttonDelete.gameObject.SetActive(false);
				}
			}
		}
		
		// UICustomGrid
		if ((null != m_gridReply) && (null != m_prefabReply))
		{
			m_gridReply.Clear();
			// SetDataList takes a List<object>, so the typed replies are copied into one before
			// the grid is refilled and laid out again.
			List<object> dataList = new List<object>(m_replys.Count);
			dataList.AddRange(m_replys.ToArray());
			m_gridReply.SetDataList(m_prefabReply, dataList);
			m_gridReply.repositionNow = true;
		}
	}

	private void RequestBoardReplyList()
	{
		// Asks only for page 1 of the replies of the current article.
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(64);
		urlBuilder.Append("getguildboardreply?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&articlekey=").Append(m_data.key);
		urlBuilder.Append("&page=").Append(1);

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessBoardReplyList", "onFailBoardReplyList",
			true, false, true);

	}

	/// <summary>
	/// Reads the text twice: once for the server "now" value and once to find "reply_list", which
	/// is parsed with that "now" so each reply timer is built from server time. long.Parse throws
	/// if "now" is not numeric.
	/// </summary>
	private void onSuccessBoardReplyList(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();

		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "reply_list"))
			{
				ParseGuildBoardReplyList(jsonReader, now);
			}
		}
		jsonReader.Close();

		m_isNeedUpdate = true;
	}

	/// <summary>
	/// Streams tokens from just after the "reply_list" name. It skips the array start and stops at
	/// the array end. Each object start creates a reply tagged with the article key, each object
	/// end adds it, and unknown properties are ignored.
	/// </summary>
	private void ParseGuildBoardReplyList(LitJson.JsonReader reader, long now)
	{
		m_replys.Clear();

		GuildManageBoardReplyData boxData = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				continue;
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				// 단일 대상 시작
				boxData = new GuildManageBoardReplyData();
				boxData.articlekey = m_data.key;
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// 단일 대상 끝
				m_replys.Add(boxData);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				// 속성
				if (JsonUtil.IsPropertyName(reader, "key"))
				{
					boxData.key = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "nick"))
				{
					boxData.name = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "member_grade"))
				{
					boxData.member_grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "write_time"))
				{
					// The write timer is set up from the reply's write time and the server "now"
					// passed in.
					boxData.write_dt = JsonUtil.GetValueLong(reader);
					boxData.write_timer = new TimerData(0, 0);
					boxData.write_timer.Setup(boxData.write_dt, now);
				}
				else if (JsonUtil.IsPropertyName(reader, "usn"))
				{
					boxData.usn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "text"))
				{
					boxData.text = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "img_url"))
				{
					// img_url arrives encrypted and is stored decrypted by
					// CryptUtil.AESDecryptURL.
					boxData.img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "ctype"))
				{
					// ctype is stored as the thumbnail ID.
					boxData._thumnailID = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "costume_id"))
				{
					boxData._costume_id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
				{
					boxData._enchant_lv = JsonUtil.GetValueInt(reader);
				}
			}
		}

		// Sorts oldest first; equal write_dt returns 0, and List.Sort is not stable, so replies
		// with the same time may come out in any order.
		m_replys.Sort(delegate(GuildManageBoardReplyData a, GuildManageBoardReplyData b)
		{
			if (a.write_dt < b.write_dt)
			{
				return -1;
			}
			else if (a.write_dt > b.write_dt)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		});

		// Keeps the article's reply count equal to the number of parsed replies.
		if (null != m_data)
		{
			m_data.reply = m_replys.Count;
		}
	}

	/// <summary>
	/// "invalid-post" shows an OK popup whose button calls onRefreshBoard. Any other reason is
	/// shown raw and the popup closes at once.
	/// </summary>
	private void onFailBoardReplyList(string reason)
	{
		if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
			Close();
		}
	}

	[NGUIEventHandler]
	private void OnClickClose()
	{
		Close();
	}

	[NGUIEventHandler]
	private void OnClickModity()
	{
		// Boast posts are ignored here as well. Otherwise the shared write popup opens filled with
		// the current title and content, and its submit returns through RequestModitySubmit(title,
		// content).
		if ((null != m_data) && (!string.IsNullOrEmpty(m_data.key)))
		{
			if (m_data.type == GuildManageBoardData.TYPE.BOAST)
			{
				return;
			}

			if ((null != GuildManageMain.instance) && (null != GuildManageMain.instance.popupBoardWrite))
			{
				GuildManageMain.instance.popupBoardWrite.Show(Localization.Localize("GUILD_MANAGE_BOARD_MODIFY_TITLE"),
					m_data.title, m_data.content, RequestModitySubmit, null);
			}
		}
	}

	/// <summary>
	/// Callback from the write popup; it uses the current article's type and key and does nothing
	/// if the popup has closed since.
	/// </summary>
	private void RequestModitySubmit(string title, string contant)
	{
		if ( m_data != null )
		{
			RequestModitySubmit(m_data.type, m_data.key, title, contant);
		}
	}

	/// <summary>
	/// Title and text are URI-escaped; notice is 1 only for NOTICE, so an edit keeps the article's
	/// notice state.
	/// </summary>
	public void RequestModitySubmit(GuildManageBoardData.TYPE type, string key, string title, string contant )
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(150);
		urlBuilder.Append("modifyguildboard?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&key=").Append(key);
		urlBuilder.Append("&text=").Append(CommonUtil.EscapeUriString(contant));
		urlBuilder.Append("&title=").Append(CommonUtil.EscapeUriString(title));
		urlBuilder.Append("&notice=").Append( (type == GuildManageBoardData.TYPE.NOTICE) ? 1 : 0 );

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessModitySubmit", "onFailModitySubmit",
			true, false, true);
	}

	/// <summary>
	/// Updates the shared board model from "board_list" and "notice", then shows the fresh copy
	/// found by the same key; if no article is found, Show closes the popup.
	/// </summary>
	public void onSuccessModitySubmit(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		
		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "board_list"))
			{
				GuildManageMain.instance.board.ParseGuildBoardList(jsonReader, now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "notice"))
			{
				GuildManageMain.instance.board.ParseGuildBoardNotice(jsonReader, now);
			}
		}
		jsonReader.Close();

		Show(GuildManageMain.instance.board.GetGuildManageBoardData(m_data.key));
	}

	/// <summary>
	/// Each known reason has its own localized message. "guild-not-exists" and "permission-denied"
	/// pass MoveToLobbyStateAlram and MoveToGuildInfo as the OK callback, and "invalid-post" leads
	/// to onRefreshBoard.
	/// </summary>
	public void onFailModitySubmit(string reason)
	{
		if (reason == "text-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
		}
		else if (reason == "guild-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), null, "MoveToLobbyStateAlram");
		}
		else if (reason == "key-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR54"));
		}
		else if (reason == "write-error")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR61"));
		}
		else if (reason == "not-guild-member")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"));
		}
		else if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), null, "MoveToGuildInfo");
		}
		else if (reason == "no-guild")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"));
		}
		else if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}

	[NGUIEventHandler]
	private void OnClickDelete()
	{
		if ((null != m_data) && (!string.IsNullOrEmpty(m_data.key)))
		{
			// Asks for confirmation with the author's name put into GUILD71; OK calls
			// RequestDelete on this object.
			PopupUI.instance.ShowOkCancel(string.Format(Localization.instance.Get("GUILD71"), m_data.name), this.gameObject, "RequestDelete", string.Empty);
		}
	}

	private void RequestDelete()
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(150);
		urlBuilder.Append("deleteguildboard?sid=").Append(FriendManager.instance.myData.sid);
		// Reads m_data.key, so it relies on the popup still being open when OK is pressed.
		urlBuilder.Append("&key=").Append(m_data.key);
		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessDelete", "onFailDelete",
			true, false, true);
	}

	/// <summary>
	/// Updates the board model from the response before closing, so the UI_GUILD_UPDATE sent by
	/// Close follows the new data.
	/// </summary>
	private void onSuccessDelete(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		
		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "board_list"))
			{
				GuildManageMain.instance.board.ParseGuildBoardList(jsonReader, now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "notice"))
			{
				GuildManageMain.instance.board.ParseGuildBoardNotice(jsonReader, now);
			}
		}
		jsonReader.Close();

		Close();
	}

	private void onFailDelete(string reason)
	{
		// "permission-denied" and "invalid-post" target this object for their OK callbacks; the
		// other known reasons pass null.
		if (reason == "not-guild-master")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD47"), null, string.Empty);
		}
		else if (reason == "key-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR54"), null, string.Empty);
		}
		else if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), this.gameObject, "MoveToGuildInfo");
		}
		else if (reason == "not-guild-member")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), null, string.Empty);
		}
		else if (reason == "guild-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
		}
		else if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, this.gameObject, string.Empty);
		}
	}

	/// <summary>
	/// Closes first, then asks GuildManageMain's board to reload.
	/// </summary>
	private void onRefreshBoard()
	{
		Close();
		GuildManageMain.instance.board.RequestGuildBoard();
	}

	[NGUIEventHandler]
	private void OnClickPushNotice()
	{
		if ((null != m_data) && (!string.IsNullOrEmpty(m_data.key)))
		{
			// Asks for confirmation in a popup that shows the guild push timer from TimerManager;
			// OK calls RequestPushNotice.
			ButtomLinePopupUI.Show(new ButtomLineItem
			{
				mMsg = Localization.Localize("GUILD94"), mfront = Localization.LocalizeStatic("GUILD85"),
				backType = ButtomLinePopupUI.BUTTOMLINE_BACKTYPE.BUTTOMLINE_BACKTYPE_TIME, mTimer = TimerManager.instance.guildPushData,
			}, this.gameObject, "RequestPushNotice", string.Empty, Localization.LocalizeStatic("COMMON138"), string.Empty);
		}
	}

	private void RequestPushNotice()
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(64);
		// Sends only the session id, no article key.
		urlBuilder.Append("sendpushmessage?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessPushNotice", "onFailedPushNotice", true, false, true);
	}

	/// <summary>
	/// last_push_dt stays 0 when absent. The push timer is set up with the last push time and that
	/// time plus the cooltime, e.g. 1000 and 4600 for a cooltime of 3600.
	/// </summary>
	private void onSuccessPushNotice(string text)
	{
		long lastPushDt = 0L;
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "last_push_dt"))
			{
				lastPushDt = JsonUtil.GetValueLong(jsonReader);
			}
		}
		jsonReader.Close();
		TimerManager.instance.guildPushData.Setup(lastPushDt, lastPushDt + TimerManager.instance.guildPush_cooltime);
	}

	private void onFailedPushNotice(string reason)
	{
		// "guild-not-exists" and "permission-denied" pass MoveToLobbyStateAlram and
		// MoveToGuildInfo as the OK callback; any unknown reason is shown as it came.
		if (reason == "is-not-guild-master")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD47"));
		}
		else if (reason == "guild-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
		}
		else if (reason == "push-cooltime")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD95"));
		}
		else if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR55"), null, "MoveToGuildInfo");
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}

	[NGUIEventHandler]
	private void OnChangeWriteReply()
	{
		// Enables sending only for text that is not blank after trimming, e.g. "   " keeps the
		// button disabled.
		string reply = string.Empty;
		if (null != m_inputReply)
		{
			reply = m_inputReply.value.Trim();
		}

		if (null != m_buttonReplyWrite)
		{
			m_buttonReplyWrite.isEnabled = !string.IsNullOrEmpty(reply) ? true : false;
		}
	}

	[NGUIEventHandler]
	private void OnClickWriteReply()
	{
		if ((null != m_data) && (!string.IsNullOrEmpty(m_data.key)))
		{
			string reply = string.Empty;

			if (null != m_inputReply)
			{
				reply = m_inputReply.value.Trim();
				// The field is emptied before the checks, so blank or rejected text is discarded
				// as well.
				m_inputReply.value = string.Empty;
			}

			if (string.IsNullOrEmpty(reply))
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"));
			}
			else
			{
				// A non-empty result from GetSlang means a blocked word was found; it is shown as
				// "TITLE7 text(word)" and nothing is sent.
				string slangText = CommonUtil.GetSlang(reply);
				
				if (string.IsNullOrEmpty(slangText) == false)
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder(128);
					builder.AppendFormat("{0}({1})", Localization.instance.Get("TITLE7"), slangText);
					PopupUI.instance.ShowOk(builder.ToString());
				}
				else
				{
					RequestWriteReply(m_data.key, reply);
				}
			}
		}
	}

	private void RequestWriteReply(string articlekey, string reply)
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(150);
		urlBuilder.Append("writeguildboardreply?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&articlekey=").Append(articlekey);
		// Only the reply text needs escaping; the article key is appended as it is.
		urlBuilder.Append("&text=").Append(CommonUtil.EscapeUriString(reply));

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessWriteReply", "onFailWriteReply",
			true, false, true);
	}

	/// <summary>
	/// The server returns the whole reply list, which replaces the local one.
	/// </summary>
	private void onSuccessWriteReply(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();

		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "reply_list"))
			{
				ParseGuildBoardReplyList(jsonReader, now);
			}
		}
		jsonReader.Close();

		m_isNeedUpdate = true;
	}

	private void onFailWriteReply(string reason)
	{
		// "invalid-reply" leads to a reply list reload, "invalid-post" to a full board refresh,
		// and other reasons are shown as they came.
		if (reason == "invalid-reply")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_2"), this.gameObject, "onRefreshBoardReply");
		}
		else if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}

	/// <summary>
	/// Called from the OK button of an "invalid-reply" popup to reload this article's replies.
	/// </summary>
	private void onRefreshBoardReply()
	{
		RequestBoardReplyList();
	}

	/// <summary>
	/// Public so other objects can delete a reply; the response is handled by the callbacks below,
	/// which refresh the list.
	/// </summary>
	public void RequestDeleteReply(string articlekey, string key)
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(64);
		urlBuilder.Append("deleteguildboardreply?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&articlekey=").Append(articlekey);
		urlBuilder.Append("&key=").Append(key);

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessDeleteReply", "onFailDeleteReply",
			true, false, true);
	}

	private void onSuccessDeleteReply(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		
		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "reply_list"))
			{
				ParseGuildBoardReplyList(jsonReader, now);
			}
		}
		jsonReader.Close();
		
		m_isNeedUpdate = true;
	}

	private void onFailDeleteReply(string reason)
	{
		if (reason == "invalid-reply")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_2"), this.gameObject, "onRefreshBoardReply");
		}
		else if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}

	/// <summary>
	/// Public counterpart for editing a reply; the new text is URI-escaped, and the returned list
	/// replaces the local one.
	/// </summary>
	public void RequestModifyReply(string articlekey, string key, string text)
	{
		System.Text.StringBuilder urlBuilder = new System.Text.StringBuilder(64);
		urlBuilder.Append("modifyguildboardreply?sid=").Append(FriendManager.instance.myData.sid);
		urlBuilder.Append("&articlekey=").Append(articlekey);
		urlBuilder.Append("&key=").Append(key);
		urlBuilder.Append("&text=").Append(CommonUtil.EscapeUriString(text));

		WWWUtil.instance.Get(urlBuilder.ToString(), this.gameObject, "onSuccessModifyReply", "onFailModifyReply",
			true, false, true);
	}

	private void onSuccessModifyReply(string text)
	{
		LitJson.JsonReader jsonReader = new LitJson.JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		
		jsonReader = new LitJson.JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "reply_list"))
			{
				ParseGuildBoardReplyList(jsonReader, now);
			}
		}
		jsonReader.Close();
		
		m_isNeedUpdate = true;
	}

	/// <summary>
	/// Handles the same reasons in the same way as the reply write and delete failures.
	/// </summary>
	private void onFailModifyReply(string reason)
	{
		if (reason == "invalid-reply")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_2"), this.gameObject, "onRefreshBoardReply");
		}
		else if (reason == "invalid-post")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_MANAGE_BOARD_ERROR_1"), this.gameObject, "onRefreshBoard");
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}
}
