/*
 * Talks to the game server about the friend list and guild data: each Send method builds a query
 * string, sends it through WWWUtil, and names success and failure methods on this GameObject that
 * receive the response text. Several flows chain. SendUpdateFriendList runs paged friendlist
 * requests, then game settings, then my-guild info, then the guild alarm list, and ends in
 * SendEndMessage, which notifies the stored listener and destroys this GameObject. listener_ and
 * methodName_ are shared by every flow and overwritten by most Send methods, so overlapping flows
 * on one instance notify only the last listener set. Guild JSON is read token by token into a
 * GuildData passed by ref, and a changed gid triggers ResetGuildData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Friend;

using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using Mathf = UnityEngine.Mathf;

/// <summary>
/// The visit-guild callback reaches this object through the static Instance. A finished flow calls
/// SendEndMessage, which destroys the GameObject, so each instance serves flows only until one of
/// them ends.
/// </summary>
public class UserDataUpdateUtil : GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>
{
	/// <summary>
	/// Friend IDs sent per friendlist request. For example, 450 IDs need pages of 200, 200 and 50.
	/// </summary>
	private const int FRIEND_REQ_PAGE_COUNT = 200;
	private const int KAKAO_UID_LENGTH = 25;
	/// <summary>
	/// Upper bound on friendlist pages actually sent. With 450 IDs only the first 400 go out, and
	/// the second page carries last=1.
	/// </summary>
	private const int MAX_REQ_COUNT = 2;

	/// <summary>
	/// Static and shared by all instances. onSuccessAlarm appends to it, and nothing in this class
	/// removes entries.
	/// </summary>
	public static List<GuildAlarm> guildAlarmList = new List<GuildAlarm>(5);
	/// <summary>
	/// Request names whose cached responses ResetGuildDataFromSecession invalidates when the
	/// player's guild changes or is cleared.
	/// </summary>
	private static readonly List<string> guildResetPacketList = null;

	/// <summary>
	/// Target of the final SendMessage in SendEndMessage. The guild Send methods overwrite it, so
	/// the most recent caller wins.
	/// </summary>
	private GameObject listener_;
	private string methodName_;

	/// <summary>
	/// Handed to FriendManager.DeleteFriendList once the last friendlist page has been processed.
	/// </summary>
	private bool removeFriendsOnUpdate_;

	/// <summary>
	/// friendReqCount is the number of pages already sent, incremented before the request goes out.
	/// friendReqMax is the number of pages needed to cover the whole list.
	/// </summary>
	private int friendReqCount;
	private int friendReqMax;
	private List<string> friendList;

	/// <summary>
	/// Completion target of the paged friend list, kept apart from listener_ so that
	/// StartFriendList can report to any caller without disturbing the outer flow's listener.
	/// </summary>
	private GameObject friendList_listener_;
	private string friendList_methodName_;

	/// <summary>
	/// Fills the reset list once per type, before any instance can use it.
	/// </summary>
	static UserDataUpdateUtil()
	{
		guildResetPacketList = new List<string>(MAX_REQ_COUNT);
		guildResetPacketList.Add ("getguildranklistaroundmyguild");
		guildResetPacketList.Add ("getguildrank");
	}

	public bool IsNewBBS
	{
		get
		{
			// The read time comes from a PlayerPrefs key specific to this user's usn. A missing
			// key reads as 0, so any positive write time counts as new until a read time is
			// stored. ResetGuildDataFromSecession deletes this key.
			bool result = false;

			int lastBBSTime = PlayerPrefs.GetInt( string.Format("GUILD_BBS_READBOARD_{0}", FriendManager.instance.myData.usn) );

			if (FriendManager.instance.myData.guild_bbs_write_time > 0 && FriendManager.instance.myData.guild_bbs_write_time > lastBBSTime)
				result = true;


			return result;
		}
	}

	public bool IsNewInvite
	{
		get
		{
			// Same pattern as IsNewBBS, but with the guild's last_invite_time. A value of 0 or
			// less never counts as new.
			bool result = false;

			int lastInviteTime = PlayerPrefs.GetInt( string.Format("GUILD_READINVITE_{0}", FriendManager.instance.myData.usn));

			if (FriendManager.instance.myData.guildData.last_invite_time > 0 && FriendManager.instance.myData.guildData.last_invite_time > lastInviteTime)
				result = true;

			
			return result;
		}
	}

	// 전체 목록 갱신
	public void SendUpdateFriendList(GameObject listener, string methodName, bool updateFriend = true)
	{
		// Entry point of the full refresh chain. The listener given here is notified only at the
		// very end, after the alarm list has been fetched or has failed.
		removeFriendsOnUpdate_ = updateFriend;
		listener_ = listener;
		methodName_ = methodName;

		// When the time-stamp check fails, the friend list is skipped and the chain goes straight
		// to game settings. With updateFriend false the list is empty: friendReqMax is 0, one
		// request goes out with no fid and last=1, and the first response finishes at once.
		if (SharedData.CheckFriendListUpdateTimeStamp())
		{
			List<string> strFriendList = new List<string>();

			if (updateFriend)
			{
				// 친구 리스트 구하기
				UserData[] aryFriendList = FriendManager.instance.GetFriendList();
				// Only users whose isKakaoFriend flag is set contribute their player ID.
				foreach (UserData user in aryFriendList)
					if (user.isKakaoFriend)
						strFriendList.Add(user.kakaoUserData.playerID);
			}

			// Completion is routed back to this object's onSuccessFriendList so that the chain
			// continues to game settings.
			StartFriendList(strFriendList, gameObject, "onSuccessFriendList", removeFriendsOnUpdate_);
		}
		else
		{
			GameSettings.instance.SendGameSettings(new WWWEventDelivery.WWWUtilEventDelegateFunc(onSuccessGetGameSettings));
		}
	}
	void onSuccessFriendList()
	{
		// After the friend list, the chain proceeds to game settings; that callback continues with
		// guild info.
		GameSettings.instance.SendGameSettings (new WWWEventDelivery.WWWUtilEventDelegateFunc (onSuccessGetGameSettings));

	}

	public void StartFriendList(List<string> strFriendList, GameObject listener, string successMethod, bool updateFriend = true)
	{
		// The list is kept by reference, and SendRelayFriendList reads pages from it across
		// several responses.
		friendList = strFriendList;
		// Ceiling division of the list size by the page size. For example, 450 / 200 = 2, the
		// remainder 50 is not zero, so friendReqMax becomes 3. For 0 IDs it stays 0.
		friendReqMax = friendList.Count / FRIEND_REQ_PAGE_COUNT;
		if (friendList.Count % FRIEND_REQ_PAGE_COUNT != 0)
			++friendReqMax;
		friendReqCount = 0;

		removeFriendsOnUpdate_ = updateFriend;

		friendList_listener_ = listener;
		friendList_methodName_ = successMethod;


		// Sends the first page. Later pages are sent from onSuccessRelayFriendList, one per
		// response, so the requests never overlap.
		SendRelayFriendList();
	}

	private void SendRelayFriendList()
	{
		// The page window is [200*n, 200*(n+1)). The pre-increment in the next line advances
		// friendReqCount as a side effect. For n=1 with 450 IDs this gives indices 200 to 399.
		int startIndex = FRIEND_REQ_PAGE_COUNT * friendReqCount;
		int endIndex = FRIEND_REQ_PAGE_COUNT * (++friendReqCount);
		bool isLastPage = false;
		// Clamps the final partial page to the list end and marks it last. An empty list yields
		// start 0 and end 0, so no fid is appended.
		if (endIndex >= friendList.Count)
		{
			endIndex = friendList.Count;
			isLastPage = true;
		}

		// Reaching the page cap also marks the request last, even when more IDs remain unsent.
		if (friendReqCount >= MAX_REQ_COUNT)
		{
			isLastPage = true;
		}

		StringBuilder param = new StringBuilder();
        param.Append("friendlist?sid=");
        param.Append(FriendManager.instance.myData.sid);
        // The server receives last=1 on the final page this client will send, whichever of the two
        // conditions above set it.
        param.Append("&last=" + (isLastPage ? 1 : 0));
		for (int i = startIndex; i < endIndex; i++)
		{
			param.Append("&fid=");
			param.Append(friendList[i]);
		}

		// The fourth argument, "LoadTitle", is passed where the other calls pass their failure
		// method name.
		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessRelayFriendList", "LoadTitle", true, false, true);
		param.Remove(0, param.Length);
	}

	void onSuccessRelayFriendList(string text)
	{

		// Each page's response is handed to FriendManager as it arrives. Deleting stale friends
		// waits until every page is in.
		FriendManager.instance.FriendList(text);

		// Three outcomes. More pages remain within the cap, so the next page is sent. The cap has
		// been reached, or every page has been sent, and both of these finalize the same way. For
		// example, 450 IDs finalize after page 2 by the cap; 300 IDs finalize after page 2 because
		// the count equals friendReqMax.
		if (friendReqCount < friendReqMax)
		{
			if (friendReqCount >= MAX_REQ_COUNT)
			{
				FriendManager.instance.DeleteFriendList(removeFriendsOnUpdate_);

				if (null != friendList_listener_)
					friendList_listener_.SendMessage(friendList_methodName_, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				SendRelayFriendList();
			}

		}
		else
		{
			FriendManager.instance.DeleteFriendList(removeFriendsOnUpdate_);

            if (null != friendList_listener_)
                friendList_listener_.SendMessage(friendList_methodName_, SendMessageOptions.DontRequireReceiver);
		}
	}

	void onSuccessGetGameSettings(string text)
	{
		// The settings are applied first, and then my-guild info is fetched without member data,
		// using the listener stored by SendUpdateFriendList.
		GameSettings.instance.SetGameSettings(text, false);
		SendUpdateMyGuildInfo(listener_, methodName_, false);
	}

	void SendEndMessage()
	{
		// The listener is optional. The GameObject is destroyed either way, which ends this
		// instance once a flow completes.
		if (null != listener_ && !string.IsNullOrEmpty(methodName_))
			listener_.SendMessage(methodName_, SendMessageOptions.DontRequireReceiver);

		GameObject.Destroy (gameObject);
	}

	public void SendUpdateMyGuildInfo(GameObject listener, string methodName, bool isWithMemberData)
	{
		// Both the success and the failure of this request go on to SendGuildAlarm, so the
		// listener is notified only after the alarm list request finishes.
		listener_ = listener;
		methodName_ = methodName;

		StringBuilder param = new StringBuilder(100);
        param.Append("myguild?sid=").Append(FriendManager.instance.myData.sid);
        param.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		param.Append("&isMember=").Append(isWithMemberData ? 1 : 0);

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessMyGuildInfo", "onFailedMyGuildInfo", true, false, true);
	}
	
	/// <summary>
	/// Coroutine form of SendUpdateMyGuildInfo. It yields until GetCoroutine completes, and the
	/// same callbacks continue the chain.
	/// </summary>
	public IEnumerator SendUpdateMyGuildInfoCoroutine(GameObject listener, string methodName, bool isWithMemberData)
	{
		listener_ = listener;
		methodName_ = methodName;
		
		StringBuilder param = new StringBuilder(100);
		param.Append("myguild?sid=").Append(FriendManager.instance.myData.sid);
		param.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		param.Append("&isMember=").Append(isWithMemberData ? 1 : 0);

		yield return WWWUtil.instance.GetCoroutine(param.ToString(), gameObject, "onSuccessMyGuildInfo", "onFailedMyGuildInfo", true, false, true);
	}

	void onSuccessMyGuildInfo(string data)
	{
		ParseGuildInfo(data, false, ref FriendManager.instance.myData.guildData);
		// Passing null and empty keeps the listener_ and methodName_ stored earlier in the flow.
		SendGuildAlarm(null, string.Empty);
	}

	void onFailedMyGuildInfo(string reason)
	{
		// A failure is ignored and the alarm step still runs, so the listener is still reached.
		SendGuildAlarm(null, string.Empty);
	}

	/// <summary>
	/// Requests the member list (isMember=1) and ends directly in SendEndMessage instead of
	/// continuing to the alarm list.
	/// </summary>
	public void SendUpdateMyGuildInfoAll(GameObject listener, string methodName)
	{
		listener_ = listener;
		methodName_ = methodName;

		StringBuilder param = new StringBuilder(100);
        param.Append("myguild?sid=").Append(FriendManager.instance.myData.sid);
        param.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		param.Append("&isMember=").Append(1);

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessMyGuildInfoAll", "onFailedMyGuildInfoAll", true, false, true);
	}

	void onSuccessMyGuildInfoAll(string data)
	{
		ParseGuildInfo(data, false, ref FriendManager.instance.myData.guildData);
		SendEndMessage();
	}

	void onFailedMyGuildInfoAll(string reason)
	{
        // The reason is only logged, and the listener is notified as on success.
        Debug.Log("onFailedMyGuildInfoAll_" + reason);

        SendEndMessage();
	}

	public void SendVisitGuildInfo(int gid)
	{
		// Unlike the my-guild requests, this one leaves listener_ alone and its callbacks never
		// call SendEndMessage, so it does not destroy this object. It goes through CachedGet
		// rather than Get.
		StringBuilder param = new StringBuilder(128);
        param.Append("getguildinfo?sid=").Append(FriendManager.instance.myData.sid);
		param.Append("&gid=").Append(gid);

		WWWUtil.instance.CachedGet(param.ToString(), gameObject, "onSuccessVisitGuildInfo", "onFailedVisitGuildInfo", 900f, false);
	}

	void onSuccessVisitGuildInfo(string text)
	{
		// When GuildMain is open it handles the response itself. Otherwise the response is parsed
		// only when a visit GuildData already exists; if neither holds, the response is dropped.
		if (null != GuildMain.instance)
		{
            GuildMain.instance.onSuccessVisitGuildInfo(text);
		}
		else if(GuildDataManager.Instance._visitGuildData != null)
		{
			// isVisit=true marks every parsed member as a visit entry.
			Instance.ParseGuildInfo(text, true, ref GuildDataManager.Instance._visitGuildData);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Guild, false, -1, null, null);
		}
	}

	void onFailedVisitGuildInfo(string reason)
	{
		if (null != GuildMain.instance)
		{
            GuildMain.instance.onFailedVisitGuildInfo(reason);
		}
		else
		{
			// Clearing the visit data before the popup keeps later callbacks from parsing into a
			// guild that could not be loaded.
			GuildDataManager.Instance._visitGuildData = null;

			// This reason gets a localized message and a different popup target; any other reason
			// is shown raw.
			if (reason == "guild-not-exists")
			{
				PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
			}
			else
			{
				PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
			}
		}
	}

	public void ParseGuildInfo(string text, bool isVisit, ref GuildData guildData)
	{
		// The first pass only pulls "now", because the member and applicant timers need it before
		// the second pass reaches them. "now" has to parse as a long.
		JsonReader reader = new JsonReader(text);
		long now = long.Parse(JsonUtil.GetValue(reader, "now"));
		reader.Close();

		reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				// "members" and "appli_members" go to sub-parsers that consume tokens up to the
				// end of their array. Every other property name goes to the field switch.
				if (JsonUtil.IsPropertyName(reader, "members"))
					ParseMemberList(reader, now, isVisit, ref guildData);
				else if (JsonUtil.IsPropertyName(reader, "appli_members"))
					ParseApplicantList(reader, now, ref guildData);
				else
					ParseGuildInfo(reader, ref guildData);
			}
		}
		reader.Close();
	}

	public void ParseGuildInfo(JsonReader reader, ref GuildData guildData)
	{
		// The reader must be positioned on a property name. Each known name reads its value, and
		// an unknown name reads nothing.
		if (JsonUtil.IsPropertyName(reader, "rank"))
		{
			guildData.rank = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "gmu"))
		{
			guildData.gmu = JsonUtil.GetValueLong(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "cnt"))
		{
			guildData.numOfMember = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "lv"))
		{
			guildData.level = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "stat"))
		{
			guildData.state = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "gp"))
		{
			guildData.point = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "nm"))
		{
			guildData.name = JsonUtil.GetValue(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "guild_notice"))
		{
			guildData.notice = JsonUtil.GetValue(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "guild_intro"))
		{
			guildData.intro = JsonUtil.GetValue(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "autojoin"))
		{
			guildData.join_enable = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "guild_ruby"))
		{
			guildData.guild_ruby = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "shop_level"))
		{
			guildData.shop_level = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "laboratory_level"))
		{
			guildData.laboratory_level = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "monster_grade"))
		{
			guildData.monster.grade = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "monster_exp"))
		{
			guildData.monster.exp = JsonUtil.GetValueInt(reader);
		}
		else if (JsonUtil.IsPropertyName(reader, "gid"))
		{
			int gid = JsonUtil.GetValueInt(reader);
			// For the player's own guild a differing gid goes through ResetGuildData, which stores
			// the new gid and clears cached guild state. For example, a stored gid 12 and a
			// response gid 0 reset everything. For any other GuildData the gid is stored directly.
			if (guildData.isMyGuild())
			{
				if (gid != FriendManager.instance.myData.guildData.gid)
					ResetGuildData(gid);
			}
			else 
				guildData.gid = gid;
		}
	}
	
	public void ParseMemberList(JsonReader reader, long now, bool isVisit, ref GuildData guildData)
	{
		// Token-driven state machine: the array start clears the list, each object start creates a
		// member, properties fill it, and the object end finalizes and adds it.
		GuildMemberData member = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				guildData.member_list.Clear();
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				member = new GuildMemberData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// The master's nickname and the current player's own grade are taken from the
				// members as they are completed.
				if (member.member_grade == (int)GuildGradeType.MASTER)
					guildData.master_name = member.nick;
				if (member.usn == FriendManager.instance.myData.usn)
					guildData.my_grade = member.member_grade;
				// A costume whose character ID does not match the member's character falls back to
				// skin index 0.
				if (CharacterDataManager.GetCharacterIDWithoutSkin(member.skinIdx) != member.character)
					member.skinIdx = 0;

				member.visit = isVisit;

				guildData.member_list.Add(member);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "img_url"))
				{
					member.profileImageUrl = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "member_point"))
				{
					member.member_point = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "nick"))
				{
					member.nick = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "grade"))
				{
					member.grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "member_grade"))
				{
					member.member_grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "ctype"))
				{
					member.character = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
				{
					member.enchant_lv = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "login_dt"))
				{
					member.login_dt = JsonUtil.GetValueLong(reader);
					// The login timer is built from the member's login_dt and the server's now,
					// both read from this response.
					member.login_timer = new TimerData(0,0);
					member.login_timer.Setup(member.login_dt, now);
				}
				else if (JsonUtil.IsPropertyName(reader, "send_dt"))
				{
					// Here Setup takes now first and send_dt second.
					member.friendship_sender.Setup(now, JsonUtil.GetValueLong(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "usn"))
				{
					member.usn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "costume_id"))
				{
					member.skinIdx = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "exchange_count"))
				{
					member.exchange_count = JsonUtil.GetValueInt(reader);
				}
			}
		}

		// Order: higher member_point first; on equal points, the member whose usn equals gmu comes
		// first. For example, A and B both have 100 points and B's usn is gmu, so B sorts before
		// A. Other ties return 0, and List.Sort is not stable, so their order is not fixed.
		long master_usn = guildData.gmu;
		guildData.member_list.Sort(delegate(GuildMemberData lValue, GuildMemberData rValue)
        {
			if (lValue.member_point > rValue.member_point)
				return -1;
			else if (lValue.member_point < rValue.member_point)
				return 1;
			else if (lValue.usn == rValue.usn)
				return 0;
			else if (lValue.usn == master_usn)
				return -1;
			else if (rValue.usn == master_usn)
				return 1;
			else 
				return 0;
		});

		// Ranks are 1-based and follow the sorted order.
		for (int i = 0; i < guildData.member_list.Count; ++i)
		{
			guildData.member_list[i].rank = i + 1;
		}
	}

	public void ParseApplicantList(JsonReader reader, long now, ref GuildData guildData)
	{
		// Same token state machine as ParseMemberList, but applicants are not sorted or ranked.
		ApplicantMemberData member = null;
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
				guildData.applicant_list.Clear();
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				member = new ApplicantMemberData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				if (CharacterDataManager.GetCharacterIDWithoutSkin(member.skinIdx) != member.character)
					member.skinIdx = 0;

				guildData.applicant_list.Add(member);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "img_url"))
				{
					member.profileImageUrl = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "exp"))
				{
					member.exp = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "nick"))
				{
					member.nick = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "grade"))
				{
					member.grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "ctype"))
				{
					member.character = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
				{
					member.enchant_lv = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "login_dt"))
				{
					member.login_timer = new TimerData(0, 0);
					// login_dt is read as an int here, while members read it as a long.
					member.login_timer.Setup(JsonUtil.GetValueInt(reader), now);
				}
				else if (JsonUtil.IsPropertyName(reader, "usn"))
				{
					member.usn = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "costume_id"))
				{
					member.skinIdx = JsonUtil.GetValueInt(reader);
				}
			}
		}
	}

	public void SendRefreshGuildState(GameObject listener, string methodName)
	{
		// Its success ends in SendEndMessage, which destroys this object after notifying the
		// listener. The join flows use this to reach their own refresh callbacks.
		listener_ = listener;
		methodName_ = methodName;
		
		StringBuilder param = new StringBuilder(100);
        param.Append("guildstatusrefresh?sid=").Append(FriendManager.instance.myData.sid);
		
		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessRefreshGuildState", "onFailedRefreshGuildState", true, false, true);
	}
	
	void onSuccessRefreshGuildState(string data)
	{
		// First pass: read "now" alone so the member timers can use it.
		long now = 0;
		{
			JsonReader reader = new JsonReader(data);
			now = long.Parse(JsonUtil.GetValue(reader, "now"));
		}
		
		GuildData guildData = FriendManager.instance.myData.guildData;
		// gid is captured here rather than through ParseGuildInfo's gid branch. It starts as the
		// current gid, so a response without "gid" leaves it unchanged.
		int guildID = guildData.gid;
		{
			JsonReader reader = new JsonReader(data);
			while (reader.Read())
			{
				if (JsonUtil.IsPropertyToken(reader))
				{
					if (JsonUtil.IsPropertyName(reader, "members"))
						ParseMemberList(reader, now, false, ref guildData);
					else if (JsonUtil.IsPropertyName(reader, "laboratory_skills"))
						FriendManager.instance.ParseGuildLabSkillList(reader, ref guildData.laboratory_skills);
					else if (JsonUtil.IsPropertyName(reader, "gid"))
						guildID = JsonUtil.GetValueInt(reader);
					else
						ParseGuildInfo(reader, ref guildData);
				}
			}
		}
		// Called after every refresh, so guild chat is cleared each time. The cache and
		// PlayerPrefs reset runs only when the gid is 0 or has changed.
		ResetGuildData(guildID);
		
		SendEndMessage();
	}
	
	void onFailedRefreshGuildState(string reason)
	{
		// On failure only a popup is shown. SendEndMessage is not called, so the listener is not
		// notified and this object remains.
		PopupUI.instance.ShowOk(reason, null, string.Empty);
	}
	
	/// <summary>Leaves the guild data as for a player with no guild.</summary>
	public void ResetGuildData()
	{
		// Delegates with gid 0, which makes the full reset run.
		ResetGuildData(0);
	}

	public void ResetGuildData(int newGID)
	{
		// Chat is cleared on every call, whether or not the gid changes.
		ChatUI.CleanChatMessages(ChatUI.ChatMode.Guild);
		ChatUI.ResetHashAndLogin ();
		// 로비에서 길드 탈퇴 잔상 캐시된 목록 정보 갱신 
		if(newGID == 0 || FriendManager.instance.myData.guildData.gid != newGID)
		{
			FriendManager.instance.myData.guildData.gid = newGID;


			ResetGuildDataFromSecession();
		}
	}


	void ResetGuildDataFromSecession()
	{
		// Drops cached ranking responses so that lists fetched for the old guild are not shown
		// again.
		for (int i = 0; i < guildResetPacketList.Count; i++)
		{
			WWWUtil.instance.InvalidateCache(guildResetPacketList[i]);
		}

		PlayerPrefs.DeleteKey ( string.Format ("GUILD_BBS_READBOARD_{0}", FriendManager.instance.myData.usn ) );

		// Deletes the per-user build-level keys for indices 0 through 7.
		for(int guildIdx = 0; guildIdx < 8; guildIdx++)
		{
			StringBuilder key = new StringBuilder(64);
			key.AppendFormat( "GUILD_BUILD_LEVEL_{0}_{1}", guildIdx, FriendManager.instance.myData.usn );
			PlayerPrefs.DeleteKey( key.ToString() );
		}

		GuildBuffManager.Instance.Remove(GUILD_BUFF_GROUP.COMMON);

		if(GuildBattle.GuildBattleData.instance != null) { GuildBattle.GuildBattleData.ClearAllGuildBattleData(); }

		FriendManager.instance.myData.captureCsnList.Clear();
	}
	
	public void SendGuildAlarm(GameObject listener, string methodName)
	{
		// A null listener or empty method keeps the values set by an earlier step, which is how
		// the my-guild callbacks continue the chain.
		if (null != listener)
			listener_ = listener;
		if (!string.IsNullOrEmpty(methodName))
			methodName_ = methodName;

		StringBuilder param = new StringBuilder(100);
		param.Append("guildalimlist?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessAlarm", "onFailedAlarm", true, false, true);
	}

	void onSuccessAlarm(string data)
	{
		GuildAlarm alarm = null;

		JsonReader reader = new JsonReader(data);
		while (reader.Read())
		{
			// A match here starts an inner loop that reads the whole alarm array.
			if (JsonUtil.IsPropertyName(reader, "guild_alim"))
			{
				while (reader.Read())
				{
					if (JsonUtil.IsArrayStartToken(reader))
					{

					}
					else if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectStartToken(reader))
					{
						alarm = new GuildAlarm();
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						// Each completed alarm is appended to the static list, and nothing here
						// clears it first, so entries from earlier calls stay.
						guildAlarmList.Add(alarm);
					}
					else if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "guild_name"))
						{
							alarm.guildName = JsonUtil.GetValue(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "alim_type"))
						{
							alarm.type = (GUILDALIM_TYPE)JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "gid"))
						{
							alarm.gid = JsonUtil.GetValueInt(reader);
						}
					}
				}
			}
		}
		reader.Close();

		// The listener is notified after parsing, and the failure path below does the same.
		SendEndMessage();
	}

	void onFailedAlarm(string reason)
	{
		SendEndMessage();
	}

	public void SendGetGuildBattleData(GameObject listener, string methodName)
	{
		listener_ = listener;
		methodName_ = methodName;

		// A player who has not joined a guild makes no request and ends at once.
		if(FriendManager.instance.myData.guildData.hasJoined())
		{
			StringBuilder param = new StringBuilder(100);
			param.Append("getguildbattlepostsready?sid=").Append(FriendManager.instance.myData.sid);
			
			WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessGetGuildBattlePosts", "onFailedGetGuildBattlePosts", true, false, true);
		}
		else
		{
			SendEndMessage();
		}
	}
	
	void onSuccessGetGuildBattlePosts(string data)
	{
		{
			JsonReader reader = new JsonReader(data);
			while(reader.Read())
			{
				// After "detail" is found, the inner loop reads on to the end of the response,
				// handing each "posts" property to ParseAllyPosts.
				if(JsonUtil.IsPropertyName(reader, "detail"))
				{
					while(reader.Read())
					{
						if(JsonUtil.IsPropertyName (reader, "posts"))
						{
							GuildBattle.GuildBattleData.ParseAllyPosts(reader);
						}
					}
				}
			}
		}
		
		SendEndMessage();
	}
	
	void onFailedGetGuildBattlePosts(string error)
	{
		SendEndMessage();
	}
	
	#region - guild join/guild join request 

	public void RequestGuildJoin(int gid)
	{
		// This request does not touch listener_. The outcome is shown by popup, and success
		// continues through SendRefreshGuildState.
		StringBuilder param = new StringBuilder(100);
        param.Append("guildjoin?sid=").Append(FriendManager.instance.myData.sid);
		param.Append("&gid=").Append(gid);

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessGuildJoin", "onFailGuildJoin", true, false, true);
	}

	void onSuccessGuildJoin(string text)
	{
		int gid = 0;
		string name = string.Empty;
		int lv = 0;
		// type defaults to Free, so a response without "autojoin" takes the not-joined branch.
		GuildJoinType type = GuildJoinType.Free; 
		int guild_buff_id = 0;
		long now = 0;
		long guild_buff_end_time = 0;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "gid"))
				{
					gid = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "nm"))
				{
					name = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "lv"))
				{
					lv = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "autojoin"))
				{
					type = (GuildJoinType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "mission_list"))
				{
					MissionManager.UpdateMissionList(reader, true, true);
				}
				else if(JsonUtil.IsPropertyName(reader, "now"))
				{
					now = (int)JsonUtil.GetValueLong(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guild_buff_id"))
				{
					guild_buff_id = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "guild_buff_end_time"))
				{
					guild_buff_end_time = JsonUtil.GetValueLong(reader);
				}
			}
		}
		reader.Close();

        // A Free type in the response gets a message formatted with the guild name.
        if (type == GuildJoinType.Free) // 가입이 안됐을 경우
        {
            StringBuilder message = new StringBuilder(128);
            message.AppendFormat(Localization.Localize("GUILD90"), name);
            PopupUI.instance.ShowOk(message.ToString(), null, string.Empty);
        }
		else
		{
            // On a successful join the visit state is cleared and the basic guild fields are
            // stored locally before the refresh fills in the rest.
            GuildMain.instance.SetVisit(0);
			
			FriendManager.instance.myData.guildData.gid = gid;
			FriendManager.instance.myData.guildData.name = name;
			FriendManager.instance.myData.guildData.level = lv;
			FriendManager.instance.myData.guildData.join_enable = (int)type;

			// The buff is added only when the ID is known to GuildBuffDataManager. An unknown or
			// zero ID adds nothing, while the raid charge reset happens regardless.
			GuildBuffData buffData = GuildBuffDataManager.Instance.GetData( guild_buff_id );
			FriendManager.instance.myData.GuildRaidChargeCountReset();
			if (null != buffData)
				GuildBuffManager.Instance.Add( guild_buff_id, buffData.buff_group, buffData.buff_sub_group, 0, now, guild_buff_end_time, buffData.shop_sn);
			
			// The refresh targets this GameObject, so its SendEndMessage calls
			// onSuccessGuildJoinRefresh here before destroying the object.
			SendRefreshGuildState(gameObject, "onSuccessGuildJoinRefresh");
			
			CyraVan.JoinGuild(FriendManager.instance.myData.guildData);
		}
	}

	void onSuccessGuildJoinRefresh()
	{
		StringBuilder message = new StringBuilder(128);
		// Runs after the refresh has filled guildData, so the popup uses the name now stored.
		message.AppendFormat(Localization.Localize("GUILD42"), FriendManager.instance.myData.guildData.name);
		PopupUI.instance.ShowOk(message.ToString(), gameObject, "MoveToLobby");
	}

	void onFailGuildJoin(string reason)
	{
		// Known server reason codes map to localized messages; any other reason is shown as
		// received.
		if ("over-max-invite-cnt" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD109"), null, string.Empty);
		else if ("guild-waiting-member-full" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD31"), null, string.Empty);
		else if ("guild-member-full" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD30"), null, string.Empty);
		else if ("already-joined-guild" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD32"), null, string.Empty);
        else if ("disabled-join-sameguild-within30" == reason)
            PopupUI.instance.ShowOk(Localization.Localize("GUILD79"), null, string.Empty);
		else if ("dissolution-guild" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, string.Empty);
		else
			PopupUI.instance.ShowOk(reason, null, string.Empty);
	}



	public void RequestGuildJoinRequest(int gid)
	{
		// Asks to be admitted to the guild rather than joining it directly. The flow mirrors
		// RequestGuildJoin.
		StringBuilder param = new StringBuilder(100);
        param.Append("guildmemberapply?sid=").Append(FriendManager.instance.myData.sid);
		param.Append("&gid=").Append(gid);
		
		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessGuildJoinRequest", "onFailGuildJoinRequest", true, false, true);
	}
	
	void onSuccessGuildJoinRequest(string text)
	{
		int gid = 0;
		string name = string.Empty;
		int lv = 0;
		// type defaults to Request here, unlike RequestGuildJoin, so a response without "autojoin"
		// takes the success branch.
		GuildJoinType type = GuildJoinType.Request; 
		
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "gid"))
				{
					gid = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "nm"))
				{
					name = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "lv"))
				{
					lv = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "autojoin"))
				{
					type = (GuildJoinType)JsonUtil.GetValueInt(reader);
				}
			}
		}
		reader.Close();

        if (type == GuildJoinType.Free) // 가입이 안됐을 경우
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD36"), null, string.Empty);
        }
		else
		{
			// Stores the guild fields and refreshes the same way a direct join does, without the
			// buff and raid-charge steps.
			GuildMain.instance.SetVisit(0);
			
			FriendManager.instance.myData.guildData.gid = gid;
			FriendManager.instance.myData.guildData.name = name;
			FriendManager.instance.myData.guildData.level = lv;
			FriendManager.instance.myData.guildData.join_enable = (int)type;
		
			SendRefreshGuildState(gameObject, "onSuccessGuildJoinRequestRefresh");
			
			CyraVan.JoinGuild(FriendManager.instance.myData.guildData);
		}
	}

	void onSuccessGuildJoinRequestRefresh()
	{
		StringBuilder message = new StringBuilder(128);
		// Formats the request-sent message with the guild name stored by the refresh.
		message.AppendFormat(Localization.Localize("GUILD89"), FriendManager.instance.myData.guildData.name);
		PopupUI.instance.ShowOk(message.ToString(), gameObject, "MoveToLobby");
	}

	void onFailGuildJoinRequest(string reason)
	{
        // The same reason mapping as a direct join, plus "already-invited-user".
        if ("disabled-join-sameguild-within30" == reason)
            PopupUI.instance.ShowOk(Localization.Localize("GUILD79"), null, string.Empty);
        else if ("already-joined-guild" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD32"), null, string.Empty);
        else if ("guild-waiting-member-full" == reason)
            PopupUI.instance.ShowOk(Localization.Localize("GUILD31"), null, string.Empty);
		else if ("already-invited-user" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD33"), null, string.Empty);
		else if ("over-max-invite-cnt" == reason)
        	PopupUI.instance.ShowOk(Localization.Localize("GUILD109"), null, string.Empty);
		else if ("dissolution-guild" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, string.Empty);
		else if ("guild-member-full" == reason)
			PopupUI.instance.ShowOk(Localization.Localize("GUILD30"), null, string.Empty);
		else
			PopupUI.instance.ShowOk(reason, null, string.Empty);
	}

	#endregion - guild join/guild join request 
    
    public void SendGuildLabSkillLevelup(int skill_type, int level, GameObject listener, string methodName)
	{
		// The listener is replaced only when both a target and a method name are given; otherwise
		// the earlier values are kept.
		if (null != listener && !string.IsNullOrEmpty(methodName))
		{
			listener_ = listener;
			methodName_ = methodName;
		}
		
		StringBuilder param = new StringBuilder(150);
        param.Append("guildskillup?sid=").Append(FriendManager.instance.myData.sid);
		param.Append("&skill_type=").Append(skill_type);
		param.Append("&next_lv=").Append(level);
		
		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessGuildLabSkillLevelup", "onFailGuildLabSkillLevelup", true, false, true);
	}
	
	void onSuccessGuildLabSkillLevelup(string text)
	{
		int skill_type = 0;
		int level = 0;
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			// Property names are matched without an IsPropertyToken check. The member's ruby and
			// coin are updated from the same response.
			if (JsonUtil.IsPropertyName(reader, "skill_type"))
			{
				skill_type = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "lv"))
			{
				level = JsonUtil.GetValueInt(reader);
			}
            else if (JsonUtil.IsPropertyName(reader, "member_ruby"))
            {
                FriendManager.instance.myData.ruby = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "coin"))
            {
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
            }
        }
		reader.Close();

		// nBeforeLv stays 0 when the skill is new or skill_type is missing. For example, skill 3
		// stored at level 2 and a response lv 3 give nBeforeLv 2 and store 3.
		int nBeforeLv = 0;
		// A skill_type of 0, including an absent one, leaves the dictionary unchanged, but
		// CyraVan.Guild_Laboratory is still called.
		if (0 < skill_type)
		{
			if (!FriendManager.instance.myData.guildData.laboratory_skills.ContainsKey(skill_type))
				FriendManager.instance.myData.guildData.laboratory_skills.Add(skill_type, level);
			else
			{
				nBeforeLv = FriendManager.instance.myData.guildData.laboratory_skills[skill_type];
				FriendManager.instance.myData.guildData.laboratory_skills[skill_type] = level;
			}
		}
		
		CyraVan.Guild_Laboratory(skill_type, level, nBeforeLv);

		// Both UI events are dispatched before the listener is notified.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_GUILD_UPDATE ));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ));
		
		SendEndMessage();
	}
	
	void onFailGuildLabSkillLevelup(string reason)
	{
		// A money shortfall offers a route to the coin shop through an OK/Cancel popup targeting
		// this object.
		if ("not-enough-money" == reason)
		{
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP1"), gameObject, "MoveToCoinShop", string.Empty);
		}
        else if ("not-enough-member-ruby" == reason)
        {
            PopupUI.instance.ShowOk(Localization.Localize("SHOP80"), null, string.Empty);
        }
		else if ("cooltime-levelup" == reason)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_ERROR1"), null, string.Empty);
        }
		else if (GuildBattleFieldDataManager.OnFailCommonError(reason, null, string.Empty))
		{
			Debug.Log(string.Format("OnFailCommonError : {0}", reason));
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, string.Empty);
		}
	}

    #region class

    /// <summary>
    /// One entry of the guild alarm list, filled by onSuccessAlarm from guild_name, alim_type and
    /// gid.
    /// </summary>
    public class GuildAlarm
	{
		public string guildName;
		public GUILDALIM_TYPE type;
		public int gid;
	}
    #endregion class
}
