using Xunit;

namespace Duel;

// The duel with a friend: a friend list slot's battle button opens the ready screen for the duel,
// whose start sends the duel's start request; its answer (the friend's team) loads the PvP scene
// with both teams, the fight ends when the friend's level 1 team is down (a win, well before the
// three-minute clock), and the result screen's button leads back to the lobby. The ready screen's
// team places open a character in team change, whose change the team view shows.
public class DuelTests
{
	const string Ok = "PopupUI/rootCamera/okButton";
	const string Slot = "FriendMain/friendList/mainList/MyFriendListSlot";

	// From the lobby, the player `friend` found and added in the friends screen (FRIEND9, its nickname),
	// its friend list's tab shown.
	static UserData Befriend()
	{
		// The player to befriend is not known yet (another test may have met it).
		FriendManager.instance.RemoveFriend(FriendManager.instance.FindUserData(10002));
		GameHost.Click("LobbyMainNew/friendButton");
		GameHost.RunUntil(() => GameHost.Active("FriendMain"));
		GameHost.Frames(2);
		GameHost.Click("FriendMain/tabs/REQUESTED");
		GameHost.RunUntil(() => !GameHost.Active("ProgressUI/overlay"));
		GameHost.Type("FriendMain/friendList/inputText", "friend");
		GameHost.RunUntil(() => GameHost.Active("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn"));
		GameHost.Click("FriendMain/friendList/randomUserList/GameFriendInviteListSlot/addBtn");
		GameHost.Click(Ok);
		GameHost.RunUntil(() => GameHost.Popup == "friend");
		GameHost.Click(Ok);
		GameHost.Click("FriendMain/tabs/FRIEND");
		return FriendManager.instance.FindUserData(10002);
	}

	// The friend list as it was, and no friends screen tab waiting for the duel's end (the screen
	// takes it when it next opens), for the other friend tests.
	static void LeaveDuel(UserData friend, int stage)
	{
		FriendManager.instance.RemoveFriend(friend);
		FriendManager.instance.curFriendDuel = -1;
		SharedData.pvpMode = PVP_Mode.Normal;
		SharedData.stageIndex = stage;
	}

