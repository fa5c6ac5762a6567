using UnityEngine;

/// <summary>
/// The shop screen (LobbyScene.Shop). It registers itself with the lobby; what switches to it then
/// opens its item list (ShopItemList) on a tab (UI_OPEN_SHOP): the list loads the shop tables
/// (ShopManager) and shows the tab.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/shop/ShopMain")]
public class ShopMain : MonoBehaviour, Monster.IEventListener
{
	public static ShopMain instance;

	/// <summary>The tab the top bar shows the shop's groups for (the event shop's tab).</summary>
	public static SHOP_TAB SelectTab = SHOP_TAB.RECOMMENDATION;

	public NewShopItemList ShopItemList;

	/// <summary>Whether the shop may show its own popups (notices ...) on opening.</summary>
	public bool m_isPopupOpenCheck = true;

	private void Awake()
	{
		instance = this;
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
}
