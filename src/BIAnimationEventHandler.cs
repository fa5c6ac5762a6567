/*
 * Forwards an animation event to another object by calling the method named eventNameToReceiver on
 * targetToReceiver through SendMessage.
 */
using UnityEngine;


[AddComponentMenu("Script/UI/title/BIAnimationEventHandler")]
public class BIAnimationEventHandler : MonoBehaviour {

    public GameObject targetToReceiver;

    public string eventNameToReceiver = string.Empty;

     void OnAnimationEvent() {
        // Nothing is sent when the target is unset or the name is empty.
        if (targetToReceiver == null)
            return;

        if (!string.IsNullOrEmpty(eventNameToReceiver)) {
            targetToReceiver.SendMessage (eventNameToReceiver, SendMessageOptions.DontRequireReceiver);
        }

    }
}
