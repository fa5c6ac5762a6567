/*
 * Drives one row of the friend list: it shows a friend's name, portrait and last-login time, and
 * decides which action buttons and cooldown counters the current tab allows. SetData stores the
 * UserData record and builds the row. UpdateButton then hides every optional control and turns
 * back on only those the tab and cooldowns permit. A cooldown that is still running starts a
 * one-second coroutine that redraws its countdown and calls UpdateButton again once it expires.
 * Clicks go through confirmation popups to WWWUtil requests, and their success handlers update
 * userData_ and refresh the row, or ask the parent to remove it.
 */
using My.Battle;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/friend/MyFriendListSlot")]
public class MyFriendListSlot : MonoBehaviour
{
	public UISprite sprite;
	public UITexture texture;
	public UILabel nameLabel;
	public UILabel timeLabel;

	public UIButton visitBtn;
	public UIButton acceptBtn;

	public UIButton sendBtn;
	public UIButton sendAndRecvBtn;
	public UIButton recvBtn;

	public UIButton dormantUesrBtn = null;
	public UIButton valentineBtn = null;
	public UIButton battleBtn = null;

	public UIButton deleteBtn;

	public GameObject timeObjectPoint;
	public GameObject dormanttimeObject;
	public GameObject valentineObject;
	public GameObject battleLockObject;

	public UISprite newSprite;
	public UISprite dormantDisableSprite;

	/// <summary>
	/// The friend record that every display, timer and request method reads. It stays null until
	/// SetData runs.
	/// </summary>
	UserData userData_;
	/// <summary>
	/// Read from MyFriendList on every access, so one slot can change its layout when the list
	/// switches tabs without being rebuilt.
	/// </summary>
	FRIEND_TAB curTab { get { return MyFriendList.curTab; } }

	/// <summary>
	/// Set in Start so that OnEnable does not refresh before the event listener is registered and
	/// data may exist.
	/// </summary>
	bool isStarted_ = false;

	public UILabel NameLabel
	{
		get
		{
			return nameLabel;
		}
	}

	void Start()
	{
		isStarted_ = true;
		// Other code can broadcast UI_UPDATE_FRIEND_SLOT to make every live slot recompute its
		// buttons.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_FRIEND_SLOT, gameObject, "UpdateButton");
	}

