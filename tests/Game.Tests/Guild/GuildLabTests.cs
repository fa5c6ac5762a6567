using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Guild;

// The guild lab: management's info tab lists the guild's buildings, and the master raises the lab
// a level through its row's level-up popup.
public class GuildLabTests : IDisposable
{
	const string Popup = "GuildManageMain/m_popupBuildLevelup";

	public void Dispose()
	{
		Monster.TManager<GameConfig>.Instance.isGuestLogined = true;
		FriendManager.instance.myData.guildData = new GuildData();
	}

	// The master at the lab's row of management's info tab, its level-up popup open (the
	// stand-in's guild 1004: of level 2, the player its master, its lab of level 1).
	static void OpenLabLevelup()
	{
		GameHost.ToLobby();
		if (FriendManager.instance.myData.guildData.gid != 1004)
		{
			FriendManager.instance.myData.guildData.gid = 1004;
			GameHost.ToLobby();
		}
		Monster.TManager<GameConfig>.Instance.isGuestLogined = false;
		GameHost.Click("LobbyMainNew/_guildButton");
		GameHost.RunUntil(() => GameHost.Active("GuildMain/m_objectLand"));
		GameHost.Click("GuildMain/m_objectLand/MANAGEMENT");
		GameHost.RunUntil(() => GameHost.Active("GuildManageMain/infoTab"));
		GameHost.Click("GuildManageMain/infoTab");
		string lab = GuildDataManager.Instance.GetBuildingName(GUILD_BUILDING_TYPE.LAB);
		GuildManageBuildingSlot row = null;
		GameHost.RunUntil(() => (row = UnityEngine.Object.FindObjectsOfType<GuildManageBuildingSlot>().FirstOrDefault(s => s.m_labelName.text == lab)) != null
			&& row.m_buttonLevelUp.gameObject.activeInHierarchy);
		UICamera.Click(row.m_buttonLevelUp.gameObject);
		Assert.True(GameHost.Active(Popup));
	}

	[Fact]
	public void MasterRaisesTheLab()
	{
		OpenLabLevelup();
		GameHost.Click(Popup + "/levelUpButton");
		GameHost.RunUntil(() => FriendManager.instance.myData.guildData.laboratory_level == 2);
		Assert.Contains(GameHost.requests, r => r.StartsWith("guildlaboratorylevelup sid="));
		Assert.True(GameHost.Active(Popup + "/m_objectResultRoot"));
		GameHost.Click(Popup + "/closeButton");
		Assert.Empty(GameHost.exceptions);
	}

	// The popup checks, in this order, that the player is the master, that the building stays
	// below the guild's level, and that the guild has the points; a refusal sends nothing.
	[Theory]
	[InlineData(false, 2, 1000, "GUILD47")]
	[InlineData(true, 1, 1000, "GUILD_BUILDING_LEVELUP_ERROR_1")]
	[InlineData(true, 2, 999, "SHOP81")]
	public void ARefusedLevelUpGetsTheGamesMessage(bool master, int guildLevel, int points, string message)
	{
		OpenLabLevelup();
		GuildData guild = FriendManager.instance.myData.guildData;
		if (!master)
			guild.gmu = FriendManager.instance.myData.usn + 1;
		guild.level = guildLevel;
		guild.guild_ruby = points;
		int sent = GameHost.requests.Count(r => r.StartsWith("guildlaboratorylevelup "));
		GameHost.Click(Popup + "/levelUpButton");
		Assert.Equal(message, GameHost.Popup);
		Assert.Equal(sent, GameHost.requests.Count(r => r.StartsWith("guildlaboratorylevelup ")));
		GameHost.Click("PopupUI/rootCamera/okButton");
		Assert.Empty(GameHost.exceptions);
	}
}
