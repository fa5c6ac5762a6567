// The scene table, as the Unity project's scene files would fill it: each scene's root objects with
// their scripts, and the wiring that a scene file holds besides the scripts' own fields (which
// button calls which method, which object sits inside which panel, which animation event goes
// where). Host.Spawn fills every other field with a new child object named after it.
using UnityEngine;

static class Scenes
{
	internal static void Register()
	{
		Host.RegisterScene("title", Title);
		Host.RegisterScene("lobby_main", Lobby);
	}

	static void Title()
	{
		TitleMain title = Host.Spawn("TitleMain", typeof(TitleMain)).GetComponent<TitleMain>();
		OnClick(title.button.gameObject, title, "ClickConnect");
		OnClick(title.touchObj, title, "ClickConnect");
		OnClick(title.kakaoLoginButton, title, "ClickKakaoLogin");
		OnClick(title.appleLoginButton, title, "ClickAppleLogin");
		OnClick(title.guestLoginButton, title, "ClickKakaoGuestLogin");
		OnClick(title.btnWebtoonSkip, title, "ClickSkipWebtoon");

		// The nickname panel holds the nickname field and the button that creates the character.
		Put(title.nicknameInput.gameObject, title.nicknamePanel);
		OnClick(Child(title.nicknamePanel, "createButton"), title, "ClickCreate");

		// The server lists step through the servers; the first launch's list confirms its choice.
		OnClick(Child(title.uiServerList.gameObject, "prevButton"), title.uiServerList, "ClickPrev");
		OnClick(Child(title.uiServerList.gameObject, "nextButton"), title.uiServerList, "ClickNext");
		OnClick(Child(title.uiOnceServerList.gameObject, "prevButton"), title.uiOnceServerList, "ClickPrev");
		OnClick(Child(title.uiOnceServerList.gameObject, "nextButton"), title.uiOnceServerList, "ClickNext");
		OnClick(Child(title.uiOnceServerList.gameObject, "confirmButton"), title.uiOnceServerList, "ClickConfirm");

		// The logo animation ends with an event that its handler passes on to TitleMain.
		AnimationClip clip = new AnimationClip { name = "BI" };
		clip.AddEvent(new AnimationEvent { functionName = "OnAnimationEvent", time = clip.length });
		Animation animation = title.biObj.AddComponent<Animation>();
		animation.clip = clip;
		animation.AddClip(clip, clip.name);
		BIAnimationEventHandler handler = title.biObj.AddComponent<BIAnimationEventHandler>();
		handler.targetToReceiver = title.gameObject;
		handler.eventNameToReceiver = "OnBIPlayEnded";

		Popups();
	}

	static void Lobby()
	{
		// The screen switcher first: each screen registers with it when it awakes.
		Host.Spawn("LobbySceneBase", typeof(LobbySceneBase));
		Host.Spawn("ShopMain", typeof(ShopMain));
		Host.Spawn("MainQuestMain", typeof(MainQuestMain));
		LobbyMainNew lobby = Host.Spawn("LobbyMainNew", typeof(LobbyMainNew)).GetComponent<LobbyMainNew>();

		// The bottom menu bar: a button for each GNBButtonType, a panel for each LobbyMainMenu.
		GNB.GNBController gnb = lobby._gnbCtrl;
		string[] menus = System.Enum.GetNames(typeof(GNB.LobbyMainMenu));
		gnb._gameObjMenu = new GameObject[menus.Length - 1];
		for (int i = 0; i < gnb._gameObjMenu.Length; i++)
			gnb._gameObjMenu[i] = Child(gnb.gameObject, ((GNB.LobbyMainMenu)i).ToString());
		foreach (GNB.GNBButtonType type in System.Enum.GetValues(typeof(GNB.GNBButtonType)))
		{
			GameObject button = Child(gnb._uiWidgetContainer.gameObject, type + "Button");
			button.AddComponent<UIButton>();
			button.AddComponent<GNB.GNBButtonEventDispatcher>()._buttonType = type;
		}

		Popups();
	}

	// The message box and the wait overlay that every screen's scene holds.
	static void Popups()
	{
		PopupUI popup = Host.Spawn("PopupUI", typeof(PopupUI)).GetComponent<PopupUI>();
		GameObject box = popup.rootCamera.gameObject;
		Put(popup.messageLabel.gameObject, box);
		Put(popup.okButton.gameObject, box);
		Put(popup.cancelButton.gameObject, box);
		Put(popup.innerUI.gameObject, box);
		Put(popup.image.gameObject, box);
		popup.innerUI.gameObject.SetActive(false);
		popup.image.gameObject.SetActive(false);
		box.SetActive(false);
		Host.Spawn("ProgressUI", typeof(ProgressUI));
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		Put(go, parent);
		return go;
	}

	static void Put(GameObject go, GameObject parent)
	{
		go.transform.SetParent(parent.transform, false);
	}

	static void OnClick(GameObject go, MonoBehaviour target, string method)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
	}
}
