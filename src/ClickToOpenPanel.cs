/*
 * Hides closeObjectList and shows openObjectList on a click or a checkbox activation, and
 * RunReverse does the opposite. A guest-mode lock can block Run with a message. Shown objects get
 * OnVisible with param when it is non-null and prints as non-empty.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/ClickToOpenPanel")]
public class ClickToOpenPanel : MonoBehaviour
{    
	public GameObject[] openObjectList;
	public GameObject[] closeObjectList;

	public bool lockOnGuestMode;
	
	void OnClick()
	{
		// Skipped when a UIToggle or UICustomCheckbox is attached; those objects run through
		// OnActivate(true) instead.
		if (null == GetComponent<UIToggle>()
			&& null == GetComponent<UICustomCheckbox>())
		{
			Run();
		}
	}

	void OnActivate(bool isActive)
	{
		if (isActive == true)
		{
			Run();
		}
	}
	
	public void Run(object param = null)
	{
		if (lockOnGuestMode && Monster.TManager<GameConfig>.Instance.isGuestLogined)
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR19"));
			return;
		}

		// Closing happens before opening, so an object in both lists ends up active.
		foreach (GameObject o in closeObjectList) 
		{
			o.SetActive(false);	
		}
		
		foreach(GameObject o in openObjectList)
		{
			o.SetActive(true);

			if(param != null && string.Empty != param.ToString())
			{
				o.SendMessage("OnVisible", param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void RunReverse(object param = null)
	{
		// Unlike Run, this has no guest-mode check.
		foreach (GameObject o in openObjectList) 
		{
			o.SetActive(false);	
		}
		
		foreach(GameObject o in closeObjectList)
		{
			o.SetActive(true);

			if(param != null && string.Empty != param.ToString())
			{
				o.SendMessage("OnVisible", param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}	
}
