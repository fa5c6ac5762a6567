using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's message box: a text with an OK button, or with OK and Cancel. The answer goes back
/// either as a delegate or as a method name sent (SendMessage) to the object the caller gives; a
/// null object gets nothing. The popup counts as shown exactly while rootCamera's object is
/// active, and while shown it takes the touch input from every other UI camera.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/PopupUI")]
public class PopupUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Answers that every screen names without defining them: the popup performs these itself
	/// after sending the message.
	/// </summary>
	private const string LOAD_TITLE = "LoadTitle";
	private const string QUIT = "Quit";

	public UICamera rootCamera;
	public UILabel messageLabel;
	public UIButton okButton;
	public UIButton cancelButton;
	/// <summary>Cost block of ShowOkCancelWithInnerUI, hidden otherwise.</summary>
	public PopupInnerUIObject innerUI;
	/// <summary>Picture of ShowOkWithImg, hidden otherwise.</summary>
	public UITexture image;

	private static PopupUI _instance;

	private List<UICamera> _cameraList = new List<UICamera>();
	private GameObject _eventReceiver;
	private string _okMethodName;
	private string _cancelMethodName;
	private CallbackVoidFunc _onOk;
	private CallbackVoidFunc _onCancel;
	private bool _hasCancel;
	private bool _playingTutorial;
	private Vector3 _okPosition;
	private bool _buttonsWired;

	public static PopupUI instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(PopupUI)) as PopupUI;
				if (null == _instance)
				{
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/PopupUI.prefab");
					GameObject newObject = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					_instance = newObject.GetComponent<PopupUI>();
				}
				_instance.WireButtons();
				// A found or new instance always starts closed.
				_instance.rootCamera.gameObject.SetActive(false);
			}
			return _instance;
		}
	}

	public static bool IsShow()
	{
		return null != _instance && null != _instance.rootCamera && _instance.rootCamera.gameObject.activeSelf;
	}

	private void WireButtons()
	{
		if (_buttonsWired)
			return;
		_buttonsWired = true;
		_okPosition = okButton.transform.localPosition;
		EventDelegate.Add(okButton.onClick, onPressOk);
		EventDelegate.Add(cancelButton.onClick, onPressCancel);
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public void ShowOk(string msg, CallbackVoidFunc onOk = null)
	{
		Open(msg, false);
		_onOk = onOk;
	}

	public void ShowOk(string msg, GameObject eventReceiver, string okMethodName)
	{
		Open(msg, false);
		SetReceiver(eventReceiver, okMethodName, string.Empty);
	}

	/// <summary>
	/// A receiver with no method name: OK only closes. Generic so that ShowOk(msg, null) still means
	/// the delegate overload (a null argument gives T no type).
	/// </summary>
	public void ShowOk<T>(string msg, T eventReceiver) where T : Object
	{
		ShowOk(msg, eventReceiver as GameObject, string.Empty);
	}

	public void ShowOkCancel(string msg, CallbackVoidFunc onOk)
	{
		Open(msg, true);
		_onOk = onOk;
	}

	public void ShowOkCancel(string msg, GameObject eventReceiver, string okMethodName, string cancelMethodName = "")
	{
		Open(msg, true);
		SetReceiver(eventReceiver, okMethodName, cancelMethodName);
	}

	/// <summary>
	/// As ShowOkCancel, with the message aligned to pivot for this showing only.
	/// </summary>
	public void ShowOkCancelPivot(string msg, GameObject eventReceiver, string okMethodName, string cancelMethodName, UIWidget.Pivot pivot)
	{
		ShowOkCancel(msg, eventReceiver, okMethodName, cancelMethodName);
		messageLabel.pivot = pivot;
	}

	/// <summary>
	/// OK/Cancel with the cost block (message, currency icon, amount) in place of the plain text.
	/// </summary>
	public void ShowOkCancelWithInnerUI(PopupInnerUIObject.PopupInnerUIStyle style, GameObject eventReceiver, string okMethodName, string cancelMethodName = "")
	{
		ShowOkCancel(string.Empty, eventReceiver, okMethodName, cancelMethodName);
		innerUI.gameObject.SetActive(true);
		innerUI.SetStyle(style);
	}

	/// <summary>
	/// OK popup showing a shop picture, "ui/shopItem/NAME.png", such as a gacha's odds sheet.
	/// </summary>
	public void ShowOkWithImg(string imageName, GameObject eventReceiver, string okMethodName)
	{
		ShowOk(string.Empty, eventReceiver, okMethodName);
		image.mainTexture = AssetBundleLoader.Load<Texture>("ui/shopItem/" + imageName + ".png");
		image.gameObject.SetActive(true);
	}

	/// <summary>
	/// The character slots are full: OK sends okMethodName (to go and make room), Cancel closes.
	/// </summary>
	public void ShowCharacterError(GameObject eventReceiver, string okMethodName)
	{
		ShowOkCancel(Localization.Localize("ERROR14"), eventReceiver, okMethodName, string.Empty);
	}

	/// <summary>
	/// OK retries (onRetry), Cancel gives up (onCancel).
	/// </summary>
	public void ShowRetryPopup(string msg, CallbackVoidFunc onRetry, CallbackVoidFunc onCancel)
	{
		Open(msg, true);
		_onOk = onRetry;
		_onCancel = onCancel;
	}

	/// <summary>
	/// The next popup shown is part of a tutorial: its Cancel button is disabled, so the step
	/// cannot be left halfway. Lasts until that popup closes.
	/// </summary>
	public void SetPlayingTutorial()
	{
		_playingTutorial = true;
	}

	/// <summary>
	/// Closes the popup without any answer.
	/// </summary>
	public void Hide()
	{
		if (!IsShow())
			return;

		EnableCollision(true);
		rootCamera.gameObject.SetActive(false);
		LobbySceneBase.RemoveEscapeUI(this);

		messageLabel.pivot = UIWidget.Pivot.Center;
		_playingTutorial = false;
		ClearAnswer();
	}

	/// <summary>
	/// The back key answers Cancel when there is a Cancel button, OK otherwise.
	/// </summary>
	public bool OnEscapeMessage()
	{
		if (_hasCancel)
			onPressCancel();
		else
			onPressOk();
		return true;
	}

	[NGUIEventHandler]
	void onPressOk()
	{
		Answer(true);
	}

	[NGUIEventHandler]
	void onPressCancel()
	{
		// A disabled button (tutorial) does not answer.
		if (!cancelButton.isEnabled)
			return;
		Answer(false);
	}

	private void Answer(bool ok)
	{
		if (!IsShow())
			return;

		GameObject receiver = _eventReceiver;
		string method = ok ? _okMethodName : _cancelMethodName;
		CallbackVoidFunc callback = ok ? _onOk : _onCancel;

		// Hidden before the answer goes out, so the receiver may show the popup again.
		Hide();

		if (null != callback)
		{
			callback();
		}
		else if (null != receiver && !string.IsNullOrEmpty(method))
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			if (method == LOAD_TITLE)
				LevelLoaderUtil.LoadTitleLevel();
			else if (method == QUIT)
				Application.Quit();
		}
	}

	private void Open(string msg, bool withCancel)
	{
		if (!IsShow())
		{
			// Must run before the root camera is activated, so that camera is left alone.
			EnableCollision(false);
			rootCamera.gameObject.SetActive(true);
			LobbySceneBase.AddEscapeUI(this);
		}

		// A popup shown over an open one replaces it, with no answer to the first.
		ClearAnswer();
		messageLabel.pivot = UIWidget.Pivot.Center;
		messageLabel.text = msg;
		innerUI.gameObject.SetActive(false);
		image.gameObject.SetActive(false);

		_hasCancel = withCancel;
		cancelButton.gameObject.SetActive(withCancel);
		cancelButton.isEnabled = !_playingTutorial;
		// A lone OK button sits in the middle.
		okButton.transform.localPosition = withCancel ? _okPosition : new Vector3(0f, _okPosition.y, _okPosition.z);
	}

	private void SetReceiver(GameObject eventReceiver, string okMethodName, string cancelMethodName)
	{
		_eventReceiver = eventReceiver;
		_okMethodName = okMethodName;
		_cancelMethodName = cancelMethodName;
	}

	private void ClearAnswer()
	{
		_eventReceiver = null;
		_okMethodName = string.Empty;
		_cancelMethodName = string.Empty;
		_onOk = null;
		_onCancel = null;
	}

	/// <summary>
	/// Off: turns off collision on every other UI camera that has it on and remembers them. On:
	/// turns back on only those.
	/// </summary>
	private void EnableCollision(bool enable)
	{
		if (!enable)
		{
			_cameraList.Clear();
			UICamera[] cameras = FindObjectsOfType<UICamera>();
			foreach (UICamera cam in cameras)
			{
				if (null == cam || cam == rootCamera || !cam.IsCollisionEnabled())
					continue;
				cam.EnableCollision(false);
				_cameraList.Add(cam);
			}
		}
		else
		{
			foreach (UICamera cam in _cameraList)
			{
				if (null != cam)
					cam.EnableCollision(true);
			}
			_cameraList.Clear();
		}
	}
}
