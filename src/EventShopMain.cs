using UnityEngine;

/// <summary>
/// The event shop entry of the lobby: the event menu opens the shop on a tab through it (the shop
/// scene opened on the tab, or the tab shown when the shop is open already). It is present only
/// while the lobby holds it.
/// </summary>
public class EventShopMain : MonoBehaviour
{
	public static EventShopMain instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void Show(SHOP_TAB tab)
	{
		ShopMain.SelectTab = tab;
		if (LobbySceneBase.GetCurrentScene() != LobbyScene.Shop)
			LobbySceneBase.instance.SwitchScene(LobbyScene.Shop);
		Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, tab);
	}
}
