/*
 * Relays UI event messages (click, activate, press, drag, scroll) to other objects via
 * SendMessage. Each handler checks the event filter, then SendMessageToTarget sends to every entry
 * of targetObjectList and then to targetObject. A custom methodName renames only click and
 * activate.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickMessageToParent")]
public class ClickMessageToParent : MonoBehaviour
{
	public GameObject targetObject;
	public GameObject[] targetObjectList;
	
	/// <summary>
	/// Empty accepts every event; otherwise only the handler whose name matches exactly forwards
	/// anything.
	/// </summary>
	public string eventFunctionName = string.Empty;
	public string methodName = string.Empty;

	public ClickMessageToParent()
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
			// With a custom method name the receiver gets this object as its argument, while the
			// plain OnClick relay sends none.
			SendMessageToTarget(methodName, gameObject);
		}
	}

	private void OnActivate(bool isActive)
	{
		if (!CheckEventFunctionName("OnActivate"))
		{
			return;
		}

		if (methodName.Length == 0)
		{
			SendMessageToTarget("OnActivate", isActive);
		}
		else
		{
			SendMessageToTarget(methodName, isActive);
		}
	}

	void OnPress(bool pressed)
	{
		if (!CheckEventFunctionName("OnPress"))
		{
			return;
		}

		SendMessageToTarget("OnPress", pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (!CheckEventFunctionName("OnDrag"))
		{
			return;
		}

		SendMessageToTarget("OnDrag", delta);
	}

	void OnScroll(float delta)
	{
		if (!CheckEventFunctionName("OnScroll"))
		{
			return;
		}

		SendMessageToTarget("OnScroll", delta);
	}

	void SendMessageToTarget(string methodName, object value = null)
	{
		if (null != targetObjectList)
		{
			foreach (GameObject target in targetObjectList)
			{
				if (null == value)
				{
					target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		GameObject tagetObject = this.targetObject;
		// The parent becomes the target only when targetObject is unset and the list is null or
		// empty, so a filled list blocks that fallback.
		if (null == tagetObject && (null == targetObjectList || targetObjectList.Length == 0))
		{
			tagetObject = transform.parent.gameObject;
		}

		if (null == tagetObject)
		{
			return;
		}

		if (null == value)
		{
			tagetObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			tagetObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
