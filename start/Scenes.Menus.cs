// The lobby's menu screens (shop, missions, quests, mail and notes, friends, rankings, user info,
// options, notices, events) as the lobby scene and the popup prefabs hold them: the screens that sit
// in the scene, and the wiring their files hold besides the scripts' fields (which button calls
// which method, which tab opens which page, arrays indexed by a tab or mode).
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyMenus(LobbyMainNew lobby)
	{
		Shop();
	}

	// The shop (spawned by Lobby): one tab box for each SHOP_TAB, in one radio group, each opening
	// its tab; a slot's buy button buys its item, the buy popup's button confirms.
	static void Shop()
	{
		NewShopItemList list = ShopMain.instance.ShopItemList;
		GameObject tabs = list.shopTabUi.m_normalTab;
		string[] names = System.Enum.GetNames(typeof(SHOP_TAB));
		list.checkBoxes = new UICustomCheckbox[names.Length - 1];
		for (int i = 0; i < list.checkBoxes.Length; i++)
		{
			GameObject box = Child(tabs, ((SHOP_TAB)i).ToString());
			box.AddComponent<BoxCollider2D>();
			UICustomCheckbox check = list.checkBoxes[i] = box.AddComponent<UICustomCheckbox>();
			check.radioButtonRoot = tabs.transform;
			check.functionName = "OnActivate";
			OpenShopTab open = box.AddComponent<OpenShopTab>();
			open.shopTab = (SHOP_TAB)i;
			open.eventMethodName = "OnActivate";
		}
		list.shopTabUi.ShopItemList = list;

		GameObject slot = Resources.Load<GameObject>("shop/ShopItemSlot");
		ShopItemSlot item = slot.GetComponent<ShopItemSlot>();
		PrefabClick(item.buttonBuy.gameObject, item, "Buy");
		list.prefab = slot;

		ShopBuyPopup buy = Popup<ShopBuyPopup>();
		PrefabClick(buy.m_buttonBuy.gameObject, buy, "OnClickBuy");
	}

	// The prefab that AbstractPopupUI<T> loads, to be wired before its first copy is made.
	static T Popup<T>() where T : Component
	{
		return Resources.Load<GameObject>("ui/" + typeof(T).Name).GetComponent<T>();
	}

	// A button of a prefab that calls a method of a script of the same prefab: each copy of the
	// prefab calls its own copy of the script.
	static void PrefabClick(GameObject button, MonoBehaviour target, string method)
	{
		if (button.GetComponent<UIButton>() == null)
			button.AddComponent<UIButton>();
		ClickCalls click = button.AddComponent<ClickCalls>();
		click.target = target;
		click.method = method;
	}

	// The onClick entry of a prefab's button (its target is copied with the prefab).
	internal sealed class ClickCalls : MonoBehaviour
	{
		public MonoBehaviour target;
		public string method;

		void OnClick()
		{
			new EventDelegate(target, method).Execute();
		}
	}
}
