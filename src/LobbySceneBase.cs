using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's screen switcher. Each lobby screen (LobbyScene) registers its root object with
/// AddUI, starts hidden, and SwitchScene shows one screen at a time. The screens left behind form
/// a back stack that SwitchToPrevScene walks down; an empty stack goes back to Main. It also owns
/// the back-key list: the last registered IEscapeListener gets the back key, and with none the
/// lobby's own back action runs (CommonUtil.CheckQuit). Exists only while the lobby scene is
/// loaded (instance is null elsewhere).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/LobbySceneBase")]
public class LobbySceneBase : MonoBehaviour
{
	/// <summary>Older names of lobby screens.</summary>
	public static class SceneIndex
	{
		public const LobbyScene SI_LOBBY = LobbyScene.Main;
	}

	/// <summary>
	/// One back-key registration. A new one is made for each AddEscapeUI, so a listener that
	/// closes and opens again while handling the key keeps its new registration.
	/// </summary>
	private class EscapeEntry
	{
		public IEscapeListener listener;
	}

	private static List<EscapeEntry> _escapeList = new List<EscapeEntry>();

	public static LobbySceneBase instance { get; private set; }

	private Dictionary<LobbyScene, GameObject> _scenes = new Dictionary<LobbyScene, GameObject>();
	private List<LobbyScene> _sceneStack = new List<LobbyScene>();
	private LobbyScene _currentScene = LobbyScene.None;
	private LobbyScene _returnPrevScene = LobbyScene.None;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The lobby opens on Main; then the lobby's main screen is told it may start.
	/// </summary>
	private void Start()
	{
		SwitchScene(LobbyScene.Main, true);
		Monster.EventManager.SendEvent(GlobalEvents.Event_UI_Lobby_LoadComplete, true);
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnEscapeKey();
	}

	/// <summary>
	/// The last registration gets the key. A listener that answers true has closed and loses its
	/// registration; false keeps it (the key was used, the listener stays open).
	/// </summary>
	private void OnEscapeKey()
	{
		_escapeList.RemoveAll(e => IsGone(e.listener));
		if (_escapeList.Count == 0)
		{
			CommonUtil.CheckQuit();
			return;
		}

		EscapeEntry top = _escapeList[_escapeList.Count - 1];
		if (top.listener.OnEscapeMessage())
			_escapeList.Remove(top);
	}

	private static bool IsGone(IEscapeListener listener)
	{
		Object unityObject = listener as Object;
		return null == listener || (!ReferenceEquals(unityObject, null) && unityObject == null);
	}

	public static void AddEscapeUI(IEscapeListener listener)
	{
		if (null == listener || _escapeList.Exists(e => e.listener == listener))
			return;
		_escapeList.Add(new EscapeEntry { listener = listener });
	}

	public static void RemoveEscapeUI(IEscapeListener listener)
	{
		_escapeList.RemoveAll(e => e.listener == listener);
	}

	/// <summary>
	/// True while any popup or screen holds the back key.
	/// </summary>
	public static bool IsShowEscapePopupUI()
	{
		_escapeList.RemoveAll(e => IsGone(e.listener));
		return _escapeList.Count > 0;
	}

	public static LobbyScene GetCurrentScene()
	{
		return null == instance ? LobbyScene.None : instance._currentScene;
	}

	public static bool IsCurrentScene(LobbyScene scene)
	{
		return GetCurrentScene() == scene;
	}

	/// <summary>
	/// True when scene is the one the back key returns to (the top of the back stack).
	/// </summary>
	public static bool IsPrevScene(LobbyScene scene)
	{
		if (null == instance || instance._sceneStack.Count == 0)
			return false;
		return instance._sceneStack[instance._sceneStack.Count - 1] == scene;
	}

	public static T GetSceneComponent<T>(LobbyScene scene) where T : Component
	{
		if (null == instance)
			return null;
		GameObject go = instance.GetSceneGO(scene);
		return null == go ? null : go.GetComponent<T>();
	}

