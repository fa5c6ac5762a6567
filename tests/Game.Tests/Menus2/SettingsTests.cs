using UnityEngine;
using Xunit;

namespace Menus2;

// The settings window's pages (GNB's Config button): the game page's guild master alarm, which the
// server keeps.
public class SettingsTests
{
	const string Config = "ConfigUI(Clone)/";

	static void OpenPage(string page)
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
}