	[Fact]
	public void DuelWithAFriendIsFoughtToItsResultAndBackToTheLobby()
	{
		GameHost.ToLobby();
		int stage = SharedData.stageIndex;
		UserData friend = Befriend();
		try
		{
			GameHost.Click(Slot + "/battleBtn");
			Assert.True(GameHost.Active("ReadyMain"));
			Assert.Equal(PVP_Mode.Friend, SharedData.pvpMode);

			int sent = GameHost.requests.Count;
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => GameHost.Scene == "sceneBase_pvp");
			string start = GameHost.requests[sent];
			Assert.StartsWith("friendbattlestart sid=", start);
			Assert.Contains("&fusn=10002&battle_type=1&s1btype=", start);

			// The PvP level manager fights the player's team against the friend's, both named in the HUD.
			GameHost.RunUntil(() => GameHost.Label("HUDManager/enemyName") == "friend");
			Assert.IsType<LevelManager_NewPvP>(LevelManager.instance);
			Assert.Equal(FriendManager.instance.myData.nick, GameHost.Label("HUDManager/myName"));
			Assert.Equal(new long[] { 10201, 10202, 10203 }, LevelManager.instance.GetEnemyAIList().ConvertAll(ai => ai.csn));
			Assert.Equal(3, LevelManager.instance.GetPvPAIList().Count);

			const string lobbyButton = "LevelUIManager/levelClear/PVPFriendResultPanel(Clone)/lobbyButton";
			GameHost.RunUntil(() => GameHost.Active(lobbyButton), 60);
			Assert.True(LevelScoreData.instance.isCleared);
			Assert.All(LevelManager.instance.GetEnemyAIList(), ai => Assert.True(ai.IsDead()));
			GameHost.Click(lobbyButton);
			GameHost.RunUntil(() => GameHost.Scene == "lobby_main");
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			LeaveDuel(friend, stage);
		}
	}

	// A fight recorded while one of the player's characters is taunted: its targeting record names the
	// taunting enemy that it turns to, not the one its scan would pick.
	[Fact]
	public void TauntedCharacterIsRecordedTargetingItsTaunter()
	{
		GameHost.ToLobby();
		int stage = SharedData.stageIndex;
		UserData friend = Befriend();
		try
		{
			GameHost.Click(Slot + "/battleBtn");
			GameHost.Click("ReadyMain/startButton");
			GameHost.RunUntil(() => LevelManager.instance is LevelManager_NewPvP && LevelManager.instance.GetPvPAIList().Count == 3
				&& LevelManager.instance.GetEnemyAIList().TrueForAll(ai => ai.isSetStart && !ai.IsDead()) && LevelManager.instance.GetPvPAIList()[0].isSetStart);
			// Each character in its place of the record's six: the player's 0 to 2, the friend's 3 to 5.
			for (int i = 0; i < 3; ++i)
			{
				LevelManager.instance.GetPvPAIList()[i].pvpIndex = i;
				LevelManager.instance.GetEnemyAIList()[i].pvpIndex = 3 + i;
			}
			AI me = LevelManager.instance.GetPvPAIList()[0];
			UnityEngine.GameObject scanned = me.FindTargetForPvP();
			AI taunter = LevelManager.instance.GetEnemyAIList().Find(ai => ai.cachedRootGameObject != scanned);
			me._buffManager.AddBuff(new BuffData { type = BuffType.Taunt, time = 10f });
			me._tauntTargetObject = taunter.cachedRootGameObject;
			me.targetObject = scanned;

			SharedData.recordMode = RecordMode.Record;
			PvPLogRecorder.Begin();
			Assert.Same(taunter.cachedRootGameObject, me.FindTargetForPvP());
			PvPLogRecorder.End();
			SharedData.recordMode = RecordMode.Normal;
			// The record (after the position frame of 94 bytes that an event saves first when its time
			// has come): opcode 2, the time, the targeting character, the targeted one.
			byte[] record = Battle.BattleRulesTests.Record();
			if (record[0] == 0x08)
				record = record[94..];
			Assert.Equal(new byte[] { 0x02, (byte)me.pvpIndex, (byte)taunter.pvpIndex }, new[] { record[0], record[4], record[5] });
		}
		finally
		{
			PvPLogRecorder.End();
			SharedData.recordMode = RecordMode.Normal;
			LeaveDuel(friend, stage);
			GameHost.ToTitle();
		}
	}

	// A new player's duel (its team changed goes with it): the third place opens its character in
	// team change (unselect and change); change, then the pointer panel's second slot swaps the two
	// (`updatechardeck`), the screen closes and the duel's team view shows them swapped.
	[Fact]
	public void DuelTeamPlaceOpensItsCharacterInTeamChange()
	{
		Items.Manage.NewPlayer();
		int stage = SharedData.stageIndex;
		UserData friend = Befriend();
		const string Team = "ReadyMain/pvpMyPartyPanel/characterSlot", Info = "CharacterInfoManage(Clone)/setCharacterInfo/";
		static string Icon(int place) => Touch.Find(Team + place + "/iconSprite").GetComponent<UISprite>().spriteName;
		try
		{
			GameHost.Click(Slot + "/battleBtn");
			GameHost.RunUntil(() => GameHost.Active(Team + "3/iconSprite"));
			string second = Icon(2), third = Icon(3);
			Assert.NotEqual(second, third);
			MyData me = FriendManager.instance.myData;
			long secondCsn = me.slot2csn, thirdCsn = me.slot3csn;

			GameHost.Click(Team + "3");
			GameHost.RunUntil(() => GameHost.Active(Info + "changeBtn"));
			Assert.True(GameHost.Active(Info + "unselectBtn"));
			Assert.False(GameHost.Active(Info + "selectBtn"));
			GameHost.Click(Info + "changeBtn");
			GameHost.Click("CharacterInfoManage(Clone)/pointerPanel/slot2");
			GameHost.RunUntil(() => Icon(2) == third && Icon(3) == second);
			Assert.Contains(GameHost.requests, r => r.StartsWith("updatechardeck ") && r.Contains("&csn_2=" + thirdCsn + "&csn_3=" + secondCsn + "&"));
			Assert.False(GameHost.Active(Info + "changeBtn"));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			LeaveDuel(friend, stage);
			GameHost.ToTitle();
		}
	}
}
