// The duel with a friend: the battle button of a friend list slot (ClickDuelWithFriend) opens the
// ready screen for the friend duel, whose start sends friendbattlestart. (No reply ships: src puts
// neither side's team into the PvP slot lists, so the fight the reply would load can't be built.)
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyDuel(LobbyMainNew lobby)
	{
		MyFriendListSlot friendSlot = Resources.Load<GameObject>("MyFriendListSlot").GetComponent<MyFriendListSlot>();
		MenuPrefabClick(friendSlot.battleBtn.gameObject, friendSlot, "ClickDuelWithFriend");
	}
}
