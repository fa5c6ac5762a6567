using UnityEngine;

/// <summary>
/// The shop screen (LobbyScene.Shop). It registers itself with the lobby, and each time the lobby
/// switches to it, opens its item list (ShopItemList) on the selected tab: the list loads the
/// shop tables (ShopManager) and shows the tab.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/shop/ShopMain")]
public class ShopMain : MonoBehaviour, Monster.IEventListener
{
	public static ShopMain instance;

	/// <summary>The tab the shop opens on.</summary>
	public static SHOP_TAB SelectTab = SHOP_TAB.RECOMMENDATION;

	public NewShopItemList ShopItemList;

	/// <summary>Whether the shop may show its own popups (notices ...) on opening.</summary>
	public bool m_isPopupOpenCheck = true;

	private void Awake()
	{
		instance = this;
		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_SwitchScene, this, "OnSwitchScene");
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.Shop, gameObject);
		gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
		if (instance == this)
			instance = null;
	}

	private void OnSwitchScene(LobbyScene curScene, LobbyScene prevScene)
	{
		if (curScene == LobbyScene.Shop && prevScene != LobbyScene.Shop)
			Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, SelectTab);
	}
}
