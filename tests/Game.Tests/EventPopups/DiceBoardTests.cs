using UnityEngine;
using Xunit;

namespace EventPopups;

// The dice event, from the bottom bar's Event page: the board shows the dice held; a roll asks the
// server (getdicereward) for the number thrown, the dice left, the reward of the square landed on
// and of the lap (both sent to the mail box); the character then walks one square a step, round
// the sixteen squares.
public class DiceBoardTests
{
	const string Board = "DiceBoardPopup(Clone)/";
	const string Reward = Board + "rewardResult_/m_mainCamera";

	// The board opened from the Event page with the player's dice, square and laps.
	static void OpenBoard(int dice, int square = 0, int laps = 0)
	{
		GameHost.ToLobby();
		DiceEventInfo info = FriendManager.instance.myData.diceEventInfo;
		info.tryCount = dice;
		info.curPosition = square;
		info.curRound = laps;
		GameHost.RunUntil(() => EventMenu.EventMenuDataList.instance.CountLimitEvent > 0);
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/EventButton");
		GameHost.RunUntil(() => GameHost.Label("LobbyMainNew/_gnbCtrl/Event/021/_labelTitle") == "Dice board");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Event/021");
		GameHost.RunUntil(() => GameHost.Label(Board + "runCount_") == "x" + dice);
	}

	static int Rolls()
	{
		return GameHost.requests.FindAll(r => r.StartsWith("getdicereward ")).Count;
	}

	[Fact]
	public void ARollWalksTheThrowAndGivesTheSquaresReward()
	{
		OpenBoard(3);
		FriendManager.instance.myData.unread_msg = 0;
		GameHost.Click(Board + "runDiceBtn_");
		GameHost.RunUntil(() => GameHost.Active(Reward));

		Assert.Contains(GameHost.requests, r => r == "getdicereward sid=" + FriendManager.instance.myData.sid);
		Assert.Equal("x2", GameHost.Label(Board + "runCount_"));
		Assert.Equal(GameObject.Find(Board + "board/square3").transform.localPosition, GameObject.Find(Board + "charTex_").transform.localPosition);
		Assert.Equal("REWARDNAME2 x100", GameHost.Label(Reward + "/m_itemName"));
		Assert.True(GameObject.Find(Board + "runDiceBtn_").GetComponent<UIButton>().isEnabled);
		// The rewards go to the mail box.
		Assert.Equal(1, FriendManager.instance.myData.unread_msg);
		GameHost.Click(Reward + "/okButton");
		Assert.False(GameHost.Active(Reward));
		Assert.Empty(GameHost.exceptions);
	}

	// With no dice a roll asks nothing: the game's message offers the shop, and OK opens it.
	[Fact]
	public void WithNoDiceTheRollOffersTheShop()
	{
		OpenBoard(0);
		int rolls = Rolls();
		GameHost.Click(Board + "runDiceBtn_");

		Assert.Equal("ERROR112", GameHost.Popup);
		Assert.Equal(rolls, Rolls());
		GameHost.Click("PopupUI/rootCamera/okButton");
		GameHost.RunUntil(() => GameHost.Active("ShopMain"));
		Assert.Equal(LobbyScene.Shop, LobbySceneBase.GetCurrentScene());
		Assert.False(GameHost.Active("DiceBoardPopup(Clone)"));
		Assert.Empty(GameHost.exceptions);
	}

	// The board has sixteen squares: a throw of 3 from square 14 goes round past the start (square
	// 0) to square 1, and passing the start at the fifth lap lights the first lap reward's marker.
	[Theory]
	[InlineData(0, 3, false)]
	[InlineData(14, 1, true)]
	[InlineData(13, 0, true)]
	public void TheWalkGoesRoundTheBoardAndPassingTheStartCountsALap(int from, int to, bool lapReward)
	{
		OpenBoard(1, from, 4);
		GameHost.Click(Board + "runDiceBtn_");
		GameHost.RunUntil(() => GameHost.Active(Reward));

		Assert.Equal(GameObject.Find(Board + "board/square" + to).transform.localPosition, GameObject.Find(Board + "charTex_").transform.localPosition);
		Assert.Equal(lapReward, GameHost.Active(Board + "lapReward0"));
		Assert.Empty(GameHost.exceptions);
	}

	// The lap rewards come at 5, 10, 15, 20 and 50 laps: the board opens with a marker lit for each
	// one reached.
	[Theory]
	[InlineData(4, 0)]
	[InlineData(5, 1)]
	[InlineData(12, 2)]
	[InlineData(60, 5)]
	public void TheBoardShowsTheLapRewardsReached(int laps, int markers)
	{
		OpenBoard(1, 0, laps);

		for (int i = 0; i < 5; i++)
			Assert.Equal(i < markers, GameHost.Active(Board + "lapReward" + i));
		Assert.Empty(GameHost.exceptions);
	}
}
