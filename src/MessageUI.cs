using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

/// <summary>
/// The mail box: the player's messages (rewards and gifts sent by the game or by friends), one tab a
/// kind (MESSAGE_TAB). Show opens it on a tab and fetches that tab's messages
/// (getmessagelist?sid=&amp;tab=, a reply with "message_list": [{"sn", "msg_type", "msg_value", "qty",
/// "send_usn", "send_nick", "send_ctype", "send_type", "char_id", "category", "sub_data", "remain_sec"}]
/// and "unread_msg_cnt"). Reading takes a message's reward (readmessage?sid=&amp;sn=, several sn joined
/// with ','); "read all" picks the messages to read in MessageListSelectPopupUI. The select-ticket popups
/// that a message opens (GachaSelect, EquipmentPremiumSelectPopupUI) send their results back here.
/// </summary>
public class MessageUI : MonoBehaviour, IEscapeListener
{
	public UICustomGrid grid;
	/// <summary>The grid's slot; it gets its MessageData through SetData.</summary>
	public GameObject slotPrefab;
	/// <summary>Shown while the tab holds no message.</summary>
	public GameObject emptyObject;
	/// <summary>The tab buttons, indexed by MESSAGE_TAB.</summary>
	public UICustomCheckbox[] tabs;
	public MessageListSelectPopupUI selectPopup;

