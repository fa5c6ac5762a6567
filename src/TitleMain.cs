/*
 * Runs the title scene from launch to the first game scene as one long chain of callbacks. The
 * chain goes through zone setup, the version and localization files, the server list, terms and
 * session sign-in, channel login and account checks, the patch download, the splash animation, web
 * notices, server choice, game login, and finally the lobby or the tutorial scene. Most steps hand
 * over by passing a method name as a string to WWWUtil, PopupUI or PlatformPlugins, so renaming a
 * handler breaks the chain without a compile error. State is shared through instance flags and
 * through static holders such as SharedData, ServerInfo and TManager<GameConfig>. Start has to run
 * first, because it clears the previous session and points the patch manager's events at this
 * object.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using static Plugins;
using LitJson;
using GuildBattle;
using static SummonsData;
using Monster;

/// <summary>
/// Scene component whose private handlers are mostly reached by name from network, popup and
/// platform callbacks, not through direct calls in this class.
/// </summary>
public class TitleMain: MonoBehaviour
{
	/**
	 @Widget
	 @link labelProgress
	 @hide
	 */
	public UILabel labelProgress;
	/**
	 @Widget
	 @link button
	 @hide
	 */
	public UIButton button;

	/**
	 @Widget
	 @link touchObj
	 @hide
	 */
	public GameObject touchObj;

	/**
	 @Widget
	 @link biObj
	 @hide
	 */
	public GameObject biObj;

	/**
	 @Widget
	 @link nicknamePanel
	 @hide
	 */
	public GameObject nicknamePanel;
	/**
	 @Widget
	 @link nicknameInput
	 @hide
	 */
	public UIInput nicknameInput;
	/**
	 @Widget
	 @link versionLabel
	 @hide
	 */
	public UILabel versionLabel;

	/**
	 @Widget
	 @link appleLoginButton
	 @hide
	 */
	public GameObject appleLoginButton;

	/**
	 @Widget
	 @link kakaoLoginButton
	 @hide
	 */
	public GameObject kakaoLoginButton;

	/**
	 @Widget
	 @link guestLoginButton
	 @hide
	 */
	public GameObject guestLoginButton;

	/**
	 @Widget
	 @link noticePanel
	 @hide
	 */	
	public NoticePanel noticePanel;

	/**
	 @Widget
	 @link uiServerList
	 @hide
	 */		
	public ServerListUI uiServerList;

	/**
	 @Widget
	 @link uiOnceServerList
	 @hide
	 */	
	public ServerListOnceUI uiOnceServerList;

	/**
	 @Widget
	 @link labelPatchProgress
	 @hide
	 */
	public UILabel labelPatchProgress;

	/**
	 @Widget
	 @link progressSlider
	 @hide
	 */
	public GameObject progressSlider;
	/// <summary>
	/// Two bars used while patching: sliderProgressFiles shows finished files divided by
	/// totalFileCount_, and sliderProgressDownload shows the raw value from the patch manager's
	/// download progress event.
	/// </summary>
	public UISlider sliderProgressFiles;
	public UISlider sliderProgressDownload;
	/// <summary>
	/// The toon viewer is opened at most once per scene through CheckWebviewToon; btnWebtoonSkip is
	/// shown only when patching ends while the viewer is still open.
	/// </summary>
	public ToonViewer toonViewer;
	public GameObject btnWebtoonSkip;

	/**
	 @var _maintainNoticeUI
	 @brief  점검안내UI
	 */
	public MaintenanceNotice _maintainNoticeUI;

	/// <summary>
	/// Guards connect against re-entry; only onLoginFail and SendCreate clear it, so a successful
	/// login leaves it set for the rest of the scene.
	/// </summary>
	private bool mIsConnecting=false;
	/// <summary>
	/// Set when FriendManager.AddUser rejects the local user data; onFriendsComplete then shows
	/// ERROR6 and logs the channel out instead of starting the patch.
	/// </summary>
	private bool mKakaoLoginWarning=false;
	private string mNickname;
	/// <summary>
	/// Filled from the "notice" field of the version list. A non-empty value sends
	/// CheckMaintenanceFlag down the maintenance path, and the value is also the fallback popup
	/// text.
	/// </summary>
	private string mDefaultMaintenanceMsg = string.Empty;

	/// <summary>
	/// Written by onSuccessVersion and read by CheckVersionError; when a key is empty the fixed
	/// PATCH11 or PATCH12 text is shown instead.
	/// </summary>
	private string mVersionErrorMsgKey;
	private string mLowVersionErrorMsgKey;
	private float mMinVersion;
	private float mMaxVersion;


	/// <summary>
	/// The game starts after the patch only once mPatchEnded is true and either the toon viewer is
	/// closed or mWaitForToonCheck has been set by the 140 second WaitToon timer.
	/// </summary>
	private bool mWaitForToonCheck = false;
	private bool mPatchEnded = false;
	/// <summary>
	/// True only when connect was given a nickname, so onLoginSuccess sends the registration event
	/// for new accounts only.
	/// </summary>
	private bool registration = false;
	private bool mCheckToonOpenable = true;
	private readonly string PERMISSION_RECORD_AUDIO = "android.permission.RECORD_AUDIO";
	/// <summary>
	/// Hides every panel that later steps reveal one by one, and resets the image and texture
	/// caches left by a previous session before Start runs.
	/// </summary>
	void Awake()
	{
		nicknamePanel.SetActive(false);
		FriendManager.instance.myData.ResetGuildData();

		GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.Reset();
		GlobalReferencingMonoBehaviour<TextureDownloader>.Instance.Reset();
		uiServerList.gameObject.SetActive(false);
		uiOnceServerList.gameObject.SetActive(false);

		progressSlider.SetActive(false);
		toonViewer.Close();
		btnWebtoonSkip.SetActive(false);
	}

	/// <summary>
	/// Clears all login flags and shared session data so that returning to the title from in-game
	/// behaves like a fresh launch, then begins the chain with SetZone.
	/// </summary>
	void Start()
	{
		TManager<GameConfig>.Instance.isKakaoLogined = false;
		TManager<GameConfig>.Instance.isAppleLogined = false;
		TManager<GameConfig>.Instance.isGuestLogined = false;
		if(TManager<GameConfig>.Instance.bgmVolume > 0)
		{
			AudioClip ac = Resources.Load("sound/Title_BGM") as AudioClip;
			AudioManager.PlayBGM(ac, true);
		}

		PlatformPlugins.instance.StartTitle();

		GuildBattleData.ClearAllGuildBattleData();
		SharedData.Reset();
		SharedData.stageIndex = -1;

		SharedData.isConnected = true;
		SharedData.isEnteredFromTitle = true;
		SharedData.isMonthlyFinishRemindTooltip = true;
		SharedData.isAbleAutoEnchantCharHistory = true;

		SharedData.unlockedStageTheme = StageTheme.None;
		SharedData.clearRewardNoticeType= ClearRewardNoticeType.None;
		SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;
		SharedData.autoPlay = true;
		SharedData.friendAutoSelect = true;
		SharedData.prevItemInfo = 0;
		SharedData.unlockPopupList.Clear();
		SharedData.missionShortcut_.Clear();
		SharedData.mainQuestMissionId = 0;
		SharedData.isNewAwake = false;
		SharedData.summonExclusiveCache.Clear();
		CharacterDataManager.Reset();

		ServerInfo.InvalidateLoginHash();

		WWWUtil.ClearCache();

		// All patch manager events are assigned with = and not +=, so each one replaces any
		// handler left on the singleton by an earlier title scene.
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventPatchStart         = OnPatchStarted;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventPatchEnd           = OnPatchEnded;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventDownloadStart      = OnPatchDownloadStarted;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventDownloadEnd        = OnPatchDownloadEnded;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventDownloadProgress   = OnPatchDownloadProgress;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventFailedDownload     = OnPatchDownloadNetworkFailed;
		GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.OnEventOpenToonViewer     = OnOpenToonViewer;

		// Table data is destroyed here so that the patch about to run can load fresh tables.
		DataManagerHelper.Instance.DestructionAll();
		DataTable.DestroyAll();
		
		button.isEnabled = false;

		touchObj.SetActive(false);

		if(PlatformPlugins.instance.IsHotfixBuild())
			versionLabel.text += "[HOTFIX]";

		// Rewinds and hides the splash object so PlayBI can run it from the start after the patch.
		ResetBI();
		
		HideChannelLoginButtons();

		CheckPermission();

		// Example: a dist build, or any build with configKakaoBilling set, uses zone "real"; every
		// other build uses "dev". The chain continues in onSetZoneComplete.
		string serverZone = (PatchSystem.PatchInfo.PATCH_TARGET_DIST || DevSupportPanel.configKakaoBilling )? "real":"dev";
		PlatformPlugins.instance.SetZone(serverZone, serverZone);
	}

	/// <summary>
	/// Reached once the zone is set. The assignment replaces the whole label text, including a
	/// "[HOTFIX]" suffix added in Start.
	/// </summary>
	private void onSetZoneComplete() {
		Debug.Log("[TITLE_MAIN] onSetZoneComplete!!");
		versionLabel.text = mVersionInfo;
		LoadVersionList();
	}

	/// <summary>
	/// Example: bundle version "1.5" on a DEV target gives "v1.5[DEV]", on QA it gives "v1.5[QA]",
	/// and otherwise it gives "v1.5".
	/// </summary>
	private string mVersionInfo {
		get {
			if (PatchSystem.PatchInfo.PATCH_TARGET_DEV)
			{
				return string.Format("{0}{1}{2}", "v", PlatformPlugins.instance.GetBundleVersion(), "[DEV]");
			}
			else if (PatchSystem.PatchInfo.PATCH_TARGET_QA)
			{
				return string.Format("{0}{1}{2}", "v", PlatformPlugins.instance.GetBundleVersion(), "[QA]");
			}
			else
			{
				return string.Format("{0}{1}", "v", PlatformPlugins.instance.GetBundleVersion());
			}
		}
	}

	void Update()
	{
		// On Android the back key arrives as KeyCode.Escape, so pressing back anywhere on the
		// title opens the platform exit dialog.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlatformPlugins.instance.ShowExit();
		}
	}

	/// <summary>
	/// Only in the dev zone: when qa_bundle is on, it stores an empty string so that the
	/// QA_BUNDLE_ROUTE key exists; otherwise it deletes the key. The stored value is never read
	/// here, only whether the key is present.
	/// </summary>
	void SaveBundleRoute()
	{
		if( PlatformPlugins.instance.isDevZone ) {
			if( ServerInfo.qa_bundle )
				PlayerPrefs.SetString(CommonConst.QA_BUNDLE_ROUTE, string.Empty);
			else
				PlayerPrefs.DeleteKey(CommonConst.QA_BUNDLE_ROUTE);
		}
	}

	/// <summary>
	/// Builds the login query and sends it. The button and the touch area stay disabled until a
	/// later step turns them back on, so the player cannot start a second login.
	/// </summary>
	void connect(string nickname = null)
	{
		if (mIsConnecting)
			return;

		mIsConnecting = true;
		registration=false;

		button.isEnabled = false;
		touchObj.SetActive(false);
		labelProgress.text = Localization.Localize("TITLE4");
		Plugins.thirdparty.CrashReportSetUsername(FriendManager.instance.myData.pid);
		SaveBundleRoute();
		// Example query: "login?pid=P&token=T&nick=N&ver=1.5&platform=...&storetype=...&cookie=".
		// The kk_id and img_url pairs are added only for channel 1 logins, and the profile image
		// url is AES encrypted first.
		StringBuilder sb = new StringBuilder(128);
		sb.Append("login?pid=").Append(FriendManager.instance.myData.pid);
		if(TManager<GameConfig>.Instance.isKakaoLogined)
		{
			sb.Append("&kk_id=").Append(FriendManager.instance.myData.kakaoUserData.userid);
			sb.Append("&img_url=").Append(CryptUtil.AESEncrypt(FriendManager.instance.myData.kakaoUserData.profile_image_url));
		}
		sb.Append("&token=").Append(PlatformPlugins.instance.GetGameToken());

		// The nickname is URI escaped, so spaces or non-ASCII letters do not break the query
		// string.
		if(string.IsNullOrEmpty(nickname) == false)
		{
			sb.Append("&nick=");
			sb.Append(CommonUtil.EscapeUriString(nickname));

			registration=true;
		}

		sb.Append("&ver=");     sb.Append(PlatformPlugins.instance.GetBundleVersion());
		sb.Append("&platform="); sb.Append(PlatformPlugins.instance.GetPlatformName());
		sb.Append("&storetype="); sb.Append(PlatformPlugins.instance.GetStoreName());
		sb.Append("&cookie=");  sb.Append( string.Empty);

		// Results arrive by method name in onLoginSuccess or onLoginFail.
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onLoginSuccess", "onLoginFail", true, false, true);
	}

	// 로그인 조인시 받은 SID 는 Data 변경요청시 사용됨.
	private void GetLoginSID(string packetResult)
	{
		int findSIDStart;

		findSIDStart = packetResult.IndexOf("\"sid\":\"");
		if(findSIDStart != -1)
		{
			findSIDStart += "\"sid\":\"".Length;
			int keyLength = packetResult.IndexOf('\"', findSIDStart) - findSIDStart;
			FriendManager.instance.myData.sid = packetResult.Substring(findSIDStart, keyLength);
		}

		Debug.Log("TitleMain::GetLoginSID ==> {0}".Fmt(FriendManager.instance.myData.sid));
	}

	/// <summary>
	/// Hands the login response to FriendManager, collects every friend's playerID, records the
	/// login events, and then requests the friend list. The chain continues in
	/// onFriendsListSuccess, then game settings, then the invite list, then the lobby.
	/// </summary>
	void onLoginSuccess(string text)
	{
		// Drops the security token that ParseSertToken set from the notice response; it is only
		// needed for the login request.
		PlatformPlugins.instance.ReleaseSecurityToken();
		FriendManager.instance.Login(text);
		// 카카오 프랜드 등록.
		labelProgress.text = Localization.Localize("TITLE5");
		List<string> ids = new List<string>();
		UserData[] friends = FriendManager.instance.GetFriendList();
		foreach(UserData f in friends)
		{
			ids.Add(f.kakaoUserData.playerID);
		}

		SingularSDK.SetCustomUserId(FriendManager.instance.myData.pid);
		if(registration)
			SingularSDK.Event("registration", "user_id", FriendManager.instance.myData.pid);

		SingularSDK.Event("login_complete", "user_id", FriendManager.instance.myData.pid);
		SingularSDK.Event("login_complete", "create_nickname", FriendManager.instance.myData.nick);

		GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.StartFriendList(ids, gameObject, "onFriendListSuccess", false);

		SummonsDataManager.Reset();

		// 신규 계정 등록 시에는 게임 pid 로 bi 기록.
		PlatformPlugins.instance.SetBeforeLoginPID(FriendManager.instance.myData.pid);
	}

	/// <summary>
	/// Maps each server error string to a popup. Nickname errors reopen the nickname panel so that
	/// ClickCreate can retry, and most other errors reload the title from the popup's OK.
	/// </summary>
	void onLoginFail(string error)
	{
		mIsConnecting = false;
		if("low-version" == error)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PATCH11"), gameObject, "OpenMarket");
		}
		else if("login-withdraw" == error)
		{
			// OK cancels the pending withdrawal and offers to connect again; Cancel unregisters
			// the channel account.
			PopupUI.instance.ShowOkCancel(Localization.Localize("CONFIG8"), gameObject, "SendWithdrawCancel", "SendUnregister");
		}
		else if("login-already-exist-nick" == error)
		{
			nicknamePanel.SetActive(true);
			PopupUI.instance.ShowOk(Localization.Localize("TITLE6"), null, string.Empty);
		}
		else if("login-input-nick" == error)
		{
			nicknamePanel.SetActive(true);
		}
		else if("login-bad-nick" == error)
		{
			nicknamePanel.SetActive(true);
			PopupUI.instance.ShowOk(Localization.Localize("TITLE7"), null, string.Empty);
		}
		else if(error == "service-closed")
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR206"), ServerInfo.server_name), gameObject, "LoadTitle");
		}
		//인증 실패 에러 
		else if(IsMobileAuthFailError(error))
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR207"), error), gameObject, "LoadTitle");
		}
		//로그인 막힘
		else if(error.Contains("login-blocked"))
		{
			// Example: "login-blocked:12345" splits into "login-blocked" and "12345", and the
			// positive number is shown as a local date in ERROR266. A missing or non-positive
			// number falls back to the ERROR30 text.
			string[] splitMessage = error.Split(new string[]{":"}, StringSplitOptions.RemoveEmptyEntries);
			if(splitMessage.Length > 1)
			{
				long utcReleaseTime = 0;
				if(long.TryParse(splitMessage[1], out utcReleaseTime) && utcReleaseTime > 0)
				{
					string strUtcReleaseTime = TimerManager.GetDateString(TimerManager.GetLocalDate(utcReleaseTime), "yyyy.MM.dd HH:mm:ss");
					string finalMsg = string.Format(Localization.Localize("ERROR266"), strUtcReleaseTime);
					PopupUI.instance.ShowOk(finalMsg, gameObject, "LoadTitle");
				}
				else
				{
					PopupUI.instance.ShowOk(Localization.Localize("ERROR30"), gameObject, "LoadTitle");
				}
			}
			else
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR30"), gameObject, "LoadTitle");
			}
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"),error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Returns true only for the seven exact session and token error codes listed; any other
	/// string, including similar ones, falls through to the generic ERROR4 popup.
	/// </summary>
	private bool IsMobileAuthFailError(string error)
	{
		if("ERR_SESSION" == error || "ERR_PROTOCOL" == error ||
		   "ERR_SYSTEM" == error || "ERR_INVALID_DATA_FORMAT" == error ||
		   "ERR_NOT_EXIST_GAMETOKEN" == error || "ERR_NOT_LATEST_GAMETOKEN" == error ||
		   "ERR_INVALID_GAMECODE_OR_PID" == error)
		{
			return true;
		}
		return false;
	}

	void onFriendListSuccess()
	{
		SendGameSettings();
	}

	/// <summary>
	/// The success callback is a delegate, not a method name. onSuccessGameSettings applies the
	/// response and then requests the invite list.
	/// </summary>
	void SendGameSettings()
	{
		GameSettings.instance.SendGameSettings(new WWWEventDelivery.WWWUtilEventDelegateFunc(onSuccessGameSettings), true);
	}

	void onSuccessGameSettings(string data)
	{
		GameSettings.instance.SetGameSettings(data, true);
		SendInviteKakaoFriendsList();
	}

	void MoveToLobby()
	{
		labelProgress.text = Localization.Localize("TITLE_START");
		StartCoroutine(LoadLevel());
	}

	/// <summary>
	/// OK on the success popup calls ClickConnect, so the player goes back through the notice
	/// request and logs in again.
	/// </summary>
	void SendWithdrawCancel()
	{
		string query = "withdrawcancel?pid=" + PlatformPlugins.instance.GetPlayerID();
		WWWUtil.instance.Get(query, gameObject, "onSuccessWithdrawCancel", "LoadTitle", true, false, true);
	}

	void onSuccessWithdrawCancel()
	{
		CyraVan.WithdrawCancel();
		PopupUI.instance.ShowOk(Localization.Localize("CONFIG10"), gameObject, "ClickConnect");
	}

	/**
	 @brief 카카오 언리스터 fn_제거
	 */
	void SendUnregister()
	{
		PlatformPlugins.instance.KakaoUnregister(false);
	}

	void SendKakaoLogout()
	{
		Debug.Log("SendKakaoLogout()");
		PlatformPlugins.instance.LogoutChannel(1);
		TManager<GameConfig>.Instance.isKakaoLogined = false;
	}

	/// <summary>
	/// Loads mission and voice tables and waits one second. It then compares the stored "VERSION"
	/// preference with the current bundle version and writes the current one back, so the intro
	/// movie is triggered only by a first launch or a version change.
	/// </summary>
	IEnumerator LoadLevel()
	{
		MissionManager.LoadMissionData();
		Monster.CharacterVoiceAssetNameTable.instance.Load();
		MissionManager.SetLoginUpdateMission();
		yield return new WaitForSeconds(1f);

		string curVersion = PlatformPlugins.instance.GetBundleVersion();
		string prevVersion = PlayerPrefs.GetString("VERSION");
		bool bHasKey = PlayerPrefs.HasKey("VERSION");
		PlayerPrefs.SetString("VERSION", curVersion);

		// Example: stored "1.4" and current "1.5", or no stored key at all, plays the movie; a
		// stored "1.5" goes straight to the next scene.
		if (bHasKey && curVersion == prevVersion)
			SwitchNextScene();
		else
			MoviePlay();
	}

	/// <summary>
	/// The scene switch is called right after Play, with no wait for the movie to end.
	/// </summary>
	void MoviePlay()
	{
		PlayMovie.Play("movie/intro7.mp4");
		SwitchNextScene();
	}

	/// <summary>
	/// Removes the listener only when the finished video is the intro video and the event manager
	/// exists, so events for other videos leave it registered.
	/// </summary>
	void OnStartMovieViewEnd(CustomEventObj evt)
	{
		string videoId = evt.arguments ["videoId"].ToString();
		if (ServerInfo.intro_youtube_videoId.Equals (videoId) && GlobalReferencingMonoBehaviour<EventManager>.IsCreated ()) {
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener (CustomEventObj.EVENT_YOUTUBE_VIEW_END, gameObject);
		}
		SwitchNextScene ();
	}

	/// <summary>
	/// A player who has not cleared the stage tutorial is sent into sceneBase on stage 0 with
	/// virtual pad mode 1 and the tutorial character; everyone else goes to lobby_main.
	/// </summary>
	void SwitchNextScene()
	{
		if(FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.STAGE))
		{
			SceneManager.ChangeScene("lobby_main", true);
		}
		else
		{
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.STAGE);            
			SharedData.stageIndex = 0;// 0스테이지는 튜토리얼로 간주
			TManager<GameConfig>.Instance.IsVirtualPad = 1; // 튜토리얼은 조이스틱 모드로 시작
			FriendManager.instance.SetStartTutorialCharacter();
			SceneManager.ChangeScene("sceneBase", true);
		}
	}

	/// <summary>
	/// Lets the player leave the toon viewer once patching has ended, without waiting for the 140
	/// second timer.
	/// </summary>
	private void ClickSkipWebtoon() {
		toonViewer.Close();
		btnWebtoonSkip.SetActive(false);
		labelPatchProgress.text = string.Empty;
		progressSlider.SetActive(false);

		StartGame();
	}

	/// <summary>
	/// Trims the input and ignores it if empty. A valid name is kept in mNickname until the
	/// confirmation popup's OK calls SendCreate.
	/// </summary>
	void ClickCreate()
	{
		string temp = nicknameInput.value.Trim();
		if(string.IsNullOrEmpty(temp))
		{
			return;
		}
		int ret = CheckValidNickname(temp);
		if(ret == 0)
		{
			mNickname = temp;

			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("TITLE10"), temp), gameObject, "SendCreate", string.Empty);
		}
		else
		{
			// The negative result code becomes the localization key: -7 gives TITLE7, -8 gives
			// TITLE8, -9 gives TITLE9 and -11 gives TITLE11.
			PopupUI.instance.ShowOk(Localization.Localize("TITLE" + -ret), null, string.Empty);
		}
	}

	/// <summary>
	/// Clears mIsConnecting before calling connect, because connect returns at once while that flag
	/// is set.
	/// </summary>
	void SendCreate()
	{
		nicknamePanel.SetActive(false);
		mIsConnecting = false;

		connect(mNickname);
	}

	/// <summary>
	/// Returns 0 for a valid name or a negative code for the first rule broken. Letters in upper or
	/// lower case and decimal digits weigh 1, accepted OtherLetter characters weigh 2, and every
	/// other category, including surrogates, spaces and punctuation, is rejected with -8.
	/// </summary>
	int CheckValidNickname(string nickname)
	{
		// 욕설 체크
		if(CommonUtil.CheckSlang(nickname))
		{
			return -7;
		}
		
		int engLength = 0;// 유니코드 기준 high surrogate 문자의 길이는 4바이트이므로 주의!
		int oneCount = 0; //1바이트 char의 개수
		char[] charArray = nickname.ToCharArray();
		foreach(char c in charArray)
		{
			UnicodeCategory cate = Char.GetUnicodeCategory(c);
			switch(cate)
			{
			case UnicodeCategory.UppercaseLetter:
			case UnicodeCategory.LowercaseLetter:
			case UnicodeCategory.DecimalDigitNumber:
				++engLength;
				++oneCount;
				break;
				
			// A character of this category is rejected with -11 when CheckKoreanCharacter returns
			// false, that is, when it appears in the TITLE12 text.
			case UnicodeCategory.OtherLetter:
				if (! CheckKoreanCharacter(c))
					return -11;	// 현재 폰트에 없는 글자 입력

				++engLength;
				oneCount += 2;
				break;
				
			default:
				return -8;
			}
		}
		
		// Example: "a1" has 2 characters and weight 2, so it passes. Seven OtherLetter characters
		// weigh 14 and pass, while eight weigh 16 and fail with -9, as does a single character.
		if(engLength < 2)
		{
			return -9;
		}
		
		if(oneCount > 14)
		{
			return -9;
		}
		return 0;
	}

	/// <summary>
	/// Returns false as soon as c matches any character of the localized TITLE12 string, and true
	/// otherwise; an empty TITLE12 therefore accepts every character.
	/// </summary>
	private bool CheckKoreanCharacter(char c)
	{
		string allowCharacter = Localization.Localize("TITLE12");
		char[] array = allowCharacter.ToCharArray();
		foreach(char a in array)
		{
			if(c == a)
			{
				return false;
			}
		}
		return true;
	}
	
	void ResetBI()
	{
		Animation aniComponent = biObj.GetComponent<Animation>();
		if (aniComponent != null) 
		{
			aniComponent.Rewind();
		}
		biObj.SetActive(false);
	}

	/// <summary>
	/// The splash end is handled in OnBIPlayEnded, which opens the web view step.
	/// </summary>
	void PlayBI()
	{
		biObj.SetActive(true);

		Animation aniComponent = biObj.GetComponent<Animation>();
		if (aniComponent != null) 
		{
			aniComponent.Play();
		}

		AudioManager.PlaySFX("BI_sound", 0f, false);
	}

	/// <summary>
	/// CheckVersionError writes today's ticks under this same "VersionLowError" key, which is how
	/// the soft update popup is limited per day.
	/// </summary>
	bool VersionLowErrorPopupIsOpenable()
	{
		return CommonUtil.IsDailyOpenableWithKey("VersionLowError");
	}