	void OnDestroy()
	{
		// The manager may already be gone during scene teardown. Checking IsCreated avoids asking
		// Instance for it.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE_FRIEND_SLOT, gameObject);
		}
	}

	/// <summary>
	/// Unity stops a behaviour's coroutines when its GameObject is deactivated, so countdowns have
	/// to be restarted through UpdateButton on re-enable. The guard skips this for a slot that has
	/// no data yet.
	/// </summary>
	void OnEnable()
	{
		if (isStarted_ && userData_ != null)
		{
			UpdateButton();
		}
	}

	/// <summary>
	/// Stores the record and rebuilds the whole row: buttons first, then the name, time, portrait
	/// and new badge.
	/// </summary>
	void SetData(UserData userData)
	{
		userData_ = userData;

		UpdateUI();
	}

	void UpdateUI()
	{
		UpdateButton();

		// name
		string friendname;
		if (userData_.isKakaoFriend)
		{
			// Friends with isKakaoFriend show their platform name followed by the in-game nick,
			// for example "A (B)".
			friendname = userData_.kakaoUserData.name + " (" + userData_.nick + ")";
		}
		else
		{
			friendname = userData_.nick;
		}
		nameLabel.text = friendname;

		// A dormant friend in the PANG_HACKER tab shows the dormant text in place of the login
		// time.
		if (FRIEND_TAB.PANG_HACKER == curTab && IsDormantUser())
		{
			timeLabel.text = Localization.Localize("DORMANT2");
		}
		else
		{
			// remainTime is rounded up to whole seconds before formatting. When the helper returns
			// an empty string, the label is cleared.
			var lastLoginTime = TimerManager.GetShortKoreanTimeString(Mathf.CeilToInt(userData_.login_timer.remainTime));
			if (!string.IsNullOrEmpty(lastLoginTime))
			{
				timeLabel.text = string.Format(Localization.Localize("FRIEND11"), lastLoginTime);
			}
			else
			{
				timeLabel.text = string.Empty;
			}
		}

		// character
		if (userData_.isKakaoFriend)
		{
			// Friends with isKakaoFriend get their profile image loaded into the texture. Other
			// friends get a character sprite, using skinIdx when it is positive and otherwise the
			// base character.
			GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(userData_.kakaoUserData.profile_image_url, texture, userData_.kakaoUserData.userid);
		}
		else
		{
			if (userData_.skinIdx > 0)
			{
				CommonUtil.SetCharacterIcon(sprite, userData_.skinIdx, userData_.enchant_lv);
			}
			else
			{
				CommonUtil.SetCharacterIcon(sprite, userData_.character, userData_.enchant_lv);
			}
		}

		// The new badge shows only once. isNew and the tab's new icon are cleared at the moment it
		// is displayed.
		if (FRIEND_TAB.FRIEND == curTab && userData_.isNew)
		{
			newSprite.gameObject.SetActive(true);
			userData_.isNew = false;
			FriendManager.instance.SetFriendTapNewIcon(false);

			var printedSize = nameLabel.printedSize;
			Vector3 vp = newSprite.gameObject.transform.localPosition;
			// Places the badge 20 units to the right of the printed name. With the label at x=100
			// and a printed width of 150, the badge goes to x=270.
			vp.x = nameLabel.transform.localPosition.x + printedSize.x + 20;
			newSprite.gameObject.transform.localPosition = vp;
		}
		else
		{
			newSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets every optional control to hidden and then re-enables controls by tab and cooldown.
	/// Every timer coroutine calls back into this method, so each call must stop a coroutine before
	/// it might start it again. The try/catch logs any failure, such as a reference that is not
	/// wired in the Inspector, and leaves the row partly updated.
	/// </summary>
	void UpdateButton()
	{
		try
		{
			// 수락 버튼
			acceptBtn.gameObject.SetActive(FRIEND_TAB.REQUESTED == curTab);

			// 보내기 버튼
			if (null != sendBtn)
			{
				sendBtn.gameObject.SetActive(false);
			}

			// 보내기 & 받기 버튼
			if (null != sendAndRecvBtn)
			{
				sendAndRecvBtn.gameObject.SetActive(false);
			}

			// 받기 버튼
			if (null != recvBtn)
			{
				recvBtn.gameObject.SetActive(false);
			}

			// 보낼 수 없는 시간 표시
			if (null != timeObjectPoint)
			{
				timeObjectPoint.SetActive(false);
			}
			
			// 보낼 강제깨우기버튼
			if (null != dormanttimeObject)
			{
				dormanttimeObject.SetActive(false);
			}
			
			if (null != valentineBtn)
			{
				valentineBtn.gameObject.SetActive(false);
			}

			if (null != valentineObject)
			{
				valentineObject.SetActive(false);
			}

			if (null != battleBtn)
			{
				battleBtn.gameObject.SetActive(false);
			}

			if (null != battleLockObject)
			{
				battleLockObject.gameObject.SetActive(false);
			}

			// Visit, delete, friendship-point and valentine controls are handled only in the
			// FRIEND and PANG_HACKER tabs, and only when enabled_gift_cash is set. Event users get
			// visit, delete and send hidden.
			if (curTab == FRIEND_TAB.FRIEND || curTab == FRIEND_TAB.PANG_HACKER)
			{
				if (FriendManager.instance.myData.enabled_gift_cash)
				{
					if (userData_.isEventUser)
					{
						if (visitBtn)
							visitBtn.gameObject.SetActive(false);
						if (deleteBtn)
							deleteBtn.gameObject.SetActive(false);
						if (sendBtn)
							sendBtn.gameObject.SetActive(false);
					}
					else
					{
						if (visitBtn)
							visitBtn.gameObject.SetActive(true);
						if (deleteBtn)
							deleteBtn.gameObject.SetActive(true);

						// 우정포인트 보내기 버튼
						StopCoroutine("UpdateTimer");

						if (IsSendable())
						{
							sendBtn.gameObject.SetActive(true);
						}
						else
						{
							StartCoroutine("UpdateTimer");
						}

						// 발렌타인 보내기 버튼
						if (FriendManager.instance.myData.valentine_event)
						{
							StopCoroutine("UpdateValentineTimer");
							if (IsSendableValentineGiftMsg())
							{
								valentineBtn.gameObject.SetActive(true);
							}
							else
							{
								StartCoroutine("UpdateValentineTimer");
							}
						}
					}
				}
			}

			// The battle button is shown in every tab once the battle cooldown has passed. Only a
			// dormant friend in PANG_HACKER hides it again below.
			if (battleBtn != null)
				battleBtn.gameObject.SetActive(IsFriendBattleAble());	// 대전 버튼
			
			// In PANG_HACKER a dormant friend loses the battle button. The wake-up button stays
			// visible while the friend is message-blocked, with the disable sprite over it.
			// Otherwise it appears only once its own cooldown has passed, and until then the
			// dormant countdown runs.
			if (curTab == FRIEND_TAB.PANG_HACKER)
			{
				StopCoroutine("UpdateDormantTimer");
				StopCoroutine("UpdateBattleTimer");
				if (IsDormantUser())
				{
					battleBtn.gameObject.SetActive(false);	// 대전 버튼	

					if (userData_.isMessageBlocked)
					{
						dormantUesrBtn.gameObject.SetActive(true);
						dormantDisableSprite.gameObject.SetActive(true);
					}
					else
					{
						dormantDisableSprite.gameObject.SetActive(false);
						if (IsSendableDormantUserMsg())
						{
							dormantUesrBtn.gameObject.SetActive(true);
						}
						else
						{
							dormantUesrBtn.gameObject.SetActive(false);
							StartCoroutine("UpdateDormantTimer");
						}
					}
				}
				else
				{
					dormantUesrBtn.gameObject.SetActive(false);
					
				}

			}

			// Stopped again at this point, whatever the tab. The battle countdown then runs only
			// while the battle button is hidden by cooldown, and never for a dormant friend in
			// PANG_HACKER, whose button stays hidden.
			StopCoroutine("UpdateBattleTimer");
			if (battleBtn != null && !IsFriendBattleAble() && !(curTab == FRIEND_TAB.PANG_HACKER && IsDormantUser()))
				StartCoroutine("UpdateBattleTimer");

			// When the valentine event is off, the battle, lock and wake-up controls move to fixed
			// X positions for each tab.
			if (FriendManager.instance.myData.valentine_event == false)
			{
				if (curTab == FRIEND_TAB.PANG_HACKER)
				{
					CommonUtil.SetLocalPositionX(dormantUesrBtn.gameObject, 542);
					CommonUtil.SetLocalPositionX(dormanttimeObject, 542);
					CommonUtil.SetLocalPositionX(battleBtn.gameObject, 542);
					CommonUtil.SetLocalPositionX(battleLockObject.gameObject, 542);
				}
				else if (curTab == FRIEND_TAB.FRIEND)
				{
					CommonUtil.SetLocalPositionX(battleBtn.gameObject, 485);
					CommonUtil.SetLocalPositionX(battleLockObject.gameObject, 485);
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
		}
	}

	/// <summary>
	/// Shows the valentine countdown once a second until the cooldown passes, then hands control
	/// back to UpdateButton and ends. For example, with a 60-second cooldown and 10 seconds
	/// elapsed, the label shows 50.
	/// </summary>
	private IEnumerator UpdateValentineTimer()
	{
		if (!valentineObject)
		{
			Debug.LogError("valentineObject is Null");
			yield break;
		}

		valentineObject.SetActive(true);
		var label = valentineObject.GetComponentInChildren<UILabel>();

		while (true)
		{
			if (IsSendableValentineGiftMsg())
			{
				UpdateButton();
				yield break;
			}
			// Elapsed time is the stored remainTime plus the real seconds since timeStamp. The
			// same sum is used by the matching IsSendable check below.
			float elapsed = userData_.valentine_timer.remainTime + (Time.realtimeSinceStartup - userData_.valentine_timer.timeStamp);
			label.text = TimerManager.GetVeryShortKoreanTimeString(CommonData.sendvalentineMsgCooltime - (int)elapsed);

			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Same loop as the valentine timer, measured against the player's dormant_push_cooltime.
	/// </summary>
	private IEnumerator UpdateDormantTimer()
	{
		if (!dormanttimeObject)
		{
			Debug.LogError("dormanttimeObject is Null");
			yield break;
		}

		dormanttimeObject.SetActive(true);
		var label = dormanttimeObject.GetComponentInChildren<UILabel>();

		while (true)
		{
			if (IsSendableDormantUserMsg())
			{
				UpdateButton();
				yield break;
			}
			float elapsed = userData_.dormant_timer.remainTime + (Time.realtimeSinceStartup - userData_.dormant_timer.timeStamp);
			label.text = TimerManager.GetVeryShortKoreanTimeString(FriendManager.instance.myData.dormant_push_cooltime - (int)elapsed);

			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Same loop for the friend-battle cooldown. It shows battleLockObject while the battle button
	/// is unavailable.
	/// </summary>
	private IEnumerator UpdateBattleTimer()
	{
		if (!battleLockObject)
		{
			Debug.LogError("battleLockObject is Null");
			yield break;
		}

		battleLockObject.SetActive(true);
		var label = battleLockObject.GetComponentInChildren<UILabel>();

		while (true)
		{
			if (IsFriendBattleAble())
			{
				UpdateButton();
				yield break;
			}
			float elapsed = userData_.last_battle_timer.remainTime + (Time.realtimeSinceStartup - userData_.last_battle_timer.timeStamp);
			label.text = TimerManager.GetVeryShortKoreanTimeString(CommonData.friendBattleCooltime - (int)elapsed);

			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Friendship-point countdown. Here the remaining time comes straight from friendship_sender
	/// and is not derived from a timestamp.
	/// </summary>
	private IEnumerator UpdateTimer()
	{
		if (!timeObjectPoint)
		{
			Debug.LogError("timeObjectPoint is Null");
			yield break;
		}

		timeObjectPoint.SetActive(true);
		var label = timeObjectPoint.GetComponentInChildren<UILabel>();

		while (true)
		{
			if (IsSendable())
			{
				UpdateButton();
				yield break;
			}
			label.text = TimerManager.GetVeryShortKoreanTimeString(userData_.friendship_sender.GetRemainTime());

			yield return new WaitForSeconds(1.0f);
		}
	}

	void ClickVanentineSend()
	{
		SendVanlentineGiftMsg();
	}

	/// <summary>
	/// Players with isKakaoFriend are asked to confirm before SendDormantMsg runs, or are told the
	/// friend blocks messages. Other friends get DORMANT5 only.
	/// </summary>
	void ClickDormantUserSend()
	{
		if (userData_.isKakaoFriend)
		{
			if (false == userData_.isMessageBlocked)
				PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("DORMANT3"), userData_.nick), gameObject, "SendDormantMsg");
			else
				PopupUI.instance.ShowOk(Localization.Localize("DORMANT4"));
		}
		else 
		{
			PopupUI.instance.ShowOk(Localization.Localize("DORMANT5"));
		}
	}

	/// <summary>
	/// Copies the opponent's identity into FriendManager.enemyData before switching to the Ready
	/// scene. The profile image is the platform picture, an asset-bundle character icon for event
	/// users, or empty otherwise.
	/// </summary>
	void ClickDuelWithFriend()
	{
		SharedData.stageIndex = 101; // 최초1회 이후 진입할수 없는 스테이지 idx를 임시로 세팅해준다.
		SharedData.pvpMode = PVP_Mode.Friend;
		FriendManager.instance.enemyData.usn = userData_.usn;
		FriendManager.instance.enemyData.nick = userData_.nick;
		FriendManager.instance.enemyData.isEventUser = userData_.isEventUser;
		if (userData_.isKakaoFriend)
		{
			FriendManager.instance.curFriendDuel = 1;
			FriendManager.instance.enemyData.profile_image_url = userData_.kakaoUserData.profile_image_url;
		}
		else 
		{
			FriendManager.instance.curFriendDuel = 3;
			if (userData_.isEventUser)
			{
				FriendManager.instance.enemyData.profile_image_url = string.Format("assetbundle://ui/character/{0}.png", CommonUtil.GetCharacterIconName(userData_.character,userData_.enchant_lv));
			}
			else
				FriendManager.instance.enemyData.profile_image_url = string.Empty;
		}
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, false);
	}

	void ClickSend()
	{
		// Only players with isKakaoFriend see a confirmation popup. Its OK calls
		// SendFriendshipPoint by name. Other friends are sent points immediately.
		if (userData_.isKakaoFriend)
		{
			int localizeid;
			if (false == userData_.isMessageBlocked)
				localizeid = 26;//"%s님에게 우정 포인트를 전달하려면 확인 버튼을 눌러주세요.\n친구의 메시지함에 누적됩니다."
			else
				localizeid = 28;//"%s님이 메세지 받기를 거부하셨습니다.\n우정포인트를 보내면 즉시 해제됩니다"

			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND" + localizeid), userData_.nick), gameObject, "SendFriendshipPoint");
		}
		else
		{
			SendFriendshipPoint();
		}
	}
	
	void SendVanlentineGiftMsg()
	{
		string url = "sendvalentinepush?sid=" + FriendManager.instance.myData.sid;
		url += "&usn=" + FriendManager.instance.myData.usn;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessSendValentineMsg", "onFailSendValentineMsg", true, false, true);
	}
	void onSuccessSendValentineMsg(string text)
	{
		// remainTime 1 with timeStamp 1 + now makes the elapsed sum start at zero: one second
		// later it is 1 + (now+1 − (1+now)) = 1. So the cooldown counts from this moment, and a
		// zero remainTime would not count as immediately sendable.
		userData_.valentine_timer.remainTime = 1f;
		userData_.valentine_timer.timeStamp = 1f + Time.realtimeSinceStartup;

		UpdateButton();

		AudioManager.PlaySFX("Heart_send", 0f, false);
	}

	void SendDormantMsg()
	{
		string url = "senddormantpush?sid=" + FriendManager.instance.myData.sid;
		url += "&usn=" + FriendManager.instance.myData.usn;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessSendDormantMsg", "onFailSendDormantMsg", true, false, true);

	}
	/// <summary>
	/// Reads the message-block flag and any mission list from the response, restarts the dormant
	/// cooldown the same way as the valentine one, and refreshes the row. A template message goes
	/// out only when the friend is not message-blocked.
	/// </summary>
	void onSuccessSendDormantMsg(string text)
	{
		bool message_blocked = false;
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "block-message?"))
			{
				message_blocked = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader);
			}
		}
		reader.Close();

		userData_.message_blocked = message_blocked;

		userData_.dormant_timer.remainTime = 1f;
		userData_.dormant_timer.timeStamp = 1f + Time.realtimeSinceStartup;

		UpdateButton();

		if (userData_.isMessageBlocked == false)
		{
			string message = string.Format(Localization.Localize("DORMANT6"));
			PlatformPlugins.instance.KakaoSendTemplateMessage(userData_, message, 2494);
		}

		PopupUI.instance.ShowOk(Localization.Localize("DORMANT7"));
		CyraVan.AwakeDormantFriend(userData_.kakaoUserData.userid);
		AudioManager.PlaySFX("Heart_send", 0f, false);
	}

	void onFailSendDormantMsg(string error)
	{
		// These two server codes get their own messages. Any other error text is shown inside the
		// generic ERROR0 format.
		if (error.Equals("dormant-event-daily-limit-over"))	// 일일한도 초과
		{
			PopupUI.instance.ShowOk(Localization.Localize("DORMANT8"));
		}
		else if (error.Equals("dormant-event-event-limit-over")) // 총 횟수 초과
		{
			PopupUI.instance.ShowOk(Localization.Localize("DORMANT9"));
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), error));
		}
	}
	
	void SendFriendshipPoint()
	{
		string url = "sendfriendshippoint?sid=" + FriendManager.instance.myData.sid;
		url += "&target_usn=" + userData_.usn;
		// userData_ is passed by ref, so the helper can work with the slot's own record.
		url += "&send_type=" + CommonUtil.GetFriendShipSendType(ref userData_);
		// The reply is parsed into a SendFriendShipPoint packet and always arrives at
		// onSuccessSend, which checks the failed flag itself.
		WWWUtil.instance.Get(url, this, typeof(WWWPacket.SendFriendShipPoint), "onSuccessSend", true, false, true);
	}

	void ClickRecvAndSend()
	{

		int localizeid;
		if (false == userData_.isMessageBlocked)
			localizeid = 26;			//"%s님에게 우정 포인트를 전달하고 받으시려면 확인 버튼을 눌러주세요."
		else
			localizeid = 28;			//"%s님이 메세지 받기를 거부하셨습니다.\n우정포인트를 보내면 즉시 해제됩니다"

		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND" + localizeid), userData_.nick), gameObject, "SendGetFriendshipPoint");
	}

	/// <summary>
	/// Receives this friend's points first. Its success handler then sends points back.
	/// </summary>
	void SendGetFriendshipPoint()
	{
		string url = "getfriendshippnt?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessRecvAndSend", "onFailRecv", true, false, true);
	}

	void ClickRecv()
	{
		string url = "getfriendshippnt?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessRecv", "onFailRecv", true, false, true);
	}

	void ClickVisit()
	{
		UserInfoMain.instance.userData = userData_;

		LobbySceneBase.instance.SwitchScene(LobbyScene.UserInfo, false);
	}

	void ClickAccept()
	{
		PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND1"), userData_.nick), gameObject, "SendAccept");
	}

	void ClickDelete()
	{
		// Deleting means removal in the FRIEND tab and refusal in the REQUESTED tab. Other tabs
		// ignore the click.
		switch (curTab)
		{
			case FRIEND_TAB.FRIEND:
				PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND12"), userData_.nick), gameObject, "SendDelete");
			break;

			case FRIEND_TAB.REQUESTED:
				PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND14"), userData_.nick), gameObject, "SendRefuse");
				break;
		}
	}

	void SendAccept()
	{
		string url = "acceptfriend?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessAccept", "onFailAccept", true, false, true);
	}

	void SendDelete()
	{
		string url = "deletefriend?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessDelete", "onFailDelete", true, false, true);
	}

	void SendCancel()
	{
		string url = "canceladdfriend?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessDelete", "", true, false, true);
	}

	void SendRefuse()
	{
		string url = "refusefriend?sid=" + FriendManager.instance.myData.sid;
		url += "&fusn=" + userData_.usn;
		WWWUtil.instance.Get(url, gameObject, "onSuccessDelete", "", true, false, true);
	}

	/// <summary>
	/// Marks the requester as a friend and flags it new, so the badge appears when it shows up in
	/// the FRIEND tab. Then it removes the row from the request list.
	/// </summary>
	void onSuccessAccept()
	{
		userData_.buddystate = FRIEND_STATE.ISFRIEND;
		userData_.isNew = true;

		DeleteSlot();

		FriendManager.instance.SetFriendTapNewIcon(true);
	}

	void onFailAccept(string error)
	{
		if ("max-friend" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("FRIEND8"));
		}
		else if ("friend-cannot-recv" == error)
		{
			// When the server reports friend-cannot-recv, the player is offered to refuse the
			// request instead.
			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("FRIEND44"), userData_.nick), gameObject, "SendRefuse");
		}
	}

	void onSuccessDelete()
	{
		userData_.buddystate = FRIEND_STATE.NOT;

		DeleteSlot();
	}

	void onFailDelete(string error)
	{
		if ("delete-count-over" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("FRIEND15"));
		}
	}

	/// <summary>
	/// When failed is set, only two error texts produce a message. no-friend shows a popup whose OK
	/// calls onSuccessDelete, which removes the stale row. A missing detail ends handling before
	/// missions are updated.
	/// </summary>
	void onSuccessSend(IJsonPacket packet, string text, bool failed) {
		if (failed)
		{
			if (text.Contains("invalid-parameter")) {
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR88"));
			} else if (text.Contains("no-friend")) {
				PopupUI.instance.ShowOk(Localization.Localize("ERROR194"), gameObject, "onSuccessDelete");
			}
			return;
		}

		var thePacket = packet as WWWPacket.SendFriendShipPoint;

		if (null == thePacket.detail)
			return;

		MissionManager.UpdateMissionList(thePacket.detail.mission_list);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

		if (0 >= thePacket.detail.result_list.Count)
			return;

		// Only the first result is read, and the cooldown starts only if the server confirms the
		// send (is_send 1) for this slot's usn.
		WWWPacket.SendFriendShipPoint.Result result = thePacket.detail.result_list[0];
		userData_.message_blocked = result.block_message;

		if (1 == result.is_send && userData_.usn == result.usn)
		{
			userData_.friendship_sender.StartTime();
			UpdateButton();

			if (userData_.isMessageBlocked == false)
			{
				string message = string.Format(Localization.Localize("FRIEND24"), FriendManager.instance.myData.kakaoUserData.name);
				PlatformPlugins.instance.KakaoSendTemplateMessage(userData_, message, 1166);
			}

			AudioManager.PlaySFX("Heart_send", 0f, false);
			CyraVan.GiftFPoint(userData_.usn);
		}
	}

	/// <summary>
	/// Applies the effects of a successful send locally, with no server request: the block flag is
	/// cleared, the cooldown starts and the row refreshes.
	/// </summary>
	void onTutorialSend()
	{
		userData_.message_blocked = false;
		userData_.friendship_sender.StartTime();
		UpdateButton();

		AudioManager.PlaySFX("Heart_send", 0f, false);
	}

	void onSuccessRecv(string text)
	{
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "friendship_pnt"))
			{
				// Updates the player's friendship total and president data from the reply. A
				// UI_UPDATE event then lets other screens redraw.
				FriendManager.instance.myData.friendship = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "president"))
			{
				FriendManager.instance.ParsePresidentData(reader, true);
			}
		}
		reader.Close();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));

		// A zero remainTime marks the receive timer as cleared.
		userData_.recv_timer.remainTime = 0f;

		UpdateButton();
	}

	/// <summary>
	/// Must finish processing the receive before sending. A failed receive goes to onFailRecv, and
	/// nothing is sent.
	/// </summary>
	void onSuccessRecvAndSend(string text)
	{
		onSuccessRecv(text);

		SendFriendshipPoint();
	}

	void onFailRecv(string error)
	{
		if ("max-today-pnt" == error)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR23"), FriendManager.instance.myData.max_today_friendship_pnt));
		}
	}

	void DeleteSlot()
	{
		// Asks the parent list to drop this record. With Unity's default SendMessage options, an
		// error is logged if the parent has no DeleteSlot method.
		transform.parent.SendMessage("DeleteSlot", userData_);

		// 요청온 탭의 경우 새아이콘 체크가 필요
		if (FRIEND_TAB.REQUESTED == curTab && !FriendManager.instance.IsRequested())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_FRIEND_TAP_NEW));
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
		}
	}

	bool IsSendable()
	{
		return userData_.friendship_sender.IsSendable();
	}

	/// <summary>
	/// A zero remainTime means no wake-up has been sent, so it is allowed. Otherwise elapsed
	/// seconds must strictly exceed the cooldown.
	/// </summary>
	bool IsSendableDormantUserMsg()
	{
		if (0 == userData_.dormant_timer.remainTime)
			return true;

		float sigma = userData_.dormant_timer.remainTime + (Time.realtimeSinceStartup - userData_.dormant_timer.timeStamp);

		return (sigma > FriendManager.instance.myData.dormant_push_cooltime) ? true : false;
	}

	bool IsFriendBattleAble()
	{
		if (0 == userData_.last_battle_timer.remainTime)
			return true;

		float sigma = userData_.last_battle_timer.remainTime + (Time.realtimeSinceStartup - userData_.last_battle_timer.timeStamp);

		return (sigma > CommonData.friendBattleCooltime) ? true : false;
	}

	/// <summary>
	/// Inverted compared with the cooldown checks: a zero remainTime means not dormant. Otherwise
	/// the friend is dormant once the login time plus the time since timeStamp exceeds
	/// dormantUserCooltime.
	/// </summary>
	bool IsDormantUser()
	{
		if (0 == userData_.login_timer.remainTime)
			return false;

		float sigma = userData_.login_timer.remainTime + (Time.realtimeSinceStartup - userData_.login_timer.timeStamp);

		return (sigma > CommonData.dormantUserCooltime) ? true : false;
	}

	bool IsSendableValentineGiftMsg()
	{
		if (0 == userData_.valentine_timer.remainTime)
			return true;

		float sigma = userData_.valentine_timer.remainTime + (Time.realtimeSinceStartup - userData_.valentine_timer.timeStamp);

		return (sigma > CommonData.sendvalentineMsgCooltime) ? true : false;
	}
}
