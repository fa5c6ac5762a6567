using UnityEngine;

/// <summary>
/// The shop link of a screen that offers the shop when crystals or coins fall short (SHOP3, SHOP1): the
/// popup's OK sends MoveToCashShop or MoveToCoinShop to the screen's object, which opens the shop on its
/// CASH or COIN_KEY tab, as OpenShopTab does (through the character screen while it shows).
/// </summary>
public class ShopLink : MonoBehaviour
{
	void MoveToCashShop()
	{
		MoveToShop(SHOP_TAB.CASH);
	}

	void MoveToCoinShop()
	{
		MoveToShop(SHOP_TAB.COIN_KEY);
	}

	// The costume list's names for the same.
	void MoveToCashShop_Costume()
	{
		MoveToShop(SHOP_TAB.CASH);
	}

	void MoveToCoinShop_Costume()
	{
		MoveToShop(SHOP_TAB.COIN_KEY);
	}

	public static void MoveToShop(SHOP_TAB tab)
	{
		Monster.EventManager.SendEvent(GlobalEvents.UI_OnGotoShop, true);

		if (CharacterInfoManage.isShow())
		{
			CharacterInfoManage.instance.MoveToShopByCharacterInfo(tab);
		}
		else
		{
			if (null != LobbySceneBase.instance)
				LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false);
			Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, tab);
		}

		FriendManager.instance.curShopTab = tab;
	}
}
