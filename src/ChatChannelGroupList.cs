/*
 * Moves a highlight marker onto whichever channel group button is announced by the
 * UI_UPDATE_CHAT_GROUP_SELECT event. The listener is added in Start and again in OnEnable if it is
 * missing, and all of this object's listeners are removed on destroy.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/chat/ChatChannelGroupList")]
public class ChatChannelGroupList : MonoBehaviour {

	public GameObject select;

	// Use this for initialization
	void Start () {
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_CHAT_GROUP_SELECT, gameObject, "SelectGroup");
	}
	
	//onEnable 부터 불리기 위해 추가
	private void OnEnable()
	{
		// checkEventListener keeps Start and OnEnable from registering the handler twice.
		if ( !GlobalReferencingMonoBehaviour<EventManager>.Instance.checkEventListener(CustomEventObj.UI_UPDATE_CHAT_GROUP_SELECT, gameObject) )
			GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE_CHAT_GROUP_SELECT, gameObject, "SelectGroup");
	}
	
	void OnDestroy () {
        // IsCreated avoids touching the event manager when it no longer exists at teardown.
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
        }
	}
	
	void SelectGroup(CustomEventObj evt)
    {
        Transform tm = (Transform)evt.arguments["transform"];

		Vector3 p1, p2;

		p1 = select.transform.position;
		p2 = tm.position;
		
        // Only x and y follow the button; the marker keeps its own z.
        select.transform.position = new Vector3(p2.x, p2.y, p1.z);
        select.gameObject.SetActive(true);
	}
}
