using Xunit;

namespace Items;

// The way in to the character screens, as a player takes it: the lobby's manage menu, then the first
// character of its list. The jobs change the player's roster and items, so each test that does one
// starts as a new player and leaves for the title afterwards (the next test logs in anew).
static class Manage
{
	public const string Info = "CharacterInfoManage(Clone)";

	public static CharacterData OpenFirstCharacter()
	{
		Leave();
		GameHost.ToLobby();
		GameHost.Click("manageButton");
		GameHost.RunUntil(() => GameHost.Active("ManageMain/myCharacterList/MyCharacterSlot"));
		GameHost.Click("ManageMain/myCharacterList/MyCharacterSlot");
		GameHost.RunUntil(() => GameHost.Active(Info + "/setCharacterInfo/nameLabel"));
		return FriendManager.instance.GetMyCharacterData(CharacterInfoManage.instance.csn);
	}

	// For the title as a new player, unless a test before has left for it already (the title loaded
	// twice over loses the next login).
	public static void Leave()
	{
		if (GameHost.Scene != "title")
			GameHost.ToTitle();
	}
}