// 친구초대-유료버전
	/**
	 @~korean
	 @brief 친구 초대 목록 요청
	 */
	void SendInviteKakaoFriendsList()
	{
		// Requires the sid from the login response, so it must run after onLoginSuccess; a failure
		// reloads the title.
		string query = "getinvitekakao?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(query, gameObject, "onSuccessInviteKakaoFriendsList", "LoadTitle", true, false, true);
	}

	/**
	 @~korean
	 @brief 친구 초대 목록 수신
	 @param text
	 */
	void onSuccessInviteKakaoFriendsList(string text)
	{
		FriendManager.instance.InvitedKakaoFriendsList(text);
		MoveToLobby();
	}

// 채널로그인 처리
	private void ShowChannelLoginButtons()
	{
		Debug.Log("[TITLE_MAIN] ShowChannelLoginButtons");
		labelProgress.text = string.Empty;

		try
		{
			// Only the channel 1 button is offered, and it is moved to local Y 80. The catch logs
			// a missing inspector link instead of stopping the title flow.
			kakaoLoginButton.SetActive(true);
			appleLoginButton.SetActive(false);
			guestLoginButton.SetActive(false);
			CommonUtil.SetLocalPositionY(kakaoLoginButton, 80f);
		}
		catch(Exception ex)
		{
			Debug.LogError(string.Format("LoginButton Link Error {0}", ex));
		}
	}

	private void HideChannelLoginButtons()
	{
		Debug.Log("[TITLE_MAIN] HideChannelLoginButtons");
		try
		{
			kakaoLoginButton.SetActive(false);
			guestLoginButton.SetActive(false);
			appleLoginButton.SetActive(false);
		}
		catch(Exception ex)
		{
			Debug.LogError(string.Format("LoginButton Link Error {0}", ex));
		}
	}

	[NGUIEventHandler]
	private void ClickKakaoLogin()
	{
		login(GameDefines.LOGIN_CHANNEL_TYPE.KAKAO);
	}

	[NGUIEventHandler]
	private void ClickAppleLogin()
	{
		login(GameDefines.LOGIN_CHANNEL_TYPE.APPLE);
	}

	[NGUIEventHandler]
	private void ClickKakaoGuestLogin()
	{
		PopupUI.instance.ShowOkCancel(Localization.Localize("LOBBY12"), gameObject, "SendKakaoGuestLogin", "ShowChannelLoginButtons");
	}

	/// <summary>
	/// Ignores the call while a previous channel check is still pending. It stores the chosen
	/// button in the mSelectButton flags and asks the platform for the current channel;
	/// onCheckLoginChannel then runs ManualChannelLogin.
	/// </summary>
	public void login(GameDefines.LOGIN_CHANNEL_TYPE type)
	{
		if(postProcessChannelLogin != null)
			return;

		mSelectButtonGuest = type == GameDefines.LOGIN_CHANNEL_TYPE.GUEST;
		mSelectButtonKakao = type == GameDefines.LOGIN_CHANNEL_TYPE.KAKAO;
		mSelectButtonApple = type == GameDefines.LOGIN_CHANNEL_TYPE.APPLE;

		FriendManager.instance.Clear();
		HideChannelLoginButtons();
		postProcessChannelLogin = ManualChannelLogin;
		PlatformPlugins.instance.CheckLoginChannel();
	}

	/// <summary>
	/// Holds the step to run after the platform reports the login channel: AutoChannelLogin after
	/// session sign-in, ManualChannelLogin after a button press. Null means no check is pending.
	/// </summary>
	CallbackVoidFunc postProcessChannelLogin = null;
	/// <summary>
	/// The stored step is cleared after it runs, which lets login accept the next button press.
	/// </summary>
	private void onCheckLoginChannel(string result)
	{
		Debug.Log("[TITLE_MAIN] onCheckLoginChannel : " + result);

		SetChannelStatusForAOS(result);

		if (postProcessChannelLogin != null)
		{
			postProcessChannelLogin();
			postProcessChannelLogin = null;
		}
	}

	/// <summary>
	/// Skips the channel check and uses the local id from ReadLocalUserID, then goes straight to
	/// the patch.
	/// </summary>
	private void SetChannelStatusForEditor(string value)
	{
		ReadLocalUserID();
		StartPatch();
		postProcessChannelLogin = null;
	}

	private void SetChannelStatusForIOS(string value)
	{
		Debug.Log(string.Format("SetChannelStatusForIOS : value {0}", value));
		SetChannelStatus(value);
	}

	private void SetChannelStatusForAOS(string value)
	{
		Debug.Log(string.Format("SetChannelStatusForAOS : value {0}", value));
		SetChannelStatus(value);
	}

	// kakao:1, apple:2, guest:3
	private void SetChannelStatus(string value)
	{
		// Example: "1" sets only the channel 1 flag and "2" only the channel 2 flag, while "3" or
		// any other number except -1 sets the guest flag. A non-number or -1 leaves all three
		// flags unchanged.
		int type = -1;
		if (!int.TryParse(value, out type))
		{
			Debug.LogError("연결 타입 값으로 받아야 함.");
			return;
		}
		if(type == -1)
		{
			Debug.LogError("현재 연결된 채널이 없습니다.");
			return;
		}

		TManager<GameConfig>.Instance.isKakaoLogined = type == 1;
		TManager<GameConfig>.Instance.isAppleLogined = type == 2;
		TManager<GameConfig>.Instance.isGuestLogined = !TManager<GameConfig>.Instance.isKakaoLogined && !TManager<GameConfig>.Instance.isAppleLogined;
	}

	/**
	 @brief 카카오, 애플, 게스트 로그인이 선행으로 연결되어 있는지 검사한다.
	*/
	private void AutoChannelLogin()
	{
		// An already linked channel 1 or 2 skips the buttons and continues with the friend list
		// step; otherwise the player has to pick a button.
		if (TManager<GameConfig>.Instance.isKakaoLogined || TManager<GameConfig>.Instance.isAppleLogined)
		{
			// 카카오 로그인이 되어있으면 '자동'으로 친구 목록을 얻어낸다.
			LoadKakaoFreindList();
		}
		else
		{
			// 아무것도 연결 된 것이 없다면 버튼을 보여준다.
			ShowChannelLoginButtons();
		}
	}

	/// <summary>
	/// Resets the three flags so that the button pressed decides the login, overriding what
	/// SetChannelStatus just set. Guest login connects no channel and goes straight to
	/// onFriendsComplete.
	/// </summary>
	private void ManualChannelLogin()
	{
		Debug.Log("ManualChannelLogin()");
		labelProgress.text = Localization.Localize("TITLE1");

		TManager<GameConfig>.Instance.isKakaoLogined = false;
		TManager<GameConfig>.Instance.isAppleLogined = false;
		TManager<GameConfig>.Instance.isGuestLogined = false;

		if(mSelectButtonKakao)
		{
			TManager<GameConfig>.Instance.isKakaoLogined = true;
			PlatformPlugins.instance.ConnectToChannel(1, OnSuccessConnectToChannel, OnFailedConnectToChannel);
		}
		else if(mSelectButtonApple)
		{
			TManager<GameConfig>.Instance.isAppleLogined = true;
			PlatformPlugins.instance.ConnectToChannel(2, OnSuccessConnectToChannel, OnFailedConnectToChannel);
		}
		else
		{
			if(mSelectButtonGuest)
				TManager<GameConfig>.Instance.isGuestLogined = true;
			onFriendsComplete(string.Empty);
		}
	}

	/// <summary>
	/// Only channel 1 fetches local user data from the platform; channel 2 and guest go straight to
	/// onFriendsComplete with an empty list.
	/// </summary>
	private void LoadKakaoFreindList()
	{
		if(TManager<GameConfig>.Instance.isKakaoLogined)
		{
			labelProgress.text = Localization.Localize("TITLE2");
			PlatformPlugins.instance.KakaoLocalUser(true, null);
		}
		else
		{
			onFriendsComplete(string.Empty);
		}
	}

	#region 채널 연결정보 결과
	/**
	 @~korean
	 @brief 채널 연결 정보 확인
	 */
	private void OnSuccessConnectToChannel(string result)
	{
		// An empty result is treated as no linked account and the flow continues to the friend
		// list. Otherwise the returned playerID becomes the game pid and both game servers are
		// queried for it.
		Debug.Log("[TITLE_MAIN] OnSuccessConnectToChannel : " + result);

		if(string.IsNullOrEmpty(result))
		{
			Debug.Log("[TITLE_MAIN] OnSuccessConnectToChannel result is Empty");
			onFriendsComplete(string.Empty);
			return;
		}

		var data = JsonMapper.ToObject<Monster.NativeResult.Success_ConnectToChannel>(result);

		if(data == null)
		{
			Debug.LogError("result is Error");
			return;
		}

		FriendManager.instance.myData.pid = data.playerID;
		SendPacket_CheckRegistedPID();
	}

	/**
	 @~korean
	 @brief 채널 연결 정보 확인
	 */
	private void OnFailedConnectToChannel(string result)
	{
		// An empty result shows ERROR20 and brings back the channel buttons.
		Debug.Log("[TITLE_MAIN] OnFailedConnectToChannel : " + result);

		if(string.IsNullOrEmpty(result))
		{
			Debug.Log("[TITLE_MAIN] OnFailedConnectToChannel result is Empty");
			PopupUI.instance.ShowOk(Localization.Localize("ERROR20"), gameObject, "ShowChannelLoginButtons");
			return;
		}

		string errorDescript = string.Empty;

		// Text that contains "message" is cut from that word to the end and handled as a plain
		// message; only results without it are parsed as JSON.
		if(result.Contains("message"))
		{
			errorDescript = result.Substring(result.IndexOf("message"));
			Debug.Log("message : " + errorDescript);
		}


		if(string.IsNullOrEmpty(errorDescript))
		{
			var data = JsonMapper.ToObject<Monster.NativeResult.Failed_ConnectToChannel>(result);

			if(data == null)
			{
				Debug.LogError("result is Error");
				return;
			}

			// 불러온 로그인 정보 선택
			if(data.errorCode == NetErrorCode.CONNECT_CHANNEL_OPTION_NEW_CHANNELID ||
			   data.errorCode == NetErrorCode.CONNECT_CHANNEL_OPTION_USED_CHANNELID)
			{
				if(data.options.IsNullOrEmpty())
				{
					Debug.LogError("ConnectToChannelOptionData is Null");
					return;
				}

				// options[0] holds the game-side account and options[1] the channel-side account;
				// a null entry is treated as an empty pid.
				string gamePID = data.options[0] != null ? data.options[0].playerID : string.Empty;
				string kakaoPID = data.options[1] != null ? data.options[1].playerID : string.Empty;

				switch(data.errorCode)
				{
				case NetErrorCode.CONNECT_CHANNEL_OPTION_USED_CHANNELID:
						Debug.Log("[TITLE_MAIN] CONNECT_CHANNEL_OPTION_USED_CHANNELID 처리");
						Debug.Log("[TITLE_MAIN] SelectChannelConnectOption : pid = " + data.channelConnectedPID );
						PlatformPlugins.instance.SelectChannelConnectOption(data.channelConnectedPID);
						break;
				case NetErrorCode.CONNECT_CHANNEL_OPTION_NEW_CHANNELID:
						Debug.Log("[TITLE_MAIN] CONNECT_CHANNEL_OPTION_NEW_CHANNELID 처리");
						// 게임내부 아이디가 생성되어있지 않다면 카카오에 등록된 거라서
						// 카카오 아이디로 연동시킨다.
						string playerID = string.Empty;

						// When both pids exist, the second assignment wins, so the channel-side
						// pid is linked.
						if(!string.IsNullOrEmpty(gamePID)) playerID = gamePID;
						if(!string.IsNullOrEmpty(kakaoPID)) playerID = kakaoPID;

						if(string.IsNullOrEmpty(playerID))
						{
							Debug.LogError("[TITLE_MAIN] PID info is Error");
							return;
						}

						Debug.Log("[TITLE_MAIN] SelectChannelConnectOption : pid = " + playerID);
						PlatformPlugins.instance.SelectChannelConnectOption(playerID);
						break;
				}
			}
			else
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR49") + string.Format("\n Error Code : {0}", result),
				                        gameObject, "LoadTitle");
			}
		}
		else
		{
			Debug.Log("message : " + errorDescript);
			// Any message containing "cancel", in any letter case, means the player backed out, so
			// the buttons come back without a popup.
			if(errorDescript.ToLower().Contains("cancel"))
			{
				ShowChannelLoginButtons();
			}
			else
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR20"), gameObject, "ShowChannelLoginButtons");
			}
		}




	}

	/// <summary>
	/// Stores the pid of the option the player chose. Option type 3 first writes the channel id to
	/// the server for channel 1 or 2, and only then goes on to the pid check; every other type
	/// checks the pid at once.
	/// </summary>
	private void OnSuccessSelectChannelConnectOption(string result)
	{
		Debug.Log(string.Format("OnSuccessSelectChannelConnectOption() result : {0}", result));

		var data = JsonMapper.ToObject<Monster.NativeResult.Success_SelectChannelConnectOption>(result);

		if(data == null)
		{
			Debug.LogError("Result is Error");
			return;
		}

		FriendManager.instance.myData.pid = data.playerID;

		if(data.selectedOptionType == 3)
		{
			// 서버 데이터로 연동 하는 경우에만 채널 아이디를 연동
			if(TManager<GameConfig>.Instance.isKakaoLogined)
			{
				SendPacket_UpdateKakaoChannelID();
			}
			else if(TManager<GameConfig>.Instance.isAppleLogined)
			{
				SendPacket_UpdateAppleChannelID();
			}
		}
		else
		{
			SendPacket_CheckRegistedPID();
		}
	}

	private void OnFailedSelectChannelConnectOption(string errMsg)
	{
		Debug.Log(string.Format("OnFailedSelectChannelConnectOption() errMsg {0}", errMsg));
		PopupUI.instance.ShowOk(errMsg, gameObject, "LoadTitle");
	}

	/**
	 @brief 카카오 친구 목록 불러오기 전 게임 pid를 생성하고 연동 시켜준다
	 */
	void SendPacket_UpdateKakaoChannelID()
	{
		// Records which channel is being linked so that OnFailedUpdateChannelID knows which one to
		// log out.
		mUpdateKakaoChannelIDFlag = true;

		StringBuilder sb = new StringBuilder();
		sb.Append("updatekakaoid?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&kk_id=").Append(PlatformPlugins.instance.GetChannelID(1));
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessUpdateChannelID", "OnFailedUpdateChannelID", true, false, true);
	}

	void SendPacket_UpdateAppleChannelID()
	{
		mUpdateAppleChannelIDFlag = true;
		
		StringBuilder sb = new StringBuilder();
		sb.Append("UpdateAppleID?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&apple_id=").Append(PlatformPlugins.instance.GetChannelID(2));
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessUpdateChannelID", "OnFailedUpdateChannelID", true, false, true);
	}

	bool mUpdateKakaoChannelIDFlag = false;
	bool mUpdateAppleChannelIDFlag = false;

	void OnSuccessUpdateChannelID(string result)
	{
		Debug.Log(string.Format("OnSuccessUpdateChannelID result {0}",result));

		SendPacket_CheckRegistedPID();
	}

	/**
	 @brief 카카오 ID 연동 실패 처리 < 다시 로그인 해야한다 >
	 */
	void OnFailedUpdateChannelID(string error)
	{
		// Only the first flag set is handled and cleared. The player is logged out of that channel
		// and must log in again after the title reloads.
		if(mUpdateKakaoChannelIDFlag)
		{
			mUpdateKakaoChannelIDFlag = false;
			PlatformPlugins.instance.LogoutChannel(1);
		}
		else if(mUpdateAppleChannelIDFlag)
		{
			mUpdateAppleChannelIDFlag = false;
			PlatformPlugins.instance.LogoutChannel(2);
		}
		
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"),error), gameObject, "LoadTitle");
	}

	/// <summary>
	/// Passes the platform's user JSON to FriendManager. A rejected entry only sets
	/// mKakaoLoginWarning, which onFriendsComplete acts on later.
	/// </summary>
	private void onLocalUserComplete(string result)
	{
		Debug.Log("[TITLE_MAIN] onLocalUserComplete : " + result);
		labelProgress.text = Localization.Localize("TITLE3");

		JsonReader reader = new JsonReader(result);
		if(!FriendManager.instance.AddUser(reader, true))
		{
			mKakaoLoginWarning = true;
		}
		reader.Close();
	}

	private void onLocalUserError(string result)
	{
		Debug.Log("[TITLE_MAIN] onLocalUserError : " + result);
		if(!string.IsNullOrEmpty(result))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR20"), gameObject, "ShowChannelLoginButtons");
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR49"), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Last step of the channel login stage. It stores the friend list, then starts the patch
	/// unless a local user warning is pending, in which case OK logs the channel out.
	/// </summary>
	private void onFriendsComplete(string result)
	{
		Debug.Log("[TITLE_MAIN] onFriendsComplete : " + result);
		FriendManager.instance.AddFriends(result);

		if(mKakaoLoginWarning == true)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR6"), gameObject, "SendKakaoLogout");
		}
		else
		{
			StartPatch();
		}
	}


	private void onFriendsError(string result)
	{
		Debug.Log("[TITLE_MAIN] onFriendsError : " + result);
		if(!string.IsNullOrEmpty(result))
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR20"), gameObject, "ShowChannelLoginButtons");
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR49"), gameObject, "LoadTitle");
		}
	}

	void SendKakaoGuestLogin()
	{
		login(GameDefines.LOGIN_CHANNEL_TYPE.GUEST);
	}
	#endregion

	#region 채널 게임 pid 동일성 체크
	bool mSelectButtonKakao = false;
	bool mSelectButtonApple = false;
	bool mSelectButtonGuest = false;
	/// <summary>
	/// Holds one entry per queried game server, capped at two. It starts true for a server with an
	/// empty url and is set true as each onSuccessAtSrv response arrives.
	/// </summary>
	bool[] _flagCompleteSuccess = null;
	/// <summary>
	/// Game data summaries from the server with index 0 and the server with index 1; onSuccessAtSrv
	/// compares their nicknames to decide whether the data selection popup is needed.
	/// </summary>
	Monster.NetworkResult.PIDInfo bernaPIDInfo;
	Monster.NetworkResult.PIDInfo bibianPIDInfo;

	/// <summary>
	/// Sends one nickname query per game server and waits until every server that has a url has
	/// answered. onSuccessAtSrv or the check below then continues with the friend list.
	/// </summary>
	void SendPacket_CheckRegistedPID()
	{
		int[] serverIDArray = ServerInfo.GetGameServerIDArray();
		bool[] noRequest = new bool[serverIDArray.Length];

		if(0 < serverIDArray.Length)
		{
			for(int i = 0; i < serverIDArray.Length ; i++)
			{
				// Server ids are 1-based here, and the ServerInfo.url read next belongs to the
				// server selected by this call.
				ServerInfo.SetGameServer(i+1);

				// A server with an empty url sends no request, so its completion flag starts true.
				if(!string.IsNullOrEmpty(ServerInfo.url))
				{
					// 게임 pid를 조회
					string query = "getusernickname?currentPID=" + FriendManager.instance.myData.pid;
					WWWUtil.instance.Get(query, this.gameObject, "onSuccessAtSrv" + i, "onFailed", true, false, true);
				}
				else
				{
					noRequest[i] = true;
				}
			}
		}

		// At most two completion flags exist, because results are handled only by onSuccessAtSrv0
		// and onSuccessAtSrv1.
		int maxServerCount = Mathf.Min(serverIDArray.Length, 2);

		// The flags are allocated after the requests are issued. They must exist before the first
		// onSuccessAtSrv response is handled. With no game servers, or only empty urls, no request
		// is sent and the flow goes on here.
		_flagCompleteSuccess = new bool[maxServerCount];
		if(_flagCompleteSuccess != null)
		{
			for(int i = 0 ; i < _flagCompleteSuccess.Length ; i++)
				_flagCompleteSuccess[i] = noRequest[i];
		}

		if(IsCompleteSuccessAll())
			LoadKakaoFreindList();
	}

	void onSuccessAtSrv0(string result)
	{
		Debug.Log("onSuccessAtSrv0 : " + result);
		onSuccessAtSrv(0, result);
	}

	void onSuccessAtSrv1(string result)
	{
		Debug.Log("onSuccessAtSrv1 : " + result);
		onSuccessAtSrv(1, result);
	}

	/// <summary>
	/// Stores the pid info for its index and marks that server done. Once all servers are done it
	/// shows the data selection popup if either account has a nickname, and the friend list load
	/// follows the popup's callback.
	/// </summary>
	void onSuccessAtSrv(int serverIndex, string result)
	{
		var data = JsonMapper.ToObject<Monster.NetworkResult.PIDInfos>(result);

		if(data == null)
		{
			Debug.LogError("PIDInfoList is Null");
			return;
		}

		// Rejects an index with no completion flag, so a response from a server past the cap of
		// two is ignored.
		if(_flagCompleteSuccess.Length <= serverIndex)
		{
			Debug.LogError("ServerIndex is Overflow");
			return;
		}

		if(serverIndex == 0)
		{
			bernaPIDInfo = data.detail.currentPIDInfo;
		}
		else if(serverIndex == 1)
		{
			bibianPIDInfo = data.detail.currentPIDInfo;
		}

		_flagCompleteSuccess[serverIndex] = true;

		if(IsCompleteSuccessAll())
		{
			if((bernaPIDInfo != null && !string.IsNullOrEmpty(bernaPIDInfo.nickname))
			   || (bibianPIDInfo != null && !string.IsNullOrEmpty(bibianPIDInfo.nickname)))
			{
				GameDataSelectUI.GameDataSelectSubmitPopup.Show(bernaPIDInfo, bibianPIDInfo, () =>
				{
					LoadKakaoFreindList();
				});
			}
			else
			{
				// 게임 데이터가 하나도 없다면 선택 팝업을 띄우지 않아도 된다.
				// 선택하지 않음으로 해서 처리한다.
				LoadKakaoFreindList();
			}
		}
	}

	/// <summary>
	/// False while no flags exist yet, so a check made before SendPacket_CheckRegistedPID has
	/// allocated them cannot continue the flow.
	/// </summary>
	bool IsCompleteSuccessAll()
	{
		if(_flagCompleteSuccess == null)
			return false;

		for(int i = 0 ; i < _flagCompleteSuccess.Length ; i++)
		{
			if(_flagCompleteSuccess[i] == false)
				return false;
		}

		return true;
	}
	#endregion

	/// <summary>
	/// Reached when the player is not in the su list. A non-empty notice from the version list
	/// means maintenance, so the notice is fetched and the patch never starts; otherwise the patch
	/// starts.
	/// </summary>
	void CheckMaintenanceFlag()
	{
		Debug.Log("CheckMaintenanceFlag()");

		if (!string.IsNullOrEmpty(mDefaultMaintenanceMsg)){
			GetMaintenanceNotice();
		} else {
			labelProgress.text = Localization.Localize("PATCH1");
			// 패치 파일이 다운 되는 곳에서 점검 확인을 어느정도 보장한다.
			GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.StartPatch();
		}
	}

	void onFailedGetMaintenanceFlag(string reason)
	{
		PopupUI.instance.ShowOk(Localization.Localize("ERROR1"), gameObject, "LoadTitle");
	}

	private void GetMaintenanceNotice()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(PatchSystem.PatchDownloadManager.PatchServerBaseURL).Append("/maintenance.txt");
		// The tick count changes the URL on every call, so no cached copy of the file is returned.
		sb.Append("?p=").Append(DateTime.Now.Ticks);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGetMaintenanceNotice", "onFailedGetMaintenanceNotice", true, false, true);
	}

	/// <summary>
	/// An empty file, or text that MaintenanceNotice.Show refuses, falls back to the notice from
	/// the version list; every branch ends with a popup that reloads the title.
	/// </summary>
	void onSuccessGetMaintenanceNotice(string data)
	{
		if(string.IsNullOrEmpty(data))
		{
			PopupUI.instance.ShowOk(mDefaultMaintenanceMsg, gameObject, "LoadTitle");
		}
		else if(!_maintainNoticeUI.Show(data))
		{
			PopupUI.instance.ShowOk(mDefaultMaintenanceMsg, gameObject, "LoadTitle");
		}
	}

	void onFailedGetMaintenanceNotice(string reason)
	{
		PopupUI.instance.ShowOk(mDefaultMaintenanceMsg, gameObject, "LoadTitle");
	}

	void OnBIPlayEnded()
	{
		Debug.Log("[TITLE_MAIN] OnBIPlayEnded");
		ShowWebview();
	}
	
	/**
	 @~korean
	 @brief webview 보기
	 */ 
	void ShowWebview()
	{
		// The REVIEW route flag is passed to the platform's web view, and a version without a web
		// view skips straight to the notice step.
		labelProgress.text = string.Empty;
		ProgressUI.instance.Show();

		if (VersionInfo.currentVersionInfo.visiableWebView) {
			PlatformPlugins.instance.ShowWebview(ServerInfo.route == "REVIEW");
		} else {
			onCloseWebview();
		}
	}

	/**
	 @~korean
	 @brief webview 닫힘 callback
	 */	
	void onCloseWebview()
	{
		ProgressUI.instance.Hide();
		// Started by name, so StopCoroutine("ShowNotice") could stop it.
		StartCoroutine("ShowNotice");
	}

	/// <summary>
	/// Waits half a second before asking the platform for notice 1; onCloseNotice is reached from
	/// the platform callback or directly when notices are off for this version.
	/// </summary>
	IEnumerator ShowNotice()
	{
		ProgressUI.instance.Show();

		if (VersionInfo.currentVersionInfo.visiableWebNotice) {
			yield return new WaitForSeconds(0.5f);
			PlatformPlugins.instance.ShowNoticeAt(1, gameObject);
		} else {
			onCloseNotice();
			yield break;
		}
	}

	/**
	 @~korean
	 @brief 공지 닫힘 callback
	 */
	void onCloseNotice()
	{
		labelProgress.text = string.Empty;
		button.isEnabled = true;
		ShowServerList();
		ProgressUI.instance.Hide();
	}
		
	/// <summary>
	/// A saved "server" preference means a server was picked before, so the full list is shown with
	/// the touch area; otherwise only the one-time list is shown.
	/// </summary>
	void ShowServerList()
	{
		Debug.Log("[TITLE_MAIN] ShowServerList");
		if(PlayerPrefs.HasKey("server"))
		{
			touchObj.SetActive(true);
			uiServerList.gameObject.SetActive(true);
		}
		else
		{
			touchObj.SetActive(false);
			uiOnceServerList.gameObject.SetActive(true);
		}
	}

	void HideServerList()
	{
		uiServerList.gameObject.SetActive(false);
		uiOnceServerList.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fetches the login notice. On failure it goes straight to ReadyToLogin, so a failed notice
	/// fetch does not block the login.
	/// </summary>
	void ClickConnect()
	{
		HideServerList();
		WWWUtil.instance.Get("notice", gameObject, "onGetNotice", "ReadyToLogin", true, false, true);
	}

	void onGetNotice(string text)
	{
		// The notice response also carries the security token, which must be set before connect
		// runs.
		ParseSertToken(text);
		noticePanel.Show(text);
	}

	void ReadyToLogin()
	{
		noticePanel.gameObject.SetActive(false);
		connect();
	}

	/// <summary>
	/// Scans every token of the JSON, so the last "token" property found is the one kept.
	/// </summary>
	void ParseSertToken(string data)
	{
		JsonReader reader = new JsonReader(data);
		
		while(reader.Read())
		{
			
			if(JsonUtil.IsPropertyName(reader, "token"))
			{
				PlatformPlugins.instance.SetSecurityToken(JsonUtil.GetValue(reader));
			}
		}
		reader.Close();
	}
	
	void CheckPermission()
	{
		string[] permissions = new string[]{PERMISSION_RECORD_AUDIO};
		PlatformPlugins.instance.RequestPermissionUndefined(permissions, this.gameObject);
	}
	
	/// <summary>
	/// Reads an array of {permission, result} objects. A result of "-1" means denied and any other
	/// value means granted; objects without a permission name are dropped, and a repeated
	/// permission keeps its first value.
	/// </summary>
	void OnRequestPermissionsResult(string text)
	{
		Debug.Log("Call OnRequestPermissionsResult, text : " + text);
		Dictionary<string, bool> dic = new Dictionary<string, bool>();
		
		string tempPermission = string.Empty;
		bool tempResult = false;
		
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsArrayEndToken(reader)) 
			{
				break;
			}
			else if(JsonUtil.IsObjectStartToken(reader))
			{
				tempPermission = string.Empty;
				tempResult = false;
			}
			else if(JsonUtil.IsObjectEndToken(reader))
			{
				if(string.IsNullOrEmpty(tempPermission) == false && dic.ContainsKey(tempPermission) == false)
				{
					dic.Add(tempPermission, tempResult);
				}
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "permission"))
				{
					tempPermission = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "result"))
				{
					tempResult = JsonUtil.GetValue(reader).Equals("-1")? false : true;
				}
			}
		}
		
		reader.Close();
		
		if(dic.ContainsKey(PERMISSION_RECORD_AUDIO))
		{
			CommonData.IsRecordAudioPermission = dic[PERMISSION_RECORD_AUDIO];
			Debug.Log("Set PERMISSION_RECORD_AUDIO value.");
		}
	}

	/// <summary>
	/// The patch itself begins only after the su list check and the maintenance check in
	/// CheckSuperUsers.
	/// </summary>
	void StartPatch()
	{
		CheckSuperUsers();
	}
	
	/// <summary>
	/// Stores the file count used as the divisor in OnPatchDownloadEnded, and resets both bars.
	/// </summary>
	private void OnPatchStarted(int totalFileCount) {
		totalFileCount_ = totalFileCount;
		progressSlider.SetActive(true);
		sliderProgressFiles.value = 0;
		sliderProgressDownload.value = 0;
	}
	
	/// <summary>
	/// The patch manager asks for the toon viewer; CheckWebviewToon opens it only on the first
	/// request.
	/// </summary>
	private void OnOpenToonViewer(int value) {
		CheckWebviewToon();
	}

	/// <summary>
	/// Ignores partial completion. When every patch is done and the viewer is open while the 140
	/// second timer is still running, it shows full bars and the skip button; otherwise it starts
	/// the game now.
	/// </summary>
	private void OnPatchEnded(int value) {
		if (!GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.IsFinishedAll()) {
			return;
		}
		
		mPatchEnded = true;
		if (toonViewer.IsShow() && !mWaitForToonCheck) {
			progressSlider.SetActive(true);
			labelProgress.text = string.Empty;
			labelPatchProgress.text = Localization.Localize("PATCH13");
			sliderProgressFiles.value = 1.0f;
			sliderProgressDownload.value = 1.0f;
			btnWebtoonSkip.SetActive(true);
		} else {
			GotoStartGame();
		}
		ProgressUI.instance.Hide();
		
		// Forces a collection of generation 0 only and then waits for pending finalizers, after
		// patching has released its data.
		System.GC.Collect (0, System.GCCollectionMode.Forced);
		System.GC.WaitForPendingFinalizers();
	}
	
	/// <summary>
	/// Clears all patch UI and closes the viewer if it is open; reached from OnPatchEnded or from
	/// WaitToon.
	/// </summary>
	void GotoStartGame() {
		progressSlider.SetActive(false);
		labelProgress.text = string.Empty;
		labelPatchProgress.text = string.Empty;
		if (toonViewer.IsShow()) {
			toonViewer.Close();
		}
		btnWebtoonSkip.SetActive(false);
		StartGame();
	}

	/// <summary>
	/// Once the delay has passed, the viewer no longer holds back the game. If the patch has
	/// already ended the game starts here; otherwise OnPatchEnded starts it later.
	/// </summary>
	IEnumerator WaitToon(float delay) {
		yield return new WaitForSeconds(delay);
		mWaitForToonCheck = true;
		if (mPatchEnded) {
			GotoStartGame();
		}
	}

	/// <summary>
	/// The splash animation comes next, and its end leads into the web view, the notices and the
	/// server list.
	/// </summary>
	void StartGame()
	{
		TManager<GameConfig>.Instance.ResetOptions();
		PlayBI();
	}
	
	private void OnPatchDownloadStarted(int value) {
		labelProgress.text = string.Empty;
		labelPatchProgress.text = Localization.Localize("PATCH5");
	}
	
	int totalFileCount_;
	/// <summary>
	/// Example: 3 of 12 files done gives 0.25. A total of 0 makes the float division give NaN or
	/// infinity instead of throwing.
	/// </summary>
	private void OnPatchDownloadEnded(int curFileCount) {
		sliderProgressFiles.value = (float)curFileCount / (float)(totalFileCount_);
	}
	
	/// <summary>
	/// OK runs StartPatch again, which repeats the su list and maintenance checks before the patch;
	/// Cancel reloads the title.
	/// </summary>
	private void OnPatchDownloadNetworkFailed(string reason)
	{
		labelProgress.text = string.Empty;
		PopupUI.instance.ShowOkCancel(Localization.Localize("PATCH4"), gameObject, "StartPatch", "LoadTitle");
	}
	
	/// <summary>
	/// Values below 1 show the PATCH3 text, and 1 or more shows PATCH6.
	/// </summary>
	private void OnPatchDownloadProgress(float delta) {
		sliderProgressDownload.value = delta;
		if (delta < 1f) {
			labelPatchProgress.text = Localization.Localize("PATCH3");
		} else {
			labelPatchProgress.text = Localization.Localize("PATCH6");
		}
	}
	
	
	/// <summary>
	/// Runs only once per scene. It resets the patch and timer flags and restarts the 140 second
	/// WaitToon; the coroutine is started by name so that StopCoroutine("WaitToon") can cancel an
	/// earlier one.
	/// </summary>
	private void CheckWebviewToon() {
		if (mCheckToonOpenable) {
			toonViewer.Show();
			mCheckToonOpenable = false;
			mPatchEnded = false;
			mWaitForToonCheck = false;
			StopCoroutine("WaitToon");
			StartCoroutine("WaitToon", 140f);
		}
	}

	/// <summary>
	/// Market builds flagged isKakaoMarket read their own server list files; the _cry name is the
	/// encrypted copy that is tried first.
	/// </summary>
	string encryptServerListFile {
		get {
			if (PlatformPlugins.instance.isKakaoMarket)
				return "serverlist_kakao_cry.txt";
			return "serverlist_cry.txt";
		}
	}
	private string serverListFile {
		get {
			if (PlatformPlugins.instance.isKakaoMarket)
				return "serverlist_kakao.txt";
			return "serverlist.txt";
		}
	}

	private string GetServerListEncryptFilePath()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(PatchSystem.ZoneInfo.path);
		sb.Append(encryptServerListFile);
		sb.Append("?p=").Append(DateTime.Now.Ticks);
		return sb.ToString();
	}

	private string GetServerListFilePath()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(PatchSystem.ZoneInfo.path);
		sb.Append(serverListFile);
		sb.Append("?p=").Append(DateTime.Now.Ticks);
		return sb.ToString();
	}

	void LoadServerList()
	{
		// The failure callback name is empty, so no handler runs if this request fails.
		WWWUtil.instance.Get(GetServerListEncryptFilePath(), gameObject, "onSuccessServerListEncrypt", string.Empty, true, false, true);
	}

	/// <summary>
	/// Uses the decrypted encrypted file only when it is recognised as encrypted and decrypts to a
	/// non-empty string; in every other case it requests the plain file.
	/// </summary>
	void onSuccessServerListEncrypt(string data)
	{
		bool resultFileNotFound = true;
		
		if (CryptUtil.isEncryptFile (ref data)) {
			data = CryptUtil.AESDecrypt( data );
			if(!string.IsNullOrEmpty(data))
			{
				onSuccessServerList(data);
				resultFileNotFound = false;
			}
		}
		
		if(resultFileNotFound)
		{
			WWWUtil.instance.Get(GetServerListFilePath(), gameObject, "onSuccessServerList", string.Empty, true, false, true);
		}
	}


	/// <summary>
	/// Loads the server list into ServerInfo and then moves on to terms of service and the platform
	/// sign-in.
	/// </summary>
	void onSuccessServerList(string data)
	{
		ServerInfo.SetServerData(data);
		StartPlatformLogin();
	}


	void CheckSuperUsers()
	{
		// The failure callback is the same handler as success, so a failed fetch is also handled
		// as a list that is checked line by line.
		WWWUtil.instance.Get(PatchSystem.PatchInfo.serverPlatformCommonURL + "su.txt" + "?p=" + DateTime.Now.Ticks, gameObject, "onSuccessGetSuperUsers", "onSuccessGetSuperUsers", true, false, true);
	}
	/// <summary>
	/// The su list is checked before the maintenance flag: a listed pid still patches and can reach
	/// the game during maintenance, while anyone else goes through CheckMaintenanceFlag.
	/// </summary>
	void onSuccessGetSuperUsers(string text)
	{
		Debug.Log("onSuccessGetSuperUsers()");

		bool isSuperUser = false;

		// su 리스트가 있으면 패치없이 서버점검 팝업창을 열어주기위한 체크
		if(!string.IsNullOrEmpty(text))
		{
			// Splitting on both '\n' and '\r' with empty entries removed handles files saved with
			// either line ending.
			string[] splitResult = text.Split(new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
			
			for(int i = 0; i < splitResult.Length; i++)
			{
				if(string.IsNullOrEmpty(splitResult[i]))
					continue;
				
				splitResult[i] = splitResult[i].Trim();
				
				if(splitResult[i].Equals(FriendManager.instance.myData.pid))
				{
					isSuperUser = true;
					break;
				}
			}
		}

		if(isSuperUser)
		{
			// 슈퍼유저가 맞으면 패치를 진행해서 점검 안내가 뜰 수 있도록 유도한다.
			labelProgress.text = Localization.Localize("PATCH1");
			GlobalReferencingMonoBehaviour_Destroyable<PatchSystem.PatchDownloadManager>.Instance.StartPatch();
		}
		else
		{
			// 이 서비스는 현재 점검 중입니다. 라고 알려줄 수 있도록 한다.
			CheckMaintenanceFlag();
		}
	}

	void LoadText()
	{
		// A random number stands in for the tick count used elsewhere, to bypass caches for the
		// language file.
		string path = PatchSystem.ZoneInfo.path + Localization.GetLanguage() + ".txt?p=" + CommonUtil.GetRandomInt();
		// A failed fetch still goes on to the server list, so the title keeps its built-in text.
		WWWUtil.instance.Get(path, gameObject, "onSuccessLoadText", "LoadServerList", false, false, true);
	}

	/**
	@~korean
	@brief localization 로드
	@param text
	*/
	void onSuccessLoadText(string text)
	{
		// AWS 가 404 에러를 반환할 때 코드가 200인 HTML 에러 페이지를 응답으로 주기 때문에
		// Localization.textFromWeb 을 갱신하지 않아야 한다.
		if (!IsFileNotFoundResponse (text) && isValidTextData(text)) {
			Localization.textFromWeb = text;
			Localization.Reload( );
		}
		LoadServerList();
	}

	/// <summary>
	/// A check for "&lt;html" anywhere in the text, so a real language file that contains that
	/// string would also be rejected.
	/// </summary>
	bool IsFileNotFoundResponse(string text) {
		// 404 에러 시 응답에 html 이 문자열이 포함된다.
		if (text.Contains ("<html"))
			return true;
		return false;
	}
	bool isValidTextData(string text) {
		
		// text 파일이 유효한 파일인가 체크
		if (string.IsNullOrEmpty (text))
			return false;
		
		return true;
	}

	/// <summary>
	/// Closing the terms view signs in the session; a failed terms view ends in a popup that quits.
	/// </summary>
	void StartPlatformLogin()
	{
		PlatformPlugins.instance.ShowTermsOfServiceView(gameObject, "onCloseTermsOfServiceView", "onFailedTermsOfServiceView");
	}

	void onCloseTermsOfServiceView()
	{
		PlatformPlugins.instance.SessionSignIn(gameObject, "onSuccessSessionSignIn", "onFailedSessionSignIn");
	}

	void onFailedTermsOfServiceView()
	{
		PopupUI.instance.ShowOk(Localization.Localize("TITLE15"), gameObject, "Quit");
	}
	
	/// <summary>
	/// Stores the platform playerID as the pid. A player who came back from an in-game channel 1 or
	/// 2 login is logged in to that channel again at once, and the in-game flag is cleared first so
	/// the next visit uses the automatic check.
	/// </summary>
	void onSuccessSessionSignIn(string playerID)
	{
		if(FriendManager.instance == null || FriendManager.instance.myData == null)
		{
			Debug.LogError("FriendManager, MyData is Null!!");
			return;
		}
		FriendManager.instance.myData.pid = playerID;

		if(!SharedData.isInGameKakaoLogined && !SharedData.isInGameAppleLogined)
		{
			// 타이틀 로그인
			postProcessChannelLogin = AutoChannelLogin;
			PlatformPlugins.instance.CheckLoginChannel();
		}
		else
		{
			if(SharedData.isInGameKakaoLogined)
			{
				// 인게임 로그인
				// 인게임에서 카카오 로그인한 정보 로드
				SharedData.isInGameKakaoLogined = false;
				ClickKakaoLogin();
				Debug.Log("인게임 -> 타이틀 -> 카카오 자동 로그인");
			}
			else if(SharedData.isInGameAppleLogined)
			{
				// 인게임 로그인
				// 인게임에서 애플 로그인한 정보 로드
				SharedData.isInGameAppleLogined = false;
				ClickAppleLogin();
				Debug.Log("인게임 -> 타이틀 -> 애플 자동 로그인");
			}
			else
			{
				Debug.LogError("[Channel Login Error] Login Setting Error");
			}
		}
	}
	
	/// <summary>
	/// The only option on this popup resets the platform session and quits the app.
	/// </summary>
	void onFailedSessionSignIn(string message)
	{
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("TITLE16"), message),
		                        () => {
			PlatformPlugins.instance.ResetSession();
			Application.Quit();
		});
	}

	/// <summary>
	/// Uses the first line of pid.txt in the working directory when that file exists, and the
	/// device id otherwise, as both pid and display name.
	/// </summary>
	private void ReadLocalUserID()
	{
		string	userID = SystemInfo.deviceUniqueIdentifier;
		if(File.Exists("pid.txt"))
		{
			FileInfo fileInfo = new FileInfo("pid.txt");
			StreamReader reader = fileInfo.OpenText();
			userID = reader.ReadLine();
			reader.Close();
		}

		KakaoUserData data = new KakaoUserData();
		data.name = userID; data.playerID = userID;

		FriendManager.instance.myData.pid             = userID;
		FriendManager.instance.myData.kakaoUserData = data;
	}

	/// <summary>
	/// Three name pairs for market builds: the encrypted file, the hotfix plain file and the normal
	/// plain file; the hotfix file is used only for the plain fallback.
	/// </summary>
	string encryptVersionListFile
	{
		get
		{
			if (PlatformPlugins.instance.isKakaoMarket)
				return "versionlist_kakao_cry.txt";
			return "versionlist_cry.txt";
		}
	}
	string hotfixVersionListFile
	{
		get
		{
			if( PlatformPlugins.instance.isKakaoMarket )
				return "versionlist_kakao_hotfix.txt";
			return "versionlist_hotfix.txt";
		}
	}
	string versionListFile
	{
		get
		{
			if (PlatformPlugins.instance.isKakaoMarket)
				return "versionlist_kakao.txt";
			return "versionlist.txt";
		}
	}

	private string GetVersionListEncryptFilePath()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(PatchSystem.ZoneInfo.path);
		sb.Append(encryptVersionListFile);
		sb.Append("?p=").Append(DateTime.Now.Ticks);
		return sb.ToString();
	}

	private string GetVersionListFilePath()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(PatchSystem.ZoneInfo.path);
		sb.Append(PlatformPlugins.instance.IsHotfixBuild() ? hotfixVersionListFile : versionListFile);
		sb.Append("?p=").Append(DateTime.Now.Ticks);
		return sb.ToString();
	}

	/// <summary>
	/// Starts the version check, which has to pass before the localization, the server list and
	/// everything after them are loaded.
	/// </summary>
	private void LoadVersionList() {
		labelProgress.text = Localization.Localize("PATCH10");
		WWWUtil.instance.Get(GetVersionListEncryptFilePath(), gameObject, "onSuccessVersionEncrypt", string.Empty, true, false, true);
	}
	
	/// <summary>
	/// Same pattern as the server list: the encrypted copy is used when it decrypts to a non-empty
	/// string, otherwise the plain or hotfix file is requested.
	/// </summary>
	void onSuccessVersionEncrypt(string data)
	{
		bool resultFileNotFound = true;
		
		if (CryptUtil.isEncryptFile (ref data)) {
			data = CryptUtil.AESDecrypt( data );
			if(!string.IsNullOrEmpty(data))
			{
				onSuccessVersion(data);
				resultFileNotFound = false;
			}
		}
		
		if(resultFileNotFound)
		{
			WWWUtil.instance.Get(GetVersionListFilePath(), gameObject, "onSuccessVersion", string.Empty, true, false, true);
		}
	}
	
	/// <summary>
	/// Reads the top-level fields of the version file into members, PlatformPlugins, the voice talk
	/// config and CommonData, and picks this build's version entry. It continues to the language
	/// file only if the version check passes.
	/// </summary>
	void onSuccessVersion(string text)
	{
		// The bundle version must be a single decimal number; with the invariant culture "1.25"
		// parses as 1.25 whatever the device locale.
		float appVersion = float.Parse(PlatformPlugins.instance.GetBundleVersion(), System.Globalization.CultureInfo.InvariantCulture);
		
		JsonReader reader = new JsonReader(text);
		
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "notice"))
				{
					mDefaultMaintenanceMsg = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "version_error_key"))
				{
					mVersionErrorMsgKey = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "low_version_error_key"))
				{
					mLowVersionErrorMsgKey = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "min_ver"))
				{
					mMinVersion = JsonUtil.GetValueFloat(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "max_ver"))
				{
					mMaxVersion = JsonUtil.GetValueFloat(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "version_list"))
				{
					ParseVersionList(appVersion, reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "market_url1"))
				{
					PlatformPlugins.instance.marketUrl1 = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "market_url2"))
				{
					PlatformPlugins.instance.marketUrl2 = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "voicetalk_config"))
				{
					VoiceTalk.VoiceTalkConfig.Parse(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "common_data"))
				{
					CommonData.ParseData(reader);
				}
			}
		}
		
		reader.Close();
		
		if (!CheckVersionError (appVersion, mMinVersion, mMaxVersion)) {
			return;
		}

		// Non-dist builds with configKakaoBilling take the REVIEW route, overriding the route that
		// ParseVersionList just chose.
		if(!PatchSystem.PatchInfo.PATCH_TARGET_DIST && DevSupportPanel.configKakaoBilling)
		{
			ServerInfo.route = "REVIEW";
		}
		LoadText();
	}

	/// <summary>
	/// Example with min 1.4 and max 1.6: app 1.3 gets the forced update popup and stops; app 1.5
	/// gets the skippable popup at most once per day; app 1.6 or later passes. Approximately stops
	/// float rounding from blocking an equal version.
	/// </summary>
	bool CheckVersionError(float appVersion, float min_version, float max_version) {
		bool versionErrorPopow = !Mathf.Approximately (appVersion, min_version) && appVersion < min_version;
		bool versionLowErrorPopup = !Mathf.Approximately (appVersion, max_version) && appVersion < max_version;

		if (versionErrorPopow) {
			if (PlatformPlugins.instance.isKakaoMarket) {
				PopupUI.instance.ShowOk(Localization.Localize("PATCH14"), gameObject, "OpenMarket");
				return false;
			}
			if (string.IsNullOrEmpty (mVersionErrorMsgKey)) {
				PopupUI.instance.ShowOk(Localization.Localize("PATCH11"), gameObject, "OpenMarket");
			} else {
				PopupUI.instance.ShowOk(Localization.Localize(mVersionErrorMsgKey), gameObject, "OpenMarket");
			}
			// 종료
			return false;
		}
		// Market builds flagged isKakaoMarket get the PATCH14 popup with only the store option,
		// even for the soft case.
		if (VersionLowErrorPopupIsOpenable() && (versionLowErrorPopup)) {
			if (PlatformPlugins.instance.isKakaoMarket) {
				PopupUI.instance.ShowOk(Localization.Localize("PATCH14"), gameObject, "OpenMarket");
				return false;
			}
			// Saving today's date under this key keeps the soft popup from showing again until
			// VersionLowErrorPopupIsOpenable allows it.
			PlayerPrefs.SetString("VersionLowError", DateTime.Today.Ticks.ToString());
			if (string.IsNullOrEmpty (mLowVersionErrorMsgKey)) {
				PopupUI.instance.ShowOkCancel(Localization.Localize("PATCH12"), gameObject, "OpenMarket", "Quit");
			} else {
				PopupUI.instance.ShowOkCancel(Localization.Localize(mLowVersionErrorMsgKey), gameObject, "OpenMarket", "Quit");
			}
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Collects the objects of the version_list array in file order until the array ends, then
	/// picks the first entry whose max_ver is at least the app version. Nested arrays inside an
	/// entry would end the loop early.
	/// </summary>
	void ParseVersionList(float appVersion, JsonReader reader)
	{
		List<VersionInfo> versionList = new List<VersionInfo>();
		VersionInfo version ;
		
		version = new VersionInfo();
		
		while(reader.Read())
		{
			if(JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if(JsonUtil.IsObjectStartToken(reader))
			{
				// Each entry starts with an empty route and web notices on; fields missing from
				// the file keep these values.
				version = new VersionInfo();
				version.route           = string.Empty;
				version.visiableWebNotice        = true;
			}
			else if(JsonUtil.IsObjectEndToken(reader))
			{
				versionList.Add(version);
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "max_ver"))
				{
					version.max_ver = JsonUtil.GetValueFloat(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "type"))
				{
					version.route = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "web_notice"))
				{
					version.visiableWebNotice = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "web_view"))
				{
					version.visiableWebView = JsonUtil.GetValueBoolean(reader);
				}
			}
		}
		
		// Example: entries with max_ver 1.2 on route A and 2.0 on route B, with app version 1.5,
		// pick B. If no entry matches, the route and currentVersionInfo stay as they were.
		foreach(VersionInfo v in versionList)
		{
			if(Mathf.Approximately(appVersion, v.max_ver) || appVersion <= v.max_ver)
			{
				ServerInfo.route = v.route;
				VersionInfo.currentVersionInfo = v;
				break;
			}
		}
	}
}
