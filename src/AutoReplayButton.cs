using UnityEngine;

/// <summary>
/// The auto-replay switch of the dungeon lobbies (undertemple, raid): shows whether the next
/// plays repeat by themselves, and a touch turns that on or off (the auto-replay item flag).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/ready/AutoReplayButton")]
public class AutoReplayButton : MonoBehaviour
{
	public GameObject _onObject;
	public GameObject _offObject;

	private bool _active;

	public bool isActive
	{
		get { return _active; }
	}

	/// <summary>Shows the switch on or off; sendEvent also tells the item panel
	/// (MYITEMPANEL_ITEM_STATE_CHANGE), as the item's own toggle does.</summary>
	public void SetActiveAutoReplay(bool active, bool sendEvent)
	{
		_active = active;
		if (_onObject != null)
			_onObject.SetActive(active);
		if (_offObject != null)
			_offObject.SetActive(!active);
		if (sendEvent)
		{
			CustomEventObj customEvent = new CustomEventObj(CustomEventObj.MYITEMPANEL_ITEM_STATE_CHANGE);
			customEvent.arguments.Add("type", ONESHOT_ITEM_TYPE.AUTO_REPLAY);
			customEvent.arguments.Add("check", active);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(customEvent);
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		bool active = !_active;
		SharedData.SetItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY, active);
		if (!active)
			SharedData.autoReplayStatus = null;
		SetActiveAutoReplay(active, true);
	}
}
