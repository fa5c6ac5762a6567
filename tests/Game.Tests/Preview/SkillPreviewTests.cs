using System.Linq;
using UnityEngine;
using Xunit;

namespace Preview;

// The skill preview of the character screen's history tab: the character's skills tried in
// sceneBase at stage 1000 under the preview level manager, left with the device's back key.
public class SkillPreviewTests
{
	const string Info = "CharacterInfoManage(Clone)";

	// The training character 4001 (csn 21, outside the team) has an active skill, so its history
	// tab offers the skill preview; the preview, once faded in, plays it.
	static AI EnterPreview()
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		UICamera.Click(Object.FindObjectsOfType<MyCharacterSlot>().First(s => s.csn == 21 && s.gameObject.activeInHierarchy).gameObject);
		GameHost.RunUntil(() => GameHost.Active(Info + "/tabs/HistoryInfoTab"));
		GameHost.Frames(1);
		GameHost.Click(Info + "/tabs/HistoryInfoTab");
		GameHost.RunUntil(() => GameHost.Active(Info + "/historyInfo/m_objectPreviewSkill"));
		Assert.Equal("CHAR_4001", GameHost.Label(Info + "/historyInfo/m_labelName"));
		GameHost.Click(Info + "/historyInfo/m_objectPreviewSkill");
		Assert.Equal("COSTUME06", GameHost.Popup);
		GameHost.Click("PopupUI/rootCamera/okButton");

		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.GetMyPlayerAI() != null);
		GameHost.RunUntil(() => !LevelUIManager.IsFading());
		Assert.IsType<LevelManager_CostumePreview>(LevelManager.instance);
		return LevelManager.instance.GetMyPlayerAI();
	}

	[Fact]
	public void SkillsAreTriedInThePreviewThenTheHistoryTabReopens()
	{
		AI player = EnterPreview();
		Assert.Equal((4001, Monster.CommonConst.CostumePreviewCsn), (player.characterId, player.csn));
		Assert.Equal(LobbyEnterBehavior.SkillPreviewByManage, SharedData.lobbyEnterBehavior);

		Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && GameHost.Active(Info + "/historyInfo/m_objectPreviewSkill"));
		Assert.Equal("CHAR_4001", GameHost.Label(Info + "/historyInfo/m_labelName"));
		Assert.Empty(GameHost.exceptions);
	}

	// A touch on the skill's button (the character walks up to the closest monster and casts it)
	// locks the character's attacks; the preview's cool time (3 s) after the cast it resets: the lock
	// is lifted and the monsters are back at their regen points.
	[Fact]
	public void PreviewResetsAfterEachSkillUse()
	{
		AI player = EnterPreview();
		AI mob = LevelRoundData.instance.GetMobAIList()[1];
		Vector3 home = LevelRoundData.instance.GetRegenPoint(1).transform.position;
		mob.cachedRootTransform.position = home + new Vector3(3f, 0f, 0f);

		GameHost.Click("LevelUIManager/skillButtonPivot/SkillButton(Clone)");
		GameHost.RunUntil(() => player._skillManager.IsUsingSkill());
		float cast = Time.time;
		Assert.True(player.CheckMask((int)AI.Mask.SysAttackLock));
		GameHost.RunUntil(() => !player.CheckMask((int)AI.Mask.SysAttackLock));
		Assert.True(Time.time - cast >= Monster.CommonConst.CostumePreviewSkillCoolTime);
		Assert.Equal(home, mob.cachedRootTransform.position);

		GameHost.RunUntil(() => !LevelUIManager.IsFading());
		Host.PressKey(KeyCode.Escape);
		GameHost.RunUntil(() => GameHost.Scene == "lobby_main" && GameHost.Active(Info + "/historyInfo/m_objectPreviewSkill"));
		Assert.Empty(GameHost.exceptions);
	}
}
