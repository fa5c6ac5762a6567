using Xunit;

namespace Ordeal;

// The ordeal's panel of the ready screen: the round's ordeals (the stand-in's two rows of
// OrdealList.txt), changed by the change button through OrdealChangePopup (the first change free,
// the next for crystals a new player lacks: SHOP3); the fight's buffs follow the ordeals held.
// A new player: the tests before may have changed the ordeals or claimed crystals.
public class OrdealPanelTests
{
	const string Info = "ReadyMain/myOrdealInfoPanel/ordealInfo/";

	[Fact]
	public void ReadyScreenShowsTheOrdealsAndAChangeSwapsThem()
	{
		Items.Manage.NewPlayer();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/ChallengeButton");
		GameHost.Click("LobbyMainNew/_gnbCtrl/Challenge/ordealButton");
		GameHost.RunUntil(() => SharedData.stageIndex == 1310101);
		GameHost.Click("OrdealMain/m_readyButton");
		Assert.Equal("[ff7059]Attack up[-]", GameHost.Label(Info + "ordealLabel1"));
		Assert.Equal("[bc94ff]Enemy defence up[-]", GameHost.Label(Info + "ordealLabel2"));
		Assert.Equal("3", GameHost.Label(Info + "m_getRewardCount"));

		GameHost.Click(Info + "m_ordealChangeButton");
		Assert.True(GameHost.Active("OrdealChangePopup(Clone)/rootCamera_/freeCash"));
		GameHost.Click("OrdealChangePopup(Clone)/rootCamera_/okButton");
		GameHost.RunUntil(() => GameHost.Label(Info + "ordealLabel1") == "[ff7059]Defence up[-]");
		Assert.Equal("[bc94ff]Enemy attack up[-]", GameHost.Label(Info + "ordealLabel2"));

		// The second change costs 100 crystals: refused, the ordeals stay.
		GameHost.Click(Info + "m_ordealChangeButton");
		Assert.Equal("100", GameHost.Label("OrdealChangePopup(Clone)/rootCamera_/notFreeCash/needCash"));
		GameHost.Click("OrdealChangePopup(Clone)/rootCamera_/okButton");
		GameHost.RunUntil(() => GameHost.Popup == "SHOP3");
		Assert.Equal("[ff7059]Defence up[-]", GameHost.Label(Info + "ordealLabel1"));
		GameHost.Click("PopupUI/rootCamera/cancelButton");

		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && GameHost.Active("mobBase/mob_30001"));
		BuffManager buffs = LevelManager.instance.GetMyPlayerAI()._buffManager;
		Assert.True(buffs.IsExist(BuffType.Buff_Def));
		Assert.False(buffs.IsExist(BuffType.Buff_Atk));
		Assert.Empty(GameHost.exceptions);
	}
}
