using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoard")]
public class GuildManageBoard : MonoBehaviour
{
	public GuildManageBoardSlot m_notice;

	public UICustomGrid m_grid;

	public GameObject m_prefab;

	public GameObject m_objectEmptyBoard;

	public UICustomCheckbox m_checkboxOnlyMine;

	public UICustomCheckbox[] m_checkboxSort;

	private long m_now;

	private long m_read_dt;

	private bool m_isNeedUpdate;

	private GuildManageBoardData m_noticeData = new GuildManageBoardData(GuildManageBoardData.TYPE.NOTICE);

	private List<GuildManageBoardData> m_datas = new List<GuildManageBoardData>();

	private void Awake()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, base.gameObject, "SetNeedUpdate");
	}

	private void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, base.gameObject);
		}
	}

	private void OnEnable()
	{
		m_now = 0L;
		StringBuilder stringBuilder = new StringBuilder(64);
		// The key holds the user's usn, so each account on a device keeps its own marker.
		stringBuilder.AppendFormat("GUILD_BBS_READBOARD_{0}", FriendManager.instance.myData.usn);
		m_read_dt = PlayerPrefs.GetInt(stringBuilder.ToString());
		RequestGuildBoard();
	}

	private void OnDisable()
	{
		StringBuilder stringBuilder = new StringBuilder(64);
		stringBuilder.AppendFormat("GUILD_BBS_READBOARD_{0}", FriendManager.instance.myData.usn);
		// Stores the server time of the last load as this user's read marker for the next
		// OnEnable. If no load succeeded, m_now is still 0, and a 0 marker turns off new-post
		// marking on the next visit.
		PlayerPrefs.SetInt(stringBuilder.ToString(), (int)m_now);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
	}

	private void Update()
	{
		// Event and checkbox handlers only set the flag, so several requests in one frame cause a
		// single rebuild.
		if (m_isNeedUpdate)
		{
			UpdateUI();
			m_isNeedUpdate = false;
		}
	}

	private void SetNeedUpdate()
	{
		m_isNeedUpdate = true;
	}

	private void UpdateUI()
	{
		if (null != m_notice)
		{
			m_notice.SetData(m_noticeData.key);
		}
		if (null != m_grid && null != m_prefab)
		{
			m_grid.Clear();
			List<object> list = new List<object>(m_datas.Count);
			bool isOnlyMine = null != m_checkboxOnlyMine && m_checkboxOnlyMine.isChecked;
			for (int i = 0; i < m_datas.Count; i++)
			{
				if (m_datas[i] != null)
				{
					if (isOnlyMine && m_datas[i].usn != FriendManager.instance.myData.usn)
					{
						continue;
					}
					list.Add(m_datas[i].key);
				}
			}
			m_grid.SetDataList(m_prefab, list);
			m_grid.repositionNow = true;
		}
		if (null != m_objectEmptyBoard)
		{
			m_objectEmptyBoard.SetActive((0 < m_datas.Count) ? false : true);
		}
	}

	private void SortGuildBoard()
	{
		int radioButtonID = 0;
		// If several boxes are checked, the last one wins. If none is checked, the ID stays 0, so
		// date order is used.
		for (int i = 0; i < m_checkboxSort.Length; i++)
		{
			if (null != m_checkboxSort[i] && m_checkboxSort[i].isChecked)
			{
				radioButtonID = m_checkboxSort[i].radioButtonID;
			}
		}
		// Sort ID 0 is newest first. Sort ID 1 is most replies first, with ties newest first: two
		// posts with 5 replies at times 100 and 200 give 200 then 100. Any other ID compares
		// equal, leaving the order to List.Sort.
		m_datas.Sort(delegate(GuildManageBoardData a, GuildManageBoardData b)
		{
			if (m_checkboxSort != null)
			{
				if (radioButtonID == 0)
				{
					if (a.write_dt < b.write_dt)
					{
						return 1;
					}
					if (a.write_dt > b.write_dt)
					{
						return -1;
					}
				}
				else if (radioButtonID == 1)
				{
					if (a.reply < b.reply)
					{
						return 1;
					}
					if (a.reply > b.reply)
					{
						return -1;
					}
					if (a.write_dt < b.write_dt)
					{
						return 1;
					}
					if (a.write_dt > b.write_dt)
					{
						return -1;
					}
				}
			}
			return 0;
		});
		SetNeedUpdate();
	}

	public void ParseGuildBoardList(JsonReader reader, long now)
	{
		// Snapshot of posts already shown as not new, taken before the list is cleared. It lets a
		// reload keep those posts unmarked.
		List<GuildManageBoardData> oldDatas = m_datas.FindAll((GuildManageBoardData arg) => !arg.is_new);
		m_datas.Clear();
		GuildManageBoardData data = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				continue;
			}
			if (JsonUtil.IsArrayEndToken(reader))
			{
				// Stops at the end of the array so the caller's reader goes on after "board_list".
				break;
			}
			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new GuildManageBoardData(GuildManageBoardData.TYPE.NORMAL);
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// Checked at object end because "ctype" and "costume_id" can arrive in either
				// order. A costume whose base character differs from the post's character is
				// dropped.
				if (CharacterDataManager.GetCharacterIDWithoutSkin(data.costume_id) != data.character)
				{
					data.costume_id = 0;
				}
				// A post is marked new only if all of these hold: another user wrote it, a read
				// marker exists (so a first visit marks nothing), its write time is known and
				// later than the marker, and it was not shown as already read in the previous
				// list.
				if (data.usn != FriendManager.instance.myData.usn && m_read_dt != 0 && data.write_dt != 0 && data.write_dt > m_read_dt && oldDatas.FindIndex((GuildManageBoardData arg) => arg.key == data.key) == -1)
				{
					data.is_new = true;
				}
				m_datas.Add(data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				ParseGuildBoard(reader, now, ref data);
			}
		}
	}

	public void ParseGuildBoard(JsonReader reader, long now, ref GuildManageBoardData data)
	{
		if (!JsonUtil.IsPropertyToken(reader))
		{
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "key"))
		{
			data.key = JsonUtil.GetValue(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "member_grade"))
		{
			data.member_grade = JsonUtil.GetValueInt(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "img_url"))
		{
			data.img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "text"))
		{
			data.content = JsonUtil.GetValue(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "title"))
		{
			data.title = JsonUtil.GetValue(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "ctype"))
		{
			data.character = JsonUtil.GetValueInt(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
		{
			data.enchant_lv = JsonUtil.GetValueInt(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "nick"))
		{
			data.name = JsonUtil.GetValue(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "costume_id"))
		{
			data.costume_id = JsonUtil.GetValueInt(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "reply"))
		{
			data.reply = JsonUtil.GetValueInt(reader);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "write_time"))
		{
			data.write_dt = JsonUtil.GetValueLong(reader);
			data.write_timer = new TimerData(0L, 0L);
			data.write_timer.Setup(data.write_dt, now);
			return;
		}
		if (JsonUtil.IsPropertyName(reader, "usn"))
		{
			data.usn = JsonUtil.GetValueLong(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "boast") && JsonUtil.GetValueBoolean(reader))
		{
			data.type = GuildManageBoardData.TYPE.BOAST;
		}
	}

	public void ParseGuildBoardNotice(JsonReader reader, long now)
	{
		while (reader.Read())
		{
			// The first Read lands on the object start, which ParseGuildBoard ignores. Fields that
			// are missing keep their values from the previous load.
			if (JsonUtil.IsObjectEndToken(reader))
			{
				break;
			}
			ParseGuildBoard(reader, now, ref m_noticeData);
		}
	}

	public GuildManageBoardData GetGuildManageBoardData(string key)
	{
		if (!string.IsNullOrEmpty(key))
		{
			if (m_noticeData != null && m_noticeData.key == key)
			{
				return m_noticeData;
			}
			// The notice is checked first, so its key resolves to the notice.
			return m_datas.Find((GuildManageBoardData data) => data.key == key);
		}
		return null;
	}

	public void RequestGuildBoard()
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		stringBuilder.Append("getguildboardlist?sid=").Append(FriendManager.instance.myData.sid);
		// Only page 1 is requested.
		stringBuilder.Append("&page=").Append(1);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessGuildBoard", "onFailGuildBoard", true, false, true);
	}

	private void onSuccessGuildBoard(string text)
	{
		JsonReader jsonReader = new JsonReader(text);
		// "now" is read in its own pass because the list parse needs it, and it may come after
		// "board_list". JsonReader only reads forward, so a second reader starts again from the
		// top.
		m_now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "board_list"))
			{
				ParseGuildBoardList(jsonReader, m_now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "notice"))
			{
				ParseGuildBoardNotice(jsonReader, m_now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "mission_list"))
			{
				MissionManager.UpdateMissionList(jsonReader, true, true);
			}
		}
		jsonReader.Close();
		SortGuildBoard();
	}

	private void onFailGuildBoard(string reason)
	{
		if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}

	private void OnActivateSort(bool isCheck)
	{
		SortGuildBoard();
	}

	private void OnActivateShowOnlyMine(bool isCheck)
	{
		m_isNeedUpdate = true;
	}

	[NGUIEventHandler]
	public void OnClickWrite()
	{
		if (null != GuildManageMain.instance.popupBoardWrite)
		{
			GuildManageMain.instance.popupBoardWrite.Show(Localization.Localize("GUILD_MANAGE_BOARD_WRITE"), string.Empty, string.Empty, RequestWriteSubmit, null);
		}
	}

	private void RequestWriteSubmit(string title, string content)
	{
		StringBuilder stringBuilder = new StringBuilder(150);
		stringBuilder.Append("writeguildboard?sid=").Append(FriendManager.instance.myData.sid);
		stringBuilder.Append("&text=").Append(CommonUtil.EscapeUriString(content));
		stringBuilder.Append("&title=").Append(CommonUtil.EscapeUriString(title));
		stringBuilder.Append("&notice=").Append(0);
		stringBuilder.Append("&boast=").Append(0);
		WWWUtil.instance.Get(stringBuilder.ToString(), base.gameObject, "onSuccessWriteSubmit", "onFailWriteSubmit", true, false, true);
	}

	private void onSuccessWriteSubmit(string text)
	{
		JsonReader jsonReader = new JsonReader(text);
		m_now = long.Parse(JsonUtil.GetValue(jsonReader, "now"));
		jsonReader.Close();
		jsonReader = new JsonReader(text);
		while (jsonReader.Read())
		{
			if (JsonUtil.IsPropertyName(jsonReader, "board_list"))
			{
				ParseGuildBoardList(jsonReader, m_now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "notice"))
			{
				ParseGuildBoardNotice(jsonReader, m_now);
			}
			else if (JsonUtil.IsPropertyName(jsonReader, "mission_list"))
			{
				MissionManager.UpdateMissionList(jsonReader, true, true);
			}
		}
		jsonReader.Close();
		SortGuildBoard();
		// Tells the guild chat about the post once the refreshed board is parsed.
		ChatUI.SendOnlyGuildChat("GBOARD", FriendManager.instance.myData.nick);
	}

	private void onFailWriteSubmit(string reason)
	{
		if (reason == "text-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR57"), null, string.Empty);
		}
		else if (reason == "write-error")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR61"), null, string.Empty);
		}
		else if (reason == "guild-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), null, string.Empty);
		}
		else if (reason == "self-leave")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD49"), null, string.Empty);
		}
		else if (reason == "not-guild-member")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD46"), null, string.Empty);
		}
		else if (reason == "no-guild")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("GUILD29"), null, string.Empty);
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}
}
