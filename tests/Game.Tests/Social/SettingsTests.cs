using UnityEngine;
using Xunit;

namespace Social;

// The settings window's pages (GNB's Config button): the my info page's login buttons, the game
// page's guild master alarm, which the server keeps, and the game info page's copy and withdrawal.
public class SettingsTests
{
	const string Config = "ConfigUI(Clone)/", MyInfo = Config + "MYINFO/MyInfoPanel/", Info = Config + "ETC/GameInfoPanel/";
	const string Ok = "PopupUI/rootCamera/okButton", Cancel = "PopupUI/rootCamera/cancelButton";

	// A new device's player (a guest, or signed in with Kakao), to the lobby at rest (the lobby's
	// guild guide, shown to a signed-in player outside a guild, closed). The tests that leave the
	// lobby start with one.
	internal static void NewPlayer(string nickname, bool kakao = false)
	{
		GameHost.ToTitle();
		if (kakao)
			GameHost.KakaoLogin();
		else
			GameHost.GuestLogin();
		GameHost.RunUntil(() => GameHost.Active("TitleMain/nicknamePanel"));
		GameHost.CreatePlayer(nickname);
		GameHost.RunUntil(() => GameHost.LobbyIdle() || GameHost.Active("GuildJoinGuidePopup(Clone)/rootCamera_"), 30);
		if (GameHost.Active("GuildJoinGuidePopup(Clone)/rootCamera_"))
			GameHost.Call("GuildJoinGuidePopup(Clone)", "OnClose");
		GameHost.RunUntil(GameHost.LobbyIdle);
	}

	static void ToTitle()
	{
		GameHost.RunUntil(() => GameHost.Scene == "title" && GameHost.Active("TitleMain/kakaoLoginButton"));
	}

