using UnityEngine;

/// <summary>
/// Put on an animated model: the animation's events (OnAnimNotify with a text parameter) are passed
/// on to another object (TargetToReceiver) as an ArgumentType, under EventNameToReceiver, or
/// "OnAnimNotify" when that is empty.
/// </summary>
public class DeliveryMessageTo : MonoBehaviour
{
	public class ArgumentType
	{
		/// <summary>The model the event came from.</summary>
		public GameObject sender;
		public string param;
	}

	public GameObject TargetToReceiver;
	public string EventNameToReceiver = string.Empty;

	/// <summary>Called by an animation event.</summary>
	public void OnAnimNotify(string param)
	{
		if (TargetToReceiver == null)
			return;
		ArgumentType arg = new ArgumentType();
		arg.sender = gameObject;
		arg.param = param ?? string.Empty;
		string method = string.IsNullOrEmpty(EventNameToReceiver) ? "OnAnimNotify" : EventNameToReceiver;
		TargetToReceiver.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}
}
