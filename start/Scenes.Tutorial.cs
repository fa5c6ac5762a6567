// The stage tutorial (a new player whose login reply lacks tutorial 5 goes from the title straight into
// it: TitleMain.SwitchNextScene, stage 0 under LevelManager_Tutorial). Its overlay, ui/TutorialUI, is
// loaded in the battle scene before any lobby is built, so its wiring is registered with the scenes.
using UnityEngine;

static partial class Scenes
{
	// Nothing of the tutorial sits in the lobby: it ends there, through the battle's exit.
	static partial void LobbyTutorial(LobbyMainNew lobby)
	{
	}

	// The overlay's parts: the text box with its label, the character picture beside it, the guides
	// and the description with their labels and backs, the skip button and its question.
	static void TutorialUIPrefab(GameObject prefab)
	{
		TutorialUI ui = prefab.GetComponent<TutorialUI>();
		Put(ui.textLabel.gameObject, ui.textObject);
		ui.characterCut.AddComponent<UITexture>();
		ui.characterCut.AddComponent<BundleTexture>();
		foreach (GameObject box in new[] { ui.totalGoalGuideObj, ui.practiceGuideObj, ui.descObject })
		{
			Part<UILabel>(box, "label");
			Part<UISprite>(box, "back");
		}
		Put(ui.skipPopupLabel.gameObject, ui.skipPopupUIObj);
		OnClick(ui.skipBtnObject, ui, "OnSkip");
		OnClick(Child(ui.skipPopupUIObj, "okButton"), ui, "OnSkipOk");
		OnClick(Child(ui.skipPopupUIObj, "closeButton"), ui, "OnPopupClose");
	}
}
