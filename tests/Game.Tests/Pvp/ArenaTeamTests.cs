using Xunit;

namespace Pvp;

// The grand arena's attack team page (the ready page's setting button): a place opens the list of
// the player's characters, a pick goes through the tactic choice into the place and leaves its
// old place empty; a team with an empty place is not saved (ERROR134).
public class ArenaTeamTests
{
	const string Page = "ArenaMain/AttackPage/";

	// The attack page's team setting, from the first row of the arena's attack list and its ready page.
	static void ToTeamSetting()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/_gnbCtrl/_uiWidgetContainer/BattleButton");
		GameHost.RunUntil(() => GameHost.Active("LobbyMainNew/_gnbCtrl/Battle/arenaButton"));
		GameHost.Click("LobbyMainNew/_gnbCtrl/Battle/arenaButton");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/Info/_rankLabel") == "12");
		GameHost.Click("ArenaMain/Info/attackButton");
		GameHost.RunUntil(() => GameHost.Active("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot"));
		GameHost.Click("ArenaMain/AttackList/scrollView/rankListGrid/ArenaAttackSlot");
		GameHost.RunUntil(() => GameHost.Label("ArenaMain/AttackList/_teamInfo/slot1/baseSlot/levelLabel") == "Lv.30");
		GameHost.Click("ArenaMain/AttackList/readyButton");
		GameHost.Click("ArenaMain/Ready/settingButton");
		GameHost.Frames(2);
	}

	[Fact]
	public void TeamIsEditedAndNotSavedWithAnEmptyPlace()
	{
		ToTeamSetting();
		ArenaCharacterSlot[] places = UnityEngine.Object.FindObjectOfType<ArenaSettingManager>()._teamInfo.characterSlot;
		// The stored team names characters 1, 2 and 4 again in the later squads: the page keeps the first of each.
		Assert.Equal(new long[] { 1, 2, 4, 3, -1, -1, -1, -1, -1 }, System.Array.ConvertAll(places, p => p.csn));
		Assert.False(GameHost.Active(Page + "_teamInfo/slot5/baseSlot"));
		Assert.True(GameHost.Active(Page + "_teamInfo/slot5/emptySlot"));

		GameHost.Click(Page + "_teamInfo/slot5");
		GameHost.RunUntil(() => GameHost.Active(Page + "characterListPanel/_grid/MyCharacterSlot"));
		GameHost.Click(Page + "characterListPanel/_grid/MyCharacterSlot");
		Assert.False(GameHost.Active(Page + "characterListPanel"));
		GameHost.Click(Page + "strategySeletPanel/AttackMaxButton");
		Assert.Equal(4, places[4].csn);
		Assert.Equal("Lv.1", GameHost.Label(Page + "_teamInfo/slot5/baseSlot/levelLabel"));
		Assert.Equal(StrategyType.ATTACK_MAX, places[4].data.strategyType);
		Assert.Equal(-1, places[2].csn);
		Assert.Equal("1", GameHost.Label("TooltipUI(Clone)/descLabel"));

		GameHost.Click(Page + "saveButton");
		Assert.Equal("ERROR134", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.True(GameHost.Active(Page + "_teamInfo"));
		Assert.Empty(GameHost.exceptions);
	}

	// The buttons beside the squad tabs swap squads 1 and 2, then 2 and 3: their places' characters
	// and their pets (a place a pet leaves shows empty, not the pet's enhancement).
	[Fact]
	public void SquadsAreSwapped()
	{
		ToTeamSetting();
		ArenaTeam team = UnityEngine.Object.FindObjectOfType<ArenaSettingManager>()._teamInfo;
		// A pet for squad 1 from the list its place opens.
		GameHost.Click(Page + "_teamInfo/pet1");
		GameHost.RunUntil(() => GameHost.Active(Page + "petListPanel/scrollView/_grid/PetSlot"));
		GameHost.Click(Page + "petListPanel/scrollView/_grid/PetSlot");
		long[] pets = System.Array.ConvertAll(team.petSlot, p => p.csn);
		Assert.NotEqual(-1, pets[0]);

		GameHost.Click(Page + "swap12Button");
		Assert.Equal(new long[] { 3, -1, -1, 1, 2, 4, -1, -1, -1 }, System.Array.ConvertAll(team.characterSlot, p => p.csn));
		Assert.Equal(new[] { pets[1], pets[0], pets[2] }, System.Array.ConvertAll(team.petSlot, p => p.csn));
		Assert.True(GameHost.Active(Page + "_teamInfo/slot2/emptySlot"));
		Assert.Equal("Lv.1", GameHost.Label(Page + "_teamInfo/slot4/baseSlot/levelLabel"));
		Assert.True(GameHost.Active(Page + "_teamInfo/pet1/emptySlot"));
		Assert.False(GameHost.Active(Page + "_teamInfo/pet1/baseSlot/enchantLabel"));
		Assert.Equal("+10", GameHost.Label(Page + "_teamInfo/pet2/baseSlot/enchantLabel"));
		GameHost.Click(Page + "swap23Button");
		Assert.Equal(new long[] { 3, -1, -1, -1, -1, -1, 1, 2, 4 }, System.Array.ConvertAll(team.characterSlot, p => p.csn));
		Assert.Equal(new[] { pets[1], pets[2], pets[0] }, System.Array.ConvertAll(team.petSlot, p => p.csn));
		Assert.True(GameHost.Active(Page + "_teamInfo/slot4/emptySlot"));
		Assert.Empty(GameHost.exceptions);
	}
}
