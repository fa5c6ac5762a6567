/*
 * Asks the server for the guild battle capture-ready info when the popup wakes, then shows which
 * members have set a deck. The GET response is read token by token: the server time goes into the
 * player's data, the member array is split into the player's own entry and the other members, and
 * the total member count is stored. Only after parsing does UpdateUI fill the grid, the own slot
 * and the ready/total label, and broadcast the same two numbers as an event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class BattleFieldReadyInfoPopup : AbstractPopupUI<BattleFieldReadyInfoPopup>, IEscapeListener
{
	public UICustomGrid m_grid = null;
	public UILabel m_cntLabel = null;
	public GameObject m_prefab = null;
	public BattleFieldReadyInfoSlot m_mySlot = null;

	private List<MemberCaptureInfo> m_infoList = new List<MemberCaptureInfo>();
	private MemberCaptureInfo m_myInfoData = new MemberCaptureInfo();
	private int m_memberCnt = 0;

	/// <summary>
	/// Counts full five-entry decks, the player's own included; for example own 5 and others 5, 3
	/// and 5 gives 3.
	/// </summary>
	private int SettingDeckCnt
	{
		get
		{
			int cnt = m_myInfoData.deckList.Count == 5? 1 : 0;
			for (int i = 0; i < m_infoList.Count; ++i)
			{
				if (m_infoList[i].deckList.Count == 5)
					++cnt;
			}

			return cnt; 
		}
	}

	public bool OnEscapeMessage()
	{
		OnClose();

		return true;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		SendReadyInfo();
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	void UpdateUI()
	{
		int settingDeckCnt = SettingDeckCnt;
		
		// Puts the other members with the most deck entries first in the grid.
		m_infoList.Sort((MemberCaptureInfo d1, MemberCaptureInfo d2) =>
		                { return d2.deckList.Count.CompareTo(d1.deckList.Count); });
		List<object> list = GetObjectList();
		
		m_grid.SetDataList(m_prefab, list);

		m_cntLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_272"), settingDeckCnt, m_memberCnt);
		m_mySlot.SetData(m_myInfoData);


		CustomEventObj Event = new CustomEventObj(CustomEventObj.UI_GUILDBATTLE_LOBBY_UPDATE_MEMBER_CNT);
		Hashtable args = Event.arguments;

		args.Add("readyCnt", settingDeckCnt);
		args.Add("maxCnt", m_memberCnt);

		// The event goes out only if an EventManager already exists; otherwise only the label
		// shows the counts.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(Event);
		}
	}

	/// <summary>
	/// Expects the reader to be at the start of the member array and reads to its end, building one
	/// entry per object. The entry whose usn matches the player replaces m_myInfoData, entries with
	/// block_info 3 are dropped, and the rest go into m_infoList.
	/// </summary>
	void ParseMemberList(JsonReader reader)
	{
		MemberCaptureInfo info = null;
		m_infoList.Clear();
		while (reader.Read())
		{		
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}

			if (JsonUtil.IsObjectStartToken(reader))
			{
				info = new MemberCaptureInfo();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				if(FriendManager.instance.myData.usn == info.usn)
				{
					m_myInfoData = info;
				}
				else if(3 != info.block_info)
				{
					m_infoList.Add(info);
				}
				info = null;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				info.Parse(info, reader);
			}
		}
	}

	/// <summary>
	/// Copies the members into a List&lt;object&gt;, the form passed to the grid's SetDataList.
	/// </summary>
	private List<object> GetObjectList()
	{
		List<object> tempList = new List<object>();
		for(int i = 0; i < m_infoList.Count; ++i)
		{
			tempList.Add(m_infoList[i]);
		}
		return tempList;
	}

	void SendReadyInfo()
	{
		StringBuilder s = new StringBuilder();
		s.Append("getcapturereadyinfo?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(s.ToString(), gameObject, "OnSuccessReadyInfo", "OnFailed", false, false, true);
	}

	void OnSuccessReadyInfo(string text)
	{		
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "now"))
				{
					FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "capture_members"))
				{
					ParseMemberList(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "member_cnt"))
				{
					m_memberCnt = JsonUtil.GetValueInt(reader);
				}
			}
		}


		reader.Close();

		// Redraws once, after the whole response is read, so the counts and lists are complete.
		UpdateUI();
	}

	void OnFailed(string error)
	{
		// Shows the error in a localized OK popup, naming LoadTitle on this object as its
		// callback.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
	}
}
