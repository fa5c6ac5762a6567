using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby's top bar. Its parts (IObserver components below it, such as TopUI_EtcGroup) are told
/// when the screen changes (TOPUI_CHANGE_BASEGROUP: which currency groups, title and back button
/// to show) and when the player's data changes (UI_UPDATE: the amounts).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/TopUI")]
public class TopUI : MonoBehaviour
{
	private List<IObserver> _observers = new List<IObserver>();

	private void Awake()
	{
		foreach (MonoBehaviour part in GetComponentsInChildren<MonoBehaviour>(true))
		{
			IObserver observer = part as IObserver;
			if (null != observer)
				_observers.Add(observer);
		}

		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.TOPUI_CHANGE_BASEGROUP, gameObject, "OnChangeBaseGroup");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "OnUpdateUI");
	}

	private void Start()
	{
		OnUpdateUI();
	}

	private void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
	}

	private void OnChangeBaseGroup(CustomEventObj evt)
	{
		foreach (IObserver observer in _observers)
			observer.Notify(evt);
	}

	private void OnUpdateUI()
	{
		foreach (IObserver observer in _observers)
			observer.OnUpdate();
	}

	/// <summary>
	/// Turns the bar's buttons on or off (off while a tutorial step must not be left).
	/// </summary>
	public void SetEnable(bool enable)
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
			button.isEnabled = enable;
	}
}
