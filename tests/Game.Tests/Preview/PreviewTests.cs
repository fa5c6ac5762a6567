using System.Linq;
using UnityEngine;
using Xunit;

namespace Preview;

// The battle-scene previews of the character screen: a costume (the costume tab's preview button)
// and a character's skills (the history tab's), each tried in sceneBase at stage 1000 under the
// preview level manager, left with the device's back key for the tab it came from. The history tab's
// stats, drawn at the level and enchant that its steppers set.
public class PreviewTests
{
	const string Info = "CharacterInfoManage(Clone)", List = Info + "/CostumeList";

	[Fact]
	public void CostumeIsTriedInThePreviewThenTheCostumeTabReopens()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot");
		GameHost.RunUntil(() => GameHost.Active(Info + "/tabs/CostumeTab"));
		CharacterData hero = FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
		GameHost.Frames(1);
		GameHost.Click(Info + "/tabs/CostumeTab");
		GameHost.RunUntil(() => GameHost.Active(List + "/view/grid") && GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>().Length == 4);
		GameHost.Frames(1);
		CostumeChangeSlot costume = GameObject.Find(List + "/view/grid").GetComponentsInChildren<CostumeChangeSlot>().Single(s => s.data.costume_id == 1101);
		UICamera.Click(costume.gameObject);
		GameHost.RunUntil(() => GameHost.Active(List + "/previewButton"));
		GameHost.Click(List + "/previewButton");
		Assert.Equal("COSTUME06", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");

		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.GetMyPlayerAI() != null);
		Assert.IsType<LevelManager_CostumePreview>(LevelManager.instance);
		AI player = LevelManager.instance.GetMyPlayerAI();
		Assert.Equal((hero.character, Monster.CommonConst.CostumePreviewCsn), (player.characterId, player.csn));
		Assert.Equal(1101, FriendManager.instance.CostumeCharacterData.skinIdx);
		// The training monsters stand still: neither acts nor is hit.
		Assert.NotEmpty(LevelRoundData.instance.GetMobAIList());
		Assert.All(LevelRoundData.instance.GetMobAIList(), mob => Assert.True(mob.CheckMask((int)(AI.Mask.ActionLock | AI.Mask.HitLock))));
		GameHost.RunUntil(() => Time.timeSinceLevelLoad > 3f);
		Assert.Equal(player.status.maxhp, player.status.hp);

		Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && GameHost.Active(List + "/view/grid"));
		Assert.Equal(hero.csn, CharacterInfoManage.instance.csn);
		Assert.Empty(GameHost.exceptions);
	}

	// CHAR_1001 shown at level 30 +5; each stepper moves its level or enchant by one, the stats with it.
	[Fact]
	public void HistoryStatsFollowTheSteppers()
	{
		const string History = Info + "/historyInfo";
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot");
		GameHost.RunUntil(() => GameHost.Active(Info + "/tabs/HistoryInfoTab"));
		GameHost.Frames(1);
		GameHost.Click(Info + "/tabs/HistoryInfoTab");
		GameHost.RunUntil(() => GameHost.Active(History + "/levelUp"));
		Assert.Equal(("30", "368"), (GameHost.Label(History + "/m_labelLevel"), GameHost.Label(History + "/m_labelATK")));
		GameHost.Click(History + "/levelUp");
		Assert.Equal(("31", "375"), (GameHost.Label(History + "/m_labelLevel"), GameHost.Label(History + "/m_labelATK")));
		GameHost.Click(History + "/levelDown");
		GameHost.Click(History + "/enchantUp");
		Assert.Equal(("30", "+6", "382"), (GameHost.Label(History + "/m_labelLevel"), GameHost.Label(History + "/m_labelEnchant"), GameHost.Label(History + "/m_labelATK")));
		Assert.Empty(GameHost.exceptions);
	}
}
