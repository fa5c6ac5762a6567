// The duel with a friend: the battle button of a friend list slot (ClickDuelWithFriend) opens the
// ready screen for the friend duel, whose start sends friendbattlestart; its answer loads the PvP
// scene (GameStartButton), and the result is the friend duel's panel (Scenes.Battle.cs). A guild
// member's duel takes the same path, but not on one's own row.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyDuel(LobbyMainNew lobby)
	{
		MyFriendListSlot friendSlot = Resources.Load<GameObject>("MyFriendListSlot").GetComponent<MyFriendListSlot>();
		MenuPrefabClick(friendSlot.battleBtn.gameObject, friendSlot, "ClickDuelWithFriend");
		// A guild member's row (Scenes.Guild.cs) shows its blind over the battle button on one's own
		// row: a widget drawn above the button, whose collider takes the touch.
		GameObject blind = Resources.Load<GameObject>("GuildMemberSlotItem").GetComponent<GuildMemberSlotItem>()._battleBtnBlindObject;
		if (blind.GetComponent<BoxCollider>() == null)
		{
			blind.AddComponent<UISprite>().depth = 1;
			blind.AddComponent<BoxCollider>();
		}
	}
}
