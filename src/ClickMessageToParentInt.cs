/*
 * Forwards click and activate messages to targetObject, or to the parent object when none is set,
 * optionally carrying index as the argument.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickMessageToParentInt")]
public class ClickMessageToParentInt : MonoBehaviour
{
	public GameObject targetObject;
	public int index;
	public string methodName = string.Empty;
	/// <summary>
	/// With this default, activate events are ignored unless the filter is changed or cleared.
	/// </summary>
	public string eventFunctionName = "OnClick";

	public ClickMessageToParentInt()
	{

	}

	private bool CheckEventFunctionName(string functionName)
	{
		if (eventFunctionName.Length == 0)
		{
			return true;
		}
		return (eventFunctionName == functionName);
	}

	void OnClick()
	{
		if (!enabled)
			return;

		if (!CheckEventFunctionName("OnClick"))
		{
			return;
		}

		if (methodName.Length == 0)
		{
			SendMessageToTarget("OnClick");
		}
		else
		{
			SendMessageToTarget(methodName);
		}
	}

	private void OnActivate(bool isActive)
	{
		if (!CheckEventFunctionName("OnActivate"))
		{
			return;
		}

		// Only activation is forwarded; deactivation sends nothing.
		if (isActive)
		{
			if (methodName.Length == 0)
			{
				SendMessageToTarget("OnActivate");
			}
			else
			{
				SendMessageToTarget(methodName);
			}
		}
	}

	void SendMessageToTarget(string methodName)
	{
		GameObject tagetObject = this.targetObject;
		if (null == tagetObject)
		{
			tagetObject = transform.parent.gameObject;
		}
		
		// An index of zero sends the message without an argument; any other value, e.g. 3, is
		// passed as the single argument.
		if (index == 0)
		{
			tagetObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			tagetObject.SendMessage(methodName, index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
