using Xunit;

namespace Items;

// The way in to the character screens, as a player takes it: the lobby's manage menu, then the first
// character of its list. The jobs change the player's roster and items, so each test that does one
// starts as a new player, and leaves a new player in the lobby for the tests after it.
static class Manage
{
	public const string Info = "CharacterInfoManage(Clone)";

	public static CharacterData OpenFirstCharacter()
	{
		NewPlayer();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot");
		GameHost.RunUntil(() => GameHost.Active(Info + "/setCharacterInfo/nameLabel"));
		return FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
	}

	// A new player in the lobby (the title is not loaded twice over: that loses the next login).
	public static void NewPlayer()
	{
		if (GameHost.Scene != "title")
			GameHost.ToTitle();
		GameHost.ToLobby();
	}
}
