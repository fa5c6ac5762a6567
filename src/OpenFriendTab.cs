/*
 * Makes a tab button that opens its friend-list tab by broadcasting UI_OPEN_FRIEND_TAB with its
 * FRIEND_TAB value. eventMethodName chooses whether a click or an activation triggers it. The
 * FRIEND and REQUESTED tabs also keep a new badge in sync through UI_FRIEND_TAP_NEW.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/friend/OpenFriendTab")]
public class OpenFriendTab : MonoBehaviour
{
	// Public
	public FRIEND_TAB friendTab;
	public GameObject new_icon;
	/// <summary>
	/// Accepted values are "OnClick", "OnActivate" or empty. An empty value acts like "OnClick",
	/// and any other value disables both triggers.
	/// </summary>
	public string eventMethodName = "OnClick";

	// Methods
	void Start()
	{
		if (friendTab == FRIEND_TAB.FRIEND || friendTab == FRIEND_TAB.REQUESTED)
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_FRIEND_TAP_NEW, gameObject, "NewIconReset");
			// Called once at start so the badge is correct before any event arrives.
			NewIconReset();
		}
	}

	void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			// Removes every listener this object registered, not only the badge one.
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
		}
	}

	void OnActivate(bool isActive)
	{
		if (isActive && "OnActivate" == eventMethodName)
		{
			OpenTab();
		}
	}

	void OnClick()
	{
		if (eventMethodName.Length == 0 || "OnClick" == eventMethodName)
		{
			OpenTab();
		}
	}
	void NewIconReset()
	{
		switch (friendTab)
		{
			case FRIEND_TAB.FRIEND:
				new_icon.SetActive(FriendManager.instance.GetFriendTapNewIcon());
				break;
			case FRIEND_TAB.REQUESTED:
				new_icon.SetActive(FriendManager.instance.IsRequested());
				break;
			default:
				break;
		}
	}
	void OpenTab()
	{
		CustomEventObj _event = new CustomEventObj(CustomEventObj.UI_OPEN_FRIEND_TAB);
		// Listeners read the requested tab from the "param" argument.
		_event.arguments.Add("param", friendTab);

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(_event);
	}
}
