using UnityEngine;

/// <summary>
/// The lobby's popup backdrop: the panel that covers the screen behind an open popup. OnShow turns
/// it on or off; with no backdrop in the scene it does nothing.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/UIPopupManager")]
public class UIPopupManager : MonoBehaviour
{
	public GameObject backdrop;

	private static UIPopupManager instance_;

	private void Awake()
	{
		instance_ = this;
	}

	private void OnDestroy()
	{
		if (instance_ == this)
			instance_ = null;
	}

	public static void OnShow(bool show)
	{
		if (null != instance_ && null != instance_.backdrop)
			instance_.backdrop.SetActive(show);
	}
}
