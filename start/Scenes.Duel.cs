// The duel with a friend: the battle button of a friend list slot (ClickDuelWithFriend) opens the
// ready screen for the friend duel, whose start sends friendbattlestart; its answer loads the PvP
// scene (GameStartButton), and the result is the friend duel's panel (Scenes.Battle.cs).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyDuel(LobbyMainNew lobby)
	{
		MyFriendListSlot friendSlot = Resources.Load<GameObject>("MyFriendListSlot").GetComponent<MyFriendListSlot>();
		MenuPrefabClick(friendSlot.battleBtn.gameObject, friendSlot, "ClickDuelWithFriend");
	}
}
