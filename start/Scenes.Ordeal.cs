// The ordeal island screen (OrdealMain, a screen object of the lobby scene): the challenge menu's
// button opens it as the quick link SCENE_ORDEAL does; it shows the islands of the previous, current
// and next rounds, the current stage's kind and info and its main rewards; its ready button opens
// the ready screen for the current round's stage (set by the screen), whose start starts the stage.
using UnityEngine;

static partial class Scenes
{
	static void LobbyOrdeal(LobbyMainNew lobby)
	{
		GameObject challenge = lobby._gnbCtrl._gameObjMenu[(int)GNB.LobbyMainMenu.Challenge];
		MenuButton(challenge, "ordealButton", () =>
		{
			LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Ordeal, true);
		});

		Spawn("OrdealMain", typeof(OrdealMain), root =>
		{
			OrdealMain ordeal = root.GetComponent<OrdealMain>();
			ordeal.m_island = new GameObject[3];
			ordeal.m_islandPrefabPos = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				ordeal.m_island[i] = Child(root, "island" + i);
				ordeal.m_islandPrefabPos[i] = Child(root, "islandPos" + i).transform;
			}
			// One island prefab a stage theme (GetStageTheme gives 0 to 6).
			ordeal.m_islandPrefab = new GameObject[7];
			for (int i = 0; i < ordeal.m_islandPrefab.Length; i++)
			{
				ordeal.m_islandPrefab[i] = Host.Part(root, "islandTheme" + i, typeof(OrdealPassIslandTint));
				ordeal.m_islandPrefab[i].SetActive(false);
			}
			ordeal.m_rewardSlot = new GameObject[3];
			ordeal.m_rewardIcon = new RewardIcon[3];
			for (int i = 0; i < 3; i++)
			{
				ordeal.m_rewardSlot[i] = Child(ordeal.m_rewardGrid.gameObject, "reward" + i);
				ordeal.m_rewardIcon[i] = Part<RewardIcon>(ordeal.m_rewardSlot[i], "icon");
			}
			// The screen has no handler of its own for it: the button switches to the ready screen,
			// as the world map's stage panel does once a stage is chosen.
			ordeal.m_readyButton.onClick.Add(new EventDelegate(() => LobbySceneBase.instance.SwitchScene(LobbyScene.Ready)));
			GaugeIcons(root);
		});
	}
}
