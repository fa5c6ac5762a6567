using UnityEngine;

/// <summary>
/// Active a check box when it's pressed.
/// </summary>

[AddComponentMenu("Script/UI/newLobby/common/UIActivateCheckBox")]
public class UIActivateCheckBox : MonoBehaviour
{
	/// <summary>
	/// Game object that will be notified when the button gets pressed.
	/// </summary>

	public GameObject eventListener;
	public UIDragScrollView	draggableListener;

	/// <summary>
	/// Function name that will be sent to the game object when this button gets pressed.
	/// </summary>

	public string method;
	public int param;

	/// <summary>
	/// Only activation sends the message, with param as its single argument; deactivation sends
	/// nothing.
	/// </summary>
	void OnActivate (bool isActivate)
	{
		if(isActivate)
		{
			eventListener.SendMessage(method,param,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Press, drag and scroll are relayed so a scroll view can still be dragged from over the check
	/// box; nothing is relayed when draggableListener is unset.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (draggableListener != null)
		{
			draggableListener.SendMessage("OnPress",pressed, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (draggableListener != null)
		{
			draggableListener.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void	OnScroll (float delta)
	{
		if (draggableListener != null)
		{
			draggableListener.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
		}
	}
}
