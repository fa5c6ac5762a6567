using System.Linq;
using UnityEngine;
using Xunit;

namespace Roster;

// Fusion (the character screen's fusion button): a character outside the team is asked about
// and then taken to the enchant screen in fusion mode; one the team uses gets the code's own
// refusal and stays.
public class FusionTests
{
	const string Info = "CharacterInfoManage(Clone)";
	const string Ok = "PopupUI/rootCamera/okButton";

	static void OpenInfo(long csn)
	{
		GameHost.ToLobby();
		GameHost.Click("LobbyMainNew/manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		MyCharacterSlot slot = GameObject.Find("ManageMain/myCharacterList").GetComponentsInChildren<MyCharacterSlot>().First(s => s.data.csn == csn);
		UICamera.Click(slot.gameObject);
		GameHost.RunUntil(() => GameHost.Active(Info) && CharacterInfoManage.instance.csn == csn);
		GameHost.Frames(1);
	}

	[Fact]
	public void FreeCharacterGoesToFusion()
	{
		OpenInfo(3);
		GameHost.Call(Info, "RunFusion");
		Assert.Equal("ENCHANT11", GameHost.Popup);
		GameHost.Click(Ok);
		GameHost.RunUntil(() => LobbySceneBase.IsCurrentScene(LobbyScene.Enchant));
		Assert.Equal(EnchantMain.EnchantMode.Fusion, EnchantMain.instance.mode);
		Assert.Equal(3, EnchantMain.instance.targetCharacterData.csn);
		Assert.Empty(GameHost.exceptions);
	}

	// The team holds csn 1, 2 and 4.
	[Fact]
	public void TeamCharacterIsRefused()
	{
		OpenInfo(1);
		GameHost.Call(Info, "RunFusion");
		Assert.Equal("ERROR171", GameHost.Popup);
		GameHost.Click(Ok);
		Assert.False(LobbySceneBase.IsCurrentScene(LobbyScene.Enchant));
		Assert.Empty(GameHost.exceptions);
	}
}
