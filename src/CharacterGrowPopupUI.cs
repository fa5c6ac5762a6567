using System.Text;
using UnityEngine;
using LitJson;

/// <summary>
/// Grows one character with a growth ticket, tied to the message msgSN in the message list. Like
/// the reselect popup: the player picks a character from the list, confirms in the character info
/// screen (opened for growing), and SendGrowth then posts "growthcharacter"; the reply's "csn" and
/// "level" update the character and "read_sn" names the spent message.
/// </summary>
public class CharacterGrowPopupUI : AbstractPopupUI<CharacterGrowPopupUI>, IEscapeListener
{
	public ReselectCharList charList_;
	public GameObject blackTexture_ = null;

	private GameObject objMessageListUI_ = null;
	private long msgSN_ = 0;
	private CharacterData sourceChar_ = null;

	public static void Show(long msgSN, GameObject objMessageListUI)
	{
		instance.OnShow(msgSN, objMessageListUI);
	}

	public static void SetActive(bool active)
	{
		instance.gameObject.SetActive(active);
	}

	public static void SendGrowth()
	{
		instance.DoGrowth();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	private void OnShow(long msgSN, GameObject objMessageListUI)
	{
		msgSN_ = msgSN;
		objMessageListUI_ = objMessageListUI;
		charList_.slotClickListener = OnSlotListener;
		blackTexture_.SetActive(false);
		base.OnShow(null, string.Empty);
	}

	private void OnSlotListener(CharacterData data)
	{
		sourceChar_ = data;
		gameObject.SetActive(false);
		CharacterInfoManage.instance.ShowCharacterInfo(sourceChar_, CharacterInfoManage.AccessType.Growup, null);
	}

	private void DoGrowth()
	{
		gameObject.SetActive(true);
		if (sourceChar_ == null)
		{
			return;
		}
		blackTexture_.SetActive(true);
		StringBuilder url = new StringBuilder(50);
		url.Append("growthcharacter?sid=").Append(FriendManager.instance.myData.sid);
		url.Append("&sn=").Append(msgSN_);
		url.Append("&csn=").Append(sourceChar_.csn);
		WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccess", "onFailed", true, false, true);
	}

	private void onSuccess(string data)
	{
		long sn = 0;
		long csn = sourceChar_.csn;
		int level = sourceChar_.level;
		JsonReader r = new JsonReader(data);
		while (r.Read())
		{
			if (JsonUtil.IsPropertyName(r, "csn"))
				csn = JsonUtil.GetValueLong(r);
			else if (JsonUtil.IsPropertyName(r, "level"))
				level = JsonUtil.GetValueInt(r);
			else if (JsonUtil.IsPropertyName(r, "read_sn"))
				sn = JsonUtil.GetValueLong(r);
			else if (JsonUtil.IsPropertyName(r, "mission_list"))
				MissionManager.UpdateMissionList(r, true, true);
		}
		r.Close();

		CharacterData mine = FriendManager.instance.GetMyCharacterData(csn);
		if (mine != null)
		{
			mine.level = level;
		}
		if (null != objMessageListUI_)
		{
			objMessageListUI_.SendMessage("RemoveMessage", sn, SendMessageOptions.DontRequireReceiver);
		}
		blackTexture_.SetActive(false);
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		OnClose();
	}

	private void onFailed(string reason)
	{
		blackTexture_.SetActive(false);
		OnClose();
		PopupUI.instance.ShowOk(reason, null, string.Empty);
	}
}
