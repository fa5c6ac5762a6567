using System.Linq;
using UnityEngine;
using Xunit;

namespace Battle;

// The ready screen's panels (ReadyMain, built by the start program): the team view, the one-shot and
// random items before a fight.
public class ReadyPanelsTests
{
	const string Items = "ReadyMain/myItemPanel/";
	const string Result = "LevelUIManager/levelClear/DungeonResultPanel(Clone)/";

	// A new player's ready screen for the first stage (the world map's stage button and its panel).
	static void Ready(string nickname = null)
	{
		GameHost.ToTitle();
		if (nickname == null)
			GameHost.ToLobby();
		else
		{
			GameHost.GuestLogin();
			GameHost.CreatePlayer(nickname);
			GameHost.RunUntil(() => GameHost.LobbyIdle() && !GameHost.Active("ProgressUI/overlay"), 30);
		}
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/adventureButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/adventureButton");
		GameHost.RunUntil(() => GameHost.Active("DungeonRegion/stageButtonRoot/stageButton(Clone)"));
		GameHost.Click("DungeonRegion/stageButtonRoot/stageButton(Clone)");
		GameHost.Click("DungeonRegion/infoPanel/dungeonInfo/m_buttonOk");
		GameHost.RunUntil(() => GameHost.Active("ReadyMain"));
	}

	// The team view shows the team's three places; a touch on one opens its character's info.
	[Fact]
	public void TeamViewOpensTheTouchedCharacter()
	{
		Ready();
		Assert.False(GameHost.Active("ReadyMain/pvpMyPartyPanel"));
		Assert.Equal("1", GameHost.Label("ReadyMain/myPartyPanel/characterSlot3/lvLabel"));
		GameHost.Click("ReadyMain/myPartyPanel/characterSlot2");
		GameHost.RunUntil(() => GameHost.Active("CharacterInfoManage(Clone)/setCharacterInfo"));
		Assert.Equal("CHAR_1002", GameHost.Label("CharacterInfoManage(Clone)/setCharacterInfo/nameLabel"));
		Assert.True(GameHost.Active("ReadyMain/myPartyPanel/characterSlot2/selectObject"));
		Assert.Empty(GameHost.exceptions);
	}

	// A ticked item and the random item bought (SHOP2, getrandomitem: its coins taken at once) go with
	// the start (itemid, randomitemid), which takes the item's coins; the fight shows their buff icons.
	[Fact]
	public void StageStartsWithTheTickedAndTheRandomItem()
	{
		Ready();
		int had = FriendManager.instance.myData.coin;
		GameHost.Click(Items + "VIT_5");
		Assert.Equal("ITEMDESC1", GameHost.Label(Items + "itemDesc/descLabel"));
		GameHost.Click(Items + "randomItemObj_");
		Assert.Equal("SHOP2", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.randomitemid != 0);
		int item = FriendManager.instance.myData.randomitemid;
		Assert.InRange(item, 101, 103);
		// The balance shown counts the ticked item's 10 coins off.
		Assert.Equal(had - 110, FriendManager.instance.myData.coin);
		Assert.True(GameHost.Active(Items + "randomItemObj_/randomItemCheck"));

		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && GameHost.Active("LevelUIManager/buffIconPivot/buffIcon(Clone)"));
		Assert.Contains(GameHost.requests, r => r.StartsWith("startgame ") && r.Contains("itemid=1&randomitemid=" + item));
		string[] icons = GameObject.Find("LevelUIManager/buffIconPivot").GetComponentsInChildren<UISprite>().Select(icon => icon.spriteName).ToArray();
		Assert.Contains("ico_buff22", icons);
		Assert.Contains(item == 101 ? "ico_buff2" : item == 102 ? "ico_buff1" : "ico_buff4", icons);
		// The stage's end answers the purse: the item's coins taken at the start, the kills' 20 given
		// (the item still ticked, its 10 counted off again).
		GameHost.RunUntil(() => GameHost.Active(Result + "m_rootObject/CLEAR_DUNGEON") || GameHost.Active("MainQuestMissionClearPopup(Clone)"), 40);
		Assert.Equal(had - 110 + 20 - 10, FriendManager.instance.myData.coin);
		Assert.Empty(GameHost.exceptions);
	}

	// Auto replay ticked opens its settings (two plays); the result then counts down and plays the
	// stage again, and the run's end shows its summary.
	[Fact]
	public void AutoReplayPlaysTheStageAgainFromItsResult()
	{
		Ready();
		GameHost.Click(Items + "AUTO_REPLAY");
		GameHost.Click("AutoReplayPopup(Clone)/rootCamera_/plusButton");
		GameHost.Click("AutoReplayPopup(Clone)/rootCamera_/plusButton");
		Assert.Equal("2", GameHost.Label("AutoReplayPopup(Clone)/rootCamera_/countLabel_"));
		GameHost.Click("AutoReplayPopup(Clone)/rootCamera_/closeButton");
		int sent = GameHost.requests.Count;
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Active(Result + "m_autoPlayObj"), 40);
		Assert.Equal("5 (1/2)", GameHost.Label(Result + "m_autoPlayLabel"));
		GameHost.RunUntil(() => GameHost.Active("AutoReplayStatePopup(Clone)"), 60);
		Assert.Equal(2, GameHost.requests.GetRange(sent, GameHost.requests.Count - sent).Count(r => r.StartsWith("startgame ") && r.Contains("itemid=2")));
		Assert.Equal("2", GameHost.Label("AutoReplayStatePopup(Clone)/rootCamera_/successCountLabel"));
		Assert.Empty(GameHost.exceptions);
	}

	// With no coins an item's tick and the random item are refused: SHOP1, nothing sent.
	[Fact]
	public void ItemsWithoutCoinsOfferTheCoinShop()
	{
		try
		{
			Ready("Pauper");
			int sent = GameHost.requests.Count;
			GameHost.Click(Items + "VIT_5");
			Assert.Equal("SHOP1", GameHost.Popup);
			Assert.False(SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.VIT_5));
			Assert.False(GameObject.Find(Items + "VIT_5").GetComponent<UICustomCheckbox>().isChecked);
			GameHost.Click("PopupUI/rootCamera/cancelButton");
			GameHost.Click(Items + "randomItemObj_");
			Assert.Equal("SHOP1", GameHost.Popup);
			Assert.DoesNotContain(GameHost.requests.GetRange(sent, GameHost.requests.Count - sent), r => r.StartsWith("getrandomitem "));
			Assert.Empty(GameHost.exceptions);
		}
		finally
		{
			GameHost.ToTitle();
		}
	}
}
