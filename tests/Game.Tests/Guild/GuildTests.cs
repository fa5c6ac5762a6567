using System;
using System.Linq;
using Xunit;

namespace Guild;

// The guild screens, opened from the lobby's guild button and the guild lobby's buildings, each doing
// its action through the web server stand-in.
public class GuildTests : IDisposable
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Square = "GuildSquareMain/m_total", Create = Square + "/m_createPopup";
	static string Sid => "sid=" + FriendManager.instance.myData.sid;
	bool signedIn;

	// The buildings turn guests away (ERROR19): past that check, the tests play a player signed in
	// with an account; after each, the guest without a guild comes back.
	public void Dispose()
	{
		if (signedIn)
		{
			Monster.TManager<GameConfig>.Instance.isGuestLogined = true;
			FriendManager.instance.myData.guildData = new GuildData();
		}
	}

	// The lobby at rest with the player in guild gid (0: a new player, none, whose purse the server
	// holds as the login gave it: a creation spends it): the lobby fetches the guild as it loads.
	void Lobby(int gid)
	{
		if (gid == 0)
			Items.Manage.NewPlayer();
		GameHost.ToLobby();
		if (FriendManager.instance.myData.guildData.gid != gid)
		{
			FriendManager.instance.myData.guildData.gid = gid;
			GameHost.ToLobby();
		}
		Monster.TManager<GameConfig>.Instance.isGuestLogined = false;
		signedIn = true;
	}

	// The lobby's guild button, then a building of the guild lobby.
	static void Building(string name)
	{
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		GameHost.Click("GuildMain/m_objectLand/" + name);
	}

	// The square's creation (the stand-in keeps the guild: the player its master, two applicants),
	// then back to the guild lobby.
	static void CreateGuild()
	{
		Building("SQUARE");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		GameHost.Click(Square + "/m_buttonCreate");
		GameHost.Type(Create + "/m_inputName", "Knights");
		GameHost.Click(Create + "/createButton");
		GameHost.RunUntil(() => GameHost.Popup == "Knights");
		GameHost.Click(Ok);
		GameHost.Click(Ok);
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
	}

	[Fact]
	public void GuestIsTurnedAwayAtTheSquare()
	{
		GameHost.ToLobby();
		Building("SQUARE");
		Assert.Equal("ERROR19", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.False(GameHost.Active("GuildSquareMain"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void PlayerCreatesAGuildInTheSquare()
	{
		Lobby(0);
		Building("SQUARE");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		GameHost.Click(Square + "/m_buttonCreate");
		GameHost.Type(Create + "/m_inputName", "Knights");
		GameHost.Click(Create + "/createButton");
		GameHost.RunUntil(() => GameHost.Popup == "Knights");
		Assert.Contains(GameHost.requests, r => r.StartsWith("createguild ") && r.Contains("name=Knights&autojoin=1&price=100000"));
		GameHost.Click(Ok);
		Assert.Equal("GUILD18", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.Equal(1005, FriendManager.instance.myData.guildData.gid);
		Assert.Equal((int)GuildGradeType.MASTER, FriendManager.instance.myData.guildData.my_grade);
		Assert.Empty(GameHost.exceptions);
	}

	// The square's recommended guild is applied to; a second application to it is refused (the code's
	// GUILD33), and a second guild found by its name takes one. The server keeps the applications: a
	// new player.
	[Fact]
	public void PlayerAppliesToAGuildOfTheSquare()
	{
		Lobby(0);
		Building("SQUARE");
		const string search = Square + "/m_search", slot = search + "/m_grid/GuildSearchSlotItem";
		void Apply(string guild, string message)
		{
			GameHost.Click(slot + "/requestButton");
			Assert.Equal(guild, GameHost.Popup);
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Popup == message);
			GameHost.Click(Ok);
		}
		GameHost.RunUntil(() => GameHost.Active(slot + "/requestButton"));
		Apply("guild", "GUILD36");
		Assert.Contains(GameHost.requests, r => r.StartsWith("guildmemberapply ") && r.EndsWith("gid=1001"));
		Apply("guild", "GUILD33");
		GameHost.Type(search + "/m_inputSearchName", "lance");
		GameHost.Click(search + "/nameSearchButton");
		GameHost.RunUntil(() => GameHost.Label(slot + "/_guildName") == "Lancers");
		Apply("Lancers", "GUILD36");
		Assert.Contains(GameHost.requests, r => r == "guildmemberapply " + Sid + "&gid=2004");
		Assert.False(FriendManager.instance.myData.guildData.hasJoined());
		Assert.Empty(GameHost.exceptions);
	}

	// The square's join tab: the invitations (the stand-in's Ravens and Owls), and on the request tab the
	// two guilds applied to; a request's row withdraws it, an invitation's refuses it. A new player.
	[Fact]
	public void PlayerWithdrawsARequestAndRefusesAnInvitation()
	{
		Lobby(0);
		Building("SQUARE");
		const string search = Square + "/m_search", slot = search + "/m_grid/GuildSearchSlotItem", join = "GuildSquareMain/m_join";
		void Apply()
		{
			GameHost.Click(slot + "/requestButton");
			GameHost.Click(Ok);
			GameHost.RunUntil(() => GameHost.Popup == "GUILD36");
			GameHost.Click(Ok);
		}
		static string Rows() => string.Join(",", UnityEngine.Object.FindObjectsOfType<GuildJoinRequestSlotItem>().Select(r => r._guildName.text).OrderBy(n => n, StringComparer.Ordinal));
		GameHost.RunUntil(() => GameHost.Active(slot + "/requestButton"));
		Apply();
		GameHost.Type(search + "/m_inputSearchName", "lance");
		GameHost.Click(search + "/nameSearchButton");
		GameHost.RunUntil(() => GameHost.Label(slot + "/_guildName") == "Lancers");
		Apply();
		GameHost.Click("GuildSquareMain/joinTab");
		GameHost.RunUntil(() => Rows() == "Owls,Ravens");
		GameHost.Click(join + "/requestTab");
		GameHost.RunUntil(() => Rows() == "Lancers,guild");
		GameHost.Click(join + "/m_grid/GuildJoinRequestSlotItem/cancelButton");
		GameHost.RunUntil(() => Rows() == "Lancers");
		Assert.Contains(GameHost.requests, r => r == "guildapplywithdraw " + Sid + "&gid=1001");
		GameHost.Click(join + "/inviteTab");
		GameHost.Click(join + "/m_grid/GuildJoinRequestSlotItem/cancelButton");
		GameHost.RunUntil(() => Rows() == "Owls");
		Assert.Contains(GameHost.requests, r => r == "guildrefuseinvite " + Sid + "&gid=2005");
		Assert.Empty(GameHost.exceptions);
	}

	// A member's square opens on the ranks around the own guild (a new guild has no points: last of the
	// stand-in world's five and it); the top ranks list all six. The search by join type lists the world's
	// guilds taking requests; none joins freely (the code's GUILD_SQUARE_29).
	[Fact]
	public void MemberSeesTheRanksAndSearchesByJoinType()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/SQUARE");
		static string Ranks() => string.Join(",", UnityEngine.Object.FindObjectsOfType<GuildRankSlotItem>().Select(r => r._guildRank.text.Split(' ')[0] + r._guildName.text).OrderBy(n => n, StringComparer.Ordinal));
		GameHost.RunUntil(() => Ranks() == "4Queue,5Left,6Knights");
		Assert.Contains(GameHost.requests, r => r == "getguildranklistaroundmyguild " + Sid);
		GameHost.Click(Square + "/m_rank/topRankTab");
		GameHost.RunUntil(() => Ranks() == "1Lancers,2Full,3guild,4Queue,5Left,6Knights");
		// The search tab shows (and asks its recommended guilds) at its next frame.
		int asked = GameHost.requests.Count;
		GameHost.Click(Square + "/searchTab");
		GameHost.RunUntil(() => GameHost.requests.Skip(asked).Any(r => r.StartsWith("getrecommendguild ")) && !GameHost.Active("ProgressUI/overlay"));
		static string Found() => string.Join(",", UnityEngine.Object.FindObjectsOfType<GuildSearchSlotItem>().Select(r => r._guildName.text).OrderBy(n => n, StringComparer.Ordinal));
		GameHost.Click(Square + "/m_search/requestJoinType");
		GameHost.Click(Square + "/m_search/joinTypeSearchButton");
		GameHost.RunUntil(() => Found() == "Full,Lancers,Left,Queue,guild");
		Assert.Contains(GameHost.requests, r => r == "guilddetailsearch " + Sid + "&autojoin=0");
		GameHost.Click(Square + "/m_search/freeJoinType");
		GameHost.Click(Square + "/m_search/joinTypeSearchButton");
		GameHost.RunUntil(() => GameHost.Popup == "GUILD_SQUARE_29");
		Assert.Equal("", Found());
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// Two pages of the top ranks asked through the cache at once, each for its own asker, before either
	// reply: each asker gets its own page (page 2 of the stand-in world's guilds is empty), and each page
	// is kept under its own request, so asking both again sends nothing.
	[Fact]
	public void RankPagesAskedAtOnceReachTheirOwnAskers()
	{
		GameHost.ToLobby();
		string page = "getguildrank?" + Sid + "&page=";
		var got = new System.Collections.Generic.List<string>[] { new(), new(), new(), new() };
		void Ask(int i, int p) => WWWUtil.instance.CachedGet(page + p, WWWEventDelivery.CreateObject(text => got[i].Add(text), null).gameObject, WWWEventDelivery.OnSuccessEventName);
		int sent = GameHost.requests.Count;
		Ask(0, 1);
		Ask(1, 2);
		GameHost.RunUntil(() => got[0].Count + got[1].Count == 2);
		Assert.Contains("Lancers", Assert.Single(got[0]));
		Assert.Contains("\"rank_list\":[]", Assert.Single(got[1]));
		Ask(2, 1);
		Ask(3, 2);
		GameHost.RunUntil(() => got[2].Count + got[3].Count == 2);
		Assert.Equal(got[0], got[2]);
		Assert.Equal(got[1], got[3]);
		Assert.Equal(2, GameHost.requests.Skip(sent).Count(r => r.StartsWith("getguildrank ")));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void MasterAcceptsAnApplicant()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/membersTab"));
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/members/joinTab");
		const string slot = "GuildManageMain/members/join/m_grid/GuildApplicantSlotItem";
		// The row is drawn from myguild's data before the entry's guildmanage is answered, whose redraw
		// drops a row touched meanwhile (and its answer): touched once the screen has its data.
		GameHost.RunUntil(() => GameHost.Active(slot) && GuildManageMain.instance._successGuildSettingPacket);
		Assert.Equal("applicant", GameHost.Label(slot + "/_labelName"));
		int asked = GameHost.requests.Count;
		GameHost.Click(slot + "/acceptButton");
		// The list asked anew after the answer.
		GameHost.RunUntil(() => GameHost.requests.Skip(asked).SkipWhile(r => !r.StartsWith("guildmemberaccept ")).Any(r => r.StartsWith("guildmanage ")));
		Assert.Contains(GameHost.requests, r => r == "guildmemberaccept " + Sid + "&gid=1001&musn=10002");
		Assert.Null(GameHost.Popup);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void MasterRefusesAnApplicant()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/membersTab"));
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/members/joinTab");
		const string slot = "GuildManageMain/members/join/m_grid/GuildApplicantSlotItem";
		GameHost.RunUntil(() => GameHost.Active(slot) && GuildManageMain.instance._successGuildSettingPacket);
		int asked = GameHost.requests.Count;
		GameHost.Click(slot + "/refuseButton");
		// The list asked anew after the answer.
		GameHost.RunUntil(() => GameHost.requests.Skip(asked).SkipWhile(r => !r.StartsWith("guildmemberrefuse ")).Any(r => r.StartsWith("guildmanage ")));
		Assert.Contains(GameHost.requests, r => r == "guildmemberrefuse " + Sid + "&gid=1001&musn=10002");
		Assert.Empty(GameHost.exceptions);
	}

	// The master takes the applicant in (the list's own row offers no duel: its blind over the battle
	// button takes the touch), then banishes the member from the setting tab's row: the row leaves,
	// and the count (of the most that the guild's level takes) drops.
	[Fact]
	public void MasterBanishesAMember()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelNumOfMember") == "1/25");
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/members/joinTab");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/members/join/m_grid/GuildApplicantSlotItem"));
		GameHost.Click("GuildManageMain/members/join/m_grid/GuildApplicantSlotItem/acceptButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.numOfMember == 2);
		const string list = "GuildManageMain/members/list/m_gridMemberList";
		GameHost.Click("GuildManageMain/members/listTab");
		GameHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GuildMemberSlotItem>().Length == 2);
		GameHost.Frames(1);
		Assert.Equal(FriendManager.instance.myData.nick, Touch.Find(list + "/_labelName#1").GetComponent<UILabel>().text);
		Assert.False(Touch.Click(list + "/_battleBtnObject#1"));
		Assert.False(GameHost.Active("ReadyMain"));
		GameHost.Click("GuildManageMain/members/settingTab");
		static int Rows() => UnityEngine.Object.FindObjectsOfType<GuildMemberManagingSlotItem>().Count(r => r.transform.parent.name == "m_gridMembers");
		GameHost.RunUntil(() => Rows() == 2);
		GameHost.Click("GuildManageMain/members/setting/m_gridMembers/_buttonBanish#1");
		Assert.Equal("applicant", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => Rows() == 1);
		Assert.Contains(GameHost.requests, r => r == "guildleavememberforced " + Sid + "&gid=1005&musn=10002");
		GameHost.Click("GuildManageMain/infoTab");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelNumOfMember") == "1/25");
		Assert.Empty(GameHost.exceptions);
	}

	// The master of a new guild, in management, takes the applicant in and opens the setting tab's rows.
	internal static void AcceptAndSetUp()
	{
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/membersTab") && GuildManageMain.instance._successGuildSettingPacket);
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/members/joinTab");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/members/join/m_grid/GuildApplicantSlotItem/acceptButton"));
		GameHost.Click("GuildManageMain/members/join/m_grid/GuildApplicantSlotItem/acceptButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.numOfMember == 2);
		GameHost.Click("GuildManageMain/members/settingTab");
		GameHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GuildMemberManagingSlotItem>().Count(r => r.transform.parent.name == "m_gridMembers") == 2);
	}

	// A grade button of the member's row (the master's row has none), its question confirmed; the rows
	// drawn anew from the list that the answer asks again.
	internal static void Grade(string button, string question, string call)
	{
		int asked = GameHost.requests.Count;
		GameHost.Click("GuildManageMain/members/setting/m_gridMembers/" + button + "#1");
		Assert.Equal(question, GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.requests.Skip(asked).SkipWhile(r => !r.StartsWith(call + " ")).Any(r => r.StartsWith("guildmanage ")) && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Frames(2);
		Assert.Contains(GameHost.requests, r => r == call + " " + Sid + "&targetusn=10002");
	}

	// The master makes the member a sub-master (GUILD68: the sub-masters' row), then dismisses it
	// (GUILD69: none).
	[Fact]
	public void MasterAppointsAndDismissesASubMaster()
	{
		Lobby(0);
		CreateGuild();
		AcceptAndSetUp();
		const string sub = "GuildManageMain/members/setting/m_gridSubMaster/GuildMemberManagingSlotItem";
		Grade("_buttonMandateSubMaster", "applicant", "appointguildsubleader");
		Assert.Equal("applicant", GameHost.Label(sub + "/_labelName"));
		Grade("_buttonDismiss", "applicant", "dismissguildsubleader");
		Assert.False(GameHost.Active(sub));
		Assert.Empty(GameHost.exceptions);
	}

	// The master hands the guild to the member made sub-master (GUILD80, OK: GUILD81, OK, the lobby); a
	// normal member then, the player leaves from the menu (GUILDMODE28, OK: GUILD39): no guild.
	[Fact]
	public void MasterHandsTheGuildOnAndLeaves()
	{
		Lobby(0);
		CreateGuild();
		AcceptAndSetUp();
		Grade("_buttonMandateSubMaster", "applicant", "appointguildsubleader");
		GameHost.Click("GuildManageMain/members/setting/m_gridMembers/_buttonMandateMaster#1");
		Assert.Equal("applicant", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.my_grade == (int)GuildMemberGrade.Normal && GameHost.Popup == "applicant");
		Assert.Contains(GameHost.requests, r => r == "mandateguildmaster " + Sid + "&targetusn=10002");
		Assert.Equal((int)GuildMemberGrade.Normal, FriendManager.instance.myData.guildData.my_grade);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/info/m_buttonGuildManage") && GuildManageMain.instance._successGuildSettingPacket);
		GameHost.Click("GuildManageMain/info/m_buttonGuildManage");
		GameHost.Click("GuildManageMain/m_popupMenu/m_buttonLeave");
		Assert.Equal("GUILDMODE28", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "GUILD39");
		Assert.Contains(GameHost.requests, r => r == "leaveguild " + Sid + "&gid=1005");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Assert.False(FriendManager.instance.myData.guildData.hasJoined());
		Assert.Empty(GameHost.exceptions);
	}

	// Handed the guild, the member, tied with the player on points, heads the guild's member list.
	[Fact]
	public void NewMasterTiedOnPointsHeadsTheMembers()
	{
		Lobby(0);
		CreateGuild();
		AcceptAndSetUp();
		Grade("_buttonMandateSubMaster", "applicant", "appointguildsubleader");
		GameHost.Click("GuildManageMain/members/setting/m_gridMembers/_buttonMandateMaster#1");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "applicant");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/info/m_buttonGuildManage") && GuildManageMain.instance._successGuildSettingPacket);
		GuildData guild = FriendManager.instance.myData.guildData;
		Assert.Equal(10002, guild.gmu);
		Assert.Equal(new long[] { 10002, FriendManager.instance.myData.usn }, guild.member_list.Select(m => m.usn));
		// Out of the guild, as the other tests find the player.
		GameHost.Click("GuildManageMain/info/m_buttonGuildManage");
		GameHost.Click("GuildManageMain/m_popupMenu/m_buttonLeave");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "GUILD39");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
	}

	// A building's row of management's info tab (by its name), its level-up button touched once the
	// screen has its data.
	static void LevelUp(GUILD_BUILDING_TYPE type)
	{
		string name = GuildDataManager.Instance.GetBuildingName(type);
		GuildManageBuildingSlot row = null;
		GameHost.RunUntil(() => GuildManageMain.instance._successGuildSettingPacket && (row = UnityEngine.Object.FindObjectsOfType<GuildManageBuildingSlot>().FirstOrDefault(s => s.m_labelName.text == name)) != null
			&& row.m_buttonLevelUp.gameObject.activeInHierarchy);
		UICamera.Click(row.m_buttonLevelUp.gameObject);
	}

	// The master of a new guild (level 2, 1,000 points) raises the guild to level 3 for its 1,000
	// points; the shop's level-up, with none left, gets the code's SHOP81 and sends nothing.
	[Fact]
	public void MasterRaisesTheGuild()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		const string popup = "GuildManageMain/m_popupBuildLevelup";
		LevelUp(GUILD_BUILDING_TYPE.MANAGEMENT);
		Assert.Equal("1,000", GameHost.Label(popup + "/m_labelPrice"));
		GameHost.Click(popup + "/levelUpButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.level == 3);
		Assert.Contains(GameHost.requests, r => r == "guildlevelup " + Sid);
		Assert.Equal(0, FriendManager.instance.myData.guildData.guild_ruby);
		Assert.Equal("LV 3", GameHost.Label(popup + "/m_slotResult/m_labelLevel"));
		GameHost.Click(popup + "/closeButton");
		LevelUp(GUILD_BUILDING_TYPE.SHOP);
		GameHost.Click(popup + "/levelUpButton");
		Assert.Equal("SHOP81", GameHost.Popup);
		Assert.DoesNotContain(GameHost.requests, r => r.StartsWith("guildshoplevelup " + Sid));
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void MasterRaisesTheGuildShop()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		LevelUp(GUILD_BUILDING_TYPE.SHOP);
		GameHost.Click("GuildManageMain/m_popupBuildLevelup/levelUpButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.GetGuildBuildingLevel(GUILD_BUILDING_TYPE.SHOP) == 2);
		Assert.Contains(GameHost.requests, r => r == "guildshoplevelup " + Sid);
		Assert.Equal(0, FriendManager.instance.myData.guildData.guild_ruby);
		Assert.Empty(GameHost.exceptions);
	}

	// The master evolves the guild monster (the kept guild's is at level 3, with 1,000 guild points of
	// the 500 asked) from management's monster row: the popup's evolve button moves the monster to the
	// centre, the effect plays, the request goes and the result shows; its OK closes the popup.
	[Fact]
	public void MasterEvolvesTheGuildMonster()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/info/m_grid/GuildManageBuildingSlot"));
		GameHost.Click("GuildManageMain/info/m_grid/m_buttonLevelUp#2");
		const string popup = "GuildMonsterEvolvePopupUI(Clone)";
		Assert.Equal("500", GameHost.Label(popup + "/_costLabel"));
		GameHost.Click(popup + "/_readyObj/evolveButton");
		GameHost.RunUntil(() => GameHost.Active(popup + "/_resultObj"));
		Assert.Contains(GameHost.requests, r => r == "guildmonsterevolve " + Sid);
		Assert.Equal(2, FriendManager.instance.myData.guildData.monster.grade);
		Assert.Equal(500, FriendManager.instance.myData.guildData.guild_ruby);
		GameHost.Click(popup + "/_resultObj/okButton");
		Assert.False(GameHost.Active(popup));
		Assert.Empty(GameHost.exceptions);
	}

	// The master of a new guild trades at the exchange tab's coin slot: 10,000 coins go, the row's
	// gifts come (10 of the player's and of the guild's points) and the trade is counted; the crystal
	// slot's trade, with none held, gets SHOP3 and sends nothing.
	[Fact]
	public void MasterTradesAtTheExchange()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/exchangeTab"));
		GameHost.Click("GuildManageMain/exchangeTab");
		const string tab = "GuildManageMain/m_exchange/";
		GameHost.RunUntil(() => GameHost.Active(tab + "coinSlot"));
		int coins = FriendManager.instance.myData.coin;
		GameHost.Click(tab + "coinSlot/m_buttonExchange");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => FriendManager.instance.myData.coin == coins - 10000);
		GuildData guild = FriendManager.instance.myData.guildData;
		Assert.Equal((1010, 10, 1), (guild.guild_ruby, FriendManager.instance.myData.ruby, guild.exchanges[REWARD_TYPE.COIN].count));
		Assert.Contains(GameHost.requests, r => r == "guildtrade " + Sid + "&input_type=2&input_qty=10000");
		GameHost.Click(tab + "cashSlot/m_buttonExchange");
		GameHost.Click(Ok);
		Assert.Equal("SHOP3", GameHost.Popup);
		Assert.DoesNotContain(GameHost.requests, r => r.StartsWith("guildtrade " + Sid + "&input_type=4"));
		Assert.Empty(GameHost.exceptions);
	}

	// The members tab lists the guild's members (the list sorts them by login first).
	[Fact]
	public void MembersTabListsTheMembers()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/membersTab"));
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/members/list/m_gridMemberList/GuildMemberSlotItem/_labelName") == "player");
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void MemberWritesOnTheBoard()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/boardTab"));
		GameHost.Click("GuildManageMain/boardTab");
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/m_board/writeButton");
		const string popup = "GuildManageMain/m_popupBoardWrite";
		GameHost.Type(popup + "/m_inputBoardTitle", "Raid tonight");
		GameHost.Type(popup + "/m_inputBoardContant", "Meet at nine");
		GameHost.Click(popup + "/m_buttonSubmit");
		GameHost.RunUntil(() => Post("Raid tonight") != null);
		Assert.Contains(GameHost.requests, r => r == "writeguildboard " + Sid + "&text=Meet at nine&title=Raid tonight&notice=0&boast=0");
		Assert.False(GameHost.Active(popup));
		// A second post stands beside the first, with its own key (the run's posts: b1, b2 ...).
		GameHost.Click("GuildManageMain/m_board/writeButton");
		GameHost.Type(popup + "/m_inputBoardTitle", "Sale at dawn");
		GameHost.Type(popup + "/m_inputBoardContant", "Bring coins");
		GameHost.Click(popup + "/m_buttonSubmit");
		GameHost.RunUntil(() => Post("Sale at dawn") != null);
		Assert.StartsWith("b", Post("Raid tonight"));
		Assert.NotEqual(Post("Raid tonight"), Post("Sale at dawn"));

		// A post opens with its replies (none yet), and closes (once the board's rows are made anew).
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/m_board/m_grid/GuildManageBoardSlot");
		GameHost.RunUntil(() => GameHost.requests.Any(r => r.StartsWith("getguildboardreply " + Sid + "&articlekey=b")) && !GameHost.Active("ProgressUI/overlay"));
		Assert.True(GameHost.Active("GuildManageMain/m_popupBoardDetail"));
		Assert.Null(GameHost.Popup);
		// A reply written under it shows in its detail.
		const string reply = "GuildManageMain/m_popupBoardDetail/m_gridReply/GuildManageBoardReplySlot";
		GameHost.Type("GuildManageMain/m_popupBoardDetail/m_inputReply", "On my way");
		GameHost.Click("GuildManageMain/m_popupBoardDetail/m_buttonReplyWrite");
		GameHost.RunUntil(() => GameHost.Active(reply));
		Assert.Equal("On my way", GameHost.Label(reply + "/m_labelText"));
		UnityEngine.Host.PressKey(UnityEngine.KeyCode.Escape);
		GameHost.Frames(1);
		Assert.False(GameHost.Active("GuildManageMain/m_popupBoardDetail"));
		Assert.Empty(GameHost.exceptions);
	}

	// The master of a new guild edits its introduction (the text box), then renames it from the info
	// tab's menu: an empty name (GUILD82), a banned word (GUILD83) and a world guild's name (the
	// server's exist-name: GUILD7) are refused, Paladins is taken (GUILD19).
	[Fact]
	public void MasterEditsTheIntroAndRenamesTheGuild()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/info/m_buttonIntroModify") && GuildManageMain.instance._successGuildSettingPacket);
		GameHost.Click("GuildManageMain/info/m_buttonIntroModify");
		GameHost.Type("TextInputBox(Clone)/input", "We raid at nine");
		GameHost.Click("TextInputBox(Clone)/okButton");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelIntro") == "We raid at nine");
		Assert.Contains(GameHost.requests, r => r == "updateguildintro " + Sid + "&intro=We raid at nine");
		const string menu = "GuildManageMain/m_popupMenu", rename = menu + "/m_popupChangeName";
		GameHost.Click("GuildManageMain/info/m_buttonGuildManage");
		GameHost.Click(menu + "/m_buttonChanageName");
		foreach ((string name, string message) in new[] { ("", "GUILD82"), ("theBadwordGuild", "GUILD83"), ("Lancers", "GUILD7"), ("Paladins", "Paladins") })
		{
			GameHost.Type(rename + "/m_inputName", name);
			GameHost.Click(rename + "/okButton");
			GameHost.RunUntil(() => GameHost.Popup != null);
			Assert.Equal(message, GameHost.Popup);
			GameHost.Click(Ok);
		}
		Assert.Equal(2, GameHost.requests.Count(r => r.StartsWith("updateguildname ")));
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelGuildName") == "Paladins");
		Assert.Contains(GameHost.requests, r => r == "updateguildname " + Sid + "&name=Paladins");
		Assert.Empty(GameHost.exceptions);
	}

	// The master sets the guild to take requests (GuildJoinType.Request), then breaks it (GUILD20, OK:
	// GUILD18, OK): back at the lobby without a guild, whose state refresh says so. The master's leave
	// button takes no touch (the code's GUILD37 is for a master's leave).
	[Fact]
	public void MasterSetsTheJoinTypeAndBreaksTheGuild()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/info/m_buttonGuildManage") && GuildManageMain.instance._successGuildSettingPacket);
		const string menu = "GuildManageMain/m_popupMenu";
		GameHost.Click("GuildManageMain/info/m_buttonGuildManage");
		Assert.False(Touch.Click(menu + "/m_buttonLeave"));
		GameHost.Click(menu + "/m_buttonSetting");
		GameHost.Click(menu + "/m_popupSetting/requestJoinType");
		GameHost.Click(menu + "/m_popupSetting/okButton");
		GameHost.RunUntil(() => !GameHost.Active(menu + "/m_popupSetting"));
		Assert.Contains(GameHost.requests, r => r == "updateguildsearchcondition " + Sid + "&autojoin=0");
		GameHost.RunUntil(() => GameHost.Label("GuildManageMain/info/m_labelJoinType") == "GUILD_SQUARE_9");
		GameHost.Click(menu + "/m_buttonDestroy");
		Assert.Equal("Knights", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "GUILD18");
		Assert.Contains(GameHost.requests, r => r == "breakguild " + Sid + "&gid=1005");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Main));
		Assert.False(FriendManager.instance.myData.guildData.hasJoined());
		Assert.Empty(GameHost.exceptions);
	}

	// The key of the board's row with the title (null: none).
	static string Post(string title)
	{
		UICustomGrid grid = GuildManageMain.instance.board.m_grid;
		return Enumerable.Range(0, grid.GetItemCount()).Select(i => (string)grid.GetItemObject(i)).FirstOrDefault(k => GuildManageMain.instance.board.GetGuildManageBoardData(k)?.title == title);
	}

	// The post written shows its title in its row and its detail; the master edits it (the write popup
	// filled in), then deletes it (GUILD71): the board keeps the new title, then drops the row.
	[Fact]
	public void MasterEditsAndDeletesAPost()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/boardTab"));
		GameHost.Click("GuildManageMain/boardTab");
		GameHost.Frames(1);
		const string write = "GuildManageMain/m_popupBoardWrite", detail = "GuildManageMain/m_popupBoardDetail";
		GameHost.Click("GuildManageMain/m_board/writeButton");
		GameHost.Type(write + "/m_inputBoardTitle", "Hunt at six");
		GameHost.Type(write + "/m_inputBoardContant", "Bring potions");
		GameHost.Click(write + "/m_buttonSubmit");
		GameHost.RunUntil(() => Post("Hunt at six") != null);
		string key = Post("Hunt at six");
		// The newest post's row comes first (date order).
		GameHost.Frames(1);
		// The row and the detail show the title (the language file's format, GUILD_MANAGE_BOARD_NORMAL).
		Assert.Equal("Hunt at six", GameHost.Label("GuildManageMain/m_board/m_grid/GuildManageBoardSlot/m_labelTitle"));
		GameHost.Click("GuildManageMain/m_board/m_grid/GuildManageBoardSlot");
		GameHost.RunUntil(() => GameHost.requests.Any(r => r.StartsWith("getguildboardreply " + Sid + "&articlekey=" + key)) && !GameHost.Active("ProgressUI/overlay"));
		Assert.Equal("Hunt at six", GameHost.Label(detail + "/m_labelTitle"));
		GameHost.Click(detail + "/m_buttonModify");
		Assert.Equal("Hunt at six", Touch.Find(write + "/m_inputBoardTitle").GetComponent<UIInput>().value);
		GameHost.Type(write + "/m_inputBoardTitle", "Hunt at seven");
		GameHost.Click(write + "/m_buttonSubmit");
		GameHost.RunUntil(() => Post("Hunt at seven") == key);
		Assert.Contains(GameHost.requests, r => r == "modifyguildboard " + Sid + "&key=" + key + "&text=Bring potions&title=Hunt at seven&notice=0");
		Assert.Equal("Hunt at seven", GuildManageMain.instance.popupBoardDetail.data.title);
		GameHost.Click(detail + "/m_buttonDelete");
		Assert.Equal(FriendManager.instance.myData.nick, GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active(detail) && Post("Hunt at seven") == null);
		Assert.Contains(GameHost.requests, r => r == "deleteguildboard " + Sid + "&key=" + key);
		Assert.Empty(GameHost.exceptions);
	}

	// The writer's reply under the notice is edited in the text box (an empty text: the code's ERROR57,
	// nothing sent), then deleted (its confirmation): the detail shows the new text, then no reply.
	[Fact]
	public void WriterEditsAndDeletesAReply()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/boardTab"));
		GameHost.Click("GuildManageMain/boardTab");
		GameHost.RunUntil(() => GuildManageMain.instance.board.GetGuildManageBoardData("n1") != null);
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/m_board/m_notice");
		const string detail = "GuildManageMain/m_popupBoardDetail", reply = detail + "/m_gridReply/GuildManageBoardReplySlot";
		GameHost.RunUntil(() => GameHost.requests.Any(r => r.StartsWith("getguildboardreply " + Sid + "&articlekey=n1")) && !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type(detail + "/m_inputReply", "I will come");
		GameHost.Click(detail + "/m_buttonReplyWrite");
		GameHost.RunUntil(() => GameHost.Label(reply + "/m_labelText") == "I will come");
		GameHost.Click(reply + "/m_buttonModify");
		GameHost.Type("TextInputBox(Clone)/input", " ");
		GameHost.Click("TextInputBox(Clone)/okButton");
		Assert.Equal("ERROR57", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.DoesNotContain(GameHost.requests, r => r.StartsWith("modifyguildboardreply "));
		GameHost.Click(reply + "/m_buttonModify");
		GameHost.Type("TextInputBox(Clone)/input", "I will come late");
		GameHost.Click("TextInputBox(Clone)/okButton");
		GameHost.RunUntil(() => GameHost.Label(reply + "/m_labelText") == "I will come late");
		Assert.Contains(GameHost.requests, r => r.StartsWith("modifyguildboardreply " + Sid + "&articlekey=n1&key=r") && r.EndsWith("&text=I will come late"));
		GameHost.Click(reply + "/m_buttonDelete");
		Assert.Equal(FriendManager.instance.myData.nick, GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => !GameHost.Active(reply));
		Assert.Contains(GameHost.requests, r => r.StartsWith("deleteguildboardreply " + Sid + "&articlekey=n1&key=r"));
		Assert.Empty(GameHost.exceptions);
	}

	// The master opens the board's notice (the stand-in world's) and pushes it to the members: the
	// confirmation's OK sends the push, whose answer starts its cool-down (the OK waits it out).
	[Fact]
	public void MasterPushesTheNotice()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/boardTab"));
		GameHost.Click("GuildManageMain/boardTab");
		GameHost.RunUntil(() => GuildManageMain.instance.board.GetGuildManageBoardData("n1") != null);
		GameHost.Frames(1);
		GameHost.Click("GuildManageMain/m_board/m_notice");
		const string detail = "GuildManageMain/m_popupBoardDetail", confirm = "ButtomLinePopupUI(Clone)/_okBtn";
		GameHost.RunUntil(() => GameHost.requests.Any(r => r.StartsWith("getguildboardreply " + Sid + "&articlekey=n1")) && !GameHost.Active("ProgressUI/overlay"));
		Assert.False(GameHost.Active(detail + "/m_buttonDelete"));
		GameHost.Click(detail + "/m_buttonNotice");
		Assert.Equal("GUILD94", GameHost.Label("ButtomLinePopupUI(Clone)/_msg"));
		GameHost.Click(confirm);
		GameHost.RunUntil(() => TimerManager.instance.guildPushData.remainTime > 0);
		Assert.Contains(GameHost.requests, r => r == "sendpushmessage " + Sid);
		GameHost.Click(detail + "/m_buttonNotice");
		GameHost.Frames(1);
		Assert.False(Touch.Find(confirm).GetComponent<UIButton>().isEnabled);
		Assert.Empty(GameHost.exceptions);
	}

	// The board's boxes: by replies, the stand-in world's older post with a reply (w1) goes before its
	// newer one (w2), which comes first by date; only the player's posts hides both (the member's).
	[Fact]
	public void BoardIsSortedByRepliesAndShowsOnlyMine()
	{
		Lobby(1001);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/boardTab"));
		GameHost.Click("GuildManageMain/boardTab");
		UICustomGrid grid = GuildManageMain.instance.board.m_grid;
		string World() => string.Join(",", Enumerable.Range(0, grid.GetItemCount()).Select(i => (string)grid.GetItemObject(i)).Where(k => k[0] == 'w'));
		GameHost.RunUntil(() => World() == "w2,w1");
		GameHost.Click("GuildManageMain/m_board/replySort");
		GameHost.Frames(1);
		Assert.Equal("w1,w2", World());
		GameHost.Click("GuildManageMain/m_board/m_checkboxOnlyMine");
		GameHost.Frames(1);
		Assert.Equal("", World());
		Assert.Empty(GameHost.exceptions);
	}

	// The master of a new guild (1,000 guild points) buys the coin pouch twice: each buy takes its
	// price from what the last left and adds the pouch's 5,000 coins to what the creation left.
	[Fact]
	public void MemberBuysInTheGuildShop()
	{
		Lobby(0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/SHOP");
		GameHost.RunUntil(() => GameHost.Active("GuildShopMain"));
		GameHost.Click("GuildShopMain/itemTab");
		// The shop's data comes from the server the first time the shop opens in a run.
		GameHost.RunUntil(() => GameHost.Active("GuildShopMain/grid/GuildShopMain+Slot/buyButton"));
		Assert.Equal("Guild coin pouch", GameHost.Label("GuildShopMain/grid/GuildShopMain+Slot/nameLabel"));
		int coins = FriendManager.instance.myData.coin;
		foreach (int left in new[] { 900, 800 })
		{
			GameHost.Click("GuildShopMain/grid/GuildShopMain+Slot/buyButton");
			GameHost.Click("ShopBuyPopup(Clone)/m_buttonBuy");
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
			Assert.Equal(left, FriendManager.instance.myData.guildData.guild_ruby);
			Assert.Equal(left.ToString(), GameHost.Label("GuildShopMain/rubyLabel"));
			Assert.Equal(coins + 5000, FriendManager.instance.myData.coin);
			coins = FriendManager.instance.myData.coin;
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			// The closed popup goes at the frame's end (a buy's reply before then would show on it).
			GameHost.Frames(1);
		}
		Assert.Contains(GameHost.requests, r => r.StartsWith("buyshopitem " + Sid + "&sn=5001&"));
		Assert.Empty(GameHost.exceptions);
	}

	// A food bought at the monster's food shop (with coins) comes into the member's stock, and the
	// monster is fed it; a second food costs its price again and adds its satiety to the first's.
	// The master of a new guild, whose monster the server keeps.
	[Fact]
	public void MemberBuysAFoodAndFeedsTheMonster()
	{
		Lobby(0);
		FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.GUILD_MONSTER_EAT);
		ShopManager.CheckValidData(null);
		GameHost.RunUntil(() => ShopManager.GetTable(SHOP_TAB.GUILD_MONSTER).Count > 0);
		CreateGuild();
		GameHost.Click("GuildMain/m_objectLand/MONSTER");
		GameHost.RunUntil(() => GameHost.Active("GuildMonsterMain/eat/_grid/GuildMonsterEatSlot"));
		int coins = FriendManager.instance.myData.coin;
		foreach (string satiety in new[] { "10/100000", "20/100000" })
		{
			GameHost.Click("GuildMonsterMain/eat/_grid/buyButton#1");
			GameHost.Click("ShopBuyPopup(Clone)/m_buttonBuy");
			GameHost.RunUntil(() => GameHost.Active("RewardItemUI(Clone)"));
			Assert.Equal(1, FriendManager.instance.myData.guildData.monster.GetEatHaveCountFromType(1));
			// A Dew costs 1,000 of the coins the server keeps.
			Assert.Equal(coins - 1000, FriendManager.instance.myData.coin);
			coins = FriendManager.instance.myData.coin;
			GameHost.Click("RewardItemUI(Clone)/closeButton");
			// The closed popup goes at the frame's end (a buy's reply before then would show on it).
			GameHost.Frames(1);
			GuildMonsterDragDropItem dew = UnityEngine.Object.FindObjectsOfType<GuildMonsterDragDropItem>().First(f => f.type == GUILDMONSTER_EAT_TYPE.Eat_Dew);
			UICamera.Notify(UnityEngine.GameObject.Find("GuildMonsterMain/eat"), "OnDrop", dew.gameObject);
			GameHost.RunUntil(() => GameHost.Label("GuildMonsterMain/labelSatiety_") == satiety);
		}
		Assert.Contains(GameHost.requests, r => r.StartsWith("buyshopitem " + Sid + "&sn=1&"));
		Assert.Contains(GameHost.requests, r => r == "guildmonstereat " + Sid + "&gid=1005&satiety_feed_type=1&howMany=1");
		Assert.Empty(GameHost.exceptions);
	}

	// Short of guild ruby the buy is refused before anything is sent, with the guild ruby message.
	[Fact]
	public void GuildShopRefusesABuyShortOfRuby()
	{
		Lobby(1001);
		Building("SHOP");
		GameHost.RunUntil(() => GameHost.Active("GuildShopMain"));
		GameHost.Click("GuildShopMain/itemTab");
		// The shop's data comes from the server the first time the shop opens in a run.
		GameHost.RunUntil(() => GameHost.Active("GuildShopMain/grid/GuildShopMain+Slot/buyButton"));
		FriendManager.instance.myData.guildData.guild_ruby = 99;
		int sent = GameHost.requests.Count(r => r.StartsWith("buyshopitem "));
		GameHost.Click("GuildShopMain/grid/GuildShopMain+Slot/buyButton");
		GameHost.Click("ShopBuyPopup(Clone)/m_buttonBuy");
		Assert.Equal("SHOP81", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count(r => r.StartsWith("buyshopitem ")));
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// The master on a player's info (from the friend search) invites the player to the guild.
	[Fact]
	public void MasterInvitesAVisitedPlayer()
	{
		Lobby(1001);
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "stranger");
		GameHost.RunUntil(() => GameHost.Active("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/visitBtn"));
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/visitBtn");
		GameHost.RunUntil(() => GameHost.Active("UserInfoMain/guildInviteButton"));
		GameHost.Click("UserInfoMain/guildInviteButton");
		Assert.Equal("stranger", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "GUILD115");
		Assert.Contains(GameHost.requests, r => r == "guildinviteapply " + Sid + "&invite_usn=10003");
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// On the occupation war's field the master picks the orb's book, then uses it: the real-time
	// stand-in hands the book to the side, then starts its effect.
	[Fact]
	public void MasterPicksAndUsesAMagicBook()
	{
		Lobby(1001);
		Building("OCCUPY");
		GameHost.RunUntil(() => GameHost.Label("GuildBattleFieldLobby/m_ready/enemyGuild/nameLabel") == "[rival]");
		GameHost.Click("GuildBattleFieldLobby/m_ready/battlePanel/entranceButton");
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain/orbMagicBookGroup/_magicbookButton"));
		MagicBookManager books = Monster.TManager<MagicBookManager>.Instance;
		GameHost.RunUntil(() => books.GetMagicBookInfo_Our().marble_magic_book_select_list.Count == 1);
		GameHost.Click("GuildBattleFieldMain/orbMagicBookGroup/_magicbookButton");
		GameHost.Click("GuildMagicBookSelect(Clone)/button0");
		GameHost.Click("GuildMagicBookPopup(Clone)/confirmButton");
		GameHost.RunUntil(() => books.CountOurMagicBook() == 1);
		Assert.Equal("GUILD_OCCUPY_25", GameHost.Label("GuildMagicBookPopup(Clone)/_title"));
		Assert.Empty(books.GetMagicBookInfo_Our().marble_magic_book_select_list);

		// The popup's OK opens the books held; the first is used on the side.
		GameHost.Click("GuildMagicBookPopup(Clone)/confirmButton");
		GameHost.Click("GuildMagicBookSelect(Clone)/button1");
		GameHost.Click("GuildMagicBookPopup(Clone)/confirmButton");
		GameHost.RunUntil(() => books.CountOurMagicBook() == 0);
		Assert.NotNull(books.FindBookAbility(3));
		// The book's alarm shows on the player's side.
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain/_myAlarm/GuildMagicBookAlarmSlot(Clone)"));
		Assert.False(GameHost.Active("GuildBattleFieldMain/_enemyAlarm/GuildMagicBookAlarmSlot(Clone)"));
		GameHost.Click("GuildBattleFieldMain/backButton");
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldLobby"));
		Assert.Empty(GameHost.exceptions);
	}

	[Fact]
	public void MemberEntersTheOccupationWar()
	{
		Lobby(1001);
		Building("OCCUPY");
		const string entrance = "GuildBattleFieldLobby/m_ready/battlePanel/entranceButton";
		GameHost.RunUntil(() => GameHost.Label("GuildBattleFieldLobby/m_ready/enemyGuild/nameLabel") == "[rival]");
		GameHost.Click(entrance);
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldMain"));
		Assert.Contains(GameHost.requests, r => r == "getcaptureloginhash " + Sid);
		GuildBattleFieldManager war = Monster.TManager<GuildBattleFieldManager>.Instance;
		Assert.Equal(GUILD_BF_TEAM.BLUE, war.MyTeam);

		// The player joins the guard of the guild's camp (tile 1): the server places the deck there.
		GameHost.Click("GuildBattleFieldMain/fieldRoot_/tile1");
		GameHost.Click("GuildBattleFieldTilePopup(Clone)/JoinDefenseButton");
		Assert.Equal("GUILD_FIELD25", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => war.MyInfo.placement_id == 1);
		Assert.Equal(2, war.GetTileByIndex(1).MetaData.deck_info.Count);
		// The placed deck is the player's own: the popup now offers the withdrawal.
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldTilePopup(Clone)/WithdrawButton"));
		Assert.False(GameHost.Active("GuildBattleFieldTilePopup(Clone)/JoinDefenseButton"));
		// Withdrawn again: the camp is left as found (the war tests' player may be this one).
		GameHost.Click("GuildBattleFieldTilePopup(Clone)/WithdrawButton");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => war.MyInfo.placement_id == Monster.CommonConst.InvalidTileIndex);
		GameHost.Click("GuildBattleFieldTilePopup(Clone)/closeButton");

		// Leaving the field ends the connection and shows the war's lobby again.
		GameHost.Click("GuildBattleFieldMain/backButton");
		GameHost.RunUntil(() => GameHost.Active("GuildBattleFieldLobby"));
		GameHost.Frames(1);
		Assert.False(GameHost.Active("GuildOccupyClient"));
		Assert.Empty(GameHost.exceptions);
	}

	// A guild's name: letters and digits count 1, Hangul 2; 2 letters at least, 12 units at most;
	// no spaces or signs; no banned word. The name is trimmed first; a good one is sent.
	[Theory]
	[InlineData("", "GUILD_SQUARE_12")]
	[InlineData("   ", "GUILD_SQUARE_12")]
	[InlineData("K", "GUILD82")]
	[InlineData("Knightsofthe", null)]
	[InlineData("Knightsofther", "GUILD82")]
	[InlineData("가나다라마바", null)]
	[InlineData("가나다라마바사", "GUILD82")]
	[InlineData("Round table", "TITLE8")]
	[InlineData("Knights!", "TITLE8")]
	[InlineData("theBadwordGuild", "GUILD83")]
	public void GuildNameIsCheckedBeforeItIsSent(string name, string message)
	{
		Lobby(0);
		Building("SQUARE");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		int sent = GameHost.requests.Count(r => r.StartsWith("createguild "));
		GameHost.Click(Square + "/m_buttonCreate");
		GameHost.Type(Create + "/m_inputName", name);
		GameHost.Click(Create + "/createButton");
		if (message == null)
		{
			GameHost.RunUntil(() => GameHost.Popup == name.Trim());
			Assert.EndsWith("&name=" + name.Trim() + "&autojoin=1&price=100000", GameHost.requests.Last(r => r.StartsWith("createguild ")));
		}
		else
		{
			Assert.Equal(message, GameHost.Popup);
			Assert.Equal(sent, GameHost.requests.Count(r => r.StartsWith("createguild ")));
		}
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// The price is checked against the player's coins before anything is sent.
	[Fact]
	public void APlayerShortOfThePriceGetsTheGamesMessage()
	{
		Lobby(0);
		FriendManager.instance.myData.coin = FriendManager.instance.myData.guild_create_price - 1;
		Building("SQUARE");
		GameHost.RunUntil(() => GameHost.Active(Square + "/m_buttonCreate"));
		int sent = GameHost.requests.Count(r => r.StartsWith("createguild "));
		GameHost.Click(Square + "/m_buttonCreate");
		GameHost.Type(Create + "/m_inputName", "Knights");
		GameHost.Click(Create + "/createButton");
		Assert.Equal("GUILD8", GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count(r => r.StartsWith("createguild ")));
		GameHost.Click(Ok);
		Assert.Empty(GameHost.exceptions);
	}

	// The members tab offers what the player's grade allows: the master sets the guild up and takes
	// applicants, a sub-master only takes applicants, a member sees the list (the guild lobby tells
	// the grade: 1001 master, 1003 sub-master, 1002 member).
	[Theory]
	[InlineData(1001, true, true)]
	[InlineData(1003, false, true)]
	[InlineData(1002, false, false)]
	public void MembersTabFollowsTheGrade(int gid, bool setting, bool join)
	{
		Lobby(gid);
		Building("MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/membersTab"));
		GameHost.Click("GuildManageMain/membersTab");
		GameHost.Frames(1);
		Assert.True(GameHost.Active("GuildManageMain/members/listTab"));
		Assert.Equal(setting, GameHost.Active("GuildManageMain/members/settingTab"));
		Assert.Equal(join, GameHost.Active("GuildManageMain/members/joinTab"));
		Assert.Empty(GameHost.exceptions);
	}

	// A guild found by its name is applied to; the server's refusal gets the code's own message,
	// and a name that finds nothing says so (the stand-in's guilds: Full, Queue, Left; Nobody none).
	[Theory]
	[InlineData("Full", "GUILD30")]
	[InlineData("Queue", "GUILD31")]
	[InlineData("Left", "GUILD79")]
	[InlineData("Nobody", "GUILD_SQUARE_29")]
	public void ARefusedApplicationGetsTheGamesMessage(string name, string message)
	{
		Lobby(0);
		Building("SQUARE");
		const string search = Square + "/m_search";
		GameHost.RunUntil(() => GameHost.Active(search + "/m_grid/GuildSearchSlotItem"));
		GameHost.Type(search + "/m_inputSearchName", name);
		GameHost.Click(search + "/nameSearchButton");
		if (message != "GUILD_SQUARE_29")
		{
			GameHost.RunUntil(() => GameHost.Label(search + "/m_grid/GuildSearchSlotItem/_guildName") == name);
			GameHost.Click(search + "/m_grid/GuildSearchSlotItem/requestButton");
			GameHost.Click(Ok);
		}
		GameHost.RunUntil(() => GameHost.Popup != null);
		Assert.Equal(message, GameHost.Popup);
		GameHost.Click(Ok);
		Assert.False(FriendManager.instance.myData.guildData.hasJoined());
		Assert.Empty(GameHost.exceptions);
	}
}
