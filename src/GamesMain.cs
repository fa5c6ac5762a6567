using UnityEngine;

/// <summary>
/// The games screen (LobbyScene.Games): one page per game mode (PvP, arena, silver star ...). The
/// mode comes with UI_GAME_MODE ("param": SCENE_GAMES_MODE) and stays the screen's mode
/// (GameMode) until another is chosen.
/// </summary>
public class GamesMain : MonoBehaviour
{
	public static SCENE_GAMES_MODE GameMode = SCENE_GAMES_MODE.PVP;

	/// <summary>The page of each mode, by SCENE_GAMES_MODE value.</summary>
	public GameObject[] modePages;

	void Awake()
	{
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.Games, gameObject);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GAME_MODE, gameObject, "OnGameMode");
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
	}

	void OnEnable()
	{
		ShowPage();
	}

	private void OnGameMode(CustomEventObj evt)
	{
		if (evt == null || !(evt.arguments["param"] is SCENE_GAMES_MODE))
			return;
		GameMode = (SCENE_GAMES_MODE)evt.arguments["param"];
		ShowPage();
	}

	private void ShowPage()
	{
		for (int i = 0; i < modePages.Length; ++i)
		{
			if (modePages[i] != null)
				modePages[i].SetActive(i == (int)GameMode);
		}
	}
}
