// The battle part of the scenes: the lobby's way into a stage (the dungeon map, the stage's info
// panel, the ready screen with its start button) and the wiring of the battle prefabs that the
// battle scenes load by path.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyBattle(LobbyMainNew lobby)
	{
	}

	// The battle prefabs' wiring that a prefab file (a list of components) can't hold.
	static void BattlePrefabs()
	{
	}
}