	/// <summary>
	/// Registers the root object of a lobby screen. The screen hides itself; SwitchScene shows it.
	/// </summary>
	public void AddUI(LobbyScene scene, GameObject sceneObject)
	{
		_scenes[scene] = sceneObject;
	}

	/// <summary>
	/// Forgets a screen whose objects were destroyed.
	/// </summary>
	public void DetroyUI(LobbyScene scene)
	{
		_scenes.Remove(scene);
	}

	public GameObject GetSceneGO(LobbyScene scene)
	{
		GameObject go;
		return _scenes.TryGetValue(scene, out go) ? go : null;
	}

	/// <summary>
	/// Shows scene in place of the current screen.
	/// keepStack: the current screen is not put on the back stack (the caller has built the stack
	/// itself, or is going back). subType: passed to the top bar (-1 for none), e.g. the shop tab.
	/// onSwitched runs once the new screen is shown. param goes with the Event_UI_SwitchScene event.
	/// </summary>
	public void SwitchScene(LobbyScene scene, bool keepStack = false, int subType = -1, System.Action onSwitched = null, string param = null)
	{
		LobbyScene prevScene = _currentScene;

		if (scene != prevScene)
		{
			if (!keepStack && prevScene != LobbyScene.None)
				_sceneStack.Add(prevScene);

			_currentScene = scene;

			GameObject prevObject = GetSceneGO(prevScene);
			if (null != prevObject)
				prevObject.SetActive(false);
		}

		GameObject sceneObject = GetSceneGO(scene);
		if (null != sceneObject && !sceneObject.activeSelf)
			sceneObject.SetActive(true);

		// The top bar rebuilds its groups and title for the new screen.
		CustomEventObj topEvent = new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP);
		topEvent.arguments.Add("subtype", subType);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(topEvent);

		// Listeners take (current, previous) or (current, previous, param); Monster.EventManager
		// calls each only with the argument count it takes.
		Monster.EventManager.SendEvent(GlobalEvents.Event_UI_SwitchScene, true, scene, prevScene);
		Monster.EventManager.SendEvent(GlobalEvents.Event_UI_SwitchScene, true, scene, prevScene, param ?? string.Empty);

		if (null != onSwitched)
			onSwitched();
	}

	/// <summary>
	/// Back: to the screen set by SetReturnPrevScene if any, else the top of the back stack, else
	/// Main.
	/// </summary>
	public void SwitchToPrevScene()
	{
		LobbyScene target;
		if (_returnPrevScene != LobbyScene.None)
		{
			target = _returnPrevScene;
			_returnPrevScene = LobbyScene.None;
			int last = _sceneStack.Count - 1;
			if (last >= 0 && _sceneStack[last] == target)
				_sceneStack.RemoveAt(last);
		}
		else if (_sceneStack.Count > 0)
		{
			target = _sceneStack[_sceneStack.Count - 1];
			_sceneStack.RemoveAt(_sceneStack.Count - 1);
		}
		else
		{
			target = LobbyScene.Main;
		}

		SwitchScene(target, true);
	}

	public void PushToSceneStack(LobbyScene scene)
	{
		_sceneStack.Add(scene);
	}

	public void PreScenesClear()
	{
		_sceneStack.Clear();
	}

	/// <summary>
	/// The next back goes to scene, whatever the stack holds (e.g. back to the quest list after
	/// following a quest's link).
	/// </summary>
	public void SetReturnPrevScene(LobbyScene scene)
	{
		_returnPrevScene = scene;
	}

	public void ResetReturnPrevScene()
	{
		_returnPrevScene = LobbyScene.None;
	}

	/// <summary>
	/// Back to Main with an empty back stack (the bottom menu buttons).
	/// </summary>
	public void SwitchLobbyWithClear()
	{
		_sceneStack.Clear();
		_returnPrevScene = LobbyScene.None;
		SwitchScene(LobbyScene.Main, true);
	}
}