	// The guest login of a player that has a nickname, up to the login's answer (CONFIG8 for a withdrawn account).
	static void LogInAgain()
	{
		GameHost.Call("TitleMain", "ClickKakaoGuestLogin");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Active("TitleMain/touchObj"));
		GameHost.Click("TitleMain/touchObj");
		GameHost.RunUntil(() => GameHost.Popup != null);
	}

	internal static void OpenPage(string page)
	{
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ConfigButton");
		GameHost.RunUntil(() => GameHost.Active("ConfigUI(Clone)"));
		GameHost.Click(Config + "tabs/" + page);
		// The page shows its state once it has started.
		GameHost.Frames(2);
	}

	static bool Checked(string path)
	{
		return GameObject.Find(path).GetComponent<UICustomCheckbox>().isChecked;
	}

	// The guild master's web alarm: the other box sends its flag (box 1: 0, box 2: 1), the reply's
	// push_flag is kept and the settings opened again show it; the box already checked sends nothing.
	[Fact]
	public void GuildMasterAlarmIsKeptByTheServer()
	{
		const string Alarm = Config + "GAME/GameOptionPanel/alarmGuildMaster/";
		GameHost.ToLobby();
		GameConfig config = Monster.TManager<GameConfig>.Instance;
		int flag = 1 - config.alarmNoticeGuildMaster;
		OpenPage("GAME");
		int sent = GameHost.requests.Count;
		GameHost.Click(Alarm + (flag + 1));
		GameHost.RunUntil(() => config.alarmNoticeGuildMaster == flag);
		Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("updateoptionflag ") && r.EndsWith("&option=" + flag));

		sent = GameHost.requests.Count;
		GameHost.Click(Alarm + (flag + 1));
		GameHost.Frames(10);
		Assert.Equal(sent, GameHost.requests.Count);

		GameHost.Click(Config + "closeButton");
		OpenPage("GAME");
		Assert.True(Checked(Alarm + (flag + 1)));
		Assert.False(Checked(Alarm + (2 - flag)));
		GameHost.Click(Config + "closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The my info page of a guest: its nickname and server, Kakao login and guest logout (no Kakao
	// logout); the logout asks first (CONFIG1: Cancel stays), then goes to the title, no longer a guest.
	[Fact]
	public void GuestLogsOutOnMyInfo()
	{
		NewPlayer("Leaver");
		OpenPage("MYINFO");
		Assert.Equal("Leaver", GameHost.Label(MyInfo + "nickname_"));
		Assert.Equal("local", GameHost.Label(MyInfo + "server_"));
		Assert.True(GameHost.Active(MyInfo + "kakaoLoginButton"));
		Assert.False(GameHost.Active(MyInfo + "kakaoLogoutButton"));

		GameHost.Click(MyInfo + "guestLogoutButton");
		Assert.Equal("CONFIG1", GameHost.Popup);
		GameHost.Click(Cancel);
		Assert.Equal("lobby_main", GameHost.Scene);
		GameHost.Click(MyInfo + "guestLogoutButton");
		GameHost.Click(Ok);
		ToTitle();
		Assert.False(Monster.TManager<GameConfig>.Instance.isGuestLogined);
		Assert.Empty(GameHost.exceptions);
	}

	// A Kakao player's page shows only the Kakao logout, which logs the channel out (CONFIG2), to the title.
	[Fact]
	public void KakaoPlayerLogsOutOnMyInfo()
	{
		NewPlayer("Signer", true);
		OpenPage("MYINFO");
		Assert.False(GameHost.Active(MyInfo + "guestLogoutButton"));
		Assert.False(GameHost.Active(MyInfo + "kakaoLoginButton"));
		GameHost.Click(MyInfo + "kakaoLogoutButton");
		Assert.Equal("CONFIG1", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.Equal("CONFIG2", GameHost.Popup);
		GameHost.Click(Ok);
		ToTitle();
		Assert.False(Monster.TManager<GameConfig>.Instance.isKakaoLogined);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void ServerIsChangedOnMyInfo()
	{
		NewPlayer("Mover");
		OpenPage("MYINFO");
		GameHost.Click(MyInfo + "changeServerButton");
		Assert.Equal("OPTION8", GameHost.Popup);
		GameHost.Click(Ok);
		ToTitle();
		Assert.Empty(GameHost.exceptions);
	}

	// The game info page shows the version and the player's id; its copy tells CONFIG9; a guest has
	// no Kakao id, so its Kakao copy button takes no touch.
	[Fact]
	public void PlayersIdIsCopiedOnGameInfo()
	{
		GameHost.ToLobby();
		OpenPage("ETC");
		Assert.Equal("1.0", GameHost.Label(Info + "versionLabel"));
		Assert.Equal(FriendManager.instance.myData.pid, GameHost.Label(Info + "useridLabel"));
		GameHost.Click(Info + "copyButton");
		Assert.Equal("CONFIG9", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.Throws<System.InvalidOperationException>(() => GameHost.Click(Info + "kakaocopyButton"));
		GameHost.Click(Config + "closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The withdrawal (CONFIG4, CONFIG5) marks the account withdrawn and unregisters it (CONFIG6, the
	// title); its next login asks (CONFIG8): Cancel unregisters again, to the title; OK cancels the
	// withdrawal (withdrawcancel, CONFIG10) and the login goes on to the lobby.
	[Fact]
	public void WithdrawnAccountIsTakenBackAtItsNextLogin()
	{
		NewPlayer("Quitter");
		string pid = FriendManager.instance.myData.pid;
		OpenPage("ETC");
		GameHost.Click(Info + "withdrawButton");
		Assert.Equal("CONFIG4", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.Equal("CONFIG5", GameHost.Popup);
		int sent = GameHost.requests.Count;
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "CONFIG6");
		Assert.Contains(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("withdraw sid="));
		GameHost.Click(Ok);
		ToTitle();

		LogInAgain();
		Assert.Equal("CONFIG8", GameHost.Popup);
		GameHost.Click(Cancel);
		ToTitle();
		LogInAgain();
		Assert.Equal("CONFIG8", GameHost.Popup);
		sent = GameHost.requests.Count;
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "CONFIG10");
		Assert.Contains("withdrawcancel pid=" + pid, GameHost.requests.GetRange(sent, GameHost.requests.Count - sent));
		GameHost.Click(Ok);
		GameHost.RunUntil(GameHost.LobbyIdle, 30);
		Assert.Equal("Quitter", FriendManager.instance.myData.nick);
		Assert.Empty(GameHost.exceptions);
	}
}
