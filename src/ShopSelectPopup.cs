/*
 * Popup that picks which shop to enter; each choice switches the lobby scene and closes the popup.
 * While enabled, it registers for escape handling and for scene-switch events, and it closes
 * itself on escape or on any scene switch.
 */
using UnityEngine;
using Monster;


public class ShopSelectPopup : AbstractPopupUI<ShopSelectPopup>, Monster.IEventListener, IEscapeListener
{
	public bool OnEscapeMessage () 
	{
		OnClose();
		return	true;
	}
	
	private enum TYPE
	{
		/// <summary>
		/// Values start at 1 to match the index given to OnSelectShop.
		/// </summary>
		NORMAL = 1,
		BATTLE,
		COSTUME,
	}
	
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
		Monster.EventManager.AddEventListener(GlobalEvents.Event_UI_SwitchScene, this, "OnSwitchScene");
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		Monster.EventManager.RemoveEventListener(this);
	}

	void OnSelectShop(int index)
	{
		// The normal shop also sends UI_OPEN_SHOP to open on the recommendation tab. Battle
		// switches to the same scene without that event.
		if( index == (int)TYPE.NORMAL ) { // 상점
			LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false);
			Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP, true, SHOP_TAB.RECOMMENDATION);
		}
		else if( index == (int)TYPE.BATTLE ) { // 배틀
			LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, false);
		}
		else if( index == (int)TYPE.COSTUME ) { // 코스튬상점
			LobbySceneBase.instance.SwitchScene(LobbyScene.CostumeShop, false);
		}

		OnClose();
	}


    void OnBack(){
        OnClose();
    }

	private void OnSwitchScene(LobbyScene curScene, LobbyScene prevScene)
	{
		if(IsShow() == true)
			OnClose();
	}
}
