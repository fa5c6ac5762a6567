/*
 * Passes each animation event on the model to OnAnimationEvent on a target object. By default the
 * target is the AnimationController found under the parent, unless SetEventTarget was called
 * before Start.
 */
using UnityEngine;

[AddComponentMenu("Script/Animation/AnimationEventListener")]
public class AnimationEventListener : MonoBehaviour
{
    GameObject eventSource_;

    public void SetEventTarget(GameObject go)
    {
        eventSource_ = go;
    }

    void Start()
    {
        AnimationController animCtrl = transform.parent.gameObject.GetComponentInChildren<AnimationController>();
        if (null != animCtrl && null == eventSource_)
        {
            eventSource_ = animCtrl.gameObject;
        }
    }

    void OnAnimationEvent(AnimationEvent evt)
    {
        eventSource_.SendMessage("OnAnimationEvent", evt, SendMessageOptions.DontRequireReceiver);
    }
}