	private static MessageUI _instance = null;
	public static MessageUI instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = GameObject.FindObjectOfType(typeof(MessageUI)) as MessageUI;
				if (null == _instance)
				{
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/MessageUI.prefab");
					GameObject obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					_instance = obj.GetComponent<MessageUI>();
				}
			}
			return _instance;
		}
	}

	private MESSAGE_TAB mTab = MESSAGE_TAB.KEY;
	private readonly List<MessageData> mMessages = new List<MessageData>();
	private readonly List<MessageData> mReading = new List<MessageData>();
	/// <summary>The reward kind of the select-ticket message being read, set by its popup.</summary>
	private int mRewardType = 0;

	void OnDestroy()
	{
		_instance = null;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClickClose();
		return true;
	}

	/// <summary>Opens the mail box on the tab (its first tab for NONE).</summary>
	public void Show(MESSAGE_TAB tab = MESSAGE_TAB.NONE)
	{
		gameObject.SetActive(true);
		mTab = tab == MESSAGE_TAB.NONE ? MESSAGE_TAB.KEY : tab;
		if (tabs != null && (int)mTab < tabs.Length && null != tabs[(int)mTab])
			tabs[(int)mTab].isChecked = true;
		SendGetMessageList();
	}

	void OnClickClose()
	{
		if (null != selectPopup)
			selectPopup.Close();
		gameObject.SetActive(false);
	}

	/// <summary>A tab button: shows that tab's messages.</summary>
	void OnSelectTab(int tab)
	{
		if ((MESSAGE_TAB)tab == mTab)
			return;
		mTab = (MESSAGE_TAB)tab;
		SendGetMessageList();
	}

	void SendGetMessageList()
	{
		StringBuilder sb = new StringBuilder(64);
		sb.Append("getmessagelist?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&tab=").Append((int)mTab);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessMessageList", string.Empty, true, false, true);
	}

	void onSuccessMessageList(string text)
	{
		mMessages.Clear();
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "message_list"))
				ParseMessageList(reader);
			else if (JsonUtil.IsPropertyName(reader, "unread_msg_cnt"))
				FriendManager.instance.SetUnreadMessage(JsonUtil.GetValueInt(reader));
		}
		reader.Close();
		UpdateList();
	}

	private void ParseMessageList(JsonReader reader)
	{
		MessageData data = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new MessageData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				mMessages.Add(data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "sn")) data.sn = JsonUtil.GetValueLong(reader);
				else if (JsonUtil.IsPropertyName(reader, "msg_type")) data.msg_type = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "msg_value")) data.msg_value = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "qty")) data.qty = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "send_usn")) data.send_usn = JsonUtil.GetValueLong(reader);
				else if (JsonUtil.IsPropertyName(reader, "send_nick")) data.send_nick = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "send_ctype")) data.send_ctype = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "send_type")) data.send_type = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "char_id")) data.char_id = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "category")) data.category = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "sub_data")) data.subData = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "remain_sec"))
				{
					data.timer = new TimerData();
					data.timer.Setup(JsonUtil.GetValueLong(reader));
				}
			}
		}
	}

	private void UpdateList()
	{
		if (null != grid)
			grid.SetDataList(slotPrefab, mMessages);
		if (null != emptyObject)
			emptyObject.SetActive(mMessages.Count == 0);
	}

	/// <summary>Drops a message that was used up elsewhere (e.g. its select ticket was spent).</summary>
	void RemoveMessage(long sn)
	{
		if (mMessages.RemoveAll(x => x.sn == sn) > 0)
		{
			FriendManager.instance.SetUnreadMessage(Mathf.Max(0, FriendManager.instance.GetUnreadMessage() - 1));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}
		UpdateList();
	}

	void SetReWardType(int rewardType)
	{
		mRewardType = rewardType;
	}

	/// <summary>A slot's read button: takes the message's reward.</summary>
	public void ReadMessage(MessageData data)
	{
		if (null == data)
			return;
		SendRead(new List<MessageData> { data });
	}

	void OnClickReadAll()
	{
		if (mMessages.Count == 0 || null == selectPopup)
			return;
		selectPopup.Show(mTab, mMessages.ToArray(), OnSelectRead);
	}

	private void OnSelectRead(List<Int64> snList)
	{
		SendRead(mMessages.FindAll(x => snList.Contains(x.sn)));
	}

	private void SendRead(List<MessageData> list)
	{
		if (list.Count == 0)
			return;
		mReading.Clear();
		mReading.AddRange(list);
		mRewardType = 0;

		StringBuilder sb = new StringBuilder(64);
		sb.Append("readmessage?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&sn=");
		for (int i = 0; i < list.Count; ++i)
		{
			if (i > 0)
				sb.Append(',');
			sb.Append(list[i].sn);
		}
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessRead", "onErrorRead", true, true);
	}

	/// <summary>
	/// The read reply carries the player's changed "president" data, "unread_msg_cnt" and the balances
	/// the rewards changed ("coin", "cash", "life"), which the top bar then shows (UI_UPDATE). A single
	/// message read shows its reward (msg_type the REWARD_TYPE, msg_value the item, qty the count).
	/// </summary>
	void onSuccessRead(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "president"))
				FriendManager.instance.ParsePresidentData(reader, true);
			else if (JsonUtil.IsPropertyName(reader, "unread_msg_cnt"))
				FriendManager.instance.SetUnreadMessage(JsonUtil.GetValueInt(reader));
			else if (JsonUtil.IsPropertyName(reader, "coin"))
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "cash"))
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "life"))
				FriendManager.instance.myData.life = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "reward_list"))
				ReadRewardCounts(reader);
		}
		reader.Close();

		if (mReading.Count == 1)
		{
			MessageData data = mReading[0];
			REWARD_TYPE type = (REWARD_TYPE)(mRewardType != 0 ? mRewardType : data.msg_type);
			RewardItemUI.ShowRewardWithType(type, data.qty);
		}
		mReading.Clear();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		SendGetMessageList();
	}

	/// <summary>
	/// The rewards the read counted ("reward_list": {"msg_type", "cur_qty"}, the type's new count): an exp
	/// potion's sets the potions held.
	/// </summary>
	void ReadRewardCounts(JsonReader reader)
	{
		int type = 0, count = 0;
		while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
		{
			if (JsonUtil.IsPropertyName(reader, "msg_type"))
				type = JsonUtil.GetValueInt(reader);
			else if (JsonUtil.IsPropertyName(reader, "cur_qty"))
				count = JsonUtil.GetValueInt(reader);
			else if (reader.Token == JsonToken.ObjectEnd)
				CommonUtil.SetExpUpCountWithRewardType((REWARD_TYPE)type, count);
		}
	}

	void onErrorRead()
	{
		mReading.Clear();
		SendGetMessageList();
	}
}
