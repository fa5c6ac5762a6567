using Xunit;

namespace Start;

// The title: a new guest goes through its buttons into the lobby, and the nickname a new player
// picks is checked as the code checks it.
public class TitleTests
{
	const string NicknameInput = "TitleMain/nicknamePanel/nicknameInput";
	const string CreateButton = "TitleMain/nicknamePanel/createButton";
	const string Ok = "PopupUI/rootCamera/okButton", Cancel = "PopupUI/rootCamera/cancelButton";

	// A new device's guest login, up to the nickname panel (kept open from the case before).
	static void NewGuestAtNicknamePanel()
	{
		if (GameHost.Scene == "title" && GameHost.Active("TitleMain/nicknamePanel") && GameHost.Popup == null)
			return;
		GameHost.ToTitle();
		GameHost.GuestLogin();
		Assert.True(GameHost.Active("TitleMain/nicknamePanel"));
	}

	static string Create(string nickname)
	{
		GameHost.Type(NicknameInput, nickname);
		GameHost.Click(CreateButton);
		return GameHost.Popup;
	}

	[Fact]
	public void NewGuestGoesFromTheTitleIntoTheLobby()
	{
		NewGuestAtNicknamePanel();
		Assert.Equal("Hero7", Create("Hero7"));
		GameHost.Click(Ok);

		// The lobby's entry chain runs to its last notice, the guest's warning; declining it leaves the lobby at rest.
		GameHost.RunUntil(() => GameHost.Popup == "LOBBY105");
		Assert.Equal("lobby_main", GameHost.Scene);
		GameHost.Click(Cancel);
		GameHost.RunUntil(GameHost.LobbyIdle);

		Assert.Contains(GameHost.requests, r => r.StartsWith("login pid=" + UnityEngine.Host.deviceId + "&") && r.Contains("nick=Hero7"));
		Assert.Equal("Hero7", FriendManager.instance.myData.nick);
		Assert.Empty(GameHost.exceptions);
	}

	// Letters and digits count 1, Hangul 2; 2 letters at least, 14 units at most; no spaces or
	// signs; no banned word (text/data/TB_M_BAN_WORD.txt); TITLE10 asks to confirm a good one (it shows the
	// nickname).
	[Theory]
	[InlineData("A", "TITLE9")]
	[InlineData("Abcdefghijklmno", "TITLE9")]
	[InlineData("가나다라마바사아", "TITLE9")]
	[InlineData("가나다라마바사", "가나다라마바사")]
	[InlineData("ab가나", "ab가나")]
	[InlineData("Hero 7", "TITLE8")]
	[InlineData("Hero!", "TITLE8")]
	[InlineData("iAmBadwordKing", "TITLE7")]
	public void NicknameIsCheckedBeforeItIsSent(string nickname, string message)
	{
		NewGuestAtNicknamePanel();
		int logins = GameHost.requests.Count;
		Assert.Equal(message, Create(nickname));
		GameHost.Click(message == nickname ? Cancel : Ok);
		Assert.True(GameHost.Active("TitleMain/nicknamePanel"));
		Assert.Equal(logins, GameHost.requests.Count);
	}

	[Fact]
	public void TakenNicknameIsRefusedAndAskedAgain()
	{
		GameHost.ToLobby();
		string taken = FriendManager.instance.myData.nick;

		NewGuestAtNicknamePanel();
		Assert.Equal(taken, Create(taken));
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup != null);
		Assert.Equal("TITLE6", GameHost.Popup);
		Assert.True(GameHost.Active("TitleMain/nicknamePanel"));
		GameHost.Click(Ok);
		Assert.Equal("title", GameHost.Scene);
	}

	// A returning player (dormant_mina_enable) who has done the return-user tutorial: the lobby's
	// entry from the title shows no tutorial and goes on through its popups to rest.
	[Fact]
	public void ReturnUserWithTheTutorialDoneGoesOnIntoTheLobby()
	{
		GameHost.ToLobby();
		FriendManager.instance.myData.dormant_mina_enable = true;
		FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.RETURNUSER);
		try
		{
			SharedData.isEnteredFromTitle = true;
			Monster.SceneManager.ChangeScene("lobby_main", true);
			GameHost.Frames(1);
			GameHost.RunUntil(GameHost.LobbyIdle, 30);
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			FriendManager.instance.myData.dormant_mina_enable = false;
		}
	}

	// A Kakao sign-in asks each listed game server for the channel's pid; a listed server without an
	// address is asked nothing, and the sign-in goes on to the server list.
	[Fact]
	public void SignInGoesOnPastAServerWithoutAddress()
	{
		GameHost.ToTitle();
		string list = new System.Net.Http.HttpClient().GetStringAsync(global::Boot.web.url + "/serverlist.txt").Result.TrimEnd();
		ServerInfo.SetServerData(list.Substring(0, list.Length - 4) + ",{\"id\":2,\"name\":\"empty\",\"url\":\"\"}]}]}");
		try
		{
			GameHost.Call("TitleMain", "ClickKakaoLogin");
			GameHost.RunUntil(() => GameHost.Active("TitleMain/uiOnceServerList") || GameHost.Active("TitleMain/uiServerList"));
			Assert.Single(GameHost.requests.FindAll(r => r == "getusernickname currentPID=" + UnityEngine.Host.deviceId));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			PlatformPlugins.instance.LogoutChannel(1);
			GameHost.Click(Ok);
			GameHost.ToTitle();
		}
	}

	// A second login in the run: a guest logs in with Kakao from the settings' my info page (CONFIG12,
	// CONFIG2, the title); the channel's pid has a nickname, so the data popup shows it, and its submit
	// button goes on to the server list and the lobby, signed in.
	[Fact]
	public void SecondLoginGoesOnFromTheDataPopup()
	{
		const string Data = "GameDataSelectUI.GameDataSelectSubmitPopup(Clone)/";
		Social.SettingsTests.NewPlayer("Switcher");
		try
		{
			Social.SettingsTests.OpenPage("MYINFO");
			GameHost.Click("ConfigUI(Clone)/MYINFO/MyInfoPanel/kakaoLoginButton");
			Assert.Equal("CONFIG12", GameHost.Popup);
			GameHost.Click(Ok);
			Assert.Equal("CONFIG2", GameHost.Popup);
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Active(Data + "submitButton"));
			Assert.Equal("Switcher", GameHost.Label(Data + "_labelNickServ1"));

			GameHost.Click(Data + "submitButton");
			GameHost.RunUntil(() => GameHost.Active("TitleMain/touchObj"));
			GameHost.Click("TitleMain/touchObj");
			GameHost.RunUntil(() => GameHost.LobbyIdle() || GameHost.Active("GuildJoinGuidePopup(Clone)/rootCamera_"), 30);
			Assert.True(Monster.TManager<GameConfig>.Instance.isKakaoLogined);
			Assert.Contains(GameHost.requests, r => r.StartsWith("login pid=" + UnityEngine.Host.deviceId + "&kk_id="));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			// The channel logged out, so the next title shows its buttons again.
			PlatformPlugins.instance.LogoutChannel(1);
			GameHost.Click(Ok);
			GameHost.ToTitle();
		}
	}
}
