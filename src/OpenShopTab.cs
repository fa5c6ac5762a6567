/*
 * Sends the player to a set shop tab from a clickable or toggled UI element; eventMethodName
 * chooses whether a click ("OnClick" or empty) or an activation ("OnActivate") triggers it. Clicks
 * are ignored during the skill-change tutorial, on the raid leader-change page, and in training
 * scenes while the training effect runs. The character info screen handles the move when shown;
 * otherwise the scene switches to the shop and UI_OPEN_SHOP is sent.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/OpenShopTab")]
public class OpenShopTab : MonoBehaviour {
	public SHOP_TAB shopTab;
	public string eventMethodName = "OnClick";

	void OnActivate(bool isActive)
	{
		if (isActive && "OnActivate" == eventMethodName)
		{
			MoveToShop();
		}
	}

	void OnClick()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
			return;

		var scene = LobbySceneBase.GetCurrentScene();
		if (scene == LobbyScene.Raid)
		{
			var raidSceneObject = LobbySceneBase.instance.GetSceneGO(LobbyScene.Raid);

			var raidScene = raidSceneObject.GetComponent<UIScene>();
			if (raidScene.SceneIndex == (int)RAIDPAGE_ID.LEADER_CHANGE_PAGE )
			{
				return;
			}
		}
		else if (CommonConst.IsTrainingEffectStart == true)
		{
			if (scene == LobbyScene.Training || scene == LobbyScene.TrainingEquip )
			{
				return;
			}
		}
		

		if (eventMethodName.Length == 0 || "OnClick" == eventMethodName)
		{
			MoveToShop();
		}
	}

	private void MoveToShop()
	{
		Monster.EventManager.SendEvent(GlobalEvents.UI_OnGotoShop, true);

		if (CharacterInfoManage.isShow())
		{
			CharacterInfoManage.instance.MoveToShopByCharacterInfo(shopTab);
		}
		else
		{
			if (null != LobbySceneBase.instance)
				LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false);
			Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, shopTab);
		}

		// Stores the chosen tab on FriendManager on both paths.
		FriendManager.instance.curShopTab = shopTab;
	}
}
