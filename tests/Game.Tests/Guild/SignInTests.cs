using System;
using System.Linq;
using Xunit;

namespace Guild;

// A Kakao sign-in at the title: the platform stand-in connects its local account, the title's
// signed-in path logs in with it, and the guilds (closed to guests) open. Each test signs a new
// device in; afterwards the channel is logged out, so the next title shows its buttons again.
public class SignInTests : IDisposable
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Square = "GuildSquareMain/m_total", Create = Square + "/m_createPopup";
	static int players;

	public void Dispose()
	{
		PlatformPlugins.instance.LogoutChannel(1);
		GameHost.Click(Ok);
		FriendManager.instance.myData.guildData = new GuildData();
		GameHost.ToTitle();
	}

	const string Guide = "GuildJoinGuidePopup(Clone)/rootCamera_";

	// A new device's Kakao sign-in and nickname, to the lobby at rest (the lobby's guild guide,
	// shown once a day to a signed-in player outside a guild, is closed by its close button), or
	// (toGuide) to that guide. The day's mark of the guide, which the tests' devices share, is cleared.
	static void SignIn(bool toGuide = false)
	{
		UnityEngine.PlayerPrefs.DeleteKey(Monster.CommonConst.SHOW_POPUP_GUILD_JOINGUIDE);
		GameHost.ToTitle();
		GameHost.KakaoLogin();
		GameHost.RunUntil(() => GameHost.Active("TitleMain/nicknamePanel"));
		GameHost.CreatePlayer("Kakao" + ++players);
		GameHost.RunUntil(() => GameHost.LobbyIdle() || GameHost.Active(Guide), 30);
		Assert.True(GameHost.Active(Guide));
		if (toGuide)
			return;
		GameHost.Click(Guide + "/closeButton");
		GameHost.RunUntil(GameHost.LobbyIdle);
	}

	// The guild guide that a new signed-in player meets in the lobby: its picture, and its button to the guild square,
	// which opens there (the guide closed).
	[Fact]
	public void GuildGuideGoesToTheSquare()
	{
		SignIn(toGuide: true);
		Assert.True(GameHost.Active(Guide + "/guideTexture"));
		GameHost.Click(Guide + "/goGuildButton");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		Assert.False(GameHost.Active(Guide));
		Assert.Equal(LobbyScene.GuildSquare, LobbySceneBase.GetCurrentScene());
		Assert.Empty(GameHost.exceptions);
	}

	// The square's creation with a good name; then the lobby is loaded again and the guild lobby opened.
	static void MakeGuild(string name)
	{
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		GameHost.Click("GuildMain/m_objectLand/SQUARE");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		GameHost.Click(Square + "/m_buttonCreate");
		GameHost.Type(Create + "/m_inputName", name);
		GameHost.Click(Create + "/createButton");
		GameHost.RunUntil(() => GameHost.Popup == name);
		GameHost.Click(Ok);
		GameHost.Click(Ok);
		Monster.SceneManager.ChangeScene("lobby_main", true);
		GameHost.Frames(1);
		GameHost.RunUntil(GameHost.LobbyIdle);
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Label("GuildMain/m_labelName") == name);
	}

	// The signed-in player logs in with the account's channel id and token, is no guest, makes a
	// guild at the square and finds it in the guild lobby, as its master.
	[Fact]
	public void SignedInPlayerMakesAGuild()
	{
		SignIn();
		Assert.True(Monster.TManager<GameConfig>.Instance.isKakaoLogined);
		Assert.False(Monster.TManager<GameConfig>.Instance.isGuestLogined);
		string device = UnityEngine.Host.deviceId;
		Assert.Contains(GameHost.requests, r => r.StartsWith("login pid=" + device + "&kk_id=" + device + "&") && r.Contains("&token=1-" + device + "&"));

		MakeGuild("Knights");
		Assert.Equal("LV 2", GameHost.Label("GuildMain/m_objectLand/MANAGEMENT/level"));
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelGuildMasterName") == FriendManager.instance.myData.nick);
		Assert.Equal("Knights", GameHost.Label("GuildManageMain/info/m_labelGuildName"));
		Assert.Empty(GameHost.exceptions);
	}

	// The login opens the guild battle service: the building shows the battle's fortresses, in the
	// entry phase, the player's guild on its side and the player not entered.
	[Fact]
	public void SignedInMasterOpensTheGuildBattle()
	{
		SignIn();
		MakeGuild("Lancers");
		GameHost.Click("GuildMain/m_objectLand/BATTLE");
		GameHost.RunUntil(() => GameHost.Label("GuildBattleMain/fortress/ally/nameLabel") == "Lancers");
		Assert.Contains(GameHost.requests, r => r.StartsWith("getguildbattleinfo "));
		Assert.Equal("LOBBYGUILDBATTLECASTLE_02", GameHost.Label("GuildBattleMain/fortress/matchInfoLabel"));
		Assert.Equal("LOBBYGUILDBATTLECASTLE_06", GameHost.Label("GuildBattleMain/fortress/unjoinLabel"));
		// The back key leaves it for the guild lobby, its side lists shut as it goes.
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		Assert.Empty(GameHost.exceptions);
	}
}
